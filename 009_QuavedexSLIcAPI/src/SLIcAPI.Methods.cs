/*
 * Wraps the command layer of an SLIcAPI instance in typed calls for one device: configuration and
 * device-info values, stored files, fonts, labels and logfiles, variables, errors, printing,
 * firmware and reboot. Each public method sends its request through _api.Commands with a fixed
 * timeout. It then turns the reply into a bool, raw bytes, strings, enum lists or parsed records.
 * Success-style methods report true only when the reply's error ID is NoError, while list methods
 * split the reply text on separators and some map the names onto enum members. Device discovery
 * runs on its own: it broadcasts a UDP request from each local IPv4 address and collects replies
 * for two seconds per address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Quavedex.SLIcAPI.Messages;
using Quavedex.SLIcAPI.Variables;

namespace Quavedex.SLIcAPI
{
    /// <summary>
    /// A façade over one SLIcAPI instance. Its only state of its own is the last label name used by
    /// Label_Set.
    /// </summary>
    public class Methods
    {
        /// <summary>
        /// Every device call goes through this instance's Commands, and string conversions use its
        /// Configuration. It is fixed at construction.
        /// </summary>
        readonly SLIcAPI _api;

        /// <summary>
        /// Timeout for ordinary request/response commands. Transfers of whole files, logfiles,
        /// labels and postviews use FILE_TIMEOUT instead, and firmware upload uses the longest
        /// value.
        /// </summary>
        private const int CMD_TIMEOUT = 4000;
        private const int FILE_TIMEOUT = 12000;
        private const int FIRMWARE_TIMEOUT = 40000;
        /// <summary>
        /// Separates entries in the Variable_List reply text; each entry starts with a
        /// one-character type code.
        /// </summary>
        private const char VARIABLE_NAME_SEPERATOR = '\0';

        /// <summary>
        /// Creates and owns a fresh SLIcAPI; use the other constructor to share one that is already
        /// set up.
        /// </summary>
        public Methods()
        {
            _api = new SLIcAPI();
        }

        public Methods(SLIcAPI api)
        {
            _api = api;
        }

        /// <summary>
        /// Uploads firmware with the longest timeout and passes md5, empty by default, through
        /// unchanged. Returns true only when the reply's error ID is NoError.
        /// </summary>
        public bool Firmware_Set(string firmwareFile,
                                 string md5 = "")
        {
            return _api.Commands.Firmware_Set(firmwareFile, md5, FIRMWARE_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        /// Collects this machine's IPv4 addresses as dotted strings and skips IPv6 entries. If no
        /// IPv4 address is found it falls back to loopback. If resolving throws, the exception is
        /// swallowed and whatever was gathered so far is returned, which may be an empty array.
        /// </summary>
        static string[] GetLocalIPAddress()
        {
            var ips = new List<string>();
            try
            {
                var host = Dns.GetHostByName(Environment.MachineName);
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ips.Add(ip.ToString());
                    }
                }
                // The loopback fallback keeps Find_Devices sending at least one broadcast when the
                // host reports no IPv4 address.
                if (ips.Count == 0) ips.Add("127.0.0.1");
            }
            catch (Exception)
            {
            }
            return ips.ToArray();
        }

        /// <summary>
        /// Discovers devices by UDP broadcast, once per local IPv4 address, and returns a map from
        /// each responder's IP to its reply decoded as UTF-8 text. Each address costs about two
        /// seconds of polling, so three local addresses take about six seconds. A device heard on
        /// several interfaces is recorded once, with its first reply.
        /// </summary>
        public Dictionary<string, string> Find_Devices()
        {
            int clientPort = 28677; //0x7005
            int serverPort = 30721; //0x7801
            var results = new Dictionary<string, string>();

            var ips = GetLocalIPAddress();

            // Fixed discovery request payload, sent unchanged on every interface.
            var request_data = new byte[] {0x00, 0x01, 0x00, 0xF9};
            foreach (var ip in ips)
            {
                // A new broadcast socket for each local address. It is closed once that address's
                // listening window ends.
                var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp)
                                 {
                                     EnableBroadcast = true
                                 };
                // ReuseAddress lets every iteration bind the same client port, even though earlier
                // sockets in the loop used it.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                try
                {
                    var point = new IPEndPoint(IPAddress.Parse(ip), clientPort);
                    // Binding to the local address and client port makes the broadcast leave from
                    // that interface. If binding fails, SendTo binds the socket implicitly and
                    // discovery still goes on.
                    socket.Bind(point);
                }
                catch (Exception)
                {
                    //Or Do nothing since we dont really need to bind.
                }

                EndPoint remoteEndPoint = new IPEndPoint(IPAddress.Parse("255.255.255.255"), serverPort);
                try
                {
                    // A send failure is logged and the loop still listens, so one bad interface
                    // does not stop the scan.
                    socket.SendTo(request_data, request_data.Length, SocketFlags.None, remoteEndPoint);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this, Logger.LogType.Error);
                }

                // Listening window: it polls every millisecond until two seconds after this moment
                // and reads any queued datagram of up to 2048 bytes.
                DateTime started = DateTime.Now;
                do
                {
                    try
                    {
                        Thread.Sleep(1);
                        if (socket.Available > 0)
                        {
                            var buffer = new byte[2048];
                            // ReceiveFrom overwrites this with the sender's endpoint; the
                            // any-address value only supplies the endpoint type.
                            EndPoint localEndPort = new IPEndPoint(IPAddress.Any, 0);
                            var length = socket.ReceiveFrom(buffer, ref localEndPort);
                            if (length != 0)
                            {
                                var unit = Encoding.UTF8.GetString(buffer, 0, length);
                                // An IPv4 endpoint prints as address, colon, port, so element 0 of
                                // the split is the bare address without the port.
                                var ipPort = localEndPort.ToString().Split(":".ToCharArray());
                                var deviceIP = ipPort[0];
                                // Keeps the first reply from a given IP. Later replies from it,
                                // including those heard through another local interface, are
                                // ignored.
                                if (!results.ContainsKey(deviceIP))
                                {
                                    results.Add(deviceIP, unit);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "", this, Logger.LogType.Error);
                    }
                } while (DateTime.Now <= started.AddSeconds(2));
                socket.Close();
            }

            return results;
        }

        /// <summary>
        /// Converts the command names reported by the device into CommandID members by exact,
        /// case-sensitive comparison with each member's name. Names without a matching member are
        /// dropped, and the device's order is kept. Any exception is printed and logged, and the
        /// list built so far is returned.
        /// </summary>
        public List<Commands.CommandID> Command_List()
        {
            var retval = new List<Commands.CommandID>();
            try
            {
                var list = Command_List_String();
                foreach (var l in list)
                {
                    // Scans all members for every name. A name matches at most one member, because
                    // enum member names are unique.
                    foreach (var v in Enum.GetValues(typeof (Commands.CommandID)).Cast<Commands.CommandID>())
                    {
                        if (v.ToString() == l)
                        {
                            retval.Add(v);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Logger.Log("Main Exeption", ex.Message + ex.StackTrace, Logger.LogType.Fatal);
            }
            return retval;
        }

        /// <summary>
        ///     This function lists all commands available in the SLIc Module
        /// </summary>
        /// <returns></returns>
        public string[] Command_List_String()
        {
            // Splits the reply's UTF-8 text on commas with no trimming or filtering. An empty
            // reply yields one empty string, and "a,b," yields "a", "b" and "".
            var retVal = new List<string>();
            IMessage msg = _api.Commands.Command_List(CMD_TIMEOUT); //Default Timeout
            var names = Encoding.UTF8.GetString(msg.GetData()).Split(",".ToCharArray());
            foreach (var name in names)
                retVal.Add(name);
            return retVal.ToArray();
        }

        /// <summary>
        /// Asks the device to restore defaults for the chosen scope, all settings by default.
        /// Returns true only on NoError.
        /// </summary>
        public bool Config_Reset(SLIcAPI.RestoreDefaults defaults = SLIcAPI.RestoreDefaults.All)
        {
            return _api.Commands.Config_Reset(defaults, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function allows the external control computer to set the
        ///     Management/Asset web-page file
        /// </summary>
        public bool File_Set(SLIcAPI.BinaryInfo fileInfo)
        {
            // Payload is the UTF-8 name, one zero byte as terminator, then the raw content. For a
            // five-byte name and three content bytes that is 5 + 1 + 3 = 9 bytes. Sent with
            // FILE_TIMEOUT.
            var data = new List<byte>();
            data.AddRange(Encoding.UTF8.GetBytes(fileInfo.Name));
            data.Add(0);
            data.AddRange(fileInfo.Content);
            return _api.Commands.File_Set(data.ToArray(), FILE_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        public bool DeviceInfo_Exists(string deviceInfoKey)
        {
            // Existence is read from the first data byte of the reply, where nonzero means
            // present. An empty reply counts as absent.
            return _api.Commands.DeviceInfo_Exists(deviceInfoKey, CMD_TIMEOUT).GetData().Length != 0 &&
                   _api.Commands.DeviceInfo_Exists(deviceInfoKey, CMD_TIMEOUT).GetData()[0] != 0;
        }

        /// <summary>
        /// Sends the enum member's name as the key text.
        /// </summary>
        public bool DeviceInfo_Exists(SLIcAPI.DeviceInfoKey deviceInfoKey)
        {
            return DeviceInfo_Exists(deviceInfoKey.ToString());
        }

        /// <summary>
        /// Returns the raw stored bytes for one key without conversion.
        /// </summary>
        public byte[] Config_Get(SLIcAPI.ConfigurationKey key)
        {
            return _api.Commands.Config_Get(key, CMD_TIMEOUT).GetData();
        }

        /// <summary>
        /// Fetches all configuration values in one request. The reply text is deserialized into a
        /// string-to-string map, and the first entry in that map's enumeration order is skipped.
        /// Each remaining value is Base64-decoded. If deserializing or decoding throws, the error
        /// is logged and the entries added before the failure are returned.
        /// </summary>
        public Dictionary<string, byte[]> Config_Get()
        {
            var retVal = new Dictionary<string, byte[]>();
            try
            {
                var msg = _api.Commands.Config_Get(CMD_TIMEOUT);
                var values = Shared.Deserialize<Dictionary<string, string>>(Encoding.UTF8.GetString(msg.GetData()));
                foreach (var key in values.Keys.Skip(1))
                {
                    retVal.Add(key, Convert.FromBase64String(values[key]));
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Config_Get", ex.Message + ex.StackTrace, Logger.LogType.Fatal);
            }
            return retVal;
        }

        /// <summary>
        /// Turns the key's raw bytes into display text using that key's column description, so the
        /// text format follows the column's type.
        /// </summary>
        public string Config_GetString(SLIcAPI.ConfigurationKey key)
        {
            IMessage msg = _api.Commands.Config_Get(key, CMD_TIMEOUT);
            Configuration.strucColumnInfo colInfo = _api.Configuration.GetColumnInfo(key);
            return _api.Configuration.GetStringFromBytes(colInfo, msg.GetData());
        }

        /// <summary>
        /// As in DeviceInfo_Exists, the answer is the reply's first data byte rather than its error
        /// ID, and an empty reply means false.
        /// </summary>
        public bool Config_Exists(string configkey)
        {
            var flag = _api.Commands.Config_Exists(configkey, CMD_TIMEOUT).GetData();
            return flag.Length != 0 && flag[0] != 0;
        }

        public bool Config_Exists(SLIcAPI.ConfigurationKey configkey)
        {
            return Config_Exists(configkey.ToString());
        }

        /// <summary>
        /// Applies the same name-to-enum mapping as Command_List to ConfigurationKey. Unknown names
        /// are dropped, the device's order is kept, and on an exception the error is logged and the
        /// partial list returned.
        /// </summary>
        public List<SLIcAPI.ConfigurationKey> Config_List()
        {
            var retVal = new List<SLIcAPI.ConfigurationKey>();
            try
            {
                var list = Config_List_String();
                foreach (var l in list)
                {
                    foreach (var v in Enum.GetValues(typeof (SLIcAPI.ConfigurationKey)).Cast<SLIcAPI.ConfigurationKey>())
                    {
                        if (v.ToString() == l)
                        {
                            retVal.Add(v);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Logger.Log("Main Exeption", ex.Message + ex.StackTrace, Logger.LogType.Fatal);
            }
            return retVal;
        }

        public string[] Config_List_String()
        {
            // A raw comma split with the same edge cases as Command_List_String: an empty reply
            // gives one empty name.
            var retVal = new List<string>();
            IMessage msg = _api.Commands.Config_List(CMD_TIMEOUT); //Default Timeout
            var names = Encoding.UTF8.GetString(msg.GetData()).Split(",".ToCharArray());
            foreach (var name in names)
                retVal.Add(name);
            return retVal.ToArray();
        }

        /// <summary>
        /// Parses one key's type record. Bytes 0 to 2 are flags, each nonzero meaning true. From
        /// byte 3 on, the rest is split at zero bytes into name, type range, unit and default-value
        /// text. An empty reply returns an unfilled ConfigType, and a record with fewer than four
        /// text fields throws when indexing.
        /// </summary>
        public SLIcAPI.ConfigType Config_Type(SLIcAPI.ConfigurationKey configkey)
        {
            var typeData = _api.Commands.Config_Type(configkey, CMD_TIMEOUT).GetData();
            var retVal = new SLIcAPI.ConfigType();
            if (typeData.Length != 0)
            {
                Configuration.strucColumnInfo colInfo = _api.Configuration.GetColumnInfo(configkey);
                // Separate with a one-byte zero separator cuts the text part at each NUL; indexes
                // 0 to 3 below are those pieces in order.
                var fields = Shared.Separate(typeData.Skip(3).ToArray(), new byte[1]);
                bool error = false;
                retVal.RestartRequired = typeData[0] != 0;
                retVal.IdleOnly = typeData[1] != 0;
                retVal.Debug = typeData[2] != 0;
                retVal.Name = Encoding.UTF8.GetString(fields.ToArray()[0]);
                retVal.TypeRange = Encoding.UTF8.GetString(fields.ToArray()[1]);
                retVal.Unit = Encoding.UTF8.GetString(fields.ToArray()[2]);
                retVal.DefaultValueString = Encoding.UTF8.GetString(fields.ToArray()[3]);
                // Converts the default text into the key's stored byte form using its column info;
                // the error flag is passed by reference for the conversion to set.
                var defaultValue = Configuration.GetBytesFromString(colInfo, Encoding.UTF8.GetString(fields.ToArray()[3]),
                                                                    ref error);
                retVal.DefaultValue = defaultValue;
                retVal.Raw = typeData;
            }
            return retVal;
        }

        /// <summary>
        /// Requests type records for all keys by sending an empty key, then reads the records back
        /// to back from one buffer. Each record is three flag bytes plus four NUL-terminated
        /// strings. DefaultValue stays empty here, because no per-key column info is looked up.
        /// </summary>
        public List<SLIcAPI.ConfigType> Config_Type()
        {
            var retVal = new List<SLIcAPI.ConfigType>();
            var typeData = _api.Commands.Config_Type("", CMD_TIMEOUT).GetData();
            while (typeData.Length != 0)
            {
                var config = new SLIcAPI.ConfigType();
                if (typeData.Length != 0)
                {
                    var fields = Shared.Separate(typeData.Skip(3).ToArray(), new byte[1]);
                    config.RestartRequired = typeData[0] != 0;
                    config.IdleOnly = typeData[1] != 0;
                    config.Debug = typeData[2] != 0;
                    config.Name = Encoding.UTF8.GetString(fields.ToArray()[0]);
                    config.TypeRange = Encoding.UTF8.GetString(fields.ToArray()[1]);
                    config.Unit = Encoding.UTF8.GetString(fields.ToArray()[2]);
                    config.DefaultValueString = Encoding.UTF8.GetString(fields.ToArray()[3]);
                    config.DefaultValue = new byte[0];
                }
                retVal.Add(config);
                // Measures the current record so it can be cut from the buffer: starting after the
                // flags, it counts bytes up to and including the fourth zero byte.
                var byteString = new List<byte>();
                var dividers = 0;
                var index = 3;
                while (typeData.Length > index)
                {
                    byteString.Add(typeData[index]);
                    if (typeData[index] == 0) dividers++;
                    index++;
                    if (dividers >= 4) break;
                }
                // Example: flags 01 00 00 followed by "A\0", "int\0", "\0" and "5\0" count 9 text
                // bytes, so total is 12 and the next record starts at byte 12. If fewer than four
                // zeros remain, the whole rest of the buffer is consumed and the loop ends.
                var total = byteString.ToArray().Length + 3;
                typeData = typeData.Skip(total).ToArray();
            }
            return retVal;
        }

        /// <summary>
        /// Parses one device-info type record: three flag bytes, then NUL-separated name, type
        /// range and unit. An empty reply returns an unfilled record.
        /// </summary>
        public SLIcAPI.DeviceInfoType DeviceInfo_Type(SLIcAPI.DeviceInfoKey deviceInfokey)
        {
            var typeData = _api.Commands.DeviceInfo_Type(deviceInfokey, CMD_TIMEOUT).GetData();
            var retVal = new SLIcAPI.DeviceInfoType();
            if (typeData.Length != 0)
            {
                var fields = Shared.Separate(typeData.Skip(3).ToArray(), new byte[1]);
                retVal.IdleOnly = typeData[0] != 0;
                retVal.RestartRequired = typeData[1] != 0;
                retVal.Debug = typeData[2] != 0;
                retVal.Name = Encoding.UTF8.GetString(fields.ToArray()[0]);
                retVal.TypeRange = Encoding.UTF8.GetString(fields.ToArray()[1]);
                retVal.Unit = Encoding.UTF8.GetString(fields.ToArray()[2]);
                retVal.Raw = typeData;
            }
            return retVal;
        }

        /// <summary>
        /// Reads all device-info type records from one reply, like Config_Type(). Each record has
        /// only three strings here, so a record ends at its third zero byte after the flags.
        /// </summary>
        public List<SLIcAPI.DeviceInfoType> DeviceInfo_Type()
        {
            var retVal = new List<SLIcAPI.DeviceInfoType>();
            var typeData = _api.Commands.DeviceInfo_Type("", CMD_TIMEOUT).GetData();
            while (typeData.Length != 0)
            {
                var config = new SLIcAPI.DeviceInfoType();
                if (typeData.Length != 0)
                {
                    var fields = Shared.Separate(typeData.Skip(3).ToArray(), new byte[1]);
                    config.RestartRequired = typeData[0] != 0;
                    config.IdleOnly = typeData[1] != 0;
                    config.Debug = typeData[2] != 0;
                    config.Name = Encoding.UTF8.GetString(fields.ToArray()[0]);
                    config.TypeRange = Encoding.UTF8.GetString(fields.ToArray()[1]);
                    config.Unit = Encoding.UTF8.GetString(fields.ToArray()[2]);
                }
                retVal.Add(config);
                var byteString = new List<byte>();
                var dividers = 0;
                var index = 3;
                while (typeData.Length > index)
                {
                    byteString.Add(typeData[index]);
                    if (typeData[index] == 0) dividers++;
                    index++;
                    if (dividers >= 3) break;
                }
                // Example: flags followed by "N\0", "r\0" and "u\0" count 6 text bytes, so total
                // is 9.
                var total = byteString.ToArray().Length + 3;
                typeData = typeData.Skip(total).ToArray();
            }
            return retVal;
        }

        /// <summary>
        /// Same name-to-enum mapping as Command_List, for DeviceInfoKey: unmatched names are
        /// dropped and the partial list is returned after a logged exception.
        /// </summary>
        public List<SLIcAPI.DeviceInfoKey> DeviceInfo_List()
        {
            var retVal = new List<SLIcAPI.DeviceInfoKey>();
            try
            {
                var list = DeviceInfo_List_String();
                foreach (var l in list)
                {
                    foreach (var v in Enum.GetValues(typeof (SLIcAPI.DeviceInfoKey)).Cast<SLIcAPI.DeviceInfoKey>())
                    {
                        if (v.ToString() == l)
                        {
                            retVal.Add(v);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Logger.Log("Main Exeption", ex.Message + ex.StackTrace, Logger.LogType.Fatal);
            }
            return retVal;
        }

        public string[] DeviceInfo_List_String()
        {
            // A raw comma split, where an empty reply gives one empty name.
            var retVal = new List<string>();
            IMessage msg = _api.Commands.DeviceInfo_List(CMD_TIMEOUT); //Default Timeout
            var names = Encoding.UTF8.GetString(msg.GetData()).Split(",".ToCharArray());
            foreach (var name in names)
                retVal.Add(name);
            return retVal.ToArray();
        }

        public byte[] DeviceInfo_Get(SLIcAPI.DeviceInfoKey key)
        {
            // Raw bytes of one device-info value, unconverted.
            return _api.Commands.DeviceInfo_Get(key, CMD_TIMEOUT).GetData();
        }

        /// <summary>
        /// Same shape as Config_Get(): a deserialized string map, its first entry skipped, the rest
        /// Base64-decoded, and a partial map returned on error.
        /// </summary>
        public Dictionary<string, byte[]> DeviceInfo_Get()
        {
            var retVal = new Dictionary<string, byte[]>();
            try
            {
                var msg = _api.Commands.DeviceInfo_Get(CMD_TIMEOUT);
                var values = Shared.Deserialize<Dictionary<string, string>>(Encoding.UTF8.GetString(msg.GetData()));
                foreach (var key in values.Keys.Skip(1))
                {
                    retVal.Add(key, Convert.FromBase64String(values[key]));
                }
            }
            catch (Exception ex)
            {
                Logger.Log("DeviceInfo_Get", ex.Message + ex.StackTrace, Logger.LogType.Fatal);
            }
            return retVal;
        }

        public string DeviceInfo_GetString(SLIcAPI.DeviceInfoKey key)
        {
            IMessage msg = _api.Commands.DeviceInfo_Get(key, CMD_TIMEOUT);
            // DeviceInfoKey overload of the column lookup; the text format follows that column's
            // type.
            Configuration.strucColumnInfo colInfo = _api.Configuration.GetColumnInfo(key);
            return _api.Configuration.GetStringFromBytes(colInfo, msg.GetData());
        }

        public byte[] Config_Backup()
        {
            // Returns the backup blob as-is; Config_Restore sends such a blob back.
            return _api.Commands.Config_Backup(CMD_TIMEOUT).GetData();
        }

        public bool Config_Restore(byte[] data)
        {
            return _api.Commands.Config_Restore(data, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        public bool Date_Set(string date)
        {
            return _api.Commands.Date_Set(date, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        /// Formats the date as 14 digits with no separators: four-digit year, then month, day,
        /// 24-hour hour, minutes and seconds. The invariant culture keeps the local calendar and
        /// digits out of the text.
        /// </summary>
        public bool Date_Set(DateTime date)
        {
            return _api.Commands.Date_Set(date.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function deletes the Logfile given a logfile name
        /// </summary>
        /// <param name="logfilename"></param>
        public bool Logfile_Delete(string logfilename)
        {
            return _api.Commands.Logfile_Delete(logfilename, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function returns -> NoError on success
        /// </summary>
        public bool Logfile_DeleteAll()
        {
            return _api.Commands.Logfile_DeleteAll(CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function returns -> NoError if Logfile exists
        /// </summary>
        /// <param name="logfilename"></param>
        /// <returns></returns>
        public bool Logfile_Exists(string logfilename)
        {
            // Unlike DeviceInfo_Exists and Config_Exists, existence here is judged by the reply's
            // error ID, so any error ID other than NoError reads as absent.
            return _api.Commands.Logfile_Exists(logfilename, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function returns the content of the Logfile given a logfile name
        /// </summary>
        /// <param name="logfileName"></param>
        /// <returns></returns>
        public byte[] Logfile_Get(string logfileName)
        {
            // Uses FILE_TIMEOUT because the whole logfile comes back in one reply.
            return _api.Commands.Logfile_Get(logfileName, FILE_TIMEOUT).GetData();
        }

        /// <summary>
        ///     This function lists all stored logfiles
        /// </summary>
        /// <returns></returns>
        public string[] Logfile_List()
        {
            var retVal = new List<string>();
            IMessage msg = _api.Commands.Logfile_List(CMD_TIMEOUT); //Default Timeout
            byte[] data = msg.GetData();
            // A comma split without filtering, so an empty reply gives one empty name.
            var names = Encoding.UTF8.GetString(data).Split(",".ToCharArray());
            foreach (var name in names)
                retVal.Add(name);
            return retVal.ToArray();
        }

        /// <summary>
        ///     This function deletes only the specified Font
        /// </summary>
        /// <param name="fontname"></param>
        public bool Font_Delete(string fontname)
        {
            return _api.Commands.Font_Delete(fontname, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function deletes all Fonts including the default pre-installed fonts
        /// </summary>
        public bool Font_DeleteAll()
        {
            return _api.Commands.Font_DeleteAll(CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        public bool File_Delete(string filename)
        {
            // Returns true only on NoError.
            return _api.Commands.File_Delete(filename, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function deletes all Files including the default pre-installed Files
        /// </summary>
        public bool File_DeleteAll()
        {
            return _api.Commands.File_DeleteAll(CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function returns -> NoError if File exists
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool File_Exists(string filename)
        {
            // Existence is judged by the error ID, not by reply data.
            return _api.Commands.File_Exists(filename, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function lists all stored Files
        /// </summary>
        /// <returns></returns>
        public string[] File_List()
        {
            // Splits on '\r', the first character of "\r\n", then removes '\n' from each piece and
            // skips pieces that are empty or exactly one NUL. For "a\r\nb\r\n" the split gives
            // "a", "\nb" and "\n", which become "a", "b" and a dropped empty string.
            var retVal = new List<string>();
            IMessage msg = _api.Commands.File_List(CMD_TIMEOUT); //Default Timeout
            byte[] data = msg.GetData();
            var rtn = Encoding.UTF8.GetString(data).Split("\r\n".ToCharArray()[0]);
            foreach (var str in rtn)
            {
                var val = str.Replace("\n", "");
                if (val == "\0") continue;
                if (val.Length > 0) retVal.Add(val);
            }
            return retVal.ToArray();
        }

        /// <summary>
        ///     This function allows the assembly station to add a new FONT usually
        ///     these FONTs are used to print onto labels
        /// </summary>
        public bool Font_Set(SLIcAPI.BinaryInfo fontInfo)
        {
            // Same layout as File_Set (name, zero byte, content), but sent with CMD_TIMEOUT.
            var data = new List<byte>();
            data.AddRange(Encoding.UTF8.GetBytes(fontInfo.Name));
            data.Add(0);
            data.AddRange(fontInfo.Content);
            return _api.Commands.Font_Set(data.ToArray(), CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        /// Label name remembered between Label_Set calls. It starts empty and is replaced only by a
        /// non-empty LabelName.
        /// </summary>
        private string _labelName = "";

        /// <summary>
        ///     This function allows the assembly station to create new labels
        /// </summary>
        public SLIcAPI.ErrorInfo Label_Set(SLIcAPI.LabelInfo labelInfo)
        {
            // Payload is prints-to-perform as decimal text, a zero byte, prints-performed as
            // decimal text, a zero byte, then the label name. Content, when present, follows after
            // one more zero byte. Example: 10 and 0 with name "L" and no content gives "10\0" +
            // "0\0" + "L", 6 bytes.
            var data = new List<byte>();
            data.AddRange(Encoding.UTF8.GetBytes(labelInfo.PrintsToPerform.ToString()));
            data.Add(0);
            data.AddRange(Encoding.UTF8.GetBytes(labelInfo.PrintsPerformed.ToString()));
            data.Add(0);
            // An empty LabelName reuses the name from the last call that had one, so counters can
            // be updated without repeating it. Before any named call, the name part is empty.
            if (labelInfo.LabelName != "")
            {
                _labelName = labelInfo.LabelName;
            }
            data.AddRange(Encoding.UTF8.GetBytes(_labelName));
            // Without content, no trailing zero byte is written, so the name is the last field the
            // device receives.
            if (labelInfo.Content != null && labelInfo.Content.Length != 0)
            {
                data.Add(0);
                data.AddRange(labelInfo.Content);
            }
            // Returns the full ErrorInfo rather than a bool, so callers can see which error
            // occurred.
            return _api.Commands.Label_Set(data.ToArray(), CMD_TIMEOUT).Error;
        }

        /// <summary>
        ///     This function deletes only the specified Label
        /// </summary>
        /// <param name="filename"></param>
        public bool Label_Delete(string filename)
        {
            return _api.Commands.Label_Delete(filename, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        public bool Label_Delete(SLIcAPI.LabelInfo label)
        {
            // Deletes by the LabelInfo's own name; the name remembered by Label_Set plays no part.
            return Label_Delete(label.LabelName);
        }

        /// <summary>
        ///     This function deletes all Labels including the default pre-installed Labels
        /// </summary>
        public bool Label_DeleteAll()
        {
            return _api.Commands.Label_DeleteAll(CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function returns -> NoError if Font exists
        /// </summary>
        /// <param name="fontname"></param>
        /// <returns></returns>
        public bool Font_Exists(string fontname)
        {
            // Existence is judged by the error ID.
            return _api.Commands.Font_Exists(fontname, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function returns -> NoError if Label exists
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool Label_Exists(string filename)
        {
            return _api.Commands.Label_Exists(filename, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        ///     This function lists all stored Fonts
        /// </summary>
        /// <returns></returns>
        public string[] Font_List()
        {
            var retVal = new List<string>();
            IMessage msg = _api.Commands.Font_List(CMD_TIMEOUT); //Default Timeout
            byte[] data = msg.GetData();
            // A comma split without filtering, so an empty reply gives one empty name.
            var names = Encoding.UTF8.GetString(data).Split(",".ToCharArray());
            foreach (var name in names)
                retVal.Add(name);
            return retVal.ToArray();
        }

        /// <summary>
        ///     This function returns the content of the File given a file name
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public byte[] File_Get(string fileName)
        {
            // FILE_TIMEOUT, since the whole file comes back in one reply.
            return _api.Commands.File_Get(fileName, FILE_TIMEOUT).GetData();
        }

        /// <summary>
        ///     This function returns the content of the Font given a font name
        /// </summary>
        /// <param name="fontName"></param>
        /// <returns></returns>
        public byte[] Font_Get(string fontName)
        {
            return _api.Commands.Font_Get(fontName, FILE_TIMEOUT).GetData();
        }

        /// <summary>
        ///     This function lists all stored Labels
        /// </summary>
        /// <returns></returns>
        public string[] Label_List()
        {
            // Splits on commas and then cleans up like File_List: '\n' is removed, and empty and
            // single-NUL entries are dropped, so an empty reply gives an empty array.
            var retVal = new List<string>();
            IMessage msg = _api.Commands.Label_List(CMD_TIMEOUT); //Default Timeout
            byte[] data = msg.GetData();
            var names = Encoding.UTF8.GetString(data).Split(",".ToCharArray());
            foreach (var str in names)
            {
                var val = str.Replace("\n", "");
                if (val == "\0") continue;
                if (val.Length > 0)
                    retVal.Add(val);
            }
            return retVal.ToArray();
        }

        /// <summary>
        /// Fetches pending notifications and turns them into PendingError records. The reply is
        /// split at zero bytes, and every three consecutive pieces are rejoined, each followed by a
        /// zero byte, into one NotificationMessage. That message parses type, module, code, text
        /// and detail. ErrorNumber is the numeric value of the matching Error or Warning member,
        /// padded to two digits, and stays "00" for any other type.
        /// </summary>
        public List<SLIcAPI.PendingError> Errors_Get(SLIcAPI.ErrorTypes errorTypes = SLIcAPI.ErrorTypes.All)
        {
            var notifications = ((ResponseMessage) _api.Commands.Errors_Get(errorTypes, CMD_TIMEOUT)).GetData();
            var retVal = new List<SLIcAPI.PendingError>();
            var msgies = new List<NotificationMessage>();
            if (notifications.Length != 0)
            {
                var errorList = Shared.Separate(notifications.ToArray(), new byte[1]).ToArray();
                // Steps by three: pieces 0 to 2 form the first notification, 3 to 5 the second,
                // and so on. The piece count must be a multiple of three.
                for (var i = 0; i < errorList.Count(); i += 3)
                {
                    var dataList = new List<byte>();
                    dataList.AddRange(errorList[i]);
                    dataList.Add(0);
                    dataList.AddRange(errorList[i + 1]);
                    dataList.Add(0);
                    dataList.AddRange(errorList[i + 2]);
                    dataList.Add(0);
                    var msgdata = new NotificationMessage(dataList.ToArray());
                    msgies.Add(msgdata);
                }
                foreach (var m in msgies)
                {
                    var data = (Notification) m.Notification;
                    var pendingError = new SLIcAPI.PendingError
                                           {
                                               NorificationType = data.NotificationType,
                                               Module = data.Module,
                                               ErrorCode = data.Code,
                                               Text = data.Text,
                                               Detail = data.Detail,
                                               ErrorNumber = "00"
                                           };
                    if (pendingError.NorificationType == SLIcAPI.NotificationType.Error)
                    {
                        // Enum.Parse matches the code text to a member name and throws if none
                        // matches. A member with value 7 gives "07"; one with value 12 gives "12".
                        pendingError.ErrorNumber =
                            ((int) Enum.Parse(typeof (SLIcAPI.Error), pendingError.ErrorCode)).ToString().PadLeft(2, '0');
                    }
                    else if (pendingError.NorificationType == SLIcAPI.NotificationType.Warning)
                    {
                        pendingError.ErrorNumber =
                            ((int) Enum.Parse(typeof (SLIcAPI.Warning), pendingError.ErrorCode)).ToString().PadLeft(2, '0');
                    }
                    // Filtering happens here after parsing, even though errorTypes was also sent
                    // with the request. An ErrorTypes value not listed below adds nothing.
                    switch (errorTypes)
                    {
                        case SLIcAPI.ErrorTypes.All:
                            retVal.Add(pendingError);
                            break;
                        case SLIcAPI.ErrorTypes.Errors:
                            if (pendingError.NorificationType == SLIcAPI.NotificationType.Error)
                            {
                                retVal.Add(pendingError);
                            }
                            break;
                        case SLIcAPI.ErrorTypes.Warnings:
                            if (pendingError.NorificationType == SLIcAPI.NotificationType.Warning)
                            {
                                retVal.Add(pendingError);
                            }
                            break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        ///     This function returns the content of the Label given a label name
        /// </summary>
        /// <param name="labelName"></param>
        /// <returns></returns>
        public byte[] Label_Get(string labelName)
        {
            return _api.Commands.Label_Get(labelName, FILE_TIMEOUT).GetData();
        }

        public byte[] Label_Postview()
        {
            // Returns an empty array when the reply has no data; otherwise it returns a copy of
            // the reply bytes made by MemoryStream.ToArray.
            var retVal = new byte[0];
            var data = _api.Commands.Label_Postview(FILE_TIMEOUT).GetData();
            if (data.Length != 0)
            {
                using (var bw = new System.IO.MemoryStream(data))
                {
                    retVal = bw.ToArray();
                }
            }
            return retVal;
        }

        public byte[] Config_Set(SLIcAPI.ConfigurationKey key, byte[] value)
        {
            // Stores the raw bytes as given and returns the reply's data.
            return _api.Commands.Config_Set(key, value, CMD_TIMEOUT).GetData();
        }
        public byte[] Config_Set(Dictionary<SLIcAPI.ConfigurationKey, byte[]> dictionary)
        {
            // Sends all pairs in one request: the map is serialized by Shared.Serialize, encoded
            // as UTF-8 and passed to Config_SetAll.
            var data = Encoding.UTF8.GetBytes(Shared.Serialize(dictionary));
            return _api.Commands.Config_SetAll(data, CMD_TIMEOUT).GetData();
        }

        public byte[] Config_Set(SLIcAPI.ConfigurationKey key, string value)
        {
            // The conversion of the string value is left to Commands.
            return _api.Commands.Config_Set(key, value, CMD_TIMEOUT).GetData();
        }

        public bool Label_Quantity(int quantity)
        {
            var data = new List<byte>();
            // The quantity is sent as decimal UTF-8 text with no terminator, so 25 becomes the two
            // bytes "25".
            data.AddRange(Encoding.UTF8.GetBytes(quantity.ToString()));
            return _api.Commands.Label_Quantity(data.ToArray(), CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        /// Triggers a print. On failure only Error is set. On success, two more requests read the
        /// counters, each as text converted through Shared.Val, so a successful call takes three
        /// round trips.
        /// </summary>
        public SLIcAPI.TriggerPrint TriggerPrint()
        {
            var response = _api.Commands.TriggerPrint(CMD_TIMEOUT);
            var retval = new SLIcAPI.TriggerPrint();
            if (response.Error.ID != SLIcAPI.Error.NoError)
            {
                retval.Error = response.Error;
            }
            else
            {
                retval.PrintsPerformed = Shared.Val(DeviceInfo_GetString(SLIcAPI.DeviceInfoKey.PrintsPerformed));
                retval.PrintsToPerform = Shared.Val(DeviceInfo_GetString(SLIcAPI.DeviceInfoKey.PrintsToPerform));
            }
            return retval;
        }

        public bool Errors_Reset(SLIcAPI.ErrorTypes errorTypes = SLIcAPI.ErrorTypes.All)
        {
            var data = _api.Commands.Errors_Reset(errorTypes, CMD_TIMEOUT);
            // Returns false when no response object came back. Otherwise it returns true whenever
            // the reply carries any data, regardless of the content.
            if (data == null) return false;
            return data.GetData().Length != 0;
        }

        /// <summary>
        /// Starts a SLIc reboot process. This method wont return anything since the device is no longer around
        /// </summary>
        /// <returns></returns>
        public bool Reboot()
        {
            // The reply and its error are ignored; the result is always true.
            _api.Commands.Reboot(CMD_TIMEOUT);
            return true;
        }

        public byte[] Echo(byte[] data)
        {
            // Returns the reply data as-is.
            return _api.Commands.Echo(data, CMD_TIMEOUT).GetData();
        }

        /// <summary>
        /// Stops the device, optionally with unload. On NoError, the print count comes from the
        /// first two data bytes through BitConverter, which uses host byte order: on a
        /// little-endian machine, bytes 05 00 give 5 and 00 01 give 256. An empty reply leaves
        /// PrintsPerformed unset.
        /// </summary>
        public SLIcAPI.StopResponse Stop(bool unload = false)
        {
            var msg = _api.Commands.Stop(unload, CMD_TIMEOUT);
            var stopresponse = new SLIcAPI.StopResponse();
            if (msg.Error.ID != SLIcAPI.Error.NoError)
            {
                stopresponse.Error = msg.Error;
            }
            else
            {
                var data = msg.GetData();
                if (data.Length != 0)
                {
                    stopresponse.PrintsPerformed = BitConverter.ToUInt16(new[] {data[0], data[1]}, 0);
                }
            }
            return stopresponse;
        }

        public bool Variable_Save(string variableName)
        {
            return _api.Commands.Variable_Save(variableName, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        public bool Variable_Exists(string variableName)
        {
            // Existence is judged by the error ID, so any error other than NoError reads as
            // absent.
            return _api.Commands.Variable_Exists(variableName, CMD_TIMEOUT).Error.ID == SLIcAPI.Error.NoError;
        }

        /// <summary>
        /// Reads a variable. Byte 0 of the reply data is its type code, and the whole message goes
        /// to the matching wrapper, which does its own parsing. Type codes other than Text and
        /// Counter give null, and a reply with no data throws when byte 0 is read.
        /// </summary>
        public IVariable Variable_Get(string key)
        {
            var msg = _api.Commands.Variable_Get(key, CMD_TIMEOUT);
            var varType = msg.GetData()[0];

            switch (varType)
            {
                // We do custom object casting here rather than overriding another explicit
                // Variable_Get(string key, VariableType type) call directly as we have to obtain
                // an undetermined VariableType up-front anyway.  This also lets us return what is
                // to all intents and purposes an enumerable type rather than having to access and
                // set things manually as required for the "TriggerPrint" method, so the overhead
                // is low-impact.
                case (byte)SLIcAPI.VariableType.Text:
                {
                        return new VariableObject(msg);
                }
                case (byte)SLIcAPI.VariableType.Counter:
                {
                        return new CounterObject(msg);
                }
            }

            return null;
        }

        public Dictionary<string, SLIcAPI.VariableType> Variable_List(SLIcAPI.VariableListMode mode)
        {
            var data = _api.Commands.Variable_List((byte) mode, CMD_TIMEOUT).GetData();
            var vars = new Dictionary<string, SLIcAPI.VariableType>();
            foreach(var name in Encoding.UTF8.GetString(data).Split(VARIABLE_NAME_SEPERATOR))
            {
                if (name.Length>0)
                {
                    var varname = "";
                    // Casting the char to the enum uses the character's code point as the member
                    // value.
                    var vartype = (SLIcAPI.VariableType) name[0];
                    if (name.Length > 1)
                    {
                        varname = name.Substring(1);
                    }
                    if (!vars.ContainsKey(varname))
                    {
                        vars.Add(varname, vartype);
                    }
                }
            }

            return vars;
        }

        public SLIcAPI.ErrorInfo Variable_Set(SLIcAPI.VariableInfo variableinfo)
        {
            // Sends the type as a single byte along with name and value, and returns the full
            // ErrorInfo.
            return _api.Commands.Variable_Set((byte) variableinfo.VariableType, variableinfo.Name, variableinfo.Value, CMD_TIMEOUT).Error;
        }
    }
}
