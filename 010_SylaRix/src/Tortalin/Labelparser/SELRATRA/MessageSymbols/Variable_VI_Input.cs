using Tortalin.Labelparser.SELRATRA.DefinitionElement;

namespace Tortalin.Labelparser.SELRATRA.MessageSymbols
{
    /// <summary>
    ///     The Input-Variable message symbol [VI]
    /// </summary>
    public sealed class Variable_VI_Input : BaseMessageSymbol
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public Variable_VI_Input(DefinitionVariable definitionElementReference)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbol.VI;
        }
    }
}
