namespace SylaRix
{
    /// <summary>
    /// Extended list of elements and barcode types
    /// </summary>
    public enum ElementCodeTypesExt
    {
        /// <summary>
        /// EAN 128
        /// </summary>
        X00 = 0,

        /// <summary>
        /// 2 or 5 Interleaved 
        /// </summary>
        X01 = 1,

        /// <summary>
        /// 3 or 5 Industrial
        /// </summary>
        X07 = 2,

        /// <summary>
        /// 3 or 5 Standard
        /// </summary>
        X08 = 3,

        /// <summary>
        /// 3 or 5 Full ASCII
        /// </summary>
        X09 = 4,

        /// <summary>
        /// EAN 8
        /// </summary>
        X10 = 5,

        /// <summary>
        /// UPC A
        /// </summary>
        X11 = 6,

        /// <summary>
        /// UPC E
        /// </summary>
        X12 = 7,

        /// <summary>
        /// ANSI Codabar
        /// </summary>
        X13 = 8,

        /// <summary>
        /// ANSI Codabar with CD
        /// </summary>
        X14 = 9,

        /// <summary>
        /// ANSI Codabar without CD
        /// </summary>
        X15 = 10,

        /// <summary>
        /// ANSI Codabar with start/stop adjust
        /// </summary>
        X16 = 11,

        /// <summary>
        /// ANSI Codabar with CD and start/stop adjust
        /// </summary>
        X17 = 12,

        /// <summary>
        /// ANSI Codabar without CD and start/stop adjust
        /// </summary>
        X18 = 13,

        /// <summary>
        /// EAN 13 (see also A17h: Japanese-JAN13)
        /// </summary>
        X19 = 14,

        /// <summary>
        /// Code 128
        /// </summary>
        X20 = 15,

        /// <summary>
        /// Code 128, subset B
        /// </summary>
        X21 = 16,

        /// <summary>
        /// Code 128, subset C
        /// </summary>
        X23 = 17,

        /// <summary>
        /// ANSI Code 39
        /// </summary>
        X24 = 18,

        /// <summary>
        /// MSI Plessey
        /// </summary>
        X36 = 19,

        /// <summary>
        /// PSC2
        /// </summary>
        X38 = 20,

        /// <summary>
        /// FIM-Postnet US
        /// </summary>
        X41 = 21,

        /// <summary>
        /// Datamatrix
        /// </summary>
        X42 = 22,

        /// <summary>
        /// FIM-Postnet Canada
        /// </summary>
        X43 = 23,

        /// <summary>
        /// 2D Maxicode
        /// </summary>
        X44 = 24
    }
}
