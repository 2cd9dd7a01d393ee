/*
 * Reads a density number from property text and writes it back as a code page 1252 command:
 * Label.cESC, then "X07", then the density padded to at least three digits.
 */
using System;
using System.Text;

namespace SylaRix.CommandElement
{
    public class CommandDensity : BaseCommandElement
    {
        public CommandDensity(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.X;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            Parse(properties);
        }
        public int Density
        {
            get;
            set;
        }

        public override void EvaluateMessage()
        {
        }

        private void Parse(string properties)
        {
            try
            {

                // Only the text before the first '~' counts, so "12~abc" gives Density 12.
                // Non-numeric text raises an exception, which is wrapped in LabelException below.
                this.Density = int.Parse(properties.Split('~')[0]);
            }
            catch (Exception ex)
            {
                throw new LabelException("Error in parsing a CommandDensity of a label :" + properties, ex);
            }
        }

        public override byte[] AssembleString()
        {
            // Density 5 is written as "005". The "000" format sets only a minimum width, so 1234
            // is written as "1234".
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC.ToString() + "X07" + this.Density.ToString("000"));
        }
    }
}
