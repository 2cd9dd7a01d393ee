namespace Tortalin.Labelparser.SELRATRA.CommandElement
{
    using System.Collections.Generic;

    using Tortalin.Labelparser.SELRATRA.DefinitionElement;
    using Tortalin.Labelparser.SELRATRA.MessageSymbols;

    /// <summary>
    ///     Base class for all command elements like Speed, Density, Quantity, Set, Replace, Delete, Insert and Get.
    /// </summary>
    public abstract class BaseCommandElement : IElement
    {
        /// <summary>
        ///     Gets or sets the associated label.
        /// </summary>
        /// <value>
        ///     The associated label.
        /// </value>
        public Label AssociatedLabel { get; set; }

        /// <summary>
        ///     Gets the length of the element data.
        /// </summary>
        /// <value>
        ///     The length of the element data.
        /// </value>
        public int ElementDataLength => this.ElementBytes.Length;

        /// <summary>
        ///     Gets or sets the element bytes.
        /// </summary>
        /// <value>
        ///     The element bytes.
        /// </value>
        public byte[] ElementBytes { get; set; }

        /// <summary>
        ///     Gets the message symbols.
        /// </summary>
        /// <value>
        ///     The message symbols.
        /// </value>
        public List<BaseMessageSymbol> MessageSymbols = new List<BaseMessageSymbol>();

        /// <summary>
        ///     Gets the element code.
        /// </summary>
        /// <value>
        ///     The element code.
        /// </value>
        public ElementCodeTypes ElementCode { get; set; }

        /// <summary>
        ///     Gets or sets the message.
        /// </summary>
        /// <value>
        ///     The message.
        /// </value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in format like TABs, CRs or FNC characters.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is in format; otherwise, <c>false</c>.
        /// </value>
        public bool IsInFormat { get; set; }

        /// <summary>
        ///     Evaluates the message.
        /// </summary>
        public abstract void EvaluateMessage();

        /// <summary>
        ///     Assembles the string.
        /// </summary>
        /// <returns>
        ///     An array of bytes.
        /// </returns>
        public abstract byte[] AssembleString();
    }
}
