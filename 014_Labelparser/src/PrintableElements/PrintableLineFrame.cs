/*
 * Parses a comma-separated line or frame definition into position, direction and size values, and
 * keeps the original element bytes, which are returned unchanged when the label is assembled.
 */
namespace Labelparser.PrintableElements
{
	public class PrintableLineFrame : BasePrintableElement
	{
		public PrintableLineFrame(string properties,byte[] elementBytes)
		{
			ElementCode = ElementCodeTypes.L;
			ElementBytes = elementBytes;
			parse(properties);
		}

		private void parse(string properties)
		{
			try
			{
				string[] data = properties.Split(new[]{','});
				XPosition = int.Parse(data[0]);
				YPosition = int.Parse(data[1]);
				// The direction field is one more than the count of quarter turns: "2" becomes 90.
				PrintDirection = (PrintDirections)(int.Parse(data[2]) * 90 - 90);
				Thickness = int.Parse(data[3]);
				Length = int.Parse(data[4]);
				Height = int.Parse(data[5]);
				LineAttributes = int.Parse(data[6]);
			}
			catch(System.Exception e)
			{
				// Any failure, including too few fields, is rethrown as LabelException carrying
				// the raw properties text.
				throw new LabelException("Error in parsing a lineFrame of a label :" + properties+" -see inner exception for more details",e);
			}
		}
		public override void EvaluateMessage()
		{
		}

		public override byte[] AssembleString()
		{
			return ElementBytes;
		}

		public int Thickness { get; set; }
		
		public int Length { get; set; }
		
		public int Height { get; set; }

		public int LineAttributes  { get; set; }
		
	}
}
