/*
 * Describes one printer-internal barcode type by name, with flags for counter support, variable
 * support and GS1 drawing; ToString returns the name for list displays.
 */
namespace PrinterDriverDLL.Encoders
{
    public class InternalBarcode
    {
        public string BarcodeName { get; set; } = "";
        public bool UseGS1Draw { get; set; } = true;
        public bool SupportCounter { get; set; } = true;
        public bool SupportVariable { get; set; } = true;

        public InternalBarcode(string BarcodeName, bool SupportVariable, bool IsCountable, bool UseGS1Draw)
        {
            this.BarcodeName = BarcodeName;
            // The IsCountable argument sets SupportCounter.
            SupportCounter = IsCountable;
            this.SupportVariable = SupportVariable;
            this.UseGS1Draw = UseGS1Draw;
        }

        public InternalBarcode()
        {
        }
        public override string ToString()
        {
            return BarcodeName;
        }
    }
}
