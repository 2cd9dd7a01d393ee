namespace PrinterDriverDLL
{
    /// <summary>
    /// Marks a printer driver; PrinterDriver is the base every driver derives from and holds the
    /// members.
    /// </summary>
    public interface IPrinterDriver
    {
    }
}
