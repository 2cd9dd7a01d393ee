namespace SylaRix
{
    /// <summary>
    /// Available databar symbology
    /// </summary>
    public enum Databar_Symbology : int
    {
        /// <summary>
        /// Databar Omnidirectional
        /// </summary>
        Omnidirectional_Truncated = 29,

        /// <summary>
        /// Databar Limited
        /// </summary>
        Limited = 30,

        /// <summary>
        /// Databar Expanded
        /// </summary>
        Expanded = 31,

        /// <summary>
        /// Databar Stacked
        /// </summary>
        Stacked = 79,

        /// <summary>
        /// Databar StackedOmnidirectional
        /// </summary>
        StackedOmnidirectional = 80,

        /// <summary>
        /// Databar ExpandedStacked
        /// </summary>
        ExpandedStacked = 81
    }
}
