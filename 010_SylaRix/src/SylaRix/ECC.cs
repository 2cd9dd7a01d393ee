namespace SylaRix
{
    /// <summary>
    /// ECC quality level for QRCode
    /// </summary>
    public enum ECC : int
    {
        /// <summary>
        /// ECC error correction level L
        /// </summary>
        L = 1,

        /// <summary>
        /// ECC error correction level M
        /// </summary>
        M = 2,

        /// <summary>
        /// ECC error correction level Q
        /// </summary>
        Q = 3,

        /// <summary>
        /// ECC error correction level H
        /// </summary>
        H = 4
    }
}
