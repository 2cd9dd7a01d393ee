/*
 * Enumerates the character classes allowed in message key symbols.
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
       /// <summary>
       /// Takes implicit value 12, after the letter classes.
       /// </summary>
       UNDEFINED
    }
}
