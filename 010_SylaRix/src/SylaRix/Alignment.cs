namespace SylaRix
{
    /// <summary>
    /// Alignment when printing text
    /// </summary>
    public enum Alignment : int
    {
        /// <summary>
        /// Align left
        /// </summary>
        Left = 0,

        /// <summary>
        /// Align right
        /// </summary>
        Right = 1,

        /// <summary>
        /// Center the given text
        /// </summary>
        Centered = 2
    }
}
