namespace PrinterDriverDLL
{
    /// <summary>
    /// Where a barcode's readable line sits and how it is aligned. BarcodeProxy maps the stored
    /// numbers 0..5 to None..Right; Unset means no position was given.
    /// </summary>
    public enum AlignmentPositions
    {
        None,
        Center,
        Top,
        Bottom,
        Left,
        Right,
        Unset
    }
}
