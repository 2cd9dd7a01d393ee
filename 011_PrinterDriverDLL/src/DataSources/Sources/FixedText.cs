namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Constant text source; only a padding flag is added on top of the base class.
    /// </summary>
    public class FixedText : DataSourceProxy
    {
        public bool UsePadChar { get; set; }

        public override string ToString()
        {
            return "FixedText";
        }

    }
}
