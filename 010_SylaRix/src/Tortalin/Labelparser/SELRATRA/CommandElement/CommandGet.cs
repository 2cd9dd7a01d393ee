namespace Tortalin.Labelparser.SELRATRA.CommandElement
{
    using System;
    using System.Text;

    /// <summary>
    /// Parses a two-digit command number and the remaining value text and writes them back behind
    /// ESC.
    /// </summary>
    public class CommandGet : BaseCommandElement
    {
        /// <summary>Initializes a new instance of the <see cref="CommandGet" /> class.</summary>
        /// <param name="properties">The properties.</param>
        /// <param name="elementBytes">The element bytes.</param>
        /// <param name="isInFormat">
        ///     if set to <c>true</c> [is in format].
        /// </param>
        public CommandGet(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.R;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            this.Parse(properties);
        }

        /// <summary>
        ///     Gets or sets the get. (I don't know it exactly)
        /// </summary>
        /// <value>
        ///     The get.
        /// </value>
        public int RCommand { get; set; }

        /// <summary>
        ///     Gets or sets the get. (I don't know it exactly)
        /// </summary>
        /// <value>
        ///     The get.
        /// </value>
        public string RValue { get; set; }

        /// <summary>
        ///     Parses the properties.
        /// </summary>
        /// <param name="properties">The string with the properties.</param>
        private void Parse(string properties)
        {
            try
            {
                // The first two characters must be digits; the rest of the text, which may be
                // empty, is the value.
                this.RCommand = int.Parse(properties.Substring(0, 2));
                this.RValue = properties.Substring(2);
            }
            catch (Exception exception)
            {
                throw new LabelException("Error in parsing a RCommand of a label :" + properties, exception);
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
            // The command is written with its R element code.
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC + "R" + this.RCommand.ToString("00") + this.RValue);
        }
    }
}
