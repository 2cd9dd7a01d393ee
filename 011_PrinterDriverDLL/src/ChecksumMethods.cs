namespace PrinterDriverDLL
{
    /// <summary>
    /// Check digit method of a GS1 application identifier; None means no check digit.
    /// </summary>
    public enum ChecksumMethods
    {
        Mod10,
        Mod13,
        None
    }
}
