/*
 * Stand-in for the NW label printers (a device; this is not the printers' firmware). A TCP server on
 * 127.0.0.1 that answers the text protocol of 013_LorbeLia's NWPrinterDriver and its LTI, LTU and TP
 * models, in the shape that code sends and parses it:
 * - C00, C10, C11, C12 and C20 come unframed. Their answers are framed like the printer's protocol:
 *   {...} for LTI and TP, <...> for LTU. The driver reads up to that end character and has no read
 *   timeout, so every request that it reads an answer for gets one.
 * - All other commands are framed, {...} or <...>, and an answer goes back in the framing of its request.
 *   Commands that the driver sends without reading an answer (writes, selections, deletes, resets,
 *   printing) get none, because a late answer would be read as the answer to the next request.
 * - A format upload ({FI,...} with the graphic records sent before it, or <LI,name,size,...>) is kept
 *   under its name and answered with {R} or <R>. A font upload (<YI,family,file,length,bytes>) is kept
 *   and not answered. C11 then reports "checking fonts" for a moment while the driver polls it.
 * Reads return what was written. The start values are plausible defaults in the shape that the code
 * parses. Tests start it in-process. Program.Main starts it from the command line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NWPrinter
{
    /// <summary>A font that the printer was sent with YI (or XI).</summary>
    public class NWFont
    {
        public string Family { get; set; }
        public string File { get; set; }
        public byte[] Data { get; set; }
    }

    public class NWPrinterServer : IDisposable
    {
        public const string LTI = "LTI", LTU = "LTU", TP = "TP";
        /// <summary>The name PrintedJobs lists for a test print (T).</summary>
        public const string TestPrint = "*TEST*";
        /// <summary>A frame that the sender stops sending for this long is taken as ended.</summary>
        private const int IdleMs = 2000;
        private const int Memory = 4 * 1024 * 1024;
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private static readonly string[] Simple = { "FL", "LL", "FD", "LD", "I", "J", "T", "VO", "VI", "VL", "JO", "JI", "YL", "YD", "XD", "?M", "?P", "?p", "LO", "M", "MQ", "ME", "PFO", "PFI" };
        /// <summary>Parameter groups: prefix + "O" reads, prefix + "I" writes, prefix + "*" restores the start values.</summary>
        private static readonly string[] Groups = { "PS", "PG", "PT", "AT", "P7", "PO", "PA" };
        private static readonly string[] Days = { "MON", "TUE", "WED", "THU", "FRI", "SAT", "SUN" };
        private static readonly string[] Months = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };

        private readonly int _requestedPort;
        private readonly object _lock = new object();
        private readonly List<Socket> _clients = new List<Socket>();
        private readonly Dictionary<string, byte[]> _formats = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, string[]> _parameters = new Dictionary<string, string[]>();
        private readonly Dictionary<int, string> _variables = new Dictionary<int, string>();
        private readonly Dictionary<int, string[]> _dateTables = new Dictionary<int, string[]>();
        private readonly List<NWFont> _fonts = new List<NWFont>();
        private readonly List<string> _printed = new List<string>();
        private readonly List<string> _rsFields = new List<string>();
        private TcpListener _listener;
        private byte[] _lastFormat;
        private string _loaded;
        private int _quantity, _count, _status, _busyStatus;
        private DateTime _busyUntil;
        private TimeSpan _clockOffset;

        /// <summary>protocol: LTI ({...}), LTU (&lt;...&gt;) or TP ({...}, with the TP models' ATO values).
        /// Port 0 takes a free port when Start runs.</summary>
        public NWPrinterServer(int port = 0, string protocol = LTI)
        {
            if (protocol != LTI && protocol != LTU && protocol != TP) throw new ArgumentException("LTI, LTU or TP", nameof(protocol));
            _requestedPort = port;
            Protocol = protocol;
            // A number above 123 between 'A' and 'B' tells the LTU preview that the printer sends back its printed image.
            Firmware = protocol == LTU ? "V1.00A640B" : "V1.00";
            FactoryReset();
        }

        /// <summary>The port listened on (set by Start).</summary>
        public int Port { get; private set; }
        public string Protocol { get; }
        /// <summary>Field 3 of the C10 answer, the firmware version.</summary>
        public string Firmware { get; set; }
        /// <summary>Field 2 of the C11 answer, the error code ("0": none); ME clears it.</summary>
        public string Error { get; set; }
        /// <summary>Each command received is written here when set.</summary>
        public TextWriter Log { get; set; }

        /// <summary>Field 1 of the C11 answer: 0 free, 4 ready to print (after I), 6/9 briefly after a font upload/delete.</summary>
        public int Status { get { lock (_lock) return CurrentStatus; } }
        /// <summary>The formats kept, by name, as received (LTI: with the graphic records sent before the FI frame).</summary>
        public Dictionary<string, byte[]> Formats { get { lock (_lock) return new Dictionary<string, byte[]>(_formats); } }
        public byte[] LastFormat { get { lock (_lock) return _lastFormat; } }
        /// <summary>Parameter groups by their read command (PSO, PGO, PTO, ATO, P7O, POO, PAO), without the echo field.</summary>
        public Dictionary<string, string[]> Parameters { get { lock (_lock) return _parameters.ToDictionary(p => p.Key, p => (string[])p.Value.Clone()); } }
        /// <summary>Common variables (VI/VO) by number.</summary>
        public Dictionary<int, string> Variables { get { lock (_lock) return new Dictionary<int, string>(_variables); } }
        /// <summary>Date tables written with JI: 7 day names, then 12 month names.</summary>
        public Dictionary<int, string[]> DateTables { get { lock (_lock) return _dateTables.ToDictionary(p => p.Key, p => (string[])p.Value.Clone()); } }
        public List<NWFont> Fonts { get { lock (_lock) return new List<NWFont>(_fonts); } }
        /// <summary>One entry per label printed: the format name for each C20, TestPrint for T.</summary>
        public List<string> PrintedJobs { get { lock (_lock) return new List<string>(_printed); } }
        /// <summary>The texts sent as [text] (RS fields).</summary>
        public List<string> RsFields { get { lock (_lock) return new List<string>(_rsFields); } }
        /// <summary>The format selected with I (or J); null after C00 or when none is.</summary>
        public string LoadedFormat { get { lock (_lock) return _loaded; } }
        public int Quantity { get { lock (_lock) return _quantity; } }
        /// <summary>The printer's clock (PFO), moved by PFI.</summary>
        public DateTime Clock { get { lock (_lock) return DateTime.Now + _clockOffset; } }

        private int CurrentStatus => DateTime.Now < _busyUntil ? _busyStatus : _status;

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, _requestedPort);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            var listener = _listener;
            new Thread(() => Accept(listener)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener?.Stop();
            lock (_clients)
            {
                foreach (var client in _clients) client.Close();
                _clients.Clear();
            }
        }

        public void Dispose() => Stop();

        private void FactoryReset()
        {
            _formats.Clear();
            _fonts.Clear();
            _variables.Clear();
            _dateTables.Clear();
            foreach (var group in Groups) _parameters[group + "O"] = Defaults(group);
            _clockOffset = TimeSpan.Zero;
            _loaded = null;
            _status = 0;
            Error = "0";
        }

        private string[] Defaults(string group)
        {
            switch (group)
            {
                case "PS": return new[] { "0", "0", "1000" }; // language, mirror, resistance
                case "PG": return new[] { "4", "00", "250", "250", "0001", "01", "0" }; // density step, external signal, speed, backward speed, separation, cycle, target
                case "PT": return new[] { "0000", "0005", "0000", "0018", "0000" }; // delays and times (their meaning depends on the model)
                case "AT": return Protocol == TP ? new[] { "1000", "600", "00" } : new[] { "1", "00", "00" }; // TP: ribbon speed, mechanical length; else ribbon, lateral advance, side steps
                case "P7": return new[] { "0", "00", "00" }; // weekday, hour, minute
                case "PO": return new[] { "00", "00" }; // hours, minutes
                default: return new[] { "L1", "C1", "S1" }; // PA: line, customer, site
            }
        }

        private void Accept(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    var socket = listener.AcceptSocket();
                    lock (_clients) _clients.Add(socket);
                    new Thread(() => Serve(socket)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        private void Serve(Socket socket)
        {
            var link = new Link(socket);
            var graphics = new List<byte>();
            try
            {
                while (true)
                {
                    int b = link.Read(-1);
                    if (b == '{' || b == '<') Frame(link, (char)b, graphics);
                    else if (b == '[') RsField(link);
                    else if (b == 'C') StatusCommand(link, link.Read(IdleMs), link.Read(IdleMs));
                    else if (graphics.Count > 0) graphics.Add((byte)b); // the CR after a graphic record
                    // other bytes outside a frame are skipped
                }
            }
            catch (Exception)
            {
                // closed by the driver or by Stop
            }
            lock (_clients) _clients.Remove(socket);
            socket.Close();
        }

        private void StatusCommand(Link link, int first, int second)
        {
            if (first < 0 || second < 0) return;
            var command = "C" + (char)first + (char)second;
            Trace(command);
            string answer = null;
            lock (_lock)
            {
                switch (command)
                {
                    case "C00": // stop
                        _status = 0;
                        _loaded = null;
                        break;
                    case "C10": // 3, step, head temperature, firmware, (empty)
                        answer = "3,0,25," + Firmware + ",";
                        break;
                    case "C11": // 3, status, error, 0
                        answer = "3," + CurrentStatus + "," + Error + ",0";
                        break;
                    case "C12": // 3, format, printed, quantity; 0 when no format is selected
                        answer = _loaded == null ? "0" : "3," + _loaded + "," + _count + "," + _quantity;
                        break;
                    case "C20": // print trigger
                        if (_loaded == null) break;
                        _printed.Add(_loaded);
                        _count++;
                        if (_quantity > 0 && _count >= _quantity) _status = 0;
                        break;
                }
            }
            var ltu = Protocol == LTU;
            if (answer != null) link.Send((ltu ? Encoding.UTF8 : Latin1).GetBytes((ltu ? "<" : "{") + answer + (ltu ? ">" : "}")));
        }

        private void RsField(Link link)
        {
            var raw = new List<byte>();
            if (!ReadUntil(link, raw, ']')) return;
            var text = Encoding.UTF8.GetString(raw.ToArray(), 0, raw.Count - 1);
            Trace("[" + text + "]");
            lock (_lock) _rsFields.Add(text);
        }

        /// <summary>Reads one frame after its start character and answers it when the driver reads an answer.</summary>
        private void Frame(Link link, char start, List<byte> graphics)
        {
            char end = start == '{' ? '}' : '>';
            var encoding = start == '<' ? Encoding.UTF8 : Latin1;
            var raw = new List<byte> { (byte)start };
            var token = new StringBuilder();
            int b;
            while ((b = link.Read(IdleMs)) >= 0)
            {
                raw.Add((byte)b);
                if (b == ',' || b == end || b == start || token.Length > 8) break;
                token.Append((char)b);
            }
            if (b < 0) return;
            var command = token.ToString();
            int depth = b == end ? 0 : b == start ? 2 : 1;
            if (command == "FI")
            {
                ReadNested(link, raw, start, end, depth);
                graphics.AddRange(raw);
                StoreFormat(link, graphics.ToArray(), graphics.Count - raw.Count, start, end);
                graphics.Clear();
            }
            else if (command == "LI" && b == ',') LabelUpload(link, raw, start, end, encoding);
            else if ((command == "YI" || command == "XI") && b == ',') FontUpload(link, raw, end, encoding);
            else if (Simple.Contains(command) || command.Length == 3 && Groups.Contains(command.Substring(0, 2)) && "OI*".IndexOf(command[2]) >= 0)
            {
                graphics.Clear();
                if (depth > 0 && !ReadUntil(link, raw, end)) return;
                var text = encoding.GetString(raw.ToArray(), 1, raw.Count - 2);
                Trace(start + text + end);
                var answer = Answer(text, start, end, encoding);
                if (answer != null) link.Send(answer);
            }
            else
            {
                // Graphic records (or anything else) before a format; a sender that pauses inside one may have
                // sent the whole format within it.
                var whole = ReadNested(link, raw, start, end, depth);
                graphics.AddRange(raw);
                var header = IndexOf(graphics, Latin1.GetBytes(start + "FI,"));
                if (whole || header < 0) return;
                StoreFormat(link, graphics.ToArray(), header, start, end);
                graphics.Clear();
            }
        }

        /// <summary>Keeps an LI format: "&lt;LI,name,size," then size bytes (the rest of the label) and "&gt;".</summary>
        private void LabelUpload(Link link, List<byte> raw, char start, char end, Encoding encoding)
        {
            var name = ReadField(link, raw, end, encoding);
            var size = name == null ? null : ReadField(link, raw, end, encoding);
            if (size == null) return;
            if (int.TryParse(size, out var length) && length > 0)
            {
                if (ReadCount(link, raw, length) && raw[raw.Count - 1] != end) ReadUntil(link, raw, end);
            }
            else ReadNested(link, raw, start, end, 1);
            Keep(link, raw.ToArray(), name, start, end);
        }

        /// <summary>Keeps a font: "&lt;YI,family,file,length," then length bytes and "&gt;"; not answered.</summary>
        private void FontUpload(Link link, List<byte> raw, char end, Encoding encoding)
        {
            var family = ReadField(link, raw, end, encoding);
            var file = family == null ? null : ReadField(link, raw, end, encoding);
            var size = file == null ? null : ReadField(link, raw, end, encoding);
            if (!int.TryParse(size, out var length)) return;
            var data = new List<byte>();
            if (!ReadCount(link, data, length)) return;
            ReadUntil(link, new List<byte>(), end);
            Trace("<YI," + family + "," + file + "," + length + ",...>");
            lock (_lock)
            {
                _fonts.RemoveAll(f => f.File == file);
                _fonts.Add(new NWFont { Family = family, File = file, Data = data.ToArray() });
                Busy(6); // checking fonts
            }
        }

        /// <summary>Keeps an FI format whose frame starts at header and answers {R}.</summary>
        private void StoreFormat(Link link, byte[] format, int header, char start, char end)
        {
            var name = new StringBuilder();
            for (int i = header + 4; i < format.Length && format[i] != ',' && format[i] != ';' && format[i] != end; i++) name.Append((char)format[i]);
            Keep(link, format, name.ToString(), start, end);
        }

        private void Keep(Link link, byte[] format, string name, char start, char end)
        {
            name = name.Trim();
            Trace(start + (start == '{' ? "FI," : "LI,") + name + ",... (" + format.Length + " bytes)" + end);
            lock (_lock)
            {
                _formats[name] = format;
                _lastFormat = format;
            }
            link.Send(Latin1.GetBytes(start + "R" + end));
        }

        /// <summary>The answer to a framed command (its text without the frame), or null when it has none.</summary>
        private byte[] Answer(string text, char start, char end, Encoding encoding)
        {
            var f = text.Split(',');
            var command = f[0];
            string answer = null;
            lock (_lock)
            {
                switch (command)
                {
                    case "FL": // the names in the second field, each ended by CR
                        answer = "FL," + string.Concat(_formats.Keys.Select(n => n + "\r"));
                        break;
                    case "LL": // one name a field
                        answer = "LL" + string.Concat(_formats.Keys.Select(n => "," + n));
                        break;
                    case "FD":
                    case "LD":
                        var name = Arg(f, 1).Trim();
                        _formats.Remove(name);
                        if (_loaded == name) _loaded = null;
                        break;
                    case "I":
                    case "J": // select a format with a quantity (0: no limit)
                        var format = Arg(f, 1).Trim();
                        if (!_formats.ContainsKey(format)) break;
                        _loaded = format;
                        _quantity = Number(Arg(f, 2));
                        _count = 0;
                        _status = 4;
                        break;
                    case "T":
                        _printed.Add(TestPrint);
                        break;
                    case "VO": // the bare value
                        answer = Variable(Number(Arg(f, 1)));
                        break;
                    case "VI":
                        _variables[Number(Arg(f, 1))] = string.Join(",", f.Skip(2));
                        break;
                    case "VL":
                        answer = "VL" + string.Concat(Enumerable.Range(1, 5).Select(n => "," + Variable(n)));
                        break;
                    case "JO": // 7 day names, then 12 month names
                        answer = string.Join(",", _dateTables.TryGetValue(Number(Arg(f, 1)), out var table) ? table : Days.Concat(Months).ToArray());
                        break;
                    case "JI":
                        _dateTables[Number(Arg(f, 1))] = f.Skip(2).ToArray();
                        break;
                    case "YL": // file name and byte count of each font
                        answer = "YL" + string.Concat(_fonts.Select(x => "," + x.File + "," + x.Data.Length));
                        break;
                    case "YD":
                    case "XD": // DeleteFonts (looking for "Y") and RequestYD read up to the end character
                        _fonts.Clear();
                        Busy(9); // deleting fonts
                        return encoding.GetBytes("Y" + end);
                    case "?M":
                        answer = "?M," + (Memory - _formats.Values.Sum(x => x.Length) - _fonts.Sum(x => x.Data.Length));
                        break;
                    case "?P": // row count of the printed image: high byte and low byte, three digits each
                        PostViewSize(out _, out var rows);
                        answer = (rows >> 8).ToString("000") + (rows & 255).ToString("000");
                        break;
                    case "?p":
                        answer = PostViewRow(Number(Arg(f, 1)));
                        break;
                    case "LO": // the format as it was received
                        return _formats.TryGetValue(Arg(f, 1).Trim(), out var stored) ? stored : null;
                    case "M": // factory settings
                        FactoryReset();
                        break;
                    case "MQ": // delete all formats
                        _formats.Clear();
                        _loaded = null;
                        break;
                    case "ME":
                        Error = "0";
                        break;
                    case "PFO": // day, month, year, hour, minute, second
                        answer = "PFO," + (DateTime.Now + _clockOffset).ToString("dd,MM,yy,HH,mm,ss", CultureInfo.InvariantCulture);
                        break;
                    case "PFI":
                        if (DateTime.TryParseExact(string.Join(",", Values(f, "PFO").Take(6)), "dd,MM,yy,HH,mm,ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var clock))
                            _clockOffset = clock - DateTime.Now;
                        break;
                    default:
                        var group = command.Substring(0, 2) + "O";
                        if (command[2] == 'O') answer = command + "," + string.Join(",", _parameters[group]);
                        else if (command[2] == 'I') _parameters[group] = Values(f, group);
                        else _parameters[group] = Defaults(command.Substring(0, 2));
                        break;
                }
            }
            return answer == null ? null : encoding.GetBytes(start + answer + end);
        }

        /// <summary>The values of a write. The driver sends back the whole answer it read, so a first field
        /// that echoes the read command is dropped.</summary>
        private static string[] Values(string[] fields, string read)
        {
            var values = fields.Skip(1).ToArray();
            return values.Length > 0 && values[0] == read ? values.Skip(1).ToArray() : values;
        }

        private string Variable(int number) => _variables.TryGetValue(number, out var value) ? value : "";

        private void Busy(int status)
        {
            _busyStatus = status;
            _busyUntil = DateTime.Now.AddMilliseconds(300);
        }

        /// <summary>Size in dots of the last LI format (8 dots a millimetre, at most 640 each way); 0 without one.</summary>
        private void PostViewSize(out int width, out int rows)
        {
            width = rows = 0;
            if (_lastFormat == null) return;
            var head = Encoding.UTF8.GetString(_lastFormat, 0, Math.Min(_lastFormat.Length, 512));
            var settings = head.IndexOf(';');
            if (!head.StartsWith("<LI,", StringComparison.Ordinal) || settings < 0) return;
            // settings: field count, height and width in 0.1 mm, ...
            var s = head.Substring(settings + 1).Split(',', ';');
            if (s.Length < 3) return;
            rows = Math.Min(640, Number(s[1]) * 8 / 10);
            width = Math.Min(640, Number(s[2]) * 8 / 10);
        }

        /// <summary>One row of the printed image: 80 bytes as three-digit numbers, leftmost pixel in the high bit.
        /// The image is the outline of the last LI format's label.</summary>
        private string PostViewRow(int row)
        {
            PostViewSize(out var width, out var rows);
            var bits = new byte[80];
            if (row >= 1 && row <= rows && width > 0)
            {
                foreach (var x in row == 1 || row == rows ? Enumerable.Range(0, width) : new[] { 0, width - 1 })
                    bits[x / 8] |= (byte)(0x80 >> (x % 8));
            }
            return string.Concat(bits.Select(b => b.ToString("000")));
        }

        private void Trace(string text)
        {
            var log = Log;
            if (log == null) return;
            var shown = new string(text.Take(100).Select(c => c < ' ' ? '.' : c).ToArray());
            log.WriteLine("NW stand-in: " + shown);
        }

        private static string Arg(string[] fields, int index) => index < fields.Length ? fields[index] : "";

        private static int Number(string text) => int.TryParse(text.Trim(), out var n) ? n : 0;

        private static int IndexOf(List<byte> bytes, byte[] pattern)
        {
            for (int i = 0; i + pattern.Length <= bytes.Count; i++)
            {
                int j = 0;
                while (j < pattern.Length && bytes[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }

        /// <summary>Reads to the end character that closes the frame, counting nested pairs such as {FNC1};
        /// false when the sender paused first.</summary>
        private static bool ReadNested(Link link, List<byte> raw, char start, char end, int depth)
        {
            while (depth > 0)
            {
                int b = link.Read(IdleMs);
                if (b < 0) return false;
                raw.Add((byte)b);
                if (b == start) depth++;
                else if (b == end) depth--;
            }
            return true;
        }

        private static bool ReadUntil(Link link, List<byte> raw, char end)
        {
            int b;
            while ((b = link.Read(IdleMs)) >= 0)
            {
                raw.Add((byte)b);
                if (b == end) return true;
            }
            return false;
        }

        private static bool ReadCount(Link link, List<byte> raw, int count)
        {
            for (int i = 0; i < count; i++)
            {
                int b = link.Read(IdleMs);
                if (b < 0) return false;
                raw.Add((byte)b);
            }
            return true;
        }

        /// <summary>The next field up to a comma; null when the frame ends or the sender pauses first.</summary>
        private static string ReadField(Link link, List<byte> raw, char end, Encoding encoding)
        {
            var field = new List<byte>();
            int b;
            while ((b = link.Read(IdleMs)) >= 0 && b != end)
            {
                raw.Add((byte)b);
                if (b == ',') return encoding.GetString(field.ToArray());
                field.Add((byte)b);
            }
            if (b >= 0) raw.Add((byte)b);
            return null;
        }

        /// <summary>Byte reader over one connection.</summary>
        private sealed class Link
        {
            private readonly Socket _socket;
            private readonly byte[] _buffer = new byte[8192];
            private int _position, _length;

            public Link(Socket socket) => _socket = socket;

            /// <summary>The next byte; -1 when none came within idleMs (-1: wait for ever). Throws once the connection is closed.</summary>
            public int Read(int idleMs)
            {
                if (_position == _length)
                {
                    if (!_socket.Poll(idleMs < 0 ? -1 : idleMs * 1000, SelectMode.SelectRead)) return -1;
                    _length = _socket.Receive(_buffer);
                    _position = 0;
                    if (_length == 0) throw new EndOfStreamException();
                }
                return _buffer[_position++];
            }

            public void Send(byte[] bytes) => _socket.Send(bytes);
        }
    }
}
