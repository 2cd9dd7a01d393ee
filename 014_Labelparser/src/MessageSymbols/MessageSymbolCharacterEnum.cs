/*
 * Symbol letters a message symbol can carry, plus UNDEFINED.
 */
namespace Labelparser.MessageSymbols
{
    public enum MessageSymbolCharacterEnum
    {
        V,
        A,
        N,
        C,
        D,
        H,
        F,
        W,
        Y,
        Z,
        K,
        S,
        UNDEFINED
    }
}
