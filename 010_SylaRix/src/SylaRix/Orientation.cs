namespace SylaRix
{
    /// <summary>
    /// Orientation
    /// </summary>
    public enum Orientation : int
    {
        /// <summary>
        /// Degree 0 rotation
        /// </summary>
        Degree0 = 0,

        /// <summary>
        /// Degree 90 rotation
        /// </summary>
        Degree90 = 1,

        /// <summary>
        /// Degree 180 rotation
        /// </summary>
        Degree180 = 2,

        /// <summary>
        /// Degree 270 rotation
        /// </summary>
        Degree270 = 3
    }
}
