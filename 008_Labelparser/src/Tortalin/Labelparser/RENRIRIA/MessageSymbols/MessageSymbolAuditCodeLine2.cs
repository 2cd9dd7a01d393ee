/*
 * Placeholder for symbol Z, also without a referenced definition element.
 */
namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public sealed class MessageSymbolAuditCodeLine2 : BaseMessageSymbol
    {
        public MessageSymbolAuditCodeLine2()
        { Symbol = MessageSymbolCharacterEnum.Z;
    }
    }
}
