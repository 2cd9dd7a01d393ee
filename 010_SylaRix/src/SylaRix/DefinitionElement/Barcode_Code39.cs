/*
 * Reads and writes the nine-character parameter block of a Code 39 barcode element.
 * ParseProperties takes Height, Width_NarrowBar, HumanReadable and GS1 from ElementString at fixed
 * offsets. AssembleString writes the same four fields back, zero-padded, in that order.
 * EvaluateDefinitions sets the base class's line module width and readable-line flag from them.
 */
using System;
using System.Text;

namespace SylaRix.DefinitionElement
{
    /// <summary>
    /// Parameters of a Code 39 barcode, the block after the TAB of a #B element:
    /// Height (5) + Width_NarrowBar (2) + HumanReadable (1) + GS1 (1)
    /// </summary>
    public class Barcode_Code39 : Barcode
    {
        public Barcode_Code39(Label label, byte[] elementBytes)
        {
            Label = label;
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            BarcodeContent = Encoding.GetEncoding(1252).GetString(elementBytes);
            // Runs after the base members are set; any parse error leaves the constructor as a
            // LabelException.
            ParseProperties();
        }

        public int Height
        {
            get;
            set;
        }

        public int Width_NarrowBar
        {
            get;
            set;
        }

        public HumanReadable HumanReadable
        {
            get;
            set;
        }

        public bool GS1
        {
            get;
            set;
        }

        internal void ParseProperties()
        {
            try
            {
                // For "000800210": Height 80, Width_NarrowBar 2, HumanReadable 1 and GS1 false.
                // Only the character 1 at offset 8 gives true.
                this.Height = Int16.Parse(this.ElementString.Substring(0, 5));
                this.Width_NarrowBar = Int16.Parse(this.ElementString.Substring(5, 2));
                this.HumanReadable = (HumanReadable)Int16.Parse(this.ElementString.Substring(7, 1));
                this.GS1 = this.ElementString.Substring(8, 1) == "1";
                EvaluateDefinitions();
            }
            catch (Exception ex)
            {
                // Covers a short block, a non-digit, and a height over 32767, with the cause as
                // the inner exception.
                throw new LabelException("Error while parsing a Barcode_Code39", ex);
            }
        }

        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            stBuilder.Append(Height.ToString("00000"));
            stBuilder.Append(Width_NarrowBar.ToString("00"));
            stBuilder.Append(((int)HumanReadable).ToString("0"));
            stBuilder.Append(GS1 ? "1" : "0");

            // BarcodeContent and ElementBytes below are both replaced by the rebuilt parameter
            // block.
            BarcodeContent = stBuilder.ToString();

            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(BarcodeContent);
            ElementBytes = resultBytes;
            return resultBytes;
        }

        /// <summary>
        /// Not called by the setters, only by ParseProperties, so later property changes leave
        /// LineModuleWidth as it was.
        /// </summary>
        internal override void EvaluateDefinitions()
        {
            LineModuleWidth = Width_NarrowBar;
            HasReadableLine = HumanReadable != HumanReadable.None;
        }
    }
}
