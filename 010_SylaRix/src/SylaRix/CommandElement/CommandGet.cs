/*
 * Splits property text into a two-digit command number and a free-text value, and writes them back
 * as Label.cESC, then "R", then the padded number and the value.
 */
using System;
using System.Text;

namespace SylaRix.CommandElement
{
    public class CommandGet : BaseCommandElement
    {
        public CommandGet(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.R;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            Parse(properties);
        }
        public int RCommand { get; set; }

        public string RValue { get; set; }

        public override void EvaluateMessage()
        {
        }

        private void Parse(string properties)
        {
            try
            {
                // For "07abc", RCommand is 7 and RValue is "abc". Text shorter than two characters
                // throws, and that exception is also wrapped in LabelException.
                RCommand = Int32.Parse(properties.Substring(0,2));
                RValue = properties.Substring(2);

            }
            catch (Exception ex)
            {
                throw new LabelException("Error in parsing a RCommand of a label :" + properties, ex);
            }
        }

        public override byte[] AssembleString()
        {
            // RCommand is padded back to two digits, so "07abc" is written again as "07abc".
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC.ToString() + "R" + this.RCommand.ToString("00")
                 + RValue);
        }
    }
}
