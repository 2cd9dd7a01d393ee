namespace SylaRix
{
    /// <summary>
    /// Padding methods
    /// </summary>
    public enum Padding : int
    {
        /// <summary>
        /// Assert min length
        /// </summary>
        AssertMinLength = 0,

        /// <summary>
        /// Pad to min length on left side of the content
        /// </summary>
        PadToMinLengthOnLeftSideOfContent = 1,

        /// <summary>
        /// Pad to min length on right side of the content
        /// </summary>
        PadToMinLengthOnRightSideOfContent = 2
    }
}
