/*
 * Placeholder symbol tagged V holding a common variable number; the factory passes 0 when the
 * number cannot be parsed.
 */
namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolCommonVariable : BaseMessageSymbol
    {
        public MessageSymbolCommonVariable(int commonVariableNumber)
        {
            CommonVariableNumber = commonVariableNumber;
            Symbol = MessageSymbolCharacterEnum.V;
        }

        public int CommonVariableNumber { get; set; }
    }
}
