namespace Tortalin.Labelparser.SELRATRA.CommandElement
{
    using System;
    using System.Text;

    /// <summary>
    ///     Quantity Command. Sets the number of labels are to be printed. Print runs start with a command in quantity mode, all other modes will be ignored while
    ///     receiving a label printing order. The first print command in labelling mode will take quantity value to start any required labelling.
    /// </summary>
    public class CommandQuantity : BaseCommandElement
    {
        /// <summary>Initializes a new instance of the <see cref="CommandQuantity" /> class.</summary>
        /// <param name="properties">The properties.</param>
        /// <param name="elementBytes">The element bytes.</param>
        /// <param name="isInFormat">
        ///     if set to <c>true</c> [is in format].
        /// </param>
        public CommandQuantity(string properties, byte[] elementBytes, bool isInFormat = false)
        {
            this.ElementCode = ElementCodeTypes.Q;
            this.ElementBytes = elementBytes;
            this.IsInFormat = isInFormat;
            this.Parse(properties);
        }

        /// <summary>
        ///     Gets or sets the quantity.
        /// </summary>
        /// <value>
        ///     The quantity.
        /// </value>
        public int Quantity { get; set; }

        /// <summary>
        ///     Parse the properties.
        /// </summary>
        /// <param name="properties">The string with the properties.</param>
        private void Parse(string properties)
        {
            try
            {
                // The whole text must be an integer; surrounding whitespace is allowed by
                // int.Parse.
                this.Quantity = int.Parse(properties);
            }
            catch (Exception exception)
            {
                throw new LabelException("Error in parsing a CommandQuantity of a label :" + properties, exception);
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
            // Quantity is written as five digits, e.g. 25 becomes "00025"; values above 99999 come
            // out wider.
            return Encoding.GetEncoding(1252).GetBytes(Label.cESC + "Q" + this.Quantity.ToString("00000"));
        }
    }
}
