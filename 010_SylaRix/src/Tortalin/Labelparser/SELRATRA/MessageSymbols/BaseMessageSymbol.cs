using Tortalin.Labelparser.SELRATRA.DefinitionElement;

namespace Tortalin.Labelparser.SELRATRA.MessageSymbols
{
    /// <summary>
    ///     A abstract helper class for message symbols
    /// </summary>
    public abstract class BaseMessageSymbol
    {
        /// <summary>
        ///     Gets or sets the reference to a DE.
        /// </summary>
        /// <value>
        ///     The definition element.
        /// </value>
        public BaseDefinitionElement DefinitionElementReference { get; set; }

        /// <summary>
        ///     Gets or sets the symbol.
        /// </summary>
        /// <value>
        ///     The symbol.
        /// </value>
        public MessageSymbol Symbol { get; set; }
    }
}
