/*
 * Placeholder for symbol W pointing at a time definition; the reference is null if the cast fails.
 */
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public sealed class MessageSymbolDefinitionTime : BaseMessageSymbol
    {
        public MessageSymbolDefinitionTime(DefinitionTime definitionElementReference)
        {Symbol = MessageSymbolCharacterEnum.W;
            DefinitionElementReference=definitionElementReference;
        }
    }
}
