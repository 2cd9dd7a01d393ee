/*
 * Placeholder for symbol H that points at a seven-day batch definition, or null when the lookup
 * cast fails.
 */
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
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
