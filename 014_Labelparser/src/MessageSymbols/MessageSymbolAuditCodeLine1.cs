namespace Labelparser.MessageSymbols
{
    /// <summary>
    /// Represents the message symbol with Y symbol in the format specifier (specified in the definition).  
    /// </summary>
    public sealed class MessageSymbolAuditCodeLine1 : BaseMessageSymbol
    {
        public MessageSymbolAuditCodeLine1()
        {
            Symbol = MessageSymbolCharacterEnum.Y;
        }
    }
}
