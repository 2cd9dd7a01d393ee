/*
 * Message symbol of kind VX that holds the DefinitionFreeVariable passed in; that reference may be
 * null.
 */
using SylaRix.DefinitionElement;

namespace SylaRix.MessageSymbols
{
    public sealed class Variable_VX_Free : BaseMessageSymbol
    {
        public Variable_VX_Free(DefinitionFreeVariable definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VX;
        }
    }
}
