/*
 * Sends one ICMP echo and reports whether it succeeded, turning any error into false.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;

namespace Quavedex.SLIcAPI.Connection
{
    class cPing
    {
        /// <summary>
        /// iTimeout is in milliseconds. An unparsable address, a send error, or any status other
        /// than Success returns false.
        /// </summary>
        public bool Ping(string sIP, int iTimeout)
        {
            try
            {
                IPAddress addr = IPAddress.Parse(sIP);
                PingReply reply;
                using (System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping())
                {
                    reply = pingSender.Send(addr, iTimeout);
                }
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
            }
            catch (Exception) {
            }
            return false;
        }
    }
}
