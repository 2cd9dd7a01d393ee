namespace Tortalin.Labelparser.SELRATRA.CommandElement
{
    using System;
    using System.Text;

    /// <summary>
    ///     Speed Command. Used to scale character stretching and encoder input frequency for variable speed operation.
    ///     The speed setting ranging from 001 - 500 is a value relative to a maximum line speed. You define the print
    ///     to encoder ratio with this setting. Changing the message speed setting will also affect any print time
    ///     settings. Some messages with specific graphics or Barcodes may not automatically adjust print times
    ///     due to not being able to print any part of a character, while in the print cycle.
    ///     The speed setting will remain the same until changed with a new value and will be stored in the printer's
    ///     non volatile memory even when the power is switched off. The default setting from our test department
    ///     is 100.
    /// </summary>
    public class CommandSpeed : BaseCommandElement
    {
        /// <summary>Initializes a new instance of the <see cref="CommandSpeed" /> class.</summary>
        /// <param name="properties">The properties.</param>
        /// <param name="elementBytes">The element bytes.</param>
        /// <param name="isInFormat">if set to <c>true</c> [is in format].</param>
        public CommandSpeed(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.S;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            this.Parse(properties);
        }

        /// <summary>
        ///     Gets or sets the speed.
        /// </summary>
        /// <value>
        ///     The speed.
        /// </value>
        public int Speed { get; set; }

        /// <summary>
        ///     Parses the properties.
        /// </summary>
        /// <param name="properties">The string with the properties.</param>
        private void Parse(string properties)
        {
            try
            {
                // The whole text must be an integer; the range 001 to 500 from the summary is not
                // checked.
                this.Speed = int.Parse(properties);
            }
            catch (Exception exception)
            {
                throw new LabelException("Error in parsing a CommandSpeed of a label :" + properties, exception);
            }
        }

        /// <summary>
        ///     Evaluates the message.
        /// </summary>
        public override void EvaluateMessage()
        {
        }

        /// <summary>
        ///     Assembles the string.
        /// </summary>
        /// <returns>
        ///     An array of bytes.
        /// </returns>
        public override byte[] AssembleString()
        {
            // Speed is written as three digits, e.g. 100 becomes "S100"; values above 999 come out
            // wider.
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC + "S" + this.Speed.ToString("000"));
        }
    }
}
