/*
 * Placeholder symbol tagged F that keeps the variable calendar date definition looked up by
 * element number, which may be null.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionVariableDateCalendar : BaseMessageSymbol
    {
        public MessageSymbolDefinitionVariableDateCalendar( DefinitionVariableDateCalendar definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.F;
        }
    }
}
