/*
 * A fixed-text data source whose only addition to the inherited settings is a UsePadChar flag.
 */
namespace PrinterDriverDLL.DataSources
{
    public class FixedText : DataSourceProxy
    {
        public bool UsePadChar { get; set; }

        public override string ToString()
        {
            return "FixedText";
        }
    }
}
