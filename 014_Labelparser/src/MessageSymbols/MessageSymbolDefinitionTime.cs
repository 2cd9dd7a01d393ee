/*
 * Symbol W tied to a DefinitionTime. The typed parameter limits what the constructor accepts,
 * though the base reference itself holds any BaseDefinitionElement.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionTime : BaseMessageSymbol
    {
        public MessageSymbolDefinitionTime(DefinitionTime definitionElementReference)
        {
            Symbol = MessageSymbolCharacterEnum.W;

            DefinitionElementReference = definitionElementReference;
        }
    }
}
