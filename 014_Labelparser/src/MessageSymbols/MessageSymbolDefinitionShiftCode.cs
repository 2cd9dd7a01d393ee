/*
 * Symbol K tied to a DefinitionShiftCode. The typed constructor parameter fixes the element type
 * at creation, but the public base setters still allow reassignment.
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
