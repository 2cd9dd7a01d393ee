/*
 * Hardware key of this machine for one application, and the check of an unlock key against it.
 * The key is computed from what Mono offers on any system: the machine id (/etc/machine-id, else
 * /var/lib/dbus/machine-id), else the first network MAC address; it is empty when neither is there.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace SysRegister.Info
{
    public class HWKLoader
    {
        public HWKLoader(string appName)
        {
            string machine = MachineId();
            if (machine == null)
                return;
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(machine + "|" + appName));
                // Five groups of four hex digits, e.g. 3F2A-09C1-77B4-E0D5-1A6C.
                HW_ID = string.Join("-", Enumerable.Range(0, 5).Select(i => hash[2 * i].ToString("X2") + hash[2 * i + 1].ToString("X2")));
            }
        }

        /// <summary>This machine's hardware key for the application.</summary>
        public string HW_ID { get; } = "";

        /// <summary>
        /// Whether the unlock key was made for this hardware key. Unlock keys are made from the
        /// hardware key by the owner's algorithm, which is not in the code: every key is refused.
        /// </summary>
        public bool checkLicenseKey(string swKey, string hwKey)
        {
            return false;
        }

        private static string MachineId()
        {
            foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                if (File.Exists(file) && File.ReadAllText(file).Trim().Length > 0)
                    return File.ReadAllText(file).Trim();
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .FirstOrDefault(a => a.Trim('0').Length > 0);
        }
    }
}
