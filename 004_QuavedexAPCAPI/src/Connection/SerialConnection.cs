using System;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Quavedex.APCAPI.Connection
{
    public class SerialConnection : IConnection
    {
        /// <summary>
        /// CurrentPlatform below only ever produces RaspberryPi or Windows.
        /// </summary>
        public enum Platform
        {
            RaspberryPi,
            Beaglebone,
            Windows
        }

        // COM port definition (for Windows XP): rs232://COM1:9600,8,N,1
        // For Linux common serial port is rs232://ttyS0:9600,8,N,1 or /dev/ttyO0 for beaglebone platform
        public const string CONNECTIONSTRING_EXPR_RS232 = @"^rs232://COM(?<portNr>\d\d?):(?<baudRate>\d{3,6}),(?<dataBits>[56789]),(?<parity>[NOEMS]),(?<stopBits>[N12]|1\.5),?(?<handshake>None|XOnXOff|RTS|RTSXOnXOff)?$";
        /// <summary>
        /// Static, so every SerialConnection shares one port, and a second Open on any instance
        /// throws until Close nulls it.
        /// </summary>
        public static SerialPort SerialPort = null;
        /// <summary>
        /// Milliseconds copied into the port's ReadTimeout and WriteTimeout when Open creates it,
        /// so changing them later does not affect a port already created.
        /// </summary>
        public int TimeOutMs = 4000;
        public int WriteTimeOutMs = 2000;

        /// <summary>
        /// Reads the shared port directly, so it needs a port from a successful Open; the bytes are
        /// only counted, not consumed.
        /// </summary>
        public int AvailableBytes =>SerialPort.BytesToRead;     // Returns number of bytes still available on the serialport input buffer to read

        /// <summary>
        /// Forwards the port's SerialError type, boxed, to OutOfBandErrorEvent subscribers; with no
        /// subscriber the error is dropped.
        /// </summary>
        private void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (OutOfBandErrorEvent != null) OutOfBandErrorEvent(this, new OutOfBandErrorEventArgs(e.EventType));
        }

        public bool IsConnected => SerialPort != null && SerialPort.IsOpen;

        /// <summary>
        /// Detects Linux-like systems by the '/' directory separator, and any such system gets the
        /// polling reader and the /dev port naming.
        /// </summary>
        public static bool LinuxOS => Path.DirectorySeparatorChar == '/'; // Is OS Linux, to use different SerialPort handling.

        /// <summary>
        /// Gates the Linux polling loop; Close clears it so the loop exits on its next check.
        /// </summary>
        private bool _isOpen = false;
        /// <summary>
        /// Incremented by each Linux Open. A poller keeps running only while the generation it
        /// stored in the thread-static field equals this value, so a poller from an earlier Open
        /// stops once a newer one starts.
        /// </summary>
        private int _readGeneration = 0;
        [ThreadStatic] private static int _readThreadGeneration;

        /// <summary>
        /// Every Linux-like system reports RaspberryPi and everything else reports Windows, so
        /// Beaglebone is never returned here.
        /// </summary>
        public static Platform CurrentPlatform
        {
            get
            {
                if (LinuxOS) return Platform.RaspberryPi;
                return Platform.Windows;
            }
        }


        /// <summary>
        /// On Windows the string is returned unchanged. On Linux the first COM number found,
        /// counting down from 19, is replaced by a device prefix plus that number minus one; for
        /// example, COM3 becomes the prefix followed by 2. Counting down keeps COM12 from matching
        /// as COM1.
        /// </summary>
        public static string ConvertComport(string connectionString)
        {
            if (LinuxOS)
            {
                // Falls back to 1 when none of COM1 to COM19 appears in the string.
                int com = 1;
                for (int i = 19; i >= 1; i--)
                {
                    if( connectionString.Contains("COM"+i)){
                        com = i;
                        break;
                    }
                }
                string prefix = "/dev/tty";
                // Because CurrentPlatform is RaspberryPi on every Linux system, this always
                // replaces the /dev/tty prefix with /dev/ plus APCAPI.LinuxPort.
                if (CurrentPlatform == Platform.RaspberryPi)  prefix = "/dev/" + APCAPI.LinuxPort;   // RaspberryPi  serial port
                if (connectionString.Contains("COM")) connectionString = connectionString.Replace("COM" + com, prefix + (com-1));
            }
            return connectionString;
        }
        /// <summary>
        /// Returns true only when the port really opened. Any parse, validation or open failure
        /// inside the try is caught, the port is released through Close, and false is returned. The
        /// already-open check sits before the try, so that case throws to the caller instead.
        /// </summary>
        public bool Open(string connectionString)
        {
            if (SerialPort != null) throw new InvalidOperationException("Port already open.");
            try
            {
                SerialPort = new SerialPort { ReadTimeout = TimeOutMs, WriteTimeout = WriteTimeOutMs };

                // parse and check connectionstring
                Regex regex = new Regex(CONNECTIONSTRING_EXPR_RS232);

                Match match = regex.Match(connectionString);

                // Caught below like every other failure here, so a bad string makes Open return
                // false rather than throw.
                if (!match.Success) throw new Exception("Malformed connection string: " + connectionString);

                int portNr = int.Parse(match.Groups["portNr"].Value);
                // The pattern admits only digits, so this rejects just COM0 and COM00.
                if (portNr < 1) throw new Exception("Negative port number in connectionstring " + connectionString);
                // Rebuilding the name from the parsed number drops leading zeros, so COM05 becomes
                // COM5 before the Linux mapping.
                SerialPort.PortName = ConvertComport("COM"+portNr);

                SerialPort.BaudRate = int.Parse(match.Groups["baudRate"].Value);
                if (SerialPort.BaudRate < 300) throw new Exception("Baudrate < 300 in connectionstring" + connectionString);

                SerialPort.DataBits = int.Parse(match.Groups["dataBits"].Value);
                // The pattern admits 9, but a 9 never gets past this point, so Open returns false
                // for it.
                if ((SerialPort.DataBits < 5) || (SerialPort.DataBits > 8)) throw new Exception("Data bits must be between 5 and 8");

                switch (match.Groups["parity"].Value)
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

                switch (match.Groups["stopBits"].Value)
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

                // When the optional handshake group is absent, RTS hardware flow control is used
                // rather than none.
                if (match.Groups["handshake"].Success)
                {
                    switch (match.Groups["handshake"].Value)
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
                } else
                {
                    SerialPort.Handshake = Handshake.RequestToSend;
                }
                                       
                SerialPort.ErrorReceived += SerialPort_ErrorReceived;
                // _isOpen and the new generation are set before the task starts because the task's
                // loop condition tests both.
                if (LinuxOS)
                {
                    _isOpen = true;
                    int generation = ++_readGeneration;
                    Task f = Task.Factory.StartNew(() =>
                    {
                        _readThreadGeneration = generation;
                        // The polling thread takes the Windows Forms application culture for both
                        // culture settings, so DataReceived handlers run under it.
                        Thread.CurrentThread.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
                        Thread.CurrentThread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
                        ReadThread();
                    });
                } 
                else
                {
                    // A threshold of 1 raises the port event as soon as any byte arrives.
                    SerialPort.ReceivedBytesThreshold = 1;
                    SerialPort.DataReceived += SerialPort_DataReceived;
                }
                SerialPort.Open();
                // Reflects the real port state, so a port that did not open makes Open return
                // false.
                _isOpen = SerialPort.IsOpen;
                return _isOpen;
            }
            catch (Exception)
            {
                // Close nulls the shared port and clears _isOpen, which also ends a poller started
                // above.
                Close();
                return false;
            }
        }      
        /// <summary>
        /// Polls every 10 ms and reports the waiting count without consuming bytes, so unless a
        /// handler calls Read, the same bytes are reported again on the next pass. It exits when
        /// Close clears _isOpen, when a newer Open changes the generation, or on its first
        /// exception while still current, which raises Disconnected.
        /// </summary>
        private void ReadThread()
        {
            while (_isOpen && _readThreadGeneration == _readGeneration)
            {
                try
                {
                    if (SerialPort != null)
                    {
                        int read = SerialPort.BytesToRead;
                        if (DataReceived != null && read > 0)
                        {
                            DataReceived(this, read);
                        }
                    }
                } catch (Exception)
                {
                    // An exception after Close or after a newer Open is ignored, and the loop
                    // condition then ends the thread.
                    if (_isOpen && _readThreadGeneration == _readGeneration)
                    {
                        Disconnected?.Invoke(this, EventArgs.Empty);
                        break;
                    }
                };
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Can be called with no port or after a failed Open; errors from closing or disposing are
        /// swallowed, and the shared field is nulled in every case.
        /// </summary>
        public void Close()
        {
            try
            {
                if (SerialPort != null)
                {
                    if (SerialPort.IsOpen) SerialPort.Close();
                    SerialPort.Dispose();
                }
            }
            catch
            { } // to avoid Crash in Dispose() if port already closed or in an invalid state
            finally
            {
                SerialPort = null;
            }
            _isOpen = false;
        }

        /// <summary>
        /// Checks the port before the buffer, then leaves all range checks to the overload.
        /// </summary>
        public void Send(byte[] buffer)
        {
            if ((SerialPort == null) || ((SerialPort != null) && !(SerialPort.IsOpen))) throw new InvalidOperationException("Port not open.");
            if (buffer == null) throw new ArgumentNullException("buffer");
            Send(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Requires an offset inside the buffer and a count of at least 1 that ends at or before
        /// the buffer's end; for example, a 10-byte buffer with offset 8 allows a count of 1 or 2.
        /// </summary>
        public void Send(byte[] buffer, int offset, int count)
        {
            if ((SerialPort == null) || ((SerialPort != null) && !(SerialPort.IsOpen))) throw new InvalidOperationException("Port not open.");
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (buffer.Length < 1) throw new ArgumentException("buffer must not be empty.", "buffer");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset", "offset < 0");
            if (offset > buffer.Length - 1) throw new ArgumentOutOfRangeException("offset", "offset > buffer.Length - 1");
            if (count < 1) throw new ArgumentOutOfRangeException("count", "count < 1");
            if (offset + count > buffer.Length) throw new ArgumentException("offset + count > buffer.Length");

            try
            {
                // Any write failure, such as a timeout after WriteTimeOutMs, is rethrown as a
                // plain InvalidOperationException without the original exception.
                SerialPort.Write(buffer, offset, count);
                // APC Send log
                try
                {
                    // Only when a command log path is set, the exact bytes sent are appended raw
                    // to mli_out.log in that folder.
                    if (APCAPI.CommandLogPath != "")
                    {
                        using (var fs = new
                            FileStream(Path.Combine(APCAPI.CommandLogPath, "mli_out.log"), FileMode.Append, FileAccess.Write))
                        {
                            using (var bw = new BinaryWriter(fs))
                            {
                                bw.Write(buffer, offset, count);
                            }
                        }
                    }
                }
                catch (Exception)
                { } // logging is best effort; the port write already succeeded
            }
            catch (Exception)
            {
                throw new InvalidOperationException("Port write error.");
            }
        }


        /// <summary>
        /// Reads at most the free space after offset: a 10-byte buffer, offset 6 and 8 waiting
        /// bytes reads up to 4 and leaves the rest for the next call. With nothing waiting it
        /// returns 0 and leaves the buffer untouched. The ref buffer is filled in place, not
        /// replaced.
        /// </summary>
        public int Read(ref byte[] buffer, int offset)
        {
            if ((SerialPort == null) || ((SerialPort != null) && !(SerialPort.IsOpen))) throw new InvalidOperationException("port not open.");
            if (buffer == null) throw new ArgumentNullException("buffer must not be null.");
            if (buffer.Length < 1) throw new ArgumentException("buffer must not be empty.");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset < 0");
            if (offset > buffer.Length - 1) throw new ArgumentOutOfRangeException("offset > buffer.Length - 1");

            int read = SerialPort.BytesToRead;
            if (read < 1) return read;

            try
            {
                int maxLeng = (read > buffer.Length - offset) ? buffer.Length - offset : read;
                // The port may deliver fewer bytes than requested, and the actual count is what is
                // returned.
                int result = SerialPort.Read(buffer, offset, maxLeng);
                return result;
            }
            catch (Exception)
            {
                throw new InvalidOperationException("Port read error");
            }
        }
        public event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorEvent;
        public event APCAPI.DataReceivedEvent DataReceived;
        public event EventHandler Disconnected;

        /// <summary>
        /// Windows path: reports the waiting byte count to DataReceived subscribers, and the bytes
        /// stay in the port until Read takes them.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (DataReceived != null)
            {
                int Read = SerialPort.BytesToRead;
                if (Read > 0) DataReceived(this, Read);
            }
        }
    }

}
