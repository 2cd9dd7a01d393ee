/*
 * Reads a quantity from property text and writes it back as Label.cESC, then "Q", then the
 * quantity padded to at least five digits, encoded with code page 1252.
 */
using System;
using System.Text;

namespace SylaRix.CommandElement
{
    public class CommandQuantity : BaseCommandElement
    {
        public CommandQuantity(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.Q;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            Parse(properties);
        }
        public int Quantity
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

                // The whole text must be an integer. int.Parse allows surrounding whitespace and a
                // leading sign, so " 12" gives 12.
                this.Quantity = int.Parse(properties);
            }
            catch (Exception ex)
            {
                throw new LabelException("Error in parsing a CommandQuantity of a label :" + properties, ex);
            }
        }

        public override byte[] AssembleString()
        {
            // Quantity 12 is written as "00012".
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC.ToString() + "Q" + this.Quantity.ToString("00000"));
        }
    }
}
