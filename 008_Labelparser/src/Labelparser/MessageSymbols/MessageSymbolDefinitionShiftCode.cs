/*
 * Placeholder symbol tagged K that keeps the shift code definition looked up by element number,
 * which may be null.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionShiftCode : BaseMessageSymbol
    {
        public MessageSymbolDefinitionShiftCode(DefinitionShiftCode definitionElementReference)
        {
            Symbol = MessageSymbolCharacterEnum.K;
            DefinitionElementReference = definitionElementReference;
        }
    }
}
