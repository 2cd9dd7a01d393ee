/*
 * Two text attributes; PrintableText picks Reverse when its seventh property is nonzero.
 */
namespace Tortalin.Labelparser.RENRIRIA
{
    public enum CharacterAttribute
        {
            Normal=0,
            Reverse=1
        }
}
