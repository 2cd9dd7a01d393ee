// Stand-in for the QLicense library (not served): the machine-bound id and the licensing switch.
// It holds no licence reader: the owner's certificate that verifies signed licences is not in the
// code, so no signed licence is accepted anywhere.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace QLicense
{
    public static class LicenseHandler
    {
        /// <summary>
        /// Id of this machine for one application: SHA-256 of the application name and the machine's
        /// id (/etc/machine-id, else /var/lib/dbus/machine-id, else the first network MAC address, else
        /// the host name), as 64 hex digits. Never empty, so no licence UID matches it by accident.
        /// </summary>
        public static string GenerateUID(string appName)
        {
            string machine = MachineId();
            using (SHA256 sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(appName + "\n" + machine)).Select(b => b.ToString("X2")));
        }

        static string MachineId()
        {
            foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                if (File.Exists(file) && File.ReadAllText(file).Trim().Length > 0)
                    return File.ReadAllText(file).Trim();
            string mac = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .FirstOrDefault(a => a.Trim('0').Length > 0);
            return mac ?? Environment.MachineName;
        }
    }

    public static class License
    {
        /// <summary>Whether printer licences (seats) are in use; on by default.</summary>
        public static bool UseLicensing { get; set; } = true;
    }
}
