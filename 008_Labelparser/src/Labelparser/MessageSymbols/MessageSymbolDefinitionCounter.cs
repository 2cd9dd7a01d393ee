/*
 * Placeholder symbol tagged C that stores the counter definition it was given, which may be null
 * when the lookup found no DefinitionCounter.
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
