/*
 * Placeholder symbol tagged H that keeps the seven-day batch definition named by the placeholder's
 * element number, or null if the cast failed.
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
