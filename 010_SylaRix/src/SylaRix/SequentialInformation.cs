namespace SylaRix
{
    /// <summary>
    /// Counter behaviour
    /// </summary>
    public enum SequentialInformation : int
    {
        /// <summary>
        /// Normal
        /// </summary>
        S_Normal = 0,

        /// <summary>
        /// Trigger
        /// </summary>
        T_Trigger = 1,

        /// <summary>
        /// Reset
        /// </summary>
        R_Reset = 2
    }
}
