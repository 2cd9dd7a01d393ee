namespace Tortalin.Labelparser.SELRATRA.CommandElement
{
    using System;
    using System.Text;

    /// <summary>
    ///     The command element for defining commands (only if the message element has Print properties and Command Format)
    /// </summary>
    /// <remarks>
    ///     <para>
    ///     The Command Sets the overall properties of the label (Time, Pulse Time, Font, Word- Wrap, etc..). It corresponds 
    ///     to the "command level" in traditional coders (Speed, Set, Quantity, Density, etc.).
    ///     </para>
    ///     <para>
    ///     These properties must be surrounded by the "Print = Level" attribute in the label message
    ///     </para>
    /// </remarks>
    public class CommandSet : BaseCommandElement
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CommandSet"/> class.
        ///     This is for properties like Tm (my Time), Tw (word wrap), Fo (font)
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="elementBytes">The element bytes.</param>
        /// <param name="isInFormat">
        /// if set to <c>true</c> [is in format].
        /// </param>
        public CommandSet(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.X;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            this.Parse(properties);
        }

        /// <summary>
        ///     Gets or sets the x command.
        /// </summary>
        /// <value>
        ///     The x command.
        /// </value>
        public int XCommand { get; set; }

        /// <summary>
        ///     Gets or sets the x value.
        /// </summary>
        /// <value>
        ///     The x value.
        /// </value>
        public string XValue { get; set; }

        /// <summary>
        ///     Parses the properties.
        /// </summary>
        /// <param name="properties">The string with the properties.</param>
        /// <example>
        /// <![CDATA[
        /// <ESC>X24Tm1|09712310001110 <ESC>X21L104~1<FF>
        /// ]]>
        /// </example>
        private void Parse(string properties)
        {
            try
            {
                // The first two characters give the command number, e.g. "24" in "24Tm1|..."; the
                // rest is the value.
                this.XCommand = int.Parse(properties.Substring(0, 2));
                this.XValue = properties.Substring(2);

                // A trailing form feed marks the command as in format and is removed from the
                // value. AssembleString does not add it back, so IsInFormat alone records it.
                if (this.XValue.EndsWith(Label.cFF.ToString()))
                {
                    this.IsInFormat = true;
                    this.XValue = this.XValue.Substring(0, this.XValue.Length - 1);
                }
            }
            catch (Exception exception)
            {
                throw new LabelException("Error in parsing a XCommand of a label :" + properties, exception);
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
            // The number is written as two digits so the text reads back through Substring(0, 2).
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC + "X" + this.XCommand.ToString("00") + this.XValue);
        }
    }
}
