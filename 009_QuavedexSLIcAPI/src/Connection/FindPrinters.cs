/*
 * Discovers printers on the local IPv4 network and resolves their hardware addresses. Find sends
 * one UDP broadcast and, for two seconds, collects the sender addresses of any replies. GetMacID
 * pings an address and looks it up in the table printed by the system arp command, which
 * GetAllMacAddressesAndIppairs parses into address pairs. GetHostname resolves a name through DNS
 * and falls back to its input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Quavedex.SLIcAPI.Connection
{
    public static class FindPrinters
    {
        /// <summary>
        /// One row of the arp table: hardware address and IPv4 address, as the text arp printed
        /// them.
        /// </summary>
        public struct MacIpPair
        {
            public string MacAddress;
            public string IpAddress;
        }

        public enum enDicovery_ListenPort
        {
            SLIC = 28677, // Port we're listening to for answers from SLICs
        }

        public enum enDicovery_BroadcastPort
        {
            SLIC = 30721, // Port we're sending the SLIC specific discovery broadcast to
        }

        public enum enDicovery_Magicpacket
        {
            SLIC = 249, // SLIC Discovery : 0x00 0x01 0x00 0xF9
        }

        /// <summary>
        /// Returns each replying address once, in order of first reply. An empty list means nothing
        /// answered within the window.
        /// </summary>
        public static List<string> Find() {
            List<string> delist = new List<string>();

            byte[] discoveryPacket = new byte[] { 0x00, 0x01, 0x00, (byte)enDicovery_Magicpacket.SLIC };

            // Listen/Send using same "PrinterFound" socket
            Socket PrinterFound = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            PrinterFound.EnableBroadcast = true;
            // ReuseAddress is set before Bind, where it has to be set to take effect.
            PrinterFound.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            // Listen for replies from SLICs
            try
            {

                IPEndPoint Local = new IPEndPoint(IPAddress.Any, (int)enDicovery_ListenPort.SLIC);
                // A failed bind is ignored, and discovery continues without the fixed listen port.
                PrinterFound.Bind(Local);
            }
            catch (Exception) { }
            

            // Send discovery broadcast on specified port
            EndPoint AllBroadcast = new IPEndPoint(IPAddress.Parse("255.255.255.255"), (int)enDicovery_BroadcastPort.SLIC);

            try
            {
                // The four discovery bytes go to the limited broadcast address on the broadcast
                // port, so only the local segment receives them.
                PrinterFound.SendTo(discoveryPacket, discoveryPacket.Length, SocketFlags.None, AllBroadcast);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", "FindPrinters.Find", Logger.LogType.Error);
            }
            

            DateTime compFull = DateTime.Now;
            do
            {
                try
                {
                    // Polls without blocking, so the loop keeps cycling until two seconds after
                    // compFull.
                    if (PrinterFound.Available > 0)
                    {
                        // ReceiveFrom replies
                        byte[] buffer = new byte[2048];
                        EndPoint TempRemoteEP = new IPEndPoint(IPAddress.Any, 0);

                        int size = PrinterFound.ReceiveFrom(buffer, ref TempRemoteEP);
                        // Any non-empty datagram counts as a reply; its content is not checked.
                        if (size > 0)
                        {
                            string ip = TempRemoteEP.ToString().Split(":".ToCharArray())[0];

                            if (!delist.Contains(ip))
                                delist.Add(ip);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", "FindPrinters.Find", Logger.LogType.Error);
                }
            }
            while (DateTime.Now <= compFull.AddSeconds(2));

            PrinterFound.Close();

            return delist;
        }


        /// <summary>
        /// Returns the uppercase hardware address for ip, so "aa-bb-cc-dd-ee-ff" becomes
        /// "AA-BB-CC-DD-EE-FF", or null if the table has no row for ip. Passing macIpPairs reuses
        /// one arp run for many lookups. Matching is exact text, so ip must be written the way arp
        /// prints it.
        /// </summary>
        public static string GetMacID(string ip, List<MacIpPair> macIpPairs = null)
        {
          
            
            cPing p = new cPing();

            // The ping's result is ignored; pinging a local address makes the system resolve its
            // hardware address, which adds it to the table arp lists. A list passed in by the
            // caller was taken before this ping, so a newly resolved address is not in it.
            p.Ping(ip, 300);

            if (macIpPairs == null)
                macIpPairs = GetAllMacAddressesAndIppairs();

            int miIndex = macIpPairs.FindIndex(delegate (MacIpPair x) { return x.IpAddress == ip; });
            if (miIndex >= 0)
                return macIpPairs[miIndex].MacAddress.ToUpper();
            return null;

        }

        public static string GetHostname(string host)
        {
            try
            {
                // Returns the host name DNS reports; any lookup failure returns host unchanged.
                IPHostEntry ipHostEntry = Dns.GetHostEntry(host);
                return ipHostEntry.HostName;
            }
            catch (Exception) { }

            return host;
        }

        /// <summary>
        /// Runs "arp -a", reads all of its output, and collects every IPv4 address that is followed
        /// by six hex pairs. Pairs may be joined by hyphens or nothing, so colon-separated
        /// addresses are not matched.
        /// </summary>
        public static List<MacIpPair> GetAllMacAddressesAndIppairs()
        {

            Process pProcess = new System.Diagnostics.Process
            {
                StartInfo =
                {
                    FileName = "arp",
                    Arguments = "-a ",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            };

            pProcess.Start();
            string strOutput = pProcess.StandardOutput.ReadToEnd();
            pProcess.WaitForExit();
            pProcess.Dispose();

            // The ip group takes four runs of one to three digits with optional dots, and the mac
            // group takes six hex pairs with optional hyphens, with whitespace between the two.
            string pattern = @"(?<ip>([0-9]{1,3}\.?){4})\s*(?<mac>([a-f0-9]{2}-?){6})";

            return Regex.Matches(strOutput, pattern, RegexOptions.IgnoreCase)
                    .Cast<Match>()
                    .Select(m => new MacIpPair
                    {
                        MacAddress = m.Groups["mac"].Value,
                        IpAddress = m.Groups["ip"].Value
                    })
                    .ToList();
        }
    }
}
