/*
 * Placeholder for symbol Y, carrying no referenced definition element.
 */
namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public sealed class MessageSymbolAuditCodeLine1 : BaseMessageSymbol
    {
        public MessageSymbolAuditCodeLine1()
        { Symbol = MessageSymbolCharacterEnum.Y;
    }
    }
}
