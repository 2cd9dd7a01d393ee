/*
 * Placeholder for symbol S, with no definition element reference.
 */
namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public sealed class MessageSymbolChecksum : BaseMessageSymbol
    {
        public MessageSymbolChecksum()
        { Symbol = MessageSymbolCharacterEnum.S;
    }
}
}
