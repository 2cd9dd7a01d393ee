/*
 * Reads and writes the twelve-character parameter block of a Datamatrix barcode element. Unlike
 * the linear barcodes, it carries no height or bar widths. ParseProperties reads Size, ModulSize,
 * MinSize, ECC, InputMode and GS1 from ElementString at fixed offsets, and AssembleString writes
 * them back zero-padded in the same order. EvaluateDefinitions derives the base class's line
 * module width from the module size.
 */
using System;
using System.Text;

namespace SylaRix.DefinitionElement
{
    /// <summary>
    /// Parameters of a Datamatrix barcode, the block after the TAB of a #B element:
    /// Size (2) + ModulSize (2) + MinSize (5) + ECC (1) + InputMode (1) + GS1 (1)
    /// </summary>
    public class Barcode_Datamatrix : Barcode
    {
        public Barcode_Datamatrix(Label label, byte[] elementBytes)
        {
            Label = label;
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            BarcodeContent = Encoding.GetEncoding(1252).GetString(elementBytes);
            // Called after the base members are assigned; a malformed block makes construction
            // fail with a LabelException.
            ParseProperties();
        }

        public int Size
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

        internal void ParseProperties()
        {
            try
            {
                // Offsets traced for "100500100201": Size 10, ModulSize 5, MinSize 100, ECC 2,
                // InputMode 0 and GS1 true.
                this.Size = Int16.Parse(this.ElementString.Substring(0, 2));
                this.ModulSize = Int16.Parse(this.ElementString.Substring(2, 2));
                this.MinSize = Int16.Parse(this.ElementString.Substring(4, 5));
                // ECC and InputMode are each one digit, cast directly to their enums.
                this.ECC = (ECC)Int16.Parse(this.ElementString.Substring(9, 1));
                this.InputMode = (InputMode)Int16.Parse(this.ElementString.Substring(10, 1));
                this.GS1 = this.ElementString.Substring(11, 1) == "1";
                EvaluateDefinitions();
            }
            catch (Exception ex)
            {
                // A block under twelve characters, a non-digit, or a MinSize over 32767 all end
                // here, with the cause as the inner exception.
                throw new LabelException("Error while parsing a Barcode_Datamatrix", ex);
            }
        }

        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            stBuilder.Append(Size.ToString("00"));
            stBuilder.Append(ModulSize.ToString("00"));
            // MinSize takes five digits, so 100 is written as 00100 and the later fields keep
            // their offsets.
            stBuilder.Append(MinSize.ToString("00000"));
            stBuilder.Append(((int)ECC).ToString("0"));
            stBuilder.Append(((int)InputMode).ToString("0"));
            stBuilder.Append(GS1 ? "1" : "0");

            BarcodeContent = stBuilder.ToString();

            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(BarcodeContent);
            ElementBytes = resultBytes;
            return resultBytes;
        }

        internal override void EvaluateDefinitions()
        {
            // With no narrow bar, ModulSize sets the line module width, and HasReadableLine is
            // false whatever the block holds.
            LineModuleWidth = ModulSize;
            HasReadableLine = false;
        }
    }
}
