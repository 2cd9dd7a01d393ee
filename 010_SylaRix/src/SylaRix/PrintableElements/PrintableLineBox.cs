/*
 * Describes a line or box on a label by position, size and two thicknesses. The values are read
 * from fixed five-digit fields in the part before the first tab, and written back after Label.cESC
 * and "L" in the same order. There is no message to evaluate.
 */
using System;
using System.Linq;
using System.Text;

namespace SylaRix.PrintableElements
{
    public class PrintableLineBox : BasePrintableElement
    {
        /// <summary>
        /// Width, Height and both thicknesses start at zero until they are set.
        /// </summary>
        public PrintableLineBox(Label label)
        {
            this.ElementCode = ElementCodeTypes.L;
            this.Label = label;
        }

        public PrintableLineBox(Label label, string data,byte[] elementBytes)
        {
            this.ElementBytes = elementBytes;
            this.ElementCode = ElementCodeTypes.L;
            this.Label = label;
            this.MessageContent = data;

            string[] propertiesArray = data.Split(Label.cTAB);
            ParseSplitedProperties(propertiesArray);
        }

        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                // Offsets are: 0-4 X, 5-9 Y, 10-14 width, 15-19 height, 20-24 vertical thickness,
                // and 25-29 horizontal thickness. Only FormatException is wrapped; text shorter
                // than 30 characters throws unwrapped.
                this.XPosition = Int32.Parse(splitedProperties[0].Substring(0, 5));
                this.YPosition = Int32.Parse(splitedProperties[0].Substring(5, 5));
                this.Width = Int32.Parse(splitedProperties[0].Substring(10, 5));
                this.Height = Int32.Parse(splitedProperties[0].Substring(15, 5));
                this.VerticalThickness = Int32.Parse(splitedProperties[0].Substring(20, 5));
                this.HorizontalThickness = Int32.Parse(splitedProperties[0].Substring(25, 5));
                
            }
            catch (FormatException ex)
            {
                throw new LabelException("Error in parsing properties of a printable text", ex);
            }
        }

        public int Width
        {
            get;
            set;
        }


	    public int Height
	    {
            get;
            set;
	    }


	    public int VerticalThickness
	    {
            get;
            set;
	    }


	    public int HorizontalThickness
	    {
            get;
            set;
	    }


        public string MessageContent { get; set; }

        public override void EvaluateMessage()
        {
            return;
        }

        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            // Each value is padded to five digits to match the parsed layout, so X 50 becomes
            // "00050". A value above 99999 widens its field and shifts every field after it.
            stBuilder.Append(Label.cESC.ToString() + "L")
                .Append(this.XPosition.ToString("00000"))
                .Append(this.YPosition.ToString("00000"))
                .Append(this.Width.ToString("00000"))
                .Append(this.Height.ToString("00000"))
                .Append(this.VerticalThickness.ToString("00000"))
                .Append(this.HorizontalThickness.ToString("00000"));

            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(stBuilder.ToString());
            ElementBytes = resultBytes;

	        return resultBytes;
        }
    }
}
