using Tortalin.Labelparser.SELRATRA.DefinitionElement;

namespace Tortalin.Labelparser.SELRATRA.MessageSymbols
{
    /// <summary>
    ///     The Formula-Variable message symbol [VF]
    /// </summary>
    public sealed class Variable_VF_Formula : BaseMessageSymbol
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public Variable_VF_Formula(DefinitionFormula definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VF;
        }
    }
}
