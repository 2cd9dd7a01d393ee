namespace SylaRix
{
    /// <summary>
    /// Code 128 Encoding type
    /// </summary>
    public enum Code128_EncodingType : int
    {
        /// <summary>
        /// Auto encoding
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Encoding A
        /// </summary>
        C128_A = 1,

        /// <summary>
        /// Encoding B
        /// </summary>
        C128_B = 2,

        /// <summary>
        /// Encoding C
        /// </summary>
        C128_C = 3,

        /// <summary>
        /// Start A encoding character
        /// </summary>
        C128_START_A = 4,

        /// <summary>
        /// Start B encoding character
        /// </summary>
        C128_START_B = 5,

        /// <summary>
        /// Start C encoding character
        /// </summary>
        C128_START_C = 6,

        /// <summary>
        /// Shift code
        /// </summary>
        C128_SHIFT = 7
    }
}
