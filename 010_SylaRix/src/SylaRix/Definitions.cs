/*
 * An empty class whose only member is a parameterless constructor.
 */
namespace SylaRix
{
    public class Definitions
    {
        #region Constructor

        public Definitions()
        {
        }

        #endregion


    }
}
