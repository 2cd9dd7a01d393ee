namespace SylaRix
{
    /// <summary>
    /// Symbology for PDF417 code
    /// </summary>
    public enum PDF417_Symbology : int
    {
        /// <summary>
        /// Symbology PDF417
        /// </summary>
        PDF417 = 24,

        /// <summary>
        /// PDF417 Truncated
        /// </summary>
        PDF417Truncated = 25,

        /// <summary>
        /// PDF417 HIBC
        /// </summary>
        PDF417HIBC = 26,

        /// <summary>
        /// Symbology Micro PDF417 HIBC
        /// </summary>
        PDF417HIBCMicro = 27,

        /// <summary>
        /// Symbology Micro PDF417
        /// </summary>
        PDF417Micro = 28
    }
}
