/*
 * Message symbol that references a one-day batch definition element and sets its symbol to D in
 * the constructor. It adds no other state.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionOneDayBatch : BaseMessageSymbol
    {
        public MessageSymbolDefinitionOneDayBatch(DefinitionOneDayBatch definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.D;
        }
    }
}
