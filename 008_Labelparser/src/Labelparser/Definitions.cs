/*
 * Declares an empty class whose only member is a parameterless constructor.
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
