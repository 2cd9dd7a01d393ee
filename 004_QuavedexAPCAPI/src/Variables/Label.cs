/*
 * The label's variables on the printer, reached through the APCAPI instance it belongs to
 * (APCAPI.Label).
 */
namespace Quavedex.APCAPI.Variables
{
    public class Label
    {
        private readonly APCAPI _api;

        public Label(APCAPI api)
        {
            _api = api;
        }
    }
}
