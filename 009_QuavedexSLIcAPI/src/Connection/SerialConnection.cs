namespace Quavedex.SLIcAPI.Connection
{
    using System;
    using System.IO;
    using System.IO.Ports;
    using System.Text.RegularExpressions;


    public class SerialConnection : IConnection
    {
        // Port Settings
        public int TimeOutMs = 4000;
        /// <summary>
        /// Together with TimeOutMs above, these millisecond timeouts are copied onto each new
        /// SerialPort in Open, so changing them affects only ports opened afterwards.
        /// </summary>
        public int WriteTimeOutMs = 2000;
        /// <summary>
        /// Created at the start of Open and set back to null by Close, including when Open fails;
        /// Open throws while it is non-null, and Send and Read throw when it is null or not open.
        /// </summary>
        public SerialPort SerialPort;


        /// <summary>
        ///     Connection string expression for RS232 connection<p/>
        ///     Scheme: "rs232" The URI scheme for serial ports<p/>
        ///     Authority: "COM\d" Regex to handle COM ports with single or double digit portnumber<p/>
        ///     Path: "/" separator between authority and query<p/>
        ///     Query: (BaudRate),(DataBits),(Parity),(StopBits),(Handshake)
        /// </summary>
        /// <remarks>
        ///     e.g. rs232://COM2:115200,8,N,1,RTSXOnXOff<p/>
        ///     e.g. rs232://COM09:9600,8,O,2,None<p/>
        /// </remarks>
        public const string CONNECTIONSTRING_EXPR_RS232 =
            @"^rs232://COM(?<portNr>\d\d?):(?<baudRate>\d{3,6}),(?<dataBits>[56789]),(?<parity>[NOEMS]),(?<stopBits>[N12]|1\.5),?(?<handshake>None|XOnXOff|RTS|RTSXOnXOff)?$";


        public enum Platform
        {
            RaspberryPi = 0,
            Beaglebone = 1,
            Windows = 2
        };

        /// <summary>
        /// True wherever the directory separator is '/', which covers Linux and other Unix-like
        /// systems; it selects device-path mapping in ConvertComport and polling instead of events
        /// in Open.
        /// </summary>
        public static bool LinuxOS => Path.DirectorySeparatorChar == '/';

        /// <summary>
        /// Reports RaspberryPi for every LinuxOS system and Windows otherwise; Beaglebone is never
        /// returned here.
        /// </summary>
        public static Platform CurrentPlatform
        {
            get
            {
                if (LinuxOS)
                {
                    return Platform.RaspberryPi;
                }
                return Platform.Windows;
            }
        }

        /// <summary>
        /// Needs an open port, because SerialPort is dereferenced without a null check.
        /// </summary>
        public int AvailableBytes => SerialPort.BytesToRead;

        /// <summary>
        /// Maps a COM name to a Linux device path; on other systems the string comes back
        /// unchanged. COMn becomes "/dev/" plus SLIcAPI.LinuxPort followed by n-1, so "COM3" gives
        /// a name ending in "2".
        /// </summary>
        public static string ConvertComport(string connectionString)
        {
            if (LinuxOS)
            {
                var i = 1;
                // Searches from 99 down so a two-digit number wins over its first digit: for
                // "COM12" the loop stops at 12 before it could match 1. If no COM number is found,
                // i stays 1.
                for (var k = 99; k > 0; k--)
                {
                    if (connectionString.Contains("COM" + k))
                    {
                        i = k;
                        break;
                    }
                }

                var port = "/dev/tty";
                if (CurrentPlatform == Platform.RaspberryPi)
                {
                    port = "/dev/" + SLIcAPI.LinuxPort;
                }
                if (connectionString.Contains("COM"))
                {
                    // Every occurrence of the matched COM name is rewritten and the rest of the
                    // string is kept.
                    connectionString = connectionString.Replace("COM" + i, port + (i - 1));
                }
            }
            return connectionString;
        }

        /// <summary>
        /// Forwards driver error notifications as OutOfBandErrorEvent, with the SerialError type as
        /// ErrorState.
        /// </summary>
        private void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            OutOfBandErrorEvent?.Invoke(this, new OutOfBandErrorEventArgs(e.EventType));
        }

        public event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorEvent;

        public event EventHandler DataReceived;
        public event EventHandler Disconnected;

        /// <summary>
        /// False both before Open and after Close, because Close sets SerialPort to null.
        /// </summary>
        public bool IsConnected => SerialPort != null && SerialPort.IsOpen;

        /// <summary>
        /// Open a new connection based on a given connectionstring
        /// </summary>
        /// <param name="connectionString">
        /// The connectionstring representing the connection settings
        /// e.g. rs232://COM2:115200,8,N,1,RTSXOnXOff
        /// </param>
        /// <returns> True if connected else false </returns>
        public bool Open(string connectionString)
        {
            // This check sits outside the try block, so a second Open on a live port throws to the
            // caller instead of being stored in Exception and closing the port.
            if (SerialPort != null)
            {
                throw new InvalidOperationException("Port already open.");
            }

            // Any failure from here on, including a malformed connection string, is caught below,
            // stored in Exception and followed by Close, so Open then returns false instead of
            // throwing.
            try
            {
                SerialPort = new SerialPort
                {
                    ReadTimeout = TimeOutMs,
                    WriteTimeout = WriteTimeOutMs
                };


                var rex = new Regex(CONNECTIONSTRING_EXPR_RS232, RegexOptions.None);
                var m = rex.Match(connectionString);
                if (!m.Success)
                {
                    throw new Exception("Malformed connection string: " + connectionString);
                }

                var portNumber = int.Parse(m.Groups["portNr"].Value);
                // The pattern allows COM0 and COM00, which parse to 0 and are rejected here;
                // "COM09" parses to 9.
                if (portNumber < 1)
                {
                    throw new Exception("Negative port number in connectionstring " + connectionString);
                }
                // The COM name is rebuilt from the parsed number, so leading zeros are dropped
                // before ConvertComport maps it.
                SerialPort.PortName = ConvertComport("COM" + portNumber);
                SerialPort.BaudRate = int.Parse(m.Groups["baudRate"].Value);
                // The pattern accepts three to six digits, so values such as 100 pass the regex
                // and are rejected here.
                if (SerialPort.BaudRate < 300)
                {
                    throw new Exception("Baudrate < 300 in connectionstring" + connectionString);
                }
                SerialPort.DataBits = int.Parse(m.Groups["dataBits"].Value);
                // The pattern also admits 9 data bits; this check limits the value to 5 through 8.
                if (SerialPort.DataBits < 5 || SerialPort.DataBits > 8)
                {
                    throw new Exception("Data bits must be between 5 and 8");
                }
                switch (m.Groups["parity"].Value) // "N", "O", "E", "M" or "S");
                {
                    case "N":
                        SerialPort.Parity = Parity.None;
                        break;
                    case "O":
                        SerialPort.Parity = Parity.Odd;
                        break;
                    case "E":
                        SerialPort.Parity = Parity.Even;
                        break;
                    case "M":
                        SerialPort.Parity = Parity.Mark;
                        break;
                    case "S":
                        SerialPort.Parity = Parity.Space;
                        break;
                    default:
                        throw new Exception("Unknown parity type");
                }
                switch (m.Groups["stopBits"].Value) // "1", "2", "1.5" or "N"
                {
                    case "1":
                        SerialPort.StopBits = StopBits.One;
                        break;
                    case "2":
                        SerialPort.StopBits = StopBits.Two;
                        break;
                    case "1.5":
                        SerialPort.StopBits = StopBits.OnePointFive;
                        break;
                    case "N":
                        SerialPort.StopBits = StopBits.None;
                        break;
                    default:
                        throw new Exception("Unknown stopbits type");
                }
                // The group succeeds only when the string names one of the four modes; when it is
                // absent the port uses RequestToSend.
                if (m.Groups["handshake"].Success)
                {
                    switch (m.Groups["handshake"].Value)
                    {
                        case "None":
                            SerialPort.Handshake = Handshake.None;
                            break;
                        case "XOnXOff":
                            SerialPort.Handshake = Handshake.XOnXOff;
                            break;
                        case "RTS":
                            SerialPort.Handshake = Handshake.RequestToSend;
                            break;
                        case "RTSXOnXOff":
                            SerialPort.Handshake = Handshake.RequestToSendXOnXOff;
                            break;
                        default:
                            throw new Exception("Unknown handshake type");
                    }
                }
                else
                {
                    SerialPort.Handshake = Handshake.RequestToSend;
                }

                // Removing before adding keeps a single ErrorReceived subscription for this
                // handler.
                SerialPort.ErrorReceived -= SerialPort_ErrorReceived;
                SerialPort.ErrorReceived += SerialPort_ErrorReceived;

                // On Linux a background task polls for input; elsewhere the port's own
                // DataReceived event is used with a one-byte threshold.
                if (LinuxOS)
                {
                    // Mono does not handle event based serialports */
                    var session = ++_pollSession;
                    // _isOpen has to be true before the task starts or its loop would exit at
                    // once; each Open takes a new _pollSession number, so a task left from an
                    // earlier Open sees a different session and stops.
                    _isOpen = true;
                    System.Threading.Tasks.Task.Factory.StartNew(() => {
                        // Runs until Close clears _isOpen or a later Open changes _pollSession. It
                        // only signals DataReceived when bytes are waiting and never reads them,
                        // so if the handler does not call Read the event is raised again every 10
                        // ms.
                        while (_isOpen && session == _pollSession)
                        {
                            try
                            {
                                // The task starts before SerialPort.Open, so early polls may throw
                                // on the closed port; those exceptions and any from handlers are
                                // swallowed and polling continues.
                                if (SerialPort != null && SerialPort.BytesToRead > 0 && DataReceived != null)
                                    DataReceived(this, null);
                            }
                            catch (Exception)
                            {
                                // ignored
                            }
                            System.Threading.Thread.Sleep(10);
                        }
                    });
                }
                else
                {
                    SerialPort.ReceivedBytesThreshold = 1;
                    SerialPort.DataReceived -= SerialPort_DataReceived;
                    SerialPort.DataReceived += SerialPort_DataReceived;
                }

                // Failures to open the device land in the catch below.
                SerialPort.Open(); // Throws an exception if something's wrong
                _isOpen = SerialPort.IsOpen;
                Exception = null; //所有设置验证成功之后不存在异常
                // A new unsignalled event replaces the one Close set, so WaitClose blocks until
                // this connection is closed.
                IsClosed = new System.Threading.ManualResetEvent(false);
                return _isOpen;
            }
            catch (Exception e)
            {
                // Kept so the caller can inspect it after Open returns false; a successful Open
                // clears it.
                Exception = e;
            }
            // Close disposes the half-configured port and nulls SerialPort, so a later Open is
            // allowed.
            Close();
            return false;
        }

        /// <summary>
        /// Blocks until Close signals IsClosed; returns at once if Close has run since the last
        /// successful Open.
        /// </summary>
        public void WaitClose()
        {
            IsClosed.WaitOne();
        }

        public Exception Exception { get; set; }

        /// <summary>
        /// Can be called repeatedly, even on a port that never opened: errors from closing or
        /// disposing are ignored, SerialPort is always cleared, _isOpen stops the polling task, and
        /// waiters in WaitClose are released.
        /// </summary>
        public void Close()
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
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                SerialPort = null;
            }
            _isOpen = false;
            IsClosed.Set();
        }

        /// <summary>
        ///     Sends data using the RS232 port.
        /// </summary>
        /// <param name="buffer"> A buffer containing the data to be sent. </param>
        public void Send(byte[] buffer)
        {
            // Checked before the buffer so the port state is reported ahead of a null buffer.
            if (SerialPort == null || SerialPort != null && !SerialPort.IsOpen)
            {
                throw new InvalidOperationException("Port not open.");
            }

            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }

            Send(buffer, 0, buffer.Length);
        }

        /// <summary>
        ///     Sends data using the RS232 port.
        /// </summary>
        /// <param name="buffer"> A buffer containing the data to be sent. </param>
        /// <param name="offset">
        ///     The zero-based byte offset in the buffer parameter at which to begin sending
        ///     data.
        /// </param>
        /// <param name="count"> The number of bytes to be sent. </param>
        public void Send(byte[] buffer, int offset, int count)
        {
            if (SerialPort == null || SerialPort != null && !SerialPort.IsOpen)
            {
                throw new InvalidOperationException("Port not open.");
            }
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
            // Together with the empty-buffer check this requires offset to index an existing byte.
            if (offset > buffer.Length - 1)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), "offset > buffer.Length - 1");
            }
            if (count < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(count), "count < 1");
            }
            // Example: a 10-byte buffer with offset 4 allows count up to 6; count 7 is rejected.
            if (offset + count > buffer.Length)
            {
                throw new ArgumentException("offset + count > buffer.Length");
            }

            try
            {
                SerialPort.Write(buffer, offset, count);
            }
            catch (Exception)
            {
                // Any driver error, including a write timeout after WriteTimeOutMs, is reported as
                // this InvalidOperationException without the original exception.
                throw new InvalidOperationException("Port write error.");
            }

            // When a command log directory is set, the bytes just written are appended raw to
            // mli_out.log there; logging failures do not affect the send.
            if (SLIcAPI.CommandLogPath != "")
            {
                try
                {
                    using (var fs = new FileStream(Path.Combine(SLIcAPI.CommandLogPath, "mli_out.log"), FileMode.Append, FileAccess.Write))
                    using (var writer = new BinaryWriter(fs))
                    {
                        writer.Write(buffer, offset, count);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        ///     Reads data from the RS232 port.
        /// </summary>
        /// <param name="buffer"> The byte[] buffer to read the data into. </param>
        /// <param name="offset"> The offset at which to begin writing data to the buffer. </param>
        /// <returns> Returns the number of bytes read from the serialport </returns>
        public int Read(ref byte[] buffer, int offset)
        {
            // Does not block: returns 0 at once when nothing is pending, instead of waiting for
            // ReadTimeout.
            if (SerialPort == null || SerialPort != null && !SerialPort.IsOpen)
            {
                throw new InvalidOperationException("port not open.");
            }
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
            var bytesToRead = SerialPort.BytesToRead;
            if (bytesToRead < 1)
            {
                return bytesToRead;
            }
            try
            {
                // Reads at most the space left after offset. Example: 100 bytes pending, a 64-byte
                // buffer and offset 10 request 54 bytes, and the rest stay in the driver for the
                // next call. The return value is the count SerialPort.Read actually delivered.
                return SerialPort.Read(buffer, offset, (bytesToRead > (buffer.Length - offset)) ? (buffer.Length - offset) : bytesToRead);
            }
            catch (Exception)
            {
                throw new InvalidOperationException("Port read error");
            }
        }

        /// <summary>
        /// Relays the driver event with null event args, matching what the Linux polling task
        /// raises.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceived?.Invoke(this, null);
        }

        /// <summary>
        /// Starts unsignalled so Close works before any Open; Open replaces it after each
        /// successful open and Close sets it.
        /// </summary>
        protected System.Threading.ManualResetEvent IsClosed = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// Volatile because the Linux polling task reads it on another thread to know when to stop.
        /// </summary>
        private volatile bool _isOpen;

        /// <summary>
        /// Incremented by each Open on Linux; a polling task keeps running only while the value it
        /// captured is still current.
        /// </summary>
        private volatile int _pollSession;
    }
}
