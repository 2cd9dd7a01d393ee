namespace SylaRix
{
    /// <summary>
    /// Types of advance during printing
    /// </summary>
    public enum Advance : int
    {
        /// <summary>
        /// Advance by days
        /// </summary>
        Days = 0,

        /// <summary>
        /// Advance by months
        /// </summary>
        Months = 1,

        /// <summary>
        /// Advance by years
        /// </summary>
        Years = 2
    }
}
