/*
 * Placeholder symbols for the two audit code lines, tagged Y and Z; neither refers to a definition
 * element.
 */
namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolAuditCodeLine1 : BaseMessageSymbol
    {
        public MessageSymbolAuditCodeLine1()
        {
            Symbol = MessageSymbolCharacterEnum.Y;
        }
    }
     
    public sealed class MessageSymbolAuditCodeLine2 : BaseMessageSymbol
    {
        public MessageSymbolAuditCodeLine2()
        {
            Symbol = MessageSymbolCharacterEnum.Z;
        }

        
    }
}
