/*
 * Reads a speed number from property text and writes it back as Label.cESC, then "S", then the
 * speed padded to at least three digits, encoded with code page 1252.
 */
using System;
using System.Text;

namespace SylaRix.CommandElement
{
    public class CommandSpeed : BaseCommandElement
    {
        public CommandSpeed(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.S;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            Parse(properties);
        }
        public int Speed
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

                // The whole text must be an integer, so "05" gives 5. Non-numeric text is wrapped
                // in LabelException.
                this.Speed = int.Parse(properties);
            }
            catch (Exception ex)
            {
                throw new LabelException("Error in parsing a CommandSpeed of a label :" + properties, ex);
            }
        }

        public override byte[] AssembleString()
        {
            // Speed 5 is written as "005"; 1234 keeps all four digits.
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC.ToString() + "S" + this.Speed.ToString("000"));
        }
    }
}
