/*
 * Text attribute; PrintableText sets Reverse for any nonzero script flag.
 */
namespace Labelparser
{
    public enum CharacterAttribute
    {
        Normal = 0,
        Reverse = 1,
        Inverse = Reverse
    }
}
