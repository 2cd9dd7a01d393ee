/*
 * Defines numeric SLIc error codes, with command errors numbered upward from the 0x1000 base.
 */
namespace Quavedex.SLIcAPI.Messages
{
    public class Errors
    {
        internal static class DefineConstants
        {
            public const int ERROR_BASE_CMD = 0x1000;
        }

        public enum SLIcError
        {
            UnhandledCommand = DefineConstants.ERROR_BASE_CMD + 0, // 4096
        }
    }
}
