/*
 * Symbol fixed to S; it sets no definition element, so that reference stays null.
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
