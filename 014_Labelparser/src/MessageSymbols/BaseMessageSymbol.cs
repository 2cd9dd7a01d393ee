/*
 * Abstract base pairing a symbol character with the definition element it refers to, if any.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public abstract class BaseMessageSymbol
    {
        public BaseDefinitionElement DefinitionElementReference { get; set; }

        public MessageSymbolCharacterEnum Symbol { get; set; }
    }
}
