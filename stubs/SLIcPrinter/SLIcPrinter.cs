/*
 * Stand-in for an SLIc label printer (a device; this is not its firmware). A TCP server on
 * 127.0.0.1 that answers the messages the SLIcAPI client (009_QuavedexSLIcAPI) sends, in the framing
 * each one arrives in: JSON, XML, XMLRSA (XML whose root element is encrypted for the RSA key pair
 * set in Rsa; the answer is encrypted the same way) and RAW (magic 0x81, flags, decimal length, 0,
 * payload; flag 0x80 = payload encrypted with Passphrase, SHA-256 key, IV first). It keeps
 * configuration and device-info values, label files in a folder, variables, pending errors and
 * print counters and its clock, and answers Echo, Command_List, Config_*, DeviceInfo_*, Label_*,
 * File_Get, Variable_*, Errors_Get/Reset, TriggerPrint, Stop and Date_Set; Label_Postview gives a
 * plain picture of the loaded label's name (it renders no label); any other command gets an error response
 * (type 0x50: module, error, text, detail). Started by the tests, or from the command line by
 * Program.Main.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quavedex.SLIcAPI;

namespace SLIcPrinter
{
    public class SLIcPrinterServer : IDisposable
    {
        private const byte RawMagic = 0x81, Response = 0x30, ErrorResponse = 0x50;
        private const string Counter32 = "uint32[4294967295,0]", Text64 = "utf8[64]", DateFormat = "yyyyMMddHHmmss";
        private static readonly string[] Handled =
        {
            "Command_List", "Config_Exists", "Config_Get", "Config_List", "Config_Set", "Config_Type", "Date_Set",
            "DeviceInfo_Exists", "DeviceInfo_Get", "DeviceInfo_List", "DeviceInfo_Type", "Echo", "Errors_Get",
            "Errors_Reset", "File_Get", "Label_Delete", "Label_DeleteAll", "Label_Exists", "Label_Get",
            "Label_List", "Label_Postview", "Label_Set", "Stop", "TriggerPrint", "Variable_Exists", "Variable_Get",
            "Variable_List", "Variable_Set"
        };

        private readonly TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _configTypes = new Dictionary<string, string>();
        private readonly Dictionary<string, byte[]> _config = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, string> _infoTypes = new Dictionary<string, string>();
        private readonly Dictionary<string, Func<byte[]>> _info = new Dictionary<string, Func<byte[]>>();
        private readonly Dictionary<string, KeyValuePair<byte, byte[]>> _variables = new Dictionary<string, KeyValuePair<byte, byte[]>>();
        private readonly List<byte[]> _errors = new List<byte[]>();
        private string _label = "";
        private int _toPerform, _performed, _total;
        private TimeSpan _clock = TimeSpan.Zero;

        /// <summary>Folder of the label files the printer keeps.</summary>
        public string LabelFolder { get; }
        public int Port { get; }
        /// <summary>Key text of RAW payloads flagged 0x80.</summary>
        public string Passphrase { get; set; }
        /// <summary>Key pair of the XMLRSA framing.</summary>
        public RSA Rsa { get; set; }
        /// <summary>Framing of the last command received: JSON, XML, XMLRSA, RAW or RAW+0x80.</summary>
        public string LastFraming { get; private set; }

        /// <summary>Listens on 127.0.0.1:port (0 = a free port, see Port).</summary>
        public SLIcPrinterServer(int port = 0, string labelFolder = null)
        {
            LabelFolder = labelFolder ?? Path.Combine(Path.GetTempPath(), "SLIcPrinter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(LabelFolder);
            AddConfig("Density", "uint8[10,1]", new byte[] { 5 });
            AddConfig("LanguageSet", Text64, Text("EN"));
            AddConfig("Locale", Text64, Text("en"));
            AddConfig("PrintLength", "uint16[65535,0]", new byte[] { 0, 100 });
            // Name and Version give fixed texts in this stub, where a real printer reports its own
            // name and version.
            AddInfo("Name", Text64, () => Text("SLIc stand-in printer"));
            AddInfo("Version", Text64, () => Text("1.0"));
            AddInfo("LabelName", Text64, () => Text(_label));
            AddInfo("MessageName", Text64, () => Text(_label));
            AddInfo("PrintsToPerform", Counter32, () => Number(_toPerform));
            AddInfo("MessagePrintsToPerform", Counter32, () => Number(_toPerform));
            AddInfo("PrintsPerformed", Counter32, () => Number(_performed));
            AddInfo("Count", Counter32, () => Number(_performed));
            AddInfo("PrintsTotal", Counter32, () => Number(_total));
            AddInfo("Date", Text64, () => Text(DateTime.Now.Add(_clock).ToString(DateFormat, CultureInfo.InvariantCulture)));

            // Mono's CryptoConfig lacks the XML encryption name that EncryptedXml.DecryptDocument looks up.
            CryptoConfig.AddAlgorithm(typeof(RijndaelManaged), EncryptedXml.XmlEncAES256Url);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public string ConnectionString => "tcpip://127.0.0.1:" + Port;

        private void AddConfig(string key, string type, byte[] value)
        {
            _configTypes[key] = type;
            _config[key] = value;
        }

        private void AddInfo(string key, string type, Func<byte[]> value)
        {
            _infoTypes[key] = type;
            _info[key] = value;
        }

        private static byte[] Text(string text) => Encoding.UTF8.GetBytes(text);

        /// <summary>uint32 values travel big-endian.</summary>
        private static byte[] Number(int value)
        {
            var bytes = BitConverter.GetBytes((uint)value);
            if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
            return bytes;
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    lock (_clients) _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        private void Serve(TcpClient client)
        {
            var pending = new List<byte>();
            var chunk = new byte[8192];
            try
            {
                var stream = client.GetStream();
                int read;
                while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    pending.AddRange(chunk.Take(read));
                    byte[] reply;
                    while ((reply = Next(pending)) != null)
                        if (reply.Length > 0) stream.Write(reply, 0, reply.Length);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SLIc stand-in printer: connection ended: " + ex.Message);
            }
            client.Close();
        }

        /// <summary>Takes one whole message off pending and returns the answer; null while incomplete.</summary>
        private byte[] Next(List<byte> pending)
        {
            if (pending.Count == 0) return null;
            if (pending[0] == '{')
            {
                int end = JsonEnd(pending);
                if (end < 0) return null;
                var json = Encoding.UTF8.GetString(pending.GetRange(0, end + 1).ToArray());
                pending.RemoveRange(0, end + 1);
                return AnswerJson(json);
            }
            if (pending[0] == '<')
            {
                var text = Encoding.UTF8.GetString(pending.ToArray());
                var root = Regex.Match(text, @"^<\?xml[^>]*\?>\s*<([\w:]+)");
                if (!root.Success) return null;
                var close = "</" + root.Groups[1].Value + ">";
                int end = text.IndexOf(close, StringComparison.Ordinal);
                if (end < 0) return null;
                var xml = text.Substring(0, end + close.Length);
                pending.RemoveRange(0, Encoding.UTF8.GetByteCount(xml));
                return AnswerXml(xml);
            }
            if (pending[0] == RawMagic)
            {
                int zero = pending.IndexOf(0, 2);
                if (zero < 0) return null;
                int length = int.Parse(Encoding.ASCII.GetString(pending.GetRange(2, zero - 2).ToArray()));
                if (pending.Count < zero + 1 + length) return null;
                var flags = pending[1];
                var payload = pending.GetRange(zero + 1, length).ToArray();
                pending.RemoveRange(0, zero + 1 + length);
                return AnswerRaw(flags, payload);
            }
            pending.RemoveAt(0);
            return new byte[0];
        }

        private static int JsonEnd(List<byte> pending)
        {
            int depth = 0;
            bool inString = false, escaped = false;
            for (int i = 0; i < pending.Count; i++)
            {
                char c = (char)pending[i];
                if (inString)
                {
                    if (escaped) escaped = false;
                    else if (c == '\\') escaped = true;
                    else if (c == '"') inString = false;
                }
                else if (c == '"') inString = true;
                else if (c == '{') depth++;
                else if (c == '}' && --depth == 0) return i;
            }
            return -1;
        }

        private byte[] AnswerJson(string json)
        {
            var command = JObject.Parse(json);
            var id = command["COMMAND_ID"];
            var name = id.Type == JTokenType.Integer ? Enum.GetName(typeof(Commands.CommandID), (int)id) : (string)id;
            var data = command["DATA"]?.Type == JTokenType.String ? Convert.FromBase64String((string)command["DATA"]) : new byte[0];
            var reply = Answer("JSON", name, data, out bool error);
            var response = new JObject
            {
                ["$id"] = "1",
                ["RESPONSE_ID"] = id,
                ["DATA"] = Convert.ToBase64String(reply),
                ["MESSAGE_TYPE"] = error ? ErrorResponse : Response
            };
            return Encoding.UTF8.GetBytes(response.ToString(Newtonsoft.Json.Formatting.None));
        }

        private byte[] AnswerXml(string xml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            string keyName = null;
            if (doc.DocumentElement.LocalName == "EncryptedData")
            {
                if (Rsa == null) throw new CryptographicException("no RSA key pair set");
                keyName = doc.GetElementsByTagName("KeyName", SignedXml.XmlDsigNamespaceUrl)[0].InnerText;
                var encrypted = new EncryptedXml(doc);
                encrypted.AddKeyNameMapping(keyName, Rsa);
                encrypted.DecryptDocument();
            }
            var name = doc.DocumentElement["COMMAND_ID"].InnerText;
            var data = Convert.FromBase64String(doc.DocumentElement["DATA"]?.InnerText ?? "");
            var reply = Answer(keyName == null ? "XML" : "XMLRSA", name, data, out bool error);

            var response = new XmlDocument();
            response.LoadXml("<?xml version=\"1.0\"?><RESPONSE><RESPONSE_ID /><DATA /><MESSAGE_TYPE /></RESPONSE>");
            response.DocumentElement["RESPONSE_ID"].InnerText = name;
            response.DocumentElement["DATA"].InnerText = Convert.ToBase64String(reply);
            response.DocumentElement["MESSAGE_TYPE"].InnerText = (error ? ErrorResponse : Response).ToString();
            if (keyName != null) EncryptRoot(response, keyName);
            return Encoding.UTF8.GetBytes(response.OuterXml);
        }

        /// <summary>Standard XML encryption: AES-256 session key, itself RSA-OAEP encrypted under keyName.</summary>
        private void EncryptRoot(XmlDocument doc, string keyName)
        {
            using (var session = new RijndaelManaged { KeySize = 256 })
            {
                var key = new EncryptedKey
                {
                    CipherData = new CipherData(EncryptedXml.EncryptKey(session.Key, Rsa, true)),
                    EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSAOAEPUrl),
                    KeyInfo = new KeyInfo()
                };
                key.KeyInfo.AddClause(new KeyInfoName(keyName));
                var data = new EncryptedData
                {
                    Type = EncryptedXml.XmlEncElementUrl,
                    EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url),
                    KeyInfo = new KeyInfo()
                };
                data.KeyInfo.AddClause(new KeyInfoEncryptedKey(key));
                data.CipherData.CipherValue = new EncryptedXml().EncryptData(doc.DocumentElement, session, false);
                EncryptedXml.ReplaceElement(doc.DocumentElement, data, false);
            }
        }

        private byte[] AnswerRaw(byte flags, byte[] payload)
        {
            bool encrypted = (flags & 0x80) != 0;
            if (encrypted) payload = Rijndael(payload, false);
            // type byte 0x10, command name, 0, data
            int zero = Array.IndexOf(payload, (byte)0, 1);
            if (zero < 0) zero = payload.Length;
            var name = Encoding.ASCII.GetString(payload, 1, zero - 1);
            var reply = Answer(encrypted ? "RAW+0x80" : "RAW", name, payload.Skip(zero + 1).ToArray(), out bool error);

            var body = new List<byte> { error ? ErrorResponse : Response };
            if (!error)
            {
                body.AddRange(Encoding.ASCII.GetBytes(name));
                body.Add(0);
            }
            body.AddRange(reply);
            var bytes = encrypted ? Rijndael(body.ToArray(), true) : body.ToArray();
            var packet = new List<byte> { RawMagic, (byte)(encrypted ? 0x80 : 0) };
            packet.AddRange(Encoding.ASCII.GetBytes(bytes.Length.ToString()));
            packet.Add(0);
            packet.AddRange(bytes);
            return packet.ToArray();
        }

        private byte[] Rijndael(byte[] data, bool encrypt)
        {
            if (string.IsNullOrEmpty(Passphrase)) throw new CryptographicException("no passphrase set");
            using (var sha = SHA256.Create())
            using (var rijndael = new RijndaelManaged { Key = sha.ComputeHash(Text(Passphrase)) })
            {
                if (encrypt)
                {
                    rijndael.GenerateIV();
                    using (var transform = rijndael.CreateEncryptor())
                        return rijndael.IV.Concat(transform.TransformFinalBlock(data, 0, data.Length)).ToArray();
                }
                rijndael.IV = data.Take(16).ToArray();
                using (var transform = rijndael.CreateDecryptor())
                    return transform.TransformFinalBlock(data, 16, data.Length - 16);
            }
        }

        /// <summary>Splits on the first count - 1 zero bytes; the last part keeps the rest.</summary>
        private static byte[][] Split(byte[] data, int count)
        {
            var parts = new List<byte[]>();
            int start = 0;
            while (parts.Count < count - 1)
            {
                int zero = Array.IndexOf(data, (byte)0, start);
                if (zero < 0) break;
                parts.Add(data.Skip(start).Take(zero - start).ToArray());
                start = zero + 1;
            }
            parts.Add(data.Skip(start).ToArray());
            return parts.ToArray();
        }

        private static byte[] Fail(out bool error, string module, string id, string text, string detail)
        {
            error = true;
            return Text(module + "\0" + id + "\0" + text + "\0" + detail + "\0");
        }

        private string LabelPath(string name) => Path.Combine(LabelFolder, Path.GetFileName(name));

        private byte[] Answer(string framing, string command, byte[] data, out bool error)
        {
            error = false;
            var text = Encoding.UTF8.GetString(data);
            Console.WriteLine("SLIc stand-in printer: " + framing + " " + command);
            lock (_lock)
            {
                LastFraming = framing;
                switch (command)
                {
                    case "Echo":
                        return data;
                    case "Command_List":
                        return Text(string.Join(",", Handled));
                    case "Config_List":
                        return Text(string.Join(",", _configTypes.Keys));
                    case "DeviceInfo_List":
                        return Text(string.Join(",", _infoTypes.Keys));
                    case "Config_Exists":
                        return new[] { (byte)(_config.ContainsKey(text) ? 1 : 0) };
                    case "DeviceInfo_Exists":
                        return new[] { (byte)(_info.ContainsKey(text) ? 1 : 0) };
                    case "Config_Type":
                        return Types(_configTypes, text);
                    case "DeviceInfo_Type":
                        return Types(_infoTypes, text);
                    case "Config_Get":
                        if (data.Length == 0) return All(_config.Keys, k => _config[k]);
                        return _config.ContainsKey(text) ? _config[text] : Fail(out error, "Configuration", "InvalidKey", "Unknown key", text);
                    case "DeviceInfo_Get":
                        if (data.Length == 0) return All(_info.Keys, k => _info[k]());
                        return _info.ContainsKey(text) ? _info[text]() : Fail(out error, "Configuration", "InvalidKey", "Unknown key", text);
                    case "Config_Set":
                    {
                        var parts = Split(data, 2);
                        var key = Encoding.UTF8.GetString(parts[0]);
                        if (!_config.ContainsKey(key) || parts.Length < 2) return Fail(out error, "Configuration", "InvalidKey", "Unknown key", key);
                        _config[key] = parts[1];
                        return parts[1];
                    }
                    case "Label_Set":
                    {
                        // prints to perform, 0, prints performed, 0, name[, 0, content]
                        var parts = Split(data, 4);
                        var name = parts.Length > 2 ? Encoding.UTF8.GetString(parts[2]) : "";
                        if (parts.Length > 3) File.WriteAllBytes(LabelPath(name), parts[3]);
                        if (name == "" || !File.Exists(LabelPath(name))) return Fail(out error, "System", "InvalidFileName", "No such label", name);
                        _label = name;
                        _toPerform = int.Parse(Encoding.ASCII.GetString(parts[0]));
                        _performed = int.Parse(Encoding.ASCII.GetString(parts[1]));
                        return new byte[0];
                    }
                    case "Label_List":
                        return Text(string.Join(",", Directory.GetFiles(LabelFolder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal)));
                    case "Label_Get":
                    case "File_Get":
                    case "Label_Exists":
                        if (text == "" || !File.Exists(LabelPath(text))) return Fail(out error, "System", "InvalidFileName", "No such file", text);
                        return command == "Label_Exists" ? new byte[0] : File.ReadAllBytes(LabelPath(text));
                    case "Label_Delete":
                        if (text == "" || !File.Exists(LabelPath(text))) return Fail(out error, "System", "InvalidFileName", "No such label", text);
                        File.Delete(LabelPath(text));
                        if (text == _label) _label = "";
                        return new byte[0];
                    case "Label_DeleteAll":
                        foreach (var file in Directory.GetFiles(LabelFolder)) File.Delete(file);
                        _label = "";
                        return new byte[0];
                    case "Variable_List":
                        return Text(string.Join("\0", _variables.Select(v => (char)v.Value.Key + v.Key)));
                    case "Variable_Exists":
                    case "Variable_Get":
                        if (!_variables.ContainsKey(text)) return Fail(out error, "Render", "InvalidKey", "No such variable", text);
                        if (command == "Variable_Exists") return new byte[0];
                        return new[] { _variables[text].Key }.Concat(Text(text + "\0")).Concat(_variables[text].Value).ToArray();
                    case "Variable_Set":
                    {
                        // type, name, 0, value[, 0]
                        var parts = Split(data.Skip(1).ToArray(), 2);
                        if (data.Length == 0 || parts.Length < 2) return Fail(out error, "Render", "InvalidData", "Malformed variable", "");
                        var value = parts[1];
                        if (value.Length > 0 && value[value.Length - 1] == 0) value = value.Take(value.Length - 1).ToArray();
                        _variables[Encoding.UTF8.GetString(parts[0])] = new KeyValuePair<byte, byte[]>(data[0], value);
                        return new byte[0];
                    }
                    case "Errors_Get":
                        // per error: notification type, module, code, 0, text, 0, detail; errors joined by 0
                        return Join(_errors.Where(e => Matches(e, data)));
                    case "Errors_Reset":
                        return Text(_errors.RemoveAll(e => Matches(e, data)).ToString());
                    case "TriggerPrint":
                        if (_label == "" || !File.Exists(LabelPath(_label)))
                        {
                            // notification type Error (1), module Machine (2)
                            _errors.Add(new byte[] { 1, 2 }.Concat(Text("NoFormat\0No label loaded\0")).ToArray());
                            return Fail(out error, "Machine", "NoFormat", "No label loaded", "");
                        }
                        // TriggerPrint prints nothing in this stub: with a label loaded, it only
                        // raises the performed and total counters that the PrintsPerformed, Count
                        // and PrintsTotal device info read, while a real printer prints the loaded
                        // label.
                        _performed++;
                        _total++;
                        return new byte[0];
                    case "Date_Set":
                        if (!DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                            return Fail(out error, "General", "InvalidData", "Date expected as " + DateFormat, text);
                        _clock = date - DateTime.Now;
                        return new byte[0];
                    case "Label_Postview":
                        if (_label == "") return Fail(out error, "Machine", "NoFormat", "No label loaded", "");
                        return Postview(_label);
                    case "Stop":
                        if (data.Length == 0) _label = "";
                        return BitConverter.GetBytes((ushort)_performed);
                }
            }
            return Fail(out error, "General", "General", "Unknown command", command);
        }

        /// <summary>A PNG of the label's name on white (the stand-in renders no label).</summary>
        private static byte[] Postview(string label)
        {
            using (var bitmap = new Bitmap(400, 200))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 16f))
            using (var png = new MemoryStream())
            {
                graphics.Clear(Color.White);
                graphics.DrawRectangle(Pens.Black, 0, 0, 399, 199);
                graphics.DrawString(label, font, Brushes.Black, 10f, 85f);
                bitmap.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }

        /// <summary>Error types: 0 all, 1 errors, 2 warnings (the notification type byte).</summary>
        private static bool Matches(byte[] pendingError, byte[] data) =>
            data.Length == 0 || data[0] == 0 || data[0] == pendingError[0];

        private static byte[] Join(IEnumerable<byte[]> parts)
        {
            var result = new List<byte>();
            foreach (var part in parts)
            {
                if (result.Count > 0) result.Add(0);
                result.AddRange(part);
            }
            return result.ToArray();
        }

        /// <summary>Per key: idle only, restart required, debug, then name, type, unit and default, each ended by 0.</summary>
        private static byte[] Types(Dictionary<string, string> types, string key)
        {
            var keys = key == "" ? types.Keys.ToList() : types.ContainsKey(key) ? new List<string> { key } : new List<string>();
            return keys.SelectMany(k => new byte[] { 0, 0, 0 }.Concat(Text(k + "\0" + types[k] + "\0\0\0"))).ToArray();
        }

        /// <summary>All values as a JSON object of base64 texts, led by "$id".</summary>
        private static byte[] All(IEnumerable<string> keys, Func<string, byte[]> value)
        {
            var all = new JObject { ["$id"] = "1" };
            foreach (var key in keys) all[key] = Convert.ToBase64String(value(key));
            return Text(all.ToString(Newtonsoft.Json.Formatting.None));
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients)
                foreach (var client in _clients) client.Close();
        }
    }
}
