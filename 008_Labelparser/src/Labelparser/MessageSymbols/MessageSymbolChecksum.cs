/*
 * Placeholder symbol tagged S; it carries no definition element reference.
 */
namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolChecksum : BaseMessageSymbol
    {
        public MessageSymbolChecksum()
        {
            Symbol = MessageSymbolCharacterEnum.S;
        }
    }
}
