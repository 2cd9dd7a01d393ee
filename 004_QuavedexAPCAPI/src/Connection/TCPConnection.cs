using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace Quavedex.APCAPI.Connection
{
    public class TCPConnection : IConnection
    {
        // TCP(EhterNet) connection definition
        public const string CONNECTIONSTRING_EXPR_TCP = @"^tcpip://((?<ip>(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?))|(?<hostname>[a-zA-Z][-a-zA-Z0-9.]*)):(?<port>\d{4,5})$";
        // COM port definition (for Windows XP): rs232://COM#:9600,8,N,1 
        public const string CONNECTIONSTRING_EXPR_RS232 = @"^rs232://COM(?<portNr>\d\d?):(?<baudRate>\d{3,6}),(?<dataBits>[56789]),(?<parity>[NOEMS]),(?<stopBits>[N12]|1\.5),?(?<handshake>None|XOnXOff|RTS|RTSXOnXOff)?$";
        /// <summary>
        /// Set once the listener has received data. Only then, and only when a Disconnected handler
        /// is attached, does a lost connection raise Disconnected instead of causing a reconnect
        /// attempt.
        /// </summary>
        private bool _wasConnected;
        public IPAddress RemoteAddress { get; set; }
        public int RemotePort { get; set; }
        public int ConnectionTimeout { get; set; }  // ms
        public int SendTimeout { get; set; }  // ms
        public Socket Socket { get; set; }
        public bool IsConnected => Socket != null && Socket.IsBound && Socket.Connected;

        /// <summary>
        /// Throws APCException for a malformed string or a port outside 1024 to 65535. Returns
        /// false when the host does not answer a 1500 ms ping or the connect fails, and true once
        /// connected with the listener running.
        /// </summary>
        public bool Open(string connectionString)
        {
            if (connectionString == null) throw new ArgumentNullException();

            Regex regex = new Regex(CONNECTIONSTRING_EXPR_TCP);
            // The port group needs 4 or 5 digits, so ports below 1000 fail the pattern itself,
            // while ports from 1000 to 1023 or above 65535 fail the checks below.
            Match match = regex.Match(connectionString);
            if (!match.Success) throw new APCException("Malformed connection string: " + connectionString);
            if (match.Groups["ip"].Success)
            {
                string[] ip = match.Groups["ip"].Value.Split('.');
                byte[] address = new byte[4];
                address[0] = byte.Parse(ip[0]);
                address[1] = byte.Parse(ip[1]);
                address[2] = byte.Parse(ip[2]);
                address[3] = byte.Parse(ip[3]);
                RemoteAddress = new IPAddress(address);
            }
            else if (match.Groups["hostname"].Success)
            {
                // Uses the first address DNS returns for the name; a failed lookup throws to the
                // caller.
                RemoteAddress = Dns.GetHostAddresses(match.Groups["hostname"].Value)[0];
            }
            RemotePort = int.Parse(match.Groups["port"].Value);
            if (RemotePort < 1024)
            {
                throw new APCException("The smallest valid port number is 1024. Malformed connection string: " + connectionString);
            }
            if (RemotePort > 65535)
            {
                throw new APCException("The largest valid port number is 65535. Malformed connection string: " + connectionString);
            }
            // A socket from an earlier Open is shut down in both directions before being replaced.
            if (Socket != null)
                Socket.Shutdown(SocketShutdown.Both);

            // A host that does not reply to ping within 1500 ms is treated as unreachable, and no
            // connection is attempted.
            if (!new cPing().Ping(RemoteAddress.ToString(), 1500)) return false;
            Socket = ConnectSocket(RemoteAddress, RemotePort);
            if (Socket != null)
                new Thread(Listener) { IsBackground = true }.Start(); // reads while open: not a pool thread

            return Socket != null;
        }

        /// <summary>
        /// Runs until Socket or TcpClient becomes null. Each pass either handles a dropped socket
        /// or moves every available byte into _receivedBytes, then sleeps 1 ms. Exceptions in a
        /// read pass are swallowed and the loop continues.
        /// </summary>
        private void Listener(object o)
        {
            try
            {
                var sw = new Stopwatch();

                while (Socket != null && TcpClient != null)
                {
                    // A dropped socket raises Disconnected and ends the thread only if data
                    // arrived before and a handler is attached. Otherwise a reconnect is tried,
                    // and a failed one leaves Socket null, which ends the loop.
                    if (Socket != null && !Socket.Connected)
                    {
                        if (_wasConnected)
                        {
                            if (Disconnected != null)
                            {
                                _wasConnected = false;
                                Disconnected(this, null);
                                TcpClient.Close();
                                TcpClient = null; // Finish listener thread
                                break;
                            }
                        }
                        Socket = ConnectSocket(RemoteAddress, RemotePort);
                    }

                    if (Socket != null && Socket.Connected && TcpClient != null)
                    {
                        try
                        {
                            NetworkStream nwStream = TcpClient.GetStream();
                            var nwReader = new StreamReader(nwStream);
                            if (nwStream.CanRead)
                            {
                                // Keeps reading while the socket reports available bytes, taking
                                // one chunk sized to the current Available count per pass.
                                for (int toRead = TcpClient.Client.Available;
                                     TcpClient != null && TcpClient.Client != null && TcpClient.Client.Connected && toRead > 0;
                                     toRead = TcpClient.Client.Available)
                                {
                                    var message = new byte[toRead];
                                    nwReader.BaseStream.Read(message, 0, toRead);

                                    sw.Stop();
                                    _receivedBytes.AddRange(message);
                                    _wasConnected = true;

                                    // The event reports the total still buffered, not just this
                                    // chunk: 5 unread bytes plus 3 new ones give 8.
                                    int dataLeng = (_receivedBytes.Count);
                                    if (DataReceived != null && dataLeng > 0)
                                    {
                                        DataReceived(this, dataLeng);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }
                    Thread.Sleep(1);
                }
            }
            catch (Exception)
            { }
        }

        public TcpClient TcpClient { get; set; }
        /// <summary>
        /// Creates a fresh TcpClient, connects it and turns on TCP keep-alive, then returns its
        /// socket when connected and null otherwise. On a failed connect, the new unconnected
        /// client stays in TcpClient.
        /// </summary>
        private Socket ConnectSocket(IPAddress server, int port)
        {
            try
            {
                TcpClient = null;
                TcpClient = new TcpClient();
                TcpClient.Connect(server, port);

                if (TcpClient.Client != null)
                {
                    TcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                    return TcpClient.Client.Connected ? TcpClient.Client : null;
                }
            }
            catch (Exception)
            { }
            return null;
        }
        /// <summary>
        /// Setting Socket to null is what stops the listener loop; errors during shutdown are
        /// swallowed. TcpClient is closed but left assigned.
        /// </summary>
        public void Close()
        {
            try
            {
                if (Socket != null) Socket.Shutdown(SocketShutdown.Both);
                if (Socket != null) Socket.Close();
                if (TcpClient != null) TcpClient.Close();
            }
            catch (Exception)
            { }
            Socket = null;
        }
        /// <summary>
        /// Leaves all range checks to the overload.
        /// </summary>
        public void Send(byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            Send(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Argument checks run first, but with no socket, or a socket that is not connected, the
        /// call returns without sending or reporting anything.
        /// </summary>
        public void Send(byte[] buffer, int offset, int count)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (buffer.Length < 1) throw new ArgumentException("buffer must not be empty.", "buffer");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset", "offset < 0");
            if (offset > buffer.Length - 1) throw new ArgumentOutOfRangeException("offset", "offset > buffer.Length - 1");
            if (count < 1) throw new ArgumentOutOfRangeException("count", "count < 1");
            if (offset + count > buffer.Length) throw new ArgumentException("offset + count > buffer.Length");
            if (Socket == null) return;

            // The requested slice is copied into its own array and sent from that array's start.
            var buf = new byte[count];
            Buffer.BlockCopy(buffer, offset, buf, 0, count);

            if (Socket.Connected) Socket.Send(buf, count, SocketFlags.None);
        }

        #region IConnection Members
        /// <summary>
        /// Filled by the listener thread and drained by Read, keeping bytes in arrival order.
        /// </summary>
        volatile List<byte> _receivedBytes = new List<byte>();

        public event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorEvent;
        public event APCAPI.DataReceivedEvent DataReceived;
        public event EventHandler Disconnected;

        /// <summary>
        /// Counts bytes buffered by the listener and not yet taken by Read.
        /// </summary>
        public int AvailableBytes => _receivedBytes.Count;

        /// <summary>
        /// Copies the oldest bytes that fit after offset and removes them: 10 buffered bytes, an
        /// 8-byte buffer and offset 2 copy 6 and leave 4. With nothing buffered it returns 0. It
        /// reads only the list, never the socket, so buffered bytes can still be read after Close.
        /// </summary>
        public int Read(ref byte[] buffer, int offset)
        {
            if (buffer == null) throw new ArgumentNullException("buffer must not be null.");
            if (buffer.Length < 1) throw new ArgumentException("buffer must not be empty.");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset < 0");
            if (offset > buffer.Length - 1) throw new ArgumentOutOfRangeException("offset > buffer.Length - 1");

            int count = Math.Min(_receivedBytes.Count, buffer.Length - offset);
            Buffer.BlockCopy(_receivedBytes.ToArray(), 0, buffer, offset, count);
            _receivedBytes.RemoveRange(0, count);
            return count;
        }
        #endregion
    }

        //  Checks to see if host is on network by sending a ping on the local LAN.
        internal class cPing
        {
            /// <summary>
            /// Sends one ICMP echo to the address with the given timeout in ms. Returns true only
            /// for a successful reply, and false for any other status, a failed address parse or
            /// any exception.
            /// </summary>
            public bool Ping(string sIP, int iTimeout)
            {
                try
                {
                    var p = new System.Net.NetworkInformation.Ping();
                    var reply = p.Send(System.Net.IPAddress.Parse(sIP), iTimeout);
                    return reply.Status == System.Net.NetworkInformation.IPStatus.Success;
                }
                catch (Exception)
                { }

                return false;
            }
        }
}
