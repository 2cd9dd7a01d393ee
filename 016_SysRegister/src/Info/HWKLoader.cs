/*
 * Hardware key of this machine for one application, and the check of an unlock key against it.
 * The key is the start of the machine-bound id that QLicense gives the application
 * (LicenseHandler.GenerateUID: SHA-256 of the application name and this machine's id).
 */
using System.Linq;
using QLicense;

namespace SysRegister.Info
{
    public class HWKLoader
    {
        public HWKLoader(string appName)
        {
            string uid = LicenseHandler.GenerateUID(appName);
            // Five groups of four hex digits, e.g. 3F2A-09C1-77B4-E0D5-1A6C.
            HW_ID = string.Join("-", Enumerable.Range(0, 5).Select(i => uid.Substring(4 * i, 4)));
        }

        /// <summary>This machine's hardware key for the application.</summary>
        public string HW_ID { get; }

        /// <summary>
        /// Whether the unlock key was made for this hardware key. Unlock keys are made from the
        /// hardware key by the owner's algorithm, which is not in the code: every key is refused.
        /// </summary>
        public bool checkLicenseKey(string swKey, string hwKey)
        {
            return false;
        }
    }
}
