using Tortalin.Labelparser.SELRATRA.DefinitionElement;

namespace Tortalin.Labelparser.SELRATRA.MessageSymbols
{
    /// <summary>
    /// The Free-Variable message symbol [VX]
    /// </summary>
    public sealed class Variable_VX_Free : BaseMessageSymbol
    {
        /// <summary>
        /// Parameterized constructor
        /// </summary>
        public Variable_VX_Free(DefinitionFreeVariable definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VX;
        }
    }
}
