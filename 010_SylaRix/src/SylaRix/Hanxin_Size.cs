namespace SylaRix
{
    /// <summary>
    /// Sizes for HanxinCode
    /// </summary>
    public enum Hanxin_Size : int
    {
        /// <summary>
        /// Element size is determined automatically
        /// </summary>
        _23x23_Auto = 1,

        /// <summary>
        /// Element size is 25x25
        /// </summary>
        _25x25 = 2,

        /// <summary>
        /// Element size is 27x27
        /// </summary>
        _27x27 = 3,

        /// <summary>
        /// Element size is 29x29
        /// </summary>
        _29x29 = 4,

        /// <summary>
        /// Element size is 31x31
        /// </summary>
        _31x31 = 5,

        /// <summary>
        /// Element size is 33x33
        /// </summary>
        _33x33 = 6,

        /// <summary>
        /// Element size is 35x35
        /// </summary>
        _35x35 = 7,

        /// <summary>
        /// Element size is 37x37
        /// </summary>
        _37x37 = 8,

        /// <summary>
        /// Element size is 39x39
        /// </summary>
        _39x39 = 9,

        /// <summary>
        /// Element size is 41x41
        /// </summary>
        _41x41 = 10,

        /// <summary>
        /// Element size is 43x43
        /// </summary>
        _43x43 = 11,

        /// <summary>
        /// Element size is 45x45
        /// </summary>
        _45x45 = 12,

        /// <summary>
        /// Element size is 47x47
        /// </summary>
        _47x47 = 13,

        /// <summary>
        /// Element size is 49x49
        /// </summary>
        _49x49 = 14,

        /// <summary>
        /// Element size is 51x51
        /// </summary>
        _51x51 = 15,

        /// <summary>
        /// Element size is 53x53
        /// </summary>
        _53x53 = 16,

        /// <summary>
        /// Element size is 55x55
        /// </summary>
        _55x55 = 17,

        /// <summary>
        /// Element size is 57x57
        /// </summary>
        _57x57 = 18,

        /// <summary>
        /// Element size is 59x59
        /// </summary>
        _59x59 = 19,

        /// <summary>
        /// Element size is 61x61
        /// </summary>
        _61x61 = 20,

        /// <summary>
        /// Element size is 63x63
        /// </summary>
        _63x63 = 21,

        /// <summary>
        /// Element size is 65x65
        /// </summary>
        _65x65 = 22,

        /// <summary>
        /// Element size is 67x67
        /// </summary>
        _67x67 = 23,

        /// <summary>
        /// Element size is 69x69
        /// </summary>
        _69x69 = 24,

        /// <summary>
        /// Element size is 71x71
        /// </summary>
        _71x71 = 25,

        /// <summary>
        /// Element size is 73x73
        /// </summary>
        _73x73 = 26,

        /// <summary>
        /// Element size is 75x75
        /// </summary>
        _75x75 = 27,

        /// <summary>
        /// Element size is 77x77
        /// </summary>
        _77x77 = 28,

        /// <summary>
        /// Element size is 79x79
        /// </summary>
        _79x79 = 29,

        /// <summary>
        /// Element size is 81x81
        /// </summary>
        _81x81 = 30,

        /// <summary>
        /// Element size is 83x83
        /// </summary>
        _83x83 = 31,

        /// <summary>
        /// Element size is 85x85
        /// </summary>
        _85x85 = 32,

        /// <summary>
        /// Element size is 87x87
        /// </summary>
        _87x87 = 33,

        /// <summary>
        /// Element size is 89x89
        /// </summary>
        _89x89 = 34,

        /// <summary>
        /// Element size is 91x91
        /// </summary>
        _91x91 = 35,

        /// <summary>
        /// Element size is 93x93
        /// </summary>
        _93x93 = 36,

        /// <summary>
        /// Element size is 95x95
        /// </summary>
        _95x95 = 37,

        /// <summary>
        /// Element size is 97x97
        /// </summary>
        _97x97 = 38,

        /// <summary>
        /// Element size is 99x99
        /// </summary>
        _99x99 = 39,

        /// <summary>
        /// Element size is 101x101
        /// </summary>
        _101x101 = 40,

        /// <summary>
        /// Element size is 103x103
        /// </summary>
        _103x103 = 41,

        /// <summary>
        /// Element size is 105x105
        /// </summary>
        _105x105 = 42,

        /// <summary>
        /// Element size is 107x107
        /// </summary>
        _107x107 = 43,

        /// <summary>
        /// Element size is 109x109
        /// </summary>
        _109x109 = 44,

        /// <summary>
        /// Element size is 111x111
        /// </summary>
        _111x111 = 45,

        /// <summary>
        /// Element size is 113x113
        /// </summary>
        _113x113 = 46,

        /// <summary>
        /// Element size is 115x115
        /// </summary>
        _115x115 = 47,

        /// <summary>
        /// Element size is 117x117
        /// </summary>
        _117x117 = 48,

        /// <summary>
        /// Element size is 119x119
        /// </summary>
        _119x119 = 49,

        /// <summary>
        /// Element size is 121x121
        /// </summary>
        _121x121 = 50,

        /// <summary>
        /// Element size is 123x123
        /// </summary>
        _123x123 = 51,

        /// <summary>
        /// Element size is 125x125
        /// </summary>
        _125x125 = 52,

        /// <summary>
        /// Element size is 127x127
        /// </summary>
        _127x127 = 53,

        /// <summary>
        /// Element size is 129x129
        /// </summary>
        _129x129 = 54,

        /// <summary>
        /// Element size is 131x131
        /// </summary>
        _131x131 = 55,

        /// <summary>
        /// Element size is 133x133
        /// </summary>
        _133x133 = 56,

        /// <summary>
        /// Element size is 135x135
        /// </summary>
        _135x135 = 57,

        /// <summary>
        /// Element size is 137x137
        /// </summary>
        _137x137 = 58,

        /// <summary>
        /// Element size is 139x139
        /// </summary>
        _139x139 = 59,

        /// <summary>
        /// Element size is 141x141
        /// </summary>
        _141x141 = 60,

        /// <summary>
        /// Element size is 143x143
        /// </summary>
        _143x143 = 61,

        /// <summary>
        /// Element size is 145x145
        /// </summary>
        _145x145 = 62,

        /// <summary>
        /// Element size is 147x147
        /// </summary>
        _147x147 = 63,

        /// <summary>
        /// Element size is 149x149
        /// </summary>
        _149x149 = 64,

        /// <summary>
        /// Element size is 151x151
        /// </summary>
        _151x151 = 65,

        /// <summary>
        /// Element size is 153x153
        /// </summary>
        _153x153 = 66,

        /// <summary>
        /// Element size is 155x155
        /// </summary>
        _155x155 = 67,

        /// <summary>
        /// Element size is 157x157
        /// </summary>
        _157x157 = 68,

        /// <summary>
        /// Element size is 159x159
        /// </summary>
        _159x159 = 69,

        /// <summary>
        /// Element size is 161x161
        /// </summary>
        _161x161 = 70,

        /// <summary>
        /// Element size is 163x163
        /// </summary>
        _163x163 = 71,

        /// <summary>
        /// Element size is 165x165
        /// </summary>
        _165x165 = 72,

        /// <summary>
        /// Element size is 167x167
        /// </summary>
        _167x167 = 73,

        /// <summary>
        /// Element size is 169x169
        /// </summary>
        _169x169 = 74,

        /// <summary>
        /// Element size is 171x171
        /// </summary>
        _171x171 = 75,

        /// <summary>
        /// Element size is 173x173
        /// </summary>
        _173x173 = 76,

        /// <summary>
        /// Element size is 175x175
        /// </summary>
        _175x175 = 77,

        /// <summary>
        /// Element size is 177x177
        /// </summary>
        _177x177 = 78,

        /// <summary>
        /// Element size is 179x179
        /// </summary>
        _179x179 = 79,

        /// <summary>
        /// Element size is 181x181
        /// </summary>
        _181x181 = 80,

        /// <summary>
        /// Element size is 183x183
        /// </summary>
        _183x183 = 81,

        /// <summary>
        /// Element size is 185x185
        /// </summary>
        _185x185 = 82,

        /// <summary>
        /// Element size is 187x187
        /// </summary>
        _187x187 = 83,

        /// <summary>
        /// Element size is 189x189
        /// </summary>
        _189x189 = 84,

        /// <summary>
        /// Element size is 191x191
        /// </summary>
        _191x191 = 85,

        /// <summary>
        /// Element size is 193x193
        /// </summary>
        _193x193 = 86,

        /// <summary>
        /// Element size is 195x195
        /// </summary>
        _195x195 = 87,

        /// <summary>
        /// Element size is 197x197
        /// </summary>
        _197x197 = 88
    }
}
