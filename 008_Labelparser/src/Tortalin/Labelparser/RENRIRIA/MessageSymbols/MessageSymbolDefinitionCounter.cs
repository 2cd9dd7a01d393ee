/*
 * Placeholder for symbol C pointing at a counter definition; the reference is null when the
 * factory's cast finds no DefinitionCounter.
 */
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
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
