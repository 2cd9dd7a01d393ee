namespace PrinterDriverDLL
{
    /// <summary>
    /// Side on which a data source's value is padded; ProxyCreator maps 0 to Left and 1 to Right.
    /// </summary>
    public enum ePadDirection
    {
        Left,
        Right
    }
}
