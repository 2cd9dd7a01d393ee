/*
 * Base of the placeholders found in message text: a symbol letter and, where given, the referenced
 * definition element.
 */
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public abstract class BaseMessageSymbol
    {
        public BaseDefinitionElement DefinitionElementReference { get; set; }

        public MessageSymbolCharacterEnum Symbol { get; set; }
    }
}
