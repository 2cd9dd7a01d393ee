/*
 * Names a barcode and carries GS1-drawing, counter and variable-support flags, all true by
 * default; ToString returns the name. The constructor takes SupportVariable before IsCountable.
 */
namespace PrinterDriverDLL.HelpWrappers
{
	public class InternalBarcode
	{
		public string BarcodeName { get; set; } = "";

		public bool UseGS1Draw { get; set; } = true;

		public bool SupportCounter { get; set; } = true;

		public bool SupportVariable { get; set; } = true;

		public InternalBarcode()
		{
		}

		public InternalBarcode(string BarcodeName, bool SupportVariable, bool IsCountable, bool UseGS1Draw)
		{
			this.BarcodeName = BarcodeName;
			SupportCounter = IsCountable;
			this.SupportVariable = SupportVariable;
			this.UseGS1Draw = UseGS1Draw;
		}

		public override string ToString()
		{
			return BarcodeName;
		}
	}
}
