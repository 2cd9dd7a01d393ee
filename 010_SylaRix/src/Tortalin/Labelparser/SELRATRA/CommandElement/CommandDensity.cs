namespace Tortalin.Labelparser.SELRATRA.CommandElement
{
    using System;
    using System.Text;

    /// <summary>
    ///     Density Command. Density or brightness of the marked fields in your message (reverse print, bar code, logo, etc.) can be adjusted in % of the maximum level with up to three digits.
    ///     Adjust range is 0 - 999%, typically you will have a higher intensity in the reversed fields of a message. The selected density stays active until it is redefined.
    /// </summary>
    public class CommandDensity : BaseCommandElement
    {
        /// <summary>Initializes a new instance of the <see cref="CommandDensity" /> class.</summary>
        /// <param name="properties">The properties.</param>
        /// <param name="elementBytes">The element bytes.</param>
        /// <param name="isInFormat">
        ///     if set to <c>true</c> [is in format].
        /// </param>
        public CommandDensity(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.X;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            this.Parse(properties);
        }

        /// <summary>
        ///     Gets or sets the density.
        /// </summary>
        /// <value>
        ///     The density.
        /// </value>
        public int Density { get; set; }

        /// <summary>
        ///     Parses the properties.
        /// </summary>
        /// <param name="properties">The string with the properties.</param>
        private void Parse(string properties)
        {
            try
            {
                // Only the text before the first "~" is read as the density.
                this.Density = int.Parse(properties.Split(new[] { '~' })[0]);
            }
            catch (Exception exception)
            {
                throw new LabelException("Error in parsing a CommandDensity of a label :" + properties, exception);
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
            // Density is written as three digits after X07, e.g. 80 becomes "X07080"; values above
            // 999 come out wider.
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC + "X07" + this.Density.ToString("000"));
        }
    }
}
