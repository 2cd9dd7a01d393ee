/*
 * Message symbol that references a counter definition element and sets its symbol to C in the
 * constructor. It adds no other state.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionCounter : BaseMessageSymbol
    {
        public MessageSymbolDefinitionCounter(DefinitionCounter definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.C;
        }
    }
}
