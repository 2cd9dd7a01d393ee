/*
 * Holds the settings of a Han Xin barcode, read from a 12-character fixed-width string and written
 * back in the same layout. The parsing constructor decodes the bytes into BarcodeContent and then
 * runs ParseProperties. ParseProperties fills the fields from ElementString and then calls
 * EvaluateDefinitions, which copies ModulSize into LineModuleWidth. AssembleString rebuilds
 * BarcodeContent from the fields and replaces ElementBytes.
 */
using System;
using System.Linq;
using System.Text;

namespace SylaRix.DefinitionElement
{
    public class Barcode_Hanxin : Barcode
    {
        public Barcode_Hanxin()
        {

        }

        public Barcode_Hanxin(Label label, byte[] elementBytes)
        {
            Label = label;
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            BarcodeContent = Encoding.GetEncoding(1252).GetString(elementBytes);
            ParseProperties();
        }

        public Hanxin_Size Size
        {
            get;
            set;
        }

        public int ModulSize
        {
            get;
            set;
        }

        public int MinSize
        {
            get;
            set;
        }

        public ECC ECC
        {
            get;
            set;
        }

        public InputMode InputMode
        {
            get;
            set;
        }

        public bool GS1
        {
            get;
            set;
        }

        /// <summary>
        /// Field offsets are: 0-1 size, 2-3 module size, 4-8 minimum size, 9 ECC, 10 input mode,
        /// and 11 the GS1 flag. Short or non-numeric text throws and is wrapped in LabelException.
        /// </summary>
        internal void ParseProperties()
        {
            try
            {
                this.Size = (Hanxin_Size)Int16.Parse(this.ElementString.Substring(0, 2));
                this.ModulSize = Int16.Parse(this.ElementString.Substring(2, 2));
                this.MinSize = Int16.Parse(this.ElementString.Substring(4, 5));
                this.ECC = (ECC)Int16.Parse(this.ElementString.Substring(9, 1));
                this.InputMode = (InputMode)Int16.Parse(this.ElementString.Substring(10, 1));
                // Only the character "1" sets GS1. Any other character, including "0", leaves it
                // false.
                this.GS1 = this.ElementString.Substring(11, 1) == "1";
                EvaluateDefinitions();


            }
            catch (Exception ex)
            {
                throw new LabelException("Error while parsing a Barcode_QR", ex);
            }
        }

        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            // Enum values are written as numbers padded to the widths read above. ECC and
            // InputMode each have a one-character slot, so they must stay within 0-9 to keep later
            // fields at their offsets.
            stBuilder.Append(((int)this.Size).ToString("00"));
            stBuilder.Append(this.ModulSize.ToString("00"));
            stBuilder.Append(this.MinSize.ToString("00000"));
            stBuilder.Append(((int)this.ECC).ToString("0"));
            stBuilder.Append(((int)this.InputMode).ToString("0"));
            if (GS1)
                stBuilder.Append("1");
            else
                stBuilder.Append("0");
            
            BarcodeContent = stBuilder.ToString();

            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(BarcodeContent);
            ElementBytes = resultBytes;
            return resultBytes;
        }

        /// <summary>
        /// HasReadableLine is always set to false for this barcode type.
        /// </summary>
        internal override void EvaluateDefinitions()
        {
            LineModuleWidth = ModulSize;
            HasReadableLine = false;
        }
    }
}
