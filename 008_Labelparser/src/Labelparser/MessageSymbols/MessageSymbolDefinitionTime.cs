/*
 * Placeholder symbol tagged W that keeps the time definition looked up by element number, which
 * may be null.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionTime : BaseMessageSymbol
    {
        public MessageSymbolDefinitionTime(DefinitionTime  definitionElementReference)
        {
            Symbol = MessageSymbolCharacterEnum.W;
            DefinitionElementReference = definitionElementReference;

        }
    }
}
