/*
 * Placeholder for symbol K pointing at a shift-code definition, or at null if the lookup cast
 * fails.
 */
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public sealed class MessageSymbolDefinitionShiftCode : BaseMessageSymbol
    {
        public MessageSymbolDefinitionShiftCode(DefinitionShiftCode definitionElementReference)
        {Symbol = MessageSymbolCharacterEnum.K; 
            DefinitionElementReference = definitionElementReference;
        }
    }
}
