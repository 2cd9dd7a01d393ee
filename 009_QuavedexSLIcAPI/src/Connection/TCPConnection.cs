namespace Quavedex.SLIcAPI.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text.RegularExpressions;
    using System.Threading;

    public class TCPConnection : IConnection
    {
        /// <summary>
        /// Kept after Open so Listener can reconnect to the same endpoint.
        /// </summary>
        public IPAddress RemoteAddress { get; set; }
        public int RemotePort { get; set; }
        public int ConnectionTimeout { get; set; }
        public int SendTimeout { get; set; }
        /// <summary>
        /// After a successful ConnectSocket this is the same object as TcpClient.Client; null means
        /// closed, which Send and Listener both test.
        /// </summary>
        public Socket Socket { get; set; }
        /// <summary>
        ///     Connection string expression for TCP port<p/>
        /// 
        ///     Scheme: "tcpip" represents TCP/IP Socket Port<p/>
        ///
        ///     Authority: Regex pattern for the IP address combined with a regex pattern for hostname. Hostname is dns-validated in
        ///     Open()<p/>
        ///     
        ///     Path: "/" separator between authority and query<p/>
        ///     
        ///     Query: The TCP port number
        /// </summary>
        /// <remarks>
        ///     e.g. tcpip://192.168.1.1:1025<p/>
        ///     e.g. tcpip://MyHost:1025<p/>
        /// </remarks>
        public const string CONNECTIONSTRING_EXPR_TCP =
            @"^tcpip://((?<ip>(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?))|(?<hostname>[a-zA-Z][-a-zA-Z0-9.]*)):(?<port>\d{4,5})$";
        public bool IsConnected => Socket != null && Socket.IsBound && Socket.Connected;

        public const string CONNECTIONSTRING_EXPR_RS232 =
            @"^rs232://COM(?<portNr>\d\d?):(?<baudRate>\d{3,6}),(?<dataBits>[56789]),(?<parity>[NOEMS]),(?<stopBits>[N12]|1\.5),?(?<handshake>None|XOnXOff|RTS|RTSXOnXOff)?$";

        /// <summary>
        /// Set once Listener has received data; after that a lost connection raises Disconnected
        /// and stops Listener, while before it Listener keeps trying to reconnect.
        /// </summary>
        private bool _wasConnected;

        /// <summary>
        /// Each Open increments this and passes the new value to its Listener, which exits as soon
        /// as the field moves on.
        /// </summary>
        private volatile int _listenerGeneration;

        /// <summary>
        ///     Open a new connection based on a given connectionstring
        /// </summary>
        /// <param name="connectionString">
        ///     The connectionstring representing the connection settings
        ///     e.g. tcpip://192.168.1.1:1025
        /// </param>
        /// <returns> True if connected else false </returns>
        public bool Open(string connectionString)
        {
            // Validation and DNS errors are thrown to the caller; only connection failures inside
            // ConnectSocket end in a false return.
            if (connectionString == null)
            {
                throw new ArgumentNullException();
            }

            var rex = new Regex(CONNECTIONSTRING_EXPR_TCP, RegexOptions.None);
            var m = rex.Match(connectionString);
            if (!m.Success)
            {
                throw new SLIcException("Malformed connection string: " + connectionString);
            }
            if (m.Groups["ip"].Success)
            {
                var ipGroups = m.Groups["ip"].Value.Split('.');
                var ipBytes = new byte[4];
                ipBytes[0] = byte.Parse(ipGroups[0]);
                ipBytes[1] = byte.Parse(ipGroups[1]);
                ipBytes[2] = byte.Parse(ipGroups[2]);
                ipBytes[3] = byte.Parse(ipGroups[3]);
                RemoteAddress = new System.Net.IPAddress(ipBytes);
            }
            else if (m.Groups["hostname"].Success)
            {
                // Uses the first address DNS returns; resolution failures propagate.
                RemoteAddress = System.Net.Dns.GetHostAddresses(m.Groups["hostname"].Value)[0];
            }
            // The pattern takes four or five digits, so anything from 1000 to 99999 arrives here;
            // the checks below narrow it to 1024-65535.
            RemotePort = int.Parse(m.Groups["port"].Value);

            if (RemotePort < 1024)
            {
                throw new SLIcException("The smallest valid port number is 1024. Malformed connection string: " + connectionString);
            }
            if (RemotePort > 65535)
            {
                throw new SLIcException("The largest valid port number is 65535. Malformed connection string: " + connectionString);
            }

            // Reopening closes the old socket first; the old Listener then stops because Socket
            // goes null and the generation changes.
            if (Socket != null)
            {
                Close();
            }

            Socket = ConnectSocket(RemoteAddress, RemotePort);
            if (Socket != null)
            {
                // The generation is incremented before queueing, so the new Listener carries the
                // current value.
                ThreadPool.QueueUserWorkItem(Listener, ++_listenerGeneration);
            }
            return Socket != null;
        }

        private void Listener(object o)
        {
            try
            {
                var sw = new Stopwatch();
                // Captured once and compared on every pass against _listenerGeneration.
                var generation = (int)o;
                // Ends when Close clears Socket, when TcpClient is cleared after a disconnect, or
                // when a newer Open has started another Listener.
                while (Socket != null && TcpClient != null && generation == _listenerGeneration)
                {
                    // A connection that has delivered data counts as lost only if a Disconnected
                    // handler exists; otherwise, or before any data arrived, Listener tries to
                    // reconnect, and a failed reconnect leaves Socket null and ends the loop.
                    if (Socket != null && !Socket.Connected)
                    {
                        if (_wasConnected && Disconnected != null)
                        {
                            _wasConnected = false;
                            Disconnected(this, null);
                            TcpClient.Close();
                            TcpClient = null;
                            break;
                        }
                        Socket = ConnectSocket(RemoteAddress, RemotePort);
                    }
                    if (Socket != null && Socket.Connected && TcpClient != null)
                    {
                        try
                        {
                            // Reads through the TcpClient stream; Available gives the number of
                            // bytes that can be read now without waiting.
                            var netStream = TcpClient.GetStream();
                            var reader = new StreamReader(netStream);
                            var bytesIn = TcpClient.Client.Available;
                            if (netStream.CanRead)
                            {
                                // Drains all currently available bytes, raising DataReceived after
                                // each chunk is appended, then checks Available again.
                                while (TcpClient != null && TcpClient.Client != null && TcpClient.Client.Connected && bytesIn > 0)
                                {
                                    var readBytes = new byte[bytesIn];
                                    reader.BaseStream.Read(readBytes, 0, bytesIn);
                                    sw.Stop();
                                    // The same lock guards Read, which removes bytes from this
                                    // list on the caller's thread.
                                    lock (_receivedBytes)
                                    {
                                        _receivedBytes.AddRange(readBytes);
                                    }
                                    _wasConnected = true;
                                    // Handlers run on the Listener's thread-pool thread and
                                    // receive null event args.
                                    if (DataReceived != null && _receivedBytes.Count > 0)
                                    {
                                        DataReceived(this, null);
                                    }
                                    bytesIn = TcpClient.Client.Available;
                                }
                            }
                        }
                        catch (Exception)
                        {
                           // ignored
                        }
                    }
                    // Exceptions during reading are swallowed, and the loop tries again after this
                    // 1 ms pause.
                    Thread.Sleep(1);
                }
            }
            catch (Exception)
            {
               // ignored
            }
        }

        public TcpClient TcpClient { get; set; }

        /// <summary>
        /// Replaces any existing TcpClient with a new one and connects synchronously. Returns the
        /// client's socket with keep-alive enabled when connected, and null when the connection
        /// fails or throws.
        /// </summary>
        Socket ConnectSocket(IPAddress server, int port)
        {
            Socket s = null;
            try
            {
                TcpClient?.Close();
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
            {
                // ignored
            }
            return s;
        }

        /// <summary>
        /// Shuts down and closes the socket and the TcpClient, ignoring errors; clearing Socket
        /// afterwards stops Listener and turns Send into a no-op.
        /// </summary>
        public void Close()
        {
            try
            {
                if (Socket != null)
                {
                    Socket.Shutdown(SocketShutdown.Both);
                }
                if (Socket != null)
                {
                    Socket.Close();
                }
                TcpClient.Close();
            }
            catch (Exception)
            {
                // ignored
            }
            Socket = null;
        }

        /// <summary>
        ///     Sends data using the TCP socket.
        /// </summary>
        /// <param name="buffer"> A buffer containing the data to be sent. </param>
        public void Send(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }

            Send(buffer, 0, buffer.Length);
        }

        public event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorEvent;

        public event EventHandler DataReceived;
        public event EventHandler Disconnected;

        /// <summary>
        ///     Sends data using the TCP socket.
        /// </summary>
        /// <param name="buffer"> A buffer containing the data to be sent. </param>
        /// <param name="offset">
        ///     The zero-based byte offset in the buffer parameter at which to begin sending
        ///     data.
        /// </param>
        /// <param name="count"> The number of bytes to be sent. </param>
        public void Send(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }
            if (buffer.Length < 1)
            {
                throw new ArgumentException("buffer must not be empty.", nameof(buffer));
            }
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), "offset < 0");
            }
            if (offset > buffer.Length - 1)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), "offset > buffer.Length - 1");
            }
            if (count < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(count), "count < 1");
            }
            if (offset + count > buffer.Length)
            {
                throw new ArgumentException("offset + count > buffer.Length");
            }
            // With no socket the data is dropped silently instead of raising an error.
            if (Socket == null)
            {
                return;
            }
            // The requested slice is copied to a new array so it can be sent from index 0.
            var newBuffer = new byte[count];
            Buffer.BlockCopy(buffer, offset, newBuffer, 0, count);
            Socket.Send(newBuffer, count, SocketFlags.None);
        }

        /// <summary>
        ///     Reads received data from the TCP connection.
        /// </summary>
        /// <param name="buffer"> The byte[] buffer to read the data into. </param>
        /// <param name="offset"> The offset in the received data at which to begin reading. </param>
        /// <returns> Returns the number of bytes read into the buffer </returns>
        public int Read(ref byte[] buffer, int offset)
        {
            // Here offset skips bytes in the received data, not in the destination buffer: bytes
            // are always copied to buffer[0].
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer must not be null.");
            }
            if (buffer.Length < 1)
            {
                throw new ArgumentException("buffer must not be empty.");
            }
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset < 0");
            }
            if (offset > buffer.Length - 1)
            {
                throw new ArgumentOutOfRangeException("offset > buffer.Length - 1");
            }

            int count;
            lock (_receivedBytes)
            {
                // Example: 10 bytes buffered, a 4-byte buffer and offset 2 give count min(4, 8) =
                // 4; bytes 2 to 5 are copied and the first 6 bytes are removed, leaving 4. An
                // offset past the buffered data gives 0 and removes nothing.
                count = Math.Max(0, Math.Min(buffer.Length, _receivedBytes.Count - offset));
                if (count > 0)
                {
                    _receivedBytes.CopyTo(offset, buffer, 0, count);
                    _receivedBytes.RemoveRange(0, offset + count);
                }
            }
            return count;
        }
        /// <summary>
        /// Read without the lock, so it is only a snapshot that Listener may grow at any time.
        /// </summary>
        public int AvailableBytes => _receivedBytes.Count;

        /// <summary>
        /// Shared between Listener and Read; the list object itself serves as the lock and is never
        /// replaced.
        /// </summary>
        private volatile List<byte> _receivedBytes = new List<byte>();
    }
}
