using Tortalin.Labelparser.SELRATRA.DefinitionElement;

namespace Tortalin.Labelparser.SELRATRA.MessageSymbols
{
    /// <summary>
    ///     The Counter-Variable message symbol [VC]
    /// </summary>
    public sealed class Variable_VC_Counter : BaseMessageSymbol
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public Variable_VC_Counter(DefinitionCounter definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VC;
        }
    }
}
