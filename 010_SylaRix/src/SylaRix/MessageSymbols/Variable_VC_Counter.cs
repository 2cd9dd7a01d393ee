/*
 * Message symbol of kind VC that holds the DefinitionCounter passed in; that reference may be
 * null.
 */
using SylaRix.DefinitionElement;

namespace SylaRix.MessageSymbols
{
    public sealed class Variable_VC_Counter : BaseMessageSymbol
    {
        public Variable_VC_Counter(DefinitionCounter definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VC;
        }
    }
}
