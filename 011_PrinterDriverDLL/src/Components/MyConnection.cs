/*
 * Manages one printer link over either a serial port or a TCP socket, chosen by the connection
 * type string "Seriell" or "Netzwerk", and exposes it as one Stream in ConStream. OpenConnection
 * parses the settings string, closes any earlier port or socket of that kind, opens the new one
 * and sets ConStream; CloseConnection tears everything down, and Dispose calls it. ClearBuffer and
 * ClearConStream discard unread input, using the waiting byte count that GetReadByteCount reports.
 * Opening, closing and ClearBuffer share one lock, and OpenConnection reports failures through the
 * static LastConnectionError text and Logger.Log, returning false instead of throwing.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Tortalin.Common.Logging;

namespace PrinterDriverDLL.Components
{
    public class MyConnection : IDisposable
    {
        /// <summary>
        /// Serializes OpenConnection, CloseConnection and ClearBuffer so one cannot swap the port
        /// or socket while another is using it.
        /// </summary>
        private readonly object _connectionLock = new object();
        /// <summary>
        /// Comma-separated serial settings in the order port name, baud rate, parity code, data
        /// bits, stop bits, handshake code.
        /// </summary>
        private string[] _aComSettings;
        /// <summary>
        /// Host and port taken from a "host:port" string.
        /// </summary>
        private string[] _aNetworkSettings;
        private bool _bConnected;
        /// <summary>
        /// Milliseconds; used as is for the serial port and multiplied by ten for the socket, so
        /// the default 500 gives 5000 ms socket timeouts.
        /// </summary>
        private int _iTimeout = 500;
        /// <summary>
        /// Set only after a successful open; ClearBuffer and GetReadByteCount branch on it to pick
        /// the serial or socket path.
        /// </summary>
        private string _sConnectionTyp = "";
        private TcpClient _oSocket;
        /// <summary>
        /// Static, so every instance shares it and it holds the message of the most recent failure
        /// across all of them; a successful open sets it back to empty.
        /// </summary>
        public static string LastConnectionError = "";


        /// <summary>
        /// The serial port's BaseStream or the TcpClient's network stream, depending on which link
        /// opened; null after CloseConnection.
        /// </summary>
        public Stream ConStream { get; private set; }


        /// <summary>
        /// OpenConnection reads the field, so setting this before opening configures the next link;
        /// setting it while a link exists applies it at once, to the serial port if there is one,
        /// otherwise to the socket.
        /// </summary>
        public int ConTimeout
        {
            get => _iTimeout;
            set
            {
                _iTimeout = value;
                if (SerialPort != null)
                {
                    SerialPort.ReadTimeout = _iTimeout;
                    SerialPort.WriteTimeout = _iTimeout;
                }
                else if (_oSocket != null)
                {
                    _oSocket.ReceiveTimeout = _iTimeout * 10;
                    _oSocket.SendTimeout = _iTimeout * 10;
                }
            }
        }


        /// <summary>
        /// Recomputed on each read, preferring the serial port when both exist; the socket case
        /// uses Client.Connected, which reflects the last send or receive rather than probing the
        /// link.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (SerialPort != null)
                {
                    _bConnected = SerialPort.IsOpen;
                }
                else
                {
                    if (_oSocket != null)
                    {
                        _bConnected = _oSocket.Client.Connected;
                    }
                    else
                    {
                        _bConnected = false;
                    }
                }

                return _bConnected;
            }
        }


        public SerialPort SerialPort { get; private set; }
        public string ConnectionString { get; private set; }
        public string ConnectionType { get; private set; }

        public void Dispose() => CloseConnection();

        /// <summary>
        /// Reads and discards input already waiting, so later reads start on fresh data; does
        /// nothing unless IsConnected is true.
        /// </summary>
        public void ClearBuffer()
        {
            lock (_connectionLock)
            {
                if (IsConnected)
                {
                    byte[] buffer;
                    long count;
                    if (_sConnectionTyp == "Netzwerk")
                    {
                        if (_oSocket != null)
                        {
                            // Loops because more bytes can arrive while a batch is read; each pass
                            // reads the count Available reported, e.g. 12 waiting bytes go into a
                            // 12-byte buffer that is then thrown away.
                            while (_oSocket.Available > 0)
                            {
                                count = _oSocket.Available;
                                if (count > 0L)
                                {
                                    buffer = new byte[(int)count];
                                    _oSocket.GetStream().Read(buffer, 0, (int)count);
                                    // Lets the Windows Forms message loop run between batches, so
                                    // a caller on the UI thread stays responsive during a long
                                    // drain.
                                    Application.DoEvents();
                                }
                            }

                            ConStream.Flush();
                            return;
                        }
                    }
                    else if (SerialPort != null)
                    {
                        // The same drain for the serial port, reading through BaseStream without
                        // pumping messages.
                        while (SerialPort.BytesToRead > 0)
                        {
                            count = SerialPort.BytesToRead;
                            if (count > 0L)
                            {
                                buffer = new byte[(int)count];
                                SerialPort.BaseStream.Read(buffer, 0, (int)count);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the new port or socket reports open afterwards; ping matters only
        /// for network links and skips the ICMP check when false. Empty type or settings fail
        /// before anything is changed.
        /// </summary>
        public bool OpenConnection(string connectionType, string connectionString, bool ping = true)
        {
            lock (_connectionLock)
            {
                if (string.IsNullOrEmpty(connectionType) || string.IsNullOrEmpty(connectionString))
                {
                    LastConnectionError = "Invalid connection parameters";
                    return false;
                }

                bool result = false;
                // Recorded before parsing, so these properties show the last attempted settings
                // even when the attempt fails.
                ConnectionType = connectionType;
                ConnectionString = connectionString;

                try
                {
                    if (connectionType == "Seriell")
                    {
                        // Example: "COM3,9600,2,8,1,2" gives port COM3, 9600 baud, parity code 2
                        // (None), 8 data bits, one stop bit and handshake code 2 (None); any count
                        // other than six parts is rejected.
                        _aComSettings = connectionString.Split(Convert.ToChar(","));
                        if (_aComSettings.Length != 6)
                        {
                            LastConnectionError = "Invalid COM port settings";
                            return false;
                        }

                        // The earlier port is disposed first so its handle is released before the
                        // same port name is opened again.
                        SerialPort?.Dispose();
                        SerialPort = null;
                        SerialPort = new SerialPort(_aComSettings[0])
                        {
                            BaudRate = Convert.ToInt32(_aComSettings[1])
                        };

                        // Parity codes 0 to 4 map to Even, Odd, None, Mark and Space; any other
                        // text falls back to None.
                        switch (_aComSettings[2])
                        {
                            case "0":
                                SerialPort.Parity = Parity.Even;
                                break;
                            case "1":
                                SerialPort.Parity = Parity.Odd;
                                break;
                            case "2":
                                SerialPort.Parity = Parity.None;
                                break;
                            case "3":
                                SerialPort.Parity = Parity.Mark;
                                break;
                            case "4":
                                SerialPort.Parity = Parity.Space;
                                break;
                            default:
                                SerialPort.Parity = Parity.None;
                                break;
                        }

                        SerialPort.DataBits = Convert.ToInt32(_aComSettings[3]);
                        // The text is parsed as a number and cast to the enum, so "1" gives One
                        // and "2" gives Two.
                        SerialPort.StopBits = (StopBits)Convert.ToDouble(_aComSettings[4]);
                        // Handshake codes: 0 is XOnXOff, 1 is RequestToSend, anything else None.
                        switch (_aComSettings[5])
                        {
                            case "0":
                                SerialPort.Handshake = Handshake.XOnXOff;
                                break;
                            case "1":
                                SerialPort.Handshake = Handshake.RequestToSend;
                                break;
                            case "2":
                                SerialPort.Handshake = Handshake.None;
                                break;
                            default:
                                SerialPort.Handshake = Handshake.None;
                                break;
                        }

                        // Use configurable timeout values directly
                        SerialPort.ReadTimeout = _iTimeout;
                        SerialPort.WriteTimeout = _iTimeout;

                        // Only access-denied and I/O errors are handled here, and both leave
                        // SerialPort null so IsConnected reports false; other exceptions reach the
                        // outer catch, which also disposes the port.
                        try
                        {
                            SerialPort.Open();
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            LastConnectionError = "Access denied to the COM port.";
                            Logger.Log(ex, "Access denied to the COM port", this);
                            SerialPort.Dispose();
                            SerialPort = null;
                            return false;
                        }
                        catch (IOException ex)
                        {
                            LastConnectionError = "Error opening the COM port.";
                            Logger.Log(ex, "Error opening the COM port", this);
                            SerialPort.Dispose();
                            SerialPort = null;
                            return false;
                        }

                        // If Open returned without the port reporting open, result stays false but
                        // the port object is kept.
                        if (SerialPort.IsOpen)
                        {
                            ConStream = SerialPort.BaseStream;
                            _sConnectionTyp = "Seriell";
                            result = true;
                            LastConnectionError = "";
                        }
                    }
                    else if (connectionType == "Netzwerk")
                    {
                        _aNetworkSettings = connectionString.Split(Convert.ToChar(":"));
                        if (_aNetworkSettings.Length != 2 || !int.TryParse(_aNetworkSettings[1], out int port))
                        {
                            LastConnectionError = "Invalid network settings.";
                            return false;
                        }

                        string ipAddress = _aNetworkSettings[0];

                        // Any earlier socket is closed and dropped before the new attempt, so a
                        // failed ping or connect afterwards leaves no socket open.
                        if (_oSocket != null)
                        {
                            if (_oSocket.Client.Connected)
                            {
                                _oSocket.Client.Close();
                                _oSocket.Close();
                            }

                            _oSocket.Close();
                            _oSocket = null;
                        }

                        // Uses a fixed 500 ms ping timeout, independent of ConTimeout.
                        if (ping && !SendPing(ipAddress, 500))
                        {
                            LastConnectionError = "Ping failed.";
                            return false;
                        }

                        // A range check of 1 to 65535 only; it does not test whether anything is
                        // listening.
                        if (!PortAvailable(port))
                        {
                            LastConnectionError = "Invalid port number.";
                            return false;
                        }

                        try
                        {
                            // This constructor connects synchronously, so an unreachable host
                            // blocks until the system connect timeout, not ConTimeout, and then
                            // throws SocketException.
                            _oSocket = new TcpClient(ipAddress, port);
                            // NoDelay sends small writes at once instead of batching them, and
                            // keep-alive lets the OS notice a dead peer on an idle link.
                            _oSocket.NoDelay = true;
                            _oSocket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                            _oSocket.ReceiveTimeout = _iTimeout * 10;
                            _oSocket.SendTimeout = _iTimeout * 10;
                        }
                        catch (SocketException ex)
                        {
                            LastConnectionError = "Network connection failed.";
                            Logger.Log(ex, "SocketException during connection", this);
                            return false;
                        }

                        if (_oSocket.Client.Connected)
                        {
                            ConStream = _oSocket.GetStream();
                            _sConnectionTyp = "Netzwerk";
                            result = true;
                            LastConnectionError = "";
                        }
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    LastConnectionError = "Connection error.";
                    Logger.Log(ex, "Connection error", this);
                    if (connectionType == "Seriell")
                    {
                        SerialPort?.Dispose();
                        SerialPort = null;
                    }
                    return false;
                }
            }
        }

        private static bool PortAvailable(int port) => port > 0 && port <= 65535;

        /// <summary>
        /// Can be called when nothing is open; it then just clears ConStream and returns true.
        /// Returns false only if closing throws, after logging it.
        /// </summary>
        public bool CloseConnection()
        {
            lock (_connectionLock)
            {
                try
                {
                    if (SerialPort != null)
                    {
                        if (SerialPort.IsOpen)
                        {
                            SerialPort.Close();
                        }

                        SerialPort.Dispose();
                        SerialPort = null;
                    }

                    if (_oSocket != null)
                    {
                        // Shutdown before Close tells the peer that no more data flows in either
                        // direction.
                        if (_oSocket.Connected)
                        {
                            _oSocket.Client.Shutdown(SocketShutdown.Both);
                        }

                        _oSocket.Close();
                        _oSocket.Dispose();
                        _oSocket = null;
                    }

                    ConStream = null;
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Error closing connection", this);
                    return false;
                }
            }
        }

        /// <summary>
        /// The timeout is in milliseconds; a timeout or any non-success status gives false, and a
        /// PingException, e.g. for an unresolvable host, is logged and also gives false.
        /// </summary>
        public bool SendPing(string sIP, int iTimeout)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    PingReply reply = ping.Send(sIP, iTimeout);
                    return reply?.Status == IPStatus.Success;
                }
            }
            catch (PingException ex)
            {
                Logger.Log(ex, "Ping failed", this);
                return false;
            }
        }

        /// <summary>
        /// Reports bytes waiting without reading them; gives 0 when no link type has been opened
        /// yet, when the link is down, or when the lookup throws, which is logged.
        /// </summary>
        public int GetReadByteCount()
        {
            try
            {
                if (_sConnectionTyp == "Seriell")
                {
                    return SerialPort.IsOpen ? SerialPort.BytesToRead : 0;
                }

                if (_sConnectionTyp == "Netzwerk")
                {
                    return (_oSocket?.Client.Connected ?? false) ? _oSocket.Available : 0;
                }

                return 0;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                return 0;
            }
        }

        /// <summary>
        /// Unlike ClearBuffer, this takes no lock, goes through ConStream and reads once, at most
        /// the count reported at that moment; returns false only if the read or flush throws.
        /// </summary>
        public bool ClearConStream()
        {
            try
            {
                if (ConStream != null)
                {
                    // With nothing waiting the buffer has length 0 and no read is attempted.
                    byte[] buffer = new byte[GetReadByteCount()];
                    if (buffer.Length > 0)
                    {
                        ConStream.Read(buffer, 0, buffer.Length);
                    }

                    ConStream.Flush();
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error clearing connection stream", this);
                return false;
            }
        }

        /// <summary>
        /// Maps each byte to the char with the same code, 0 to 255, like Latin-1, e.g. {0x41, 0xE9}
        /// gives "Aé"; no encoding is applied, so a multi-byte UTF-8 sequence comes out as separate
        /// characters.
        /// </summary>
        public string BytesToString(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder(bytes.Length);
            foreach (byte b in bytes)
            {
                sb.Append((char)b);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Null or empty input gives an empty string instead of throwing.
        /// </summary>
        public string CharToString(char[] chars)
        {
            if (chars == null || chars.Length == 0)
            {
                return string.Empty;
            }

            return new string(chars);
        }
    }
}
