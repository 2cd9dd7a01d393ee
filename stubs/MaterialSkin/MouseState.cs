/*
 * Stand-in for the MaterialSkinPlus library's mouse state (the library is not served); the
 * callers only set HOVER.
 */
namespace MaterialSkinPlus
{
    public enum MouseState
    {
        HOVER
    }
}
