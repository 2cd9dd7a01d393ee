namespace SylaRix
{
    /// <summary>
    /// Input mode for Datamatrix
    /// </summary>
    public enum InputMode : int
    {
        /// <summary>
        /// Input in data mode
        /// </summary>
        Data = 0,

        /// <summary>
        /// Input in unicode mode
        /// </summary>
        Unicode = 1,

        /// <summary>
        /// Input in GS1 mode
        /// </summary>
        GS1 = 2,
    }
}
