/*
 * Message symbol for the H specifier; it only records the seven-day batch definition element it
 * refers to and sets its symbol.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionSevenDayBatch : BaseMessageSymbol
    {
        public MessageSymbolDefinitionSevenDayBatch(DefinitionSevenDayBatch definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.H;
        }
 
    }
}
