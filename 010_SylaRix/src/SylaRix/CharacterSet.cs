namespace SylaRix
{
    /// <summary>
    /// Code128 17B character set
    /// </summary>
    public enum CharacterSet : int
    {
        /// <summary>
        /// Numeric and space only
        /// </summary>
        NumericWithSpace = 1,

        /// <summary>
        /// Numeric and space with only uppercase alphabetics
        /// </summary>
        AlphanumericAZWithSpace = 2,

        /// <summary>
        /// Numeric and space with uppercase and lowercase alphabetics
        /// </summary>
        AlphanumericWithSpace = 3,

        /// <summary>
        /// Numeric and space with uppercase and lowercase alphabetics and other chars
        /// </summary>
        AlphanumericWithChars = 4,

        /// <summary>
        /// ASCII only
        /// </summary>
        ASCII128 = 5,

        /// <summary>
        /// ASCII extended
        /// </summary>
        ASCII256 = 6
    }
}
