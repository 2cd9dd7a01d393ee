namespace SylaRix
{
    /// <summary>
    /// Sizes of QrCode
    /// </summary>
    public enum QR_Size : int
    {
        /// <summary>
        /// Element size is determined automatically
        /// </summary>
        _21x21_Auto = 1,

        /// <summary>
        /// Element size is 25x25
        /// </summary>
        _25x25 = 2,

        /// <summary>
        /// Element size is 29x29
        /// </summary>
        _29x29 = 3,

        /// <summary>
        /// Element size is 33x33
        /// </summary>
        _33x33 = 4,

        /// <summary>
        /// Element size is 37x37
        /// </summary>
        _37x37 = 5,

        /// <summary>
        /// Element size is 41x41
        /// </summary>
        _41x41 = 6,

        /// <summary>
        /// Element size is 45x45
        /// </summary>
        _45x45 = 7,

        /// <summary>
        /// Element size is 49x49
        /// </summary>
        _49x49 = 8,

        /// <summary>
        /// Element size is 53x53
        /// </summary>
        _53x53 = 9,

        /// <summary>
        /// Element size is 57x57
        /// </summary>
        _57x57 = 10,

        /// <summary>
        /// Element size is 61x61
        /// </summary>
        _61x61 = 11,

        /// <summary>
        /// Element size is 65x65
        /// </summary>
        _65x65 = 12,

        /// <summary>
        /// Element size is 69x69
        /// </summary>
        _69x69 = 13,

        /// <summary>
        /// Element size is 73x73
        /// </summary>
        _73x73 = 14,

        /// <summary>
        /// Element size is 77x77
        /// </summary>
        _77x77 = 15,

        /// <summary>
        /// Element size is 81x81
        /// </summary>
        _81x81 = 16,

        /// <summary>
        /// Element size is 85x85
        /// </summary>
        _85x85 = 17,

        /// <summary>
        /// Element size is 89x89
        /// </summary>
        _89x89 = 18,

        /// <summary>
        /// Element size is 93x93
        /// </summary>
        _93x93 = 19,

        /// <summary>
        /// Element size is 97x97
        /// </summary>
        _97x97 = 20,

        /// <summary>
        /// Element size is 101x101
        /// </summary>
        _101x101 = 21,

        /// <summary>
        /// Element size is 105x105
        /// </summary>
        _105x105 = 22,

        /// <summary>
        /// Element size is 109x109
        /// </summary>
        _109x109 = 23,

        /// <summary>
        /// Element size is 113x113
        /// </summary>
        _113x113 = 24,

        /// <summary>
        /// Element size is 117x117
        /// </summary>
        _117x117 = 25,

        /// <summary>
        /// Element size is 121x121
        /// </summary>
        _121x121 = 26,

        /// <summary>
        /// Element size is 125x125
        /// </summary>
        _125x125 = 27,

        /// <summary>
        /// Element size is 129x129
        /// </summary>
        _129x129 = 28,

        /// <summary>
        /// Element size is 133x133
        /// </summary>
        _133x133 = 29,

        /// <summary>
        /// Element size is 137x137
        /// </summary>
        _137x137 = 30,

        /// <summary>
        /// Element size is 141x141
        /// </summary>
        _141x141 = 31,

        /// <summary>
        /// Element size is 145x145
        /// </summary>
        _145x145 = 32,

        /// <summary>
        /// Element size is 149x149
        /// </summary>
        _149x149 = 33,

        /// <summary>
        /// Element size is 153x153
        /// </summary>
        _153x153 = 34,

        /// <summary>
        /// Element size is 157x157
        /// </summary>
        _157x157 = 35,

        /// <summary>
        /// Element size is 161x161
        /// </summary>
        _161x161 = 36,

        /// <summary>
        /// Element size is 165x165
        /// </summary>
        _165x165 = 37,

        /// <summary>
        /// Element size is 169x169
        /// </summary>
        _169x169 = 38,

        /// <summary>
        /// Element size is 173x173
        /// </summary>
        _173x173 = 39,

        /// <summary>
        /// Element size is 177x177
        /// </summary>
        _177x177 = 40
    }
}
