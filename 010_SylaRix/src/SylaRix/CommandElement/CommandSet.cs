/*
 * Parses a two-digit command number and a value, and writes them back as Label.cESC, then "X",
 * then the number and the value. A trailing Label.cFF on the value is not kept in the value; it
 * sets IsInFormat instead.
 */
using System;
using System.Text;

namespace SylaRix.CommandElement
{
    public class CommandSet : BaseCommandElement
    {
        public CommandSet(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.X;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            Parse(properties);
        }
        public int XCommand { get; set; }

        public string XValue { get; set; }

        public override void EvaluateMessage()
        {
        }

        private void Parse(string properties)
        {
            try
            {
                // For "05abc", XCommand is 5 and XValue is "abc". Text shorter than two characters
                // throws and is wrapped in LabelException below.
                this.XCommand = Int32.Parse(properties.Substring(0, 2));
                this.XValue =properties.Substring(2) ;


                // The marker is stripped from XValue and kept only in IsInFormat, so
                // AssembleString does not write it back. Text without the marker keeps the
                // isInFormat argument already assigned in the constructor.
                if (this.XValue.EndsWith(Label.cFF.ToString()))
                {
                    this.IsInFormat = true;
                    XValue = this.XValue.Substring(0, this.XValue.Length - 1); 
                }

            }
            catch (Exception ex)
            {
                throw new LabelException("Error in parsing a XCommand of a label :" + properties, ex);
            }
        }

        public override byte[] AssembleString()
        {
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC.ToString() + "X" + this.XCommand.ToString("00")
                 + XValue);
        }
    }
}
