/*
 * Holds the settings of a Databar barcode, read from an 18-character fixed-width digit string and
 * written back in the same layout. The parsing constructor decodes the bytes into BarcodeContent,
 * then ParseProperties reads the fields from ElementString. ParseProperties then calls
 * EvaluateDefinitions, which copies the narrow-bar width into LineModuleWidth. AssembleString
 * rebuilds BarcodeContent from the properties and replaces ElementBytes.
 */
using System;
using System.Linq;
using System.Text;

namespace SylaRix.DefinitionElement
{
    public class Barcode_Databar : Barcode
    {
        public Barcode_Databar()
        {
            
        }

        public Barcode_Databar(Label label, byte[] elementBytes)
        {
            Label = label;
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            BarcodeContent = Encoding.GetEncoding(1252).GetString(elementBytes);
            ParseProperties();
        }

        public Databar_Symbology Symbology
        {
            get;set;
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
        public int Height_HumanReadable
        {
            get;
            set;
        }
        public int SegmentsPerRow
        {
            get;
            set;
        }
        /// <summary>
        /// Field offsets are: 0-3 symbology, 4-8 height, 9-10 narrow bar width, 11-15
        /// human-readable height, and 16-17 segments per row. Each field goes through Int16.Parse,
        /// so a value above 32767, a non-digit or a short string throws, and the error is wrapped
        /// in LabelException.
        /// </summary>
        internal void ParseProperties()
        {
            try
            {
                this.Symbology = (Databar_Symbology)Int16.Parse(this.ElementString.Substring(0, 4));
                this.Height = Int16.Parse(this.ElementString.Substring(4, 5));
                this.Width_NarrowBar = Int16.Parse(this.ElementString.Substring(9, 2));
                this.Height_HumanReadable = Int16.Parse(this.ElementString.Substring(11, 5));
                this.SegmentsPerRow = Int16.Parse(this.ElementString.Substring(16, 2));
                EvaluateDefinitions();
                

            }
            catch (Exception ex)
            {
                throw new LabelException("Error while parsing a Barcode_Code39", ex);
            }
        }

        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            // Each field is zero-padded to the width ParseProperties reads, so parsed values
            // return to the same offsets. For example, Height 120 is written as "00120".
            stBuilder.Append(((int)Symbology).ToString("0000"));
            stBuilder.Append(Height.ToString("00000"));
            stBuilder.Append(Width_NarrowBar.ToString("00"));
            stBuilder.Append(Height_HumanReadable.ToString("00000"));
            stBuilder.Append(SegmentsPerRow.ToString("00"));

            BarcodeContent = stBuilder.ToString();

            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(BarcodeContent);
            ElementBytes = resultBytes;
            return resultBytes;
        }

        /// <summary>
        /// HasReadableLine is set to false whatever value Height_HumanReadable holds.
        /// </summary>
        internal override void EvaluateDefinitions()
        {
            LineModuleWidth = Width_NarrowBar;
            HasReadableLine = false;
        }
    }
}
