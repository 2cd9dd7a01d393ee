/*
 * Message symbol of kind VI that holds the DefinitionVariable passed in; that reference may be
 * null.
 */
using SylaRix.DefinitionElement;

namespace SylaRix.MessageSymbols
{
    public sealed class Variable_VI_Input : BaseMessageSymbol
    {
        public Variable_VI_Input(DefinitionVariable definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VI;
        }
    }
}
