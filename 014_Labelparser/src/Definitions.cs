/*
 * Empty class with only a parameterless constructor and no state.
 */
namespace Labelparser
{
    public class Definitions
    {
        public Definitions()
        {
        }
    }
}
