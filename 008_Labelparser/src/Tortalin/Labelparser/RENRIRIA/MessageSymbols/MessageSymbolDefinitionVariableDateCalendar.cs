/*
 * Placeholder for symbol F pointing at a calendar date definition; it is null when the lookup cast
 * does not match.
 */
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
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
