namespace SylaRix
{
    /// <summary>
    /// Character set for Datamatrix
    /// </summary>
    public enum Datamatrix_CharacterSet : int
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
        /// Extended ASCII
        /// </summary>
        ASCII256 = 6
    }
}
