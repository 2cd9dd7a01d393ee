/*
 * Placeholder symbol tagged D that keeps the one-day batch definition named by the placeholder's
 * element number, or null if the lookup's cast failed.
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
