/*
 * Message symbol of kind VF that holds the DefinitionFormula passed in; that reference may be
 * null.
 */
using SylaRix.DefinitionElement;

namespace SylaRix.MessageSymbols
{
    public sealed class Variable_VF_Formula : BaseMessageSymbol
    {
        public Variable_VF_Formula(DefinitionFormula definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VF;
        }
    }
}
