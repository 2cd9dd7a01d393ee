namespace SylaRix
{
    /// <summary>
    /// Human readable options
    /// </summary>
    public enum HumanReadable : int
    {
        /// <summary>
        /// Human readable not present
        /// </summary>
        None = 0,

        /// <summary>
        /// Human readable will be positioned below the barcode
        /// </summary>
        Below = 1,

        /// <summary>
        /// Human readable will be positioned above the barcode
        /// </summary>
        Top = 2
    }
}
