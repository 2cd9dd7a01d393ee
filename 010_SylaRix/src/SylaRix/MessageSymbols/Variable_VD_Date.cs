/*
 * Message symbol of kind VD that holds the DefinitionDate passed in; that reference may be null.
 */
using SylaRix.DefinitionElement;

namespace SylaRix.MessageSymbols
{
    public sealed class Variable_VD_Date : BaseMessageSymbol
    {
        public Variable_VD_Date(DefinitionDate definitionElementReference)
        {
            Symbol = MessageSymbol.VD;
            DefinitionElementReference = definitionElementReference;
        }
    }
}
