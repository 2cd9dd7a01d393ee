/*
 * A message symbol of kind V that holds a common variable number set by its constructor.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolCommonVariable : BaseMessageSymbol
    {
        /// <summary>
        /// Symbol is always V for this class.
        /// </summary>
        public MessageSymbolCommonVariable(int commonVariableNumber)
        {
            CommonVariableNumber = commonVariableNumber;
            Symbol = MessageSymbolCharacterEnum.V;
        }
        /// <summary>
        /// Common variable
        /// </summary>
        public int CommonVariableNumber { get; set; }
    }
}
