/*
 * Placeholder for symbol D that points at a one-day batch definition, or at null if the lookup
 * cast fails.
 */
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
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
