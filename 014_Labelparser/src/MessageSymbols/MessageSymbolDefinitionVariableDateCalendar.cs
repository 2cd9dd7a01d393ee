/*
 * Symbol F tied to a DefinitionVariableDateCalendar. Its constructor sets the reference before the
 * symbol, which is harmless because the two properties do not depend on each other.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionVariableDateCalendar : BaseMessageSymbol
    {
        public MessageSymbolDefinitionVariableDateCalendar(DefinitionVariableDateCalendar definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.F;
        }
    }
}
