namespace SylaRix
{
    /// <summary>
    /// Barcode type
    /// </summary>
    public enum BarcodeType : int
    {
        /// <summary>
        /// EAN 8
        /// </summary>
        EAN8 = 0,

        /// <summary>
        /// EAN 13
        /// </summary>
        EAN13 = 1,

        /// <summary>
        /// Code 2 of 5
        /// </summary>
        Code2of5 = 2,

        /// <summary>
        /// Code 39
        /// </summary>
        Code39 = 3,

        /// <summary>
        /// Code 128
        /// </summary>
        Code128 = 4,

        /// <summary>
        /// UPCA
        /// </summary>
        UPCA = 5,

        /// <summary>
        /// UPCE
        /// </summary>
        UPCE = 6,

        /// <summary>
        /// Datamatrix
        /// </summary>
        DataMatrix = 7,

        /// <summary>
        /// Dummy
        /// </summary>
        Dummy = 8,

        /// <summary>
        /// Databar
        /// </summary>
        Databar = 9,

        /// <summary>
        /// QR code
        /// </summary>
        QRCode = 10,

        /// <summary>
        /// Hanxin code
        /// </summary>
        HanxinCode = 11,

        /// <summary>
        /// PDF 417
        /// </summary>
        PDF417 = 12,

        /// <summary>
        /// Rectangular datamatrix
        /// </summary>
        DMRect = 13,

        /// <summary>
        /// Micro QR code
        /// </summary>
        MicroQR = 14
    }
}
