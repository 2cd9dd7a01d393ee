using Tortalin.Labelparser.SELRATRA.DefinitionElement;

namespace Tortalin.Labelparser.SELRATRA.MessageSymbols
{
    /// <summary>
    ///     The Date-Variable message symbol [VD]
    /// </summary>
    public sealed class Variable_VD_Date : BaseMessageSymbol
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public Variable_VD_Date(DefinitionDate definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VD;
        }
    }
}
