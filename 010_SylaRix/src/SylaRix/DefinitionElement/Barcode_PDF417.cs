/*
 * Reads and writes the fixed-width digit block of a PDF417 barcode element. The constructor
 * decodes the bytes as code page 1252 into BarcodeContent and calls ParseProperties.
 * ParseProperties cuts ElementString into fields and then calls EvaluateDefinitions, which copies
 * ModulSize into the base layout values. AssembleString goes the other way: it writes each
 * property back zero-padded and replaces both BarcodeContent and ElementBytes with the result.
 */
using System;
using System.Text;

namespace SylaRix.DefinitionElement
{
    /// <summary>
    /// Parameters of a PDF417 barcode, the block after the TAB of a #B element:
    /// ModulSize (2) + Columns (3) + Rows (3) + MaxPencilWidth (3) + CharacterSet (1) + GS1 (1)
    /// </summary>
    public class Barcode_PDF417 : Barcode
    {
        public Barcode_PDF417(Label label, byte[] elementBytes)
        {
            Label = label;
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            BarcodeContent = Encoding.GetEncoding(1252).GetString(elementBytes);
            // Any parse failure comes out here as LabelException, so a malformed block stops
            // construction.
            ParseProperties();
        }

        public int ModulSize
        {
            get;
            set;
        }

        public int Columns
        {
            get;
            set;
        }

        public int Rows
        {
            get;
            set;
        }

        public int MaxPencilWidth
        {
            get;
            set;
        }

        public CharacterSet CharacterSet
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
                // The offsets add up as 2+3+3+3+1, which puts GS1 at index 12, so at least 13
                // characters are needed. Example: "0300500001010" gives ModulSize 3, Columns 5,
                // Rows 0, MaxPencilWidth 10, CharacterSet 1 and GS1 false.
                this.ModulSize = Int16.Parse(this.ElementString.Substring(0, 2));
                this.Columns = Int16.Parse(this.ElementString.Substring(2, 3));
                this.Rows = Int16.Parse(this.ElementString.Substring(5, 3));
                this.MaxPencilWidth = Int16.Parse(this.ElementString.Substring(8, 3));
                this.CharacterSet = (CharacterSet)Int16.Parse(this.ElementString.Substring(11, 1));
                // Only "1" counts as true; any other character gives false.
                this.GS1 = this.ElementString.Substring(12, 1) == "1";
                EvaluateDefinitions();
            }
            catch (Exception ex)
            {
                throw new LabelException("Error while parsing a Barcode_PDF417", ex);
            }
        }

        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            // Each field is padded to the width it is parsed with. A wider value, such as 1000 for
            // Columns, is written in full and shifts every later field.
            stBuilder.Append(ModulSize.ToString("00"));
            stBuilder.Append(Columns.ToString("000"));
            stBuilder.Append(Rows.ToString("000"));
            stBuilder.Append(MaxPencilWidth.ToString("000"));
            stBuilder.Append(((int)CharacterSet).ToString("0"));
            stBuilder.Append(GS1 ? "1" : "0");

            BarcodeContent = stBuilder.ToString();

            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(BarcodeContent);
            ElementBytes = resultBytes;
            return resultBytes;
        }

        internal override void EvaluateDefinitions()
        {
            LineModuleWidth = ModulSize;
            // Here PDF417 never gets a readable line, whatever its parameters.
            HasReadableLine = false;
        }
    }
}
