namespace Labelparser.MessageSymbols
{
    /// <summary>
    /// Represents the message symbol with Z symbol in the format specifier (specified in the definition).  
    /// </summary>
    public sealed class MessageSymbolAuditCodeLine2 : BaseMessageSymbol
    {
        public MessageSymbolAuditCodeLine2()
        {
            Symbol = MessageSymbolCharacterEnum.Z;
        }
    }
}
