/*
 * Placeholder for symbol V holding a common variable number; the factory passes 0 when the number
 * is missing or unparsable.
 */
namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public sealed class MessageSymbolCommonVariable : BaseMessageSymbol
    {
        public int CommonVariableNumber { get; set; }
        public MessageSymbolCommonVariable(int commonVariableNumber)
        {
            CommonVariableNumber = commonVariableNumber;
            Symbol = MessageSymbolCharacterEnum.V;
        }
    }
}
