/*
 * Reads the list of configuration keys and per-key value-type descriptors from a device through
 * the APCAPI command interface, and turns each descriptor into a strucColumnInfo that tells an
 * editor the value's type, container kind, range, input mask, unit and default text. GetColumnInfo
 * fetches the descriptor with RequestValueType, splits it with Separate, parses the type text and
 * then passes the struct through ConvertColumnInfo. GetBytesFromString and GetStringFromBytes take
 * that struct to encode display text into the device's byte form and to decode it back. Multi-byte
 * integers are exchanged with their bytes reversed from BitConverter's order, and a "12/mm" unit
 * is scaled by 0.0833333333 in both directions. The only mutable state is KVP, which GetColumnInfo
 * fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Quavedex.APCAPI
{
    public class Configuration
    {
        /// <summary>
        /// Command interface behind every device request in this class. Every use sits inside a try
        /// block, so a null instance shows up as a logged failure rather than an unhandled
        /// exception.
        /// </summary>
        private readonly APCAPI _api;
        /// <summary>
        /// Maps a localized description to its key name. GetColumnInfo adds a pair only when the
        /// description is not already present, so the first key seen with a given description wins,
        /// and all keys with an empty description share one entry.
        /// </summary>
        private readonly Dictionary<string, string> KVP = new Dictionary<string, string>();

        /// <summary>
        ///     Default constructor, internally will initialize api (APCAPI)
        /// </summary>
        public Configuration()
        {
            _api = new APCAPI(false);
        }

        /// <summary>
        ///     Overloaded constructor.
        /// </summary>
        /// <param name="api">Pre-initialized api (APCAPI)</param>
        public Configuration(APCAPI api)
        {
            // Stored as given, with no null check.
            _api = api;
        }

        /// <summary>
        /// Splits source at every occurrence of separator and drops the separators. The result
        /// always has at least one part, and leading, trailing or adjacent separators yield empty
        /// parts. Example with separator {0}: {1,0,2,0,0,3} gives {1}, {2}, {} and {3}, and an
        /// empty source gives one empty part.
        /// </summary>
        private static IEnumerable<byte[]> Separate(byte[] source, byte[] separator)
        {
            List<byte[]> parts = new List<byte[]>();
            int index = 0;
            byte[] part;

            for (int i = 0; i < source.Length; i++)
            {
                if (Equals(source, separator, i))
                {
                    part = new byte[i - index];
                    Array.Copy(source, index, part, 0, part.Length);
                    parts.Add(part);
                    index = i + separator.Length;
                    // Jumps past the rest of the separator; the loop's own i++ supplies the final
                    // step, so a match is never rescanned inside itself.
                    i += separator.Length - 1;
                }
            }
            part = new byte[source.Length - index];
            Array.Copy(source, index, part, 0, part.Length);
            parts.Add(part);
            return parts.ToArray();
        }

        /// <summary>
        /// True when every separator byte matches source starting at index. A separator that would
        /// run past the end of source counts as a mismatch, so a partial match at the tail is not a
        /// split point.
        /// </summary>
        private static bool Equals(byte[] source, byte[] separator, int index)
        {
            return !separator.Where((t, i) => index + i >= source.Length || source[index + i] != t).Any();
        }

        /// <summary>
        ///     Request the configuration keys supported by the device, limited to the given keys
        /// </summary>
        /// <param name="configurationKeys">List of configuration keys to be retrieved</param>
        /// <returns>Sorted list of supported keys found in the given list, or all supported keys if the given list is empty</returns>
        public List<string> RequestConfigurationKeys(List<string> configurationKeys)
        {
            // A null device list is passed straight through, and an empty filter returns the full
            // device list. The filter itself must not be null, because Count is read outside any
            // try block.
            List<string> keys = RequestConfigurationKeys();
            if (keys == null || configurationKeys.Count == 0) return keys;

            // Keeps only the device keys that also appear in the filter, in default string sort
            // order. Duplicates reported by the device are kept, and filter entries the device
            // lacks are dropped.
            return (from q in keys.Where(configurationKeys.Contains) orderby q select q).ToList();
        }

        /// <summary>
        ///     Request a list of all configuration keys supported by the device
        /// </summary>
        /// <returns>Complete list of supported configuration keys</returns>
        public List<string> RequestConfigurationKeys()
        {
            try
            {
                // The reply data is decoded as ASCII, and the key names are separated by NUL
                // characters.
                string result = System.Text.Encoding.ASCII.GetString(_api.Commands.CONFIG_LISTKEYS(0, 2000).GetData());
                string[] keys = result.Split("\0".ToCharArray()[0]);
                // The Reverse/Skip(1)/Reverse chain removes only the last element, which is the
                // text after the final NUL. Example: "A\0B\0" splits into "A", "B", "" and yields
                // ["A","B"]; an empty reply yields an empty list.
                List<string> confKeys =
                    (from q in keys.Skip(0).Reverse().Skip(1).Reverse() orderby q select q)
                        .ToList();
                return confKeys;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported to the caller as null rather than rethrown.
                Logger.Log(ex, "", this);
            }
            return null;
        }

        /// <summary>
        ///     Request value of type byte[] for given key
        /// </summary>
        /// <param name="deviceinfokey">Device information key</param>
        /// <returns>Value of type byte[] if found, otherwise null</returns>
        public byte[] RequestValueType(APCAPI.DEVICEINFOKEY deviceinfokey)
        {
            // The enum member's name is used as the key text.
            return RequestValueType(deviceinfokey.ToString());
        }

        /// <summary>
        ///     Request value of type byte[] for given key
        /// </summary>
        /// <param name="configKey">Configuration key</param>
        /// <returns>Value of type byte[] if found, otherwise null</returns>
        public byte[] RequestValueType(APCAPI.CONFIGKEY configKey)
        {
            return RequestValueType(configKey.ToString());
        }

        /// <summary>
        ///     Request value of type byte[] for given key
        /// </summary>
        /// <param name="configKey">Configuration key</param>
        /// <returns>Value of type byte[] if found, otherwise null</returns>
        public byte[] RequestValueType(string configKey)
        {
            try
            {
                byte[] type;
                // Device-information keys and configuration keys are answered by different
                // commands, so the key is classified first. The raw descriptor bytes are returned
                // unparsed for GetColumnInfo.
                if (_api.Commands.CheckDeviceInfoKey(configKey, 0, 2000))
                    type = _api.Commands.DEVICE_INFO_VALUETYPE(configKey, 0, 2000).GetData();
                else
                    type = _api.Commands.CONFIG_VALUETYPE(configKey, 0, 2000).GetData();
                return type;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return null;
        }

        /// <summary>
        ///     Request configuration key's properties
        /// </summary>
        /// <param name="deviceinfokey">Configuration key</param>
        /// <returns>strucColumnInfo type if key found, otherwise empty</returns>
        public strucColumnInfo GetColumnInfo(APCAPI.DEVICEINFOKEY deviceinfokey)
        {
            return GetColumnInfo(deviceinfokey.ToString());
        }

        /// <summary>
        ///     Request configuration key's properties
        /// </summary>
        /// <param name="configKey">Configuration key</param>
        /// <returns>strucColumnInfo type if key found, otherwise empty</returns>
        public strucColumnInfo GetColumnInfo(APCAPI.CONFIGKEY configKey)
        {
            return GetColumnInfo(configKey.ToString());
        }

        /// <summary>
        ///     Request configuration key's properties
        /// </summary>
        /// <param name="configKey">Configuration key</param>
        /// <returns>strucColumnInfo type if key found, otherwise empty</returns>
        public strucColumnInfo GetColumnInfo(string configKey)
        {
            // Starts from the default struct, with null strings, zero numbers and false flags. Any
            // early failure returns this default after ConvertColumnInfo.
            strucColumnInfo result = new strucColumnInfo();
            try
            {
                // The descriptor is read as three flag bytes (restart needed, idle only, debug),
                // then NUL-separated fields: unit text, type/range text, and default-value bytes.
                // A null descriptor or one with fewer than two fields throws, and the outer catch
                // turns that into the default result.
                byte[] type = RequestValueType(configKey);

                IEnumerable<byte[]> elements = Separate(type.Skip(3).ToArray(), new byte[] {0x00});

                // The default value can itself contain zero bytes that Separate split on, so
                // fields from index 2 onward are rejoined with a single 0 between them. Example:
                // fields [unit, type, {0x01}, {0x02}] give the default {0x01,0x00,0x02}.
                List<byte> type2 = new List<byte>();
                for (int i = 2; i < elements.Count(); i++)
                {
                    if (i > 2) type2.Add(0);
                    type2.AddRange(elements.ToArray()[i]);
                }

                APCAPI.CONFIG_TYPE valueType = new APCAPI.CONFIG_TYPE
                {
                    RESTART_NEEDED = (type[0] != 0),
                    IDLE_ONLY = (type[1] != 0),
                    DEBUG = (type[2] != 0),
                    NAME = configKey,
                    TYPE_RANGE = System.Text.Encoding.UTF8.GetString(elements.ToArray()[1]),
                    UNIT = System.Text.Encoding.UTF8.GetString(elements.ToArray()[0]),
                    DEFAULT_VALUE = type2.ToArray()
                };

                string ConfigurationType = valueType.TYPE_RANGE;
                // An empty type text returns here without passing through ConvertColumnInfo, so
                // Name, Description and OriginalUnitName stay unset.
                if (ConfigurationType == "") return result;

                result.IsVector = ConfigurationType.StartsWith("VECTOR<", StringComparison.Ordinal);
                result.IsTuple = ConfigurationType.StartsWith("TUPLE<", StringComparison.Ordinal);
                result.IsList = ConfigurationType.StartsWith("LIST<", StringComparison.Ordinal);
                // For container types, the first "]>" becomes "]" and the prefix is removed.
                // Example: "VECTOR<uint16[3]>[100,0]" becomes "uint16[3][100,0]", and
                // "VECTOR<uint8>" becomes "uint8>".
                if (result.IsTuple || result.IsVector || result.IsList)
                {
                    Regex rgx = new Regex(Regex.Escape("]>"));
                    ConfigurationType = rgx.Replace(ConfigurationType, "]", 1);
                    rgx = new Regex(Regex.Escape("VECTOR<"));
                    ConfigurationType = rgx.Replace(ConfigurationType, "", 1);
                    rgx = new Regex(Regex.Escape("TUPLE<"));
                    ConfigurationType = rgx.Replace(ConfigurationType, "", 1);
                    rgx = new Regex(Regex.Escape("LIST<"));
                    ConfigurationType = rgx.Replace(ConfigurationType, "", 1);
                }
                result.RestartNeeded = valueType.RESTART_NEEDED;
                result.Debug = valueType.DEBUG;
                result.IdleOnly = valueType.IDLE_ONLY;
                result.UnitName = valueType.UNIT;
                try
                {
                    // Type is the text before the first '[' with any '>' removed, so both examples
                    // above give "uint16" and "uint8".
                    result.Type = ConfigurationType.Split("[".ToCharArray()[0])[0].Replace(">", "");
                    // "][" marks an item count followed by a range. In "uint16[3][100,0]" the
                    // count is 3, and the text after the first '>' of the original type text,
                    // "[100,0]", is kept as the range for the next step.
                    if (ConfigurationType.Contains("]["))
                    {
                        result.ItemCount = Val(ConfigurationType.Split("[".ToCharArray()[0])[1].Split("]".ToCharArray()[0])[0]);
                        ConfigurationType = valueType.TYPE_RANGE.Split(">".ToCharArray()[0])[1];
                    }
                    if (ConfigurationType.Contains("["))
                    {
                        // For lists, the bracketed comma list becomes the combobox choices.
                        // Example: "[a,b,c]" gives "a|b|c".
                        if (result.IsList)
                        {
                            string[] enumVals =
                                ConfigurationType.Split("[".ToCharArray()[0])[1].Split("]".ToCharArray()[0]);
                            result.ComboboxValues = enumVals[0].Split(",".ToCharArray()[0])
                                .Aggregate("", (current, t) => current + ("|" + t))
                                .Substring(1);
                        }
                        else
                        {
                            // The first number is the maximum and the optional second is the
                            // minimum. Example: "[100,0]" gives Max 100 and Min 0. A non-numeric
                            // or negative first entry throws, and the catch below logs it, leaving
                            // Name, Description, Mask and Default unset.
                            string limits = ConfigurationType.Split("[".ToCharArray()[0])[1].Split("]".ToCharArray()[0])[0];
                            string[] lims = limits.Split(",".ToCharArray()[0]);
                            result.Min = 0;
                            result.Max = uint.Parse(lims[0]);
                            if (lims.Length > 1) result.Min = Convert.ToInt32(lims[1]);
                        }
                    }

                    result.Name = configKey;
                    // Looks up the localized description for the current UI culture; this is an
                    // empty string when none exists.
                    result.Description = GetString(configKey, CultureInfo.CurrentUICulture);
                    if (!KVP.ContainsKey(result.Description)) KVP.Add(result.Description, result.Name);

                    result.Mask = "";
                    // The type name is matched case-insensitively. In most branches the mask has
                    // one character per decimal digit of Max ('a' for text types, '0' for numeric
                    // ones); for example, Max 1500 gives "0000". Types that match no case keep an
                    // empty mask and a null Default.
                    switch (result.Type.ToLower(CultureInfo.InvariantCulture))
                    {
                        case "ip":
                            result.Alphanumeric = true;
                            if (result.Max != 0) result.Mask = new string('a', Convert.ToInt32(result.Max.ToString().Length));
                            // The four default bytes are read most significant first as one
                            // number. Example: {192,168,0,1} gives 3232235521. Fewer than four
                            // bytes throws, and the catch logs it.
                            result.Default = System.BitConverter.ToUInt32(valueType.DEFAULT_VALUE.Reverse().ToArray(), 0).ToString();
                            break;
                        case "mac":
                            result.Alphanumeric = true;
                            if (result.Max != 0) result.Mask = new string('a', Convert.ToInt32(result.Max.ToString().Length));
                            // Each default byte is written as two uppercase hex digits joined by
                            // ':', so {0x00,0x1A,0xFF} gives "00:1A:FF".
                            result.Default = string.Join(":", valueType.DEFAULT_VALUE.Select(x => x.ToString("X2")).ToArray());
                            break;
                        case "ascii":
                            result.Alphanumeric = true;
                            if (result.Max != 0) result.Mask = new string('a', Convert.ToInt32(result.Max.ToString().Length));
                            result.Default = System.Text.Encoding.ASCII.GetString(valueType.DEFAULT_VALUE);
                            break;
                        case "string":
                        case "utf8":
                            result.Alphanumeric = true;
                            if (result.Max != 0) result.Mask = new string('a', Convert.ToInt32(result.Max.ToString().Length));
                            result.Default = System.Text.Encoding.UTF8.GetString(valueType.DEFAULT_VALUE);
                            break;
                        case "uint8":
                            if (result.Max != 0) result.Mask = new string('0', Convert.ToInt32(result.Max.ToString().Length));
                            result.IsNumeric = true;
                            // The full type range is used only when the range text gave neither a
                            // minimum nor a maximum.
                            if (result.Min == 0 && result.Max == 0)
                            {
                                result.Min = 0;
                                result.Max = 0xff;
                            }

                            result.Default = valueType.DEFAULT_VALUE.Length > 0 ? valueType.DEFAULT_VALUE[0].ToString() : "";
                            break;
                        case "uint16":
                            if (result.Max != 0) result.Mask = new string('0', Convert.ToInt32(result.Max.ToString().Length));
                            result.IsNumeric = true;
                            if (result.Min == 0 && result.Max == 0)
                            {
                                result.Min = 0;
                                result.Max = 0xffff;
                            }
                            // The default text is set only when the default has exactly the type's
                            // width; any other length leaves Default null.
                            if (valueType.DEFAULT_VALUE.Length == 2)
                                result.Default = BitConverter.ToUInt16(valueType.DEFAULT_VALUE.Reverse().ToArray(), 0).ToString();
                            break;
                        case "uint32":
                            if (result.Max != 0) result.Mask = new string('0', Convert.ToInt32(result.Max.ToString().Length));
                            result.IsNumeric = true;
                            if (result.Min == 0 && result.Max == 0)
                            {
                                result.Min = 0;
                                result.Max = 0xffffffff;
                            }

                            if (valueType.DEFAULT_VALUE.Length == 4)
                                result.Default = System.BitConverter.ToUInt32(valueType.DEFAULT_VALUE.Reverse().ToArray(), 0).ToString();
                            break;
                        case "int8":
                            if (result.Max != 0)
                                result.Mask = new string('0', Convert.ToInt32(result.Max.ToString().Length));
                            result.IsNumeric = true;
                            if (result.Min == 0 && result.Max == 0)
                            {
                                result.Min = -128;
                                result.Max = 127;
                            }

                            // The first default byte is read as signed, so 0xFF gives "-1". Signed
                            // types get a leading '#' on their mask, and when Max is 0 the mask is
                            // just "#".
                            result.Default = valueType.DEFAULT_VALUE.Length > 0 ? ((sbyte)valueType.DEFAULT_VALUE[0]).ToString() : "";
                            if (!result.Mask.StartsWith("#", StringComparison.Ordinal))
                                result.Mask = "#" + result.Mask;
                            break;
                        case "int16":
                            if (result.Max != 0) result.Mask = new string('0', Convert.ToInt32(result.Max.ToString().Length));
                            result.IsNumeric = true;
                            if (result.Min == 0 && result.Max == 0)
                            {
                                result.Min = -32768;
                                result.Max = 32767;
                            }

                            if (valueType.DEFAULT_VALUE.Length == 2)
                                result.Default = BitConverter.ToInt16(valueType.DEFAULT_VALUE.Reverse().ToArray(), 0).ToString();
                            if (!result.Mask.StartsWith("#", StringComparison.Ordinal))
                                result.Mask = "#" + result.Mask;
                            break;
                        case "int32":
                            if (result.Max != 0) result.Mask = new string('0', Convert.ToInt32(result.Max.ToString().Length));
                            result.IsNumeric = true;
                            if (result.Min == 0 && result.Max == 0)
                            {
                                // These are int.MinValue and int.MaxValue; Max is a uint, so the
                                // upper bound fits.
                                result.Min = -2147483648;
                                result.Max = 2147483647;
                            }

                            if (valueType.DEFAULT_VALUE.Length == 4)
                                result.Default = BitConverter.ToInt32(valueType.DEFAULT_VALUE.Reverse().ToArray(), 0).ToString();
                            if (!result.Mask.StartsWith("#", StringComparison.Ordinal))
                                result.Mask = "#" + result.Mask;
                            break;
                        case "timespan":
                            result.Mask = "";
                            result.Default = System.Text.Encoding.ASCII.GetString(valueType.DEFAULT_VALUE);
                            break;
                        case "datetime":
                            // The mask is the current culture's short date pattern plus time, with
                            // two-letter fields turned into digit slots. Example: "dd/MM/yyyy
                            // HH:mm:ss" becomes "00/00/0000 00:00:00"; single-letter fields such
                            // as "M" or "d" are left as they are.
                            result.Mask = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
                            result.Mask = result.Mask.Replace("HH", "00");
                            result.Mask = result.Mask.Replace("mm", "00");
                            result.Mask = result.Mask.Replace("ss", "00");
                            result.Mask = result.Mask.Replace("yyyy", "0000");
                            result.Mask = result.Mask.Replace("MM", "00");
                            result.Mask = result.Mask.Replace("dd", "00");
                            result.ValidatingType = typeof(DateTime);
                            result.Default = System.Text.Encoding.ASCII.GetString(valueType.DEFAULT_VALUE);
                            break;
                        case "onoff":
                            result.ComboboxValues = "On|Off";
                            result.Default = "On";
                            // A zero first default byte means Off and any other value means On. An
                            // empty default throws after Default is already "On", and the catch
                            // logs it.
                            if (valueType.DEFAULT_VALUE[0] == 0) result.Default = "Off";
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
            }
            catch (Exception)
            {
            }

            // The success path and every caught failure, except the empty-type return, end here.
            return ConvertColumnInfo(result);
        }

        /// <summary>
        /// Records the device unit in OriginalUnitName, then swaps units that have a display form.
        /// "12/mm" limits are multiplied by 0.0833333333 and truncated toward zero; for example,
        /// Max 1200 becomes 99 and Min -120 becomes -9. For "0.1 bar" only the unit text and the
        /// Bar10ToBar flag change, and no value is rescaled here.
        /// </summary>
        private strucColumnInfo ConvertColumnInfo(strucColumnInfo columnInfo)
        {
            columnInfo.OriginalUnitName = columnInfo.UnitName;
            if (columnInfo.UnitName == "12/mm")
            {
                columnInfo.UnitName = "mm";
                columnInfo.Mm12ToMm = true;
                columnInfo.Min = (int)(columnInfo.Min * 0.0833333333);
                columnInfo.Max = (uint)(columnInfo.Max * 0.0833333333);
            }
            else if (columnInfo.UnitName == "0.1 bar")
            {
                columnInfo.UnitName = "bar";
                columnInfo.Bar10ToBar = true;
            }

            return columnInfo;
        }

        /// <summary>
        /// Editor description of one key, filled by GetColumnInfo and read back by
        /// GetBytesFromString and GetStringFromBytes to pick an encoding.
        /// </summary>
        [Serializable]
        public struct strucColumnInfo
        {
            public string ComboboxValues; // Combobox values separated by "|"

            public string Default; //Holds default value

            /// <summary>
            /// Element type name as it appears in the device's type text; the conversion switches
            /// compare it case-insensitively.
            /// </summary>
            public string Type;

            public bool Alphanumeric;

            public bool IsTuple;

            public bool IsVector;

            public bool IsList;

            /// <summary>
            /// Count from the first bracket of a container's type text, for example 3 in
            /// "uint16[3][100,0]"; otherwise 0.
            /// </summary>
            public int ItemCount;


            public string Name;

            public string Description;

            /// <summary>
            /// Lower limit from the second range entry, or the type's own minimum when no range was
            /// given.
            /// </summary>
            public int Min;

            /// <summary>
            /// Upper limit from the first range entry; a uint, so it can hold 0xffffffff.
            /// </summary>
            public uint Max;

            public bool RestartNeeded;

            public bool Debug;

            public bool NotImplemented;

            public bool IdleOnly;

            public bool Index;

            /// <summary>
            /// Input pattern from GetColumnInfo: digit slots sized to Max, a leading '#' for signed
            /// types, or a date/time pattern.
            /// </summary>
            public string Mask;

            public bool IsNumeric;

            public bool Changed;

            /// <summary>
            /// Unit after ConvertColumnInfo, for example "mm" for a device unit of "12/mm". For
            /// datetime keys the conversion methods use this text as the device's date format
            /// string.
            /// </summary>
            public string UnitName;

            /// <summary>
            /// When set, the conversion methods rescale values between device units and millimetres
            /// by 0.0833333333.
            /// </summary>
            public bool Mm12ToMm;

            public bool Bar10ToBar;

            /// <summary>
            /// Unit text exactly as the device reported it, before any renaming.
            /// </summary>
            public string OriginalUnitName;

            public Type ValidatingType;
        }

        // Returns the localized description of the given key.
        private string GetString(string key, CultureInfo culture)
        {
            // APCAPI.GetString is called a second time to return its value whenever the first call
            // gave non-empty text.
            if (APCAPI.GetString(key, culture) != "") return APCAPI.GetString(key, culture);
            return "";
        }

        private static bool IsIP(string ip)
        {
            // Accepts four dot-separated numbers from 0 to 255 at the end of the string. The start
            // is not anchored, so GetBytesFromString also checks that there are exactly four
            // parts.
            return Regex.IsMatch(ip, @"\b((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
        }

        private static bool IsMAC(string mac)
        {
            // Accepts exactly six hex pairs separated by ':' or '-' in any mix, in either letter
            // case.
            return Regex.IsMatch(mac, @"^([0-9A-F]{2}[:-]){5}([0-9A-F]{2})$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Turns each pair of hex digits into one byte, so "001AFF" gives {0x00,0x1A,0xFF}. An odd
        /// length throws on the final pair.
        /// </summary>
        private static byte[] HexStringToByteArray(String hex)
        {
            return Enumerable.Range(0, hex.Length)
                   .Where(x => x % 2 == 0)
                   .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                   .ToArray();
        }

        /// <summary>
        ///     Converts given string into byte []
        /// </summary>
        /// <param name="colInfo">Structure containing column information</param>
        /// <param name="valueString">Value string</param>
        /// <param name="invalidCast">If cast was unsuccessful, returns true</param>
        /// <returns>Value of type byte []</returns>
        public byte[] GetBytesFromString(strucColumnInfo colInfo, string valueString, ref bool invalidCast)
        {
            // Converts millimetres to device units by dividing by 0.0833333333, adding 0.5 and
            // truncating; for example, "2.5" gives "30". Numbers are parsed with the current
            // culture's decimal separator. Outside the ip and mac branches, parse and overflow
            // errors propagate to the caller. invalidCast is only ever set to true, so the caller
            // must start it as false.
            if (colInfo.Mm12ToMm)
            {
                if (colInfo.IsVector)
                {
                    string numbersString = "";
                    string[] numbers = valueString.Split(",".ToCharArray()[0]);
                    foreach (string number in numbers)
                    {
                        double num = float.Parse(number) / 0.0833333333;
                        numbersString += "," + (int)(num + 0.5);
                    }
                    valueString = numbersString.Substring(1);
                }
                else
                {
                    if (valueString.Length > 0)
                    {
                        double num = float.Parse(valueString) / 0.0833333333;
                        valueString = ((int)(num + 0.5)).ToString();
                    }
                    else
                    {
                        valueString = "0";
                    }
                }
            }

            string ConfigurationType = colInfo.Type;
            List<byte> returnBytes = new List<byte>();
            // An unknown or null type returns this empty array.
            byte[] rStream = new byte[0];
            if (ConfigurationType != null)
            switch (ConfigurationType.ToLower(CultureInfo.InvariantCulture))
            {
                case "ip":
                    try
                    {
                        string[] ipparts = valueString.Split(".".ToCharArray()[0]);
                        if (IsIP(valueString) && ipparts.Length == 4)
                            rStream = new[] {Convert.ToByte(ipparts[0]), Convert.ToByte(ipparts[1]), Convert.ToByte(ipparts[2]), Convert.ToByte(ipparts[3])};
                        else
                            invalidCast = true;
                    }
                    catch (Exception)
                    {
                        invalidCast = true;
                    }
                    break;
                case "mac":
                    try
                    {
                        if (IsMAC(valueString) && valueString.Length == 17)
                        {
                            // Once the separators are removed, the 12 hex digits become 6 bytes.
                            valueString = valueString.Replace("-", "").Replace(":", "");
                            rStream = HexStringToByteArray(valueString);
                        }
                        else
                        {
                            invalidCast = true;
                        }
                    }
                    catch (Exception)
                    {
                        invalidCast = true;
                    }
                    break;
                // ASCII and UTF-8 text are sent NUL-terminated; timespan and datetime text below
                // are sent without a terminator.
                case "ascii":
                    returnBytes = new List<byte>();
                    returnBytes.AddRange(System.Text.Encoding.ASCII.GetBytes(valueString));
                    returnBytes.Add(0);
                    rStream = returnBytes.ToArray();
                    break;
                case "string":
                case "utf8":
                    returnBytes = new List<byte>();
                    returnBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(valueString));
                    returnBytes.Add(0);
                    rStream = returnBytes.ToArray();
                    break;
                case "uint8":
                    if (colInfo.IsVector)
                    {
                        returnBytes = new List<byte>();
                        // Each comma-separated value becomes one byte. Example: "1,2,3" gives
                        // {1,2,3}; a value above 255 throws.
                        string[] bytes = valueString.Split(",".ToCharArray()[0]);
                        foreach (string val in bytes)
                            returnBytes.Add(Convert.ToByte(val));
                        rStream = returnBytes.ToArray();
                    }
                    else
                    {
                        rStream = new[] {Convert.ToByte(valueString)};
                    }
                    break;
                case "uint16":
                    if (colInfo.IsVector)
                    {
                        returnBytes = new List<byte>();
                        string[] values = valueString.Split(",".ToCharArray()[0]);
                        foreach (string val in values)
                            returnBytes.AddRange(BitConverter.GetBytes(Convert.ToUInt16(val)).Reverse());
                        rStream = returnBytes.ToArray();
                    }
                    else
                    {
                        rStream = BitConverter.GetBytes(Convert.ToUInt16(valueString)).Reverse().ToArray();
                    }
                    break;
                case "uint32":
                    if (colInfo.IsVector)
                    {
                        returnBytes = new List<byte>();
                        string[] values = valueString.Split(",".ToCharArray()[0]);
                        foreach (string val in values)
                            returnBytes.AddRange(BitConverter.GetBytes(Convert.ToUInt32(val)).Reverse());
                        rStream = returnBytes.ToArray();
                    }
                    else
                    {
                        // Four bytes, most significant first. Example: "65536" gives {0,1,0,0}.
                        rStream = BitConverter.GetBytes(Convert.ToUInt32(valueString)).Reverse().ToArray();
                    }
                    break;
                case "int8":
                    // Only a single value is converted, stored as its two's-complement byte, so
                    // "-1" gives 0xFF.
                    rStream = new[] {(byte)Convert.ToSByte(valueString)};
                    break;
                case "int16":
                    if (colInfo.IsVector)
                    {
                        returnBytes = new List<byte>();
                        string[] values = valueString.Split(",".ToCharArray()[0]);
                        foreach (string val in values)
                            returnBytes.AddRange(BitConverter.GetBytes(Convert.ToInt16(val)).Reverse());
                        rStream = returnBytes.ToArray();
                    }
                    else
                    {
                        // Example: "-2" gives {0xFF,0xFE}.
                        rStream = BitConverter.GetBytes(Convert.ToInt16(valueString)).Reverse().ToArray();
                    }
                    break;
                case "int32":
                    if (colInfo.IsVector)
                    {
                        returnBytes = new List<byte>();
                        string[] values = valueString.Split(",".ToCharArray()[0]);
                        foreach (string val in values)
                            returnBytes.AddRange(BitConverter.GetBytes(Convert.ToInt32(val)).Reverse());
                        rStream = returnBytes.ToArray();
                    }
                    else
                    {
                        rStream = BitConverter.GetBytes(Convert.ToInt32(valueString)).Reverse().ToArray();
                    }
                    break;
                case "timespan":
                    rStream = System.Text.Encoding.ASCII.GetBytes(valueString);
                    break;
                case "datetime":
                    if (colInfo.UnitName != null)
                    {
                        // The display text must match the current culture's short date pattern
                        // plus " HH:mm:ss"; it is then rewritten using UnitName as the device's
                        // format. A null UnitName returns an empty array, and a mismatch throws.
                        string DateTimeFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
                        var date = DateTime.ParseExact(valueString, DateTimeFormat, CultureInfo.InvariantCulture);
                        var date2 = date.ToString(colInfo.UnitName);
                        rStream = System.Text.Encoding.ASCII.GetBytes(date2);
                    }
                    break;
                case "onoff":
                    if (colInfo.IsVector)
                    {
                        returnBytes = new List<byte>();
                        string[] values = valueString.Split(",".ToCharArray()[0]);
                        foreach (string val in values)
                        {
                            rStream = new byte[1];
                            // "on" in any case gives 0x01 and any other text gives 0x00. Example:
                            // "On,off,x" gives {1,0,0}.
                            if (val.ToLower(CultureInfo.InvariantCulture) == "on") rStream = new byte[] {0x01};

                            returnBytes.AddRange(rStream);
                        }
                        rStream = returnBytes.ToArray();
                    }
                    else
                    {
                        rStream = new byte[1];
                        if (valueString.ToLower(CultureInfo.InvariantCulture) == "on") rStream = new byte[] {0x01};
                    }
                    break;
            }
            return rStream;
        }

        /// <summary>
        ///     Converts given bytes into string value
        /// </summary>
        /// <param name="colInfo">Structure containing column information</param>
        /// <param name="valueBytes">Value of type byte []</param>
        /// <returns>Value string</returns>
        public string GetStringFromBytes(strucColumnInfo colInfo, byte[] valueBytes)
        {
            // Empty input returns before any decoding, so the Mm12ToMm rescaling below is skipped
            // as well.
            if (valueBytes.Length == 0) return "";

            string ConfigurationType = colInfo.Type;
            string valueString = "";
            if (ConfigurationType != null)
            switch (ConfigurationType.ToLower(CultureInfo.InvariantCulture))
            {
                case "ip":
                    for (int x = 0; x < valueBytes.Length / 4; ++x)
                    {
                        byte a = valueBytes[x * 4];
                        byte b = valueBytes[(x * 4) + 1];
                        byte c = valueBytes[(x * 4) + 2];
                        byte d = valueBytes[(x * 4) + 3];
                        valueString = a + "." + b + "." + c + "." + d;
                    }
                    break;
                case "mac":
                    for (int x = 0; x < valueBytes.Length; ++x)
                    {
                        byte a = valueBytes[x];
                        // Bytes are written as two hex digits, padded, joined by ':' and
                        // uppercased, so {0x0a,0x1b} gives "0A:1B".
                        valueString += ":" + Convert.ToString(a, 16).PadLeft(2, "0".ToCharArray()[0]);
                    }
                    if (valueString.Length > 1) valueString = valueString.Substring(1).ToUpper();
                    break;
                case "ascii":
                    valueString = System.Text.Encoding.ASCII.GetString(valueBytes);
                    break;
                case "string":
                case "utf8":
                    valueString = System.Text.Encoding.UTF8.GetString(valueBytes);
                    break;
                case "uint8":
                    if (colInfo.IsVector)
                    {
                        // Each byte becomes one decimal entry, so {1,2,3} gives "1,2,3". A
                        // non-vector value uses only the first byte.
                        for (int x = 0; x < valueBytes.Length; ++x)
                        {
                            byte a = valueBytes[x];
                            valueString += "," + a;
                        }
                        valueString = valueString.Substring(1);
                    }
                    else
                    {
                        valueString = valueBytes[0].ToString();
                    }
                    break;
                case "uint16":
                    if (colInfo.IsVector)
                    {
                        // Bytes are read in pairs, most significant first, and a trailing odd byte
                        // is ignored. Example: {0x01,0x02,0x00,0x05} gives "258,5".
                        for (int x = 0; x < valueBytes.Length / 2; ++x)
                        {
                            byte bh = valueBytes[x * 2];
                            byte bl = valueBytes[(x * 2) + 1];
                            ushort a = System.BitConverter.ToUInt16(new[] {bl, bh}, 0x00);
                            valueString += "," + a;
                        }
                        valueString = valueString.Substring(1);
                    }
                    else
                    {
                        // The whole array is reversed and the first two bytes are read, so exactly
                        // two bytes {0x01,0x02} give 258.
                        valueString = BitConverter.ToUInt16(valueBytes.Reverse().ToArray(), 0x00).ToString();
                    }
                    break;
                case "uint32":
                    if (colInfo.IsVector)
                    {
                        for (int x = 0; x < valueBytes.Length / 4; ++x)
                        {
                            byte bh = valueBytes[x * 4];
                            byte bm1 = valueBytes[(x * 4) + 1];
                            byte bm2 = valueBytes[(x * 4) + 2];
                            byte bl = valueBytes[(x * 4) + 3];
                            // Each group of four bytes is read most significant first; leftover
                            // bytes are ignored.
                            uint a = System.BitConverter.ToUInt32(new[] {bl, bm2, bm1, bh}, 0x00);
                            valueString += "," + a;
                        }
                        valueString = valueString.Substring(1);
                    }
                    else
                    {
                        uint val = BitConverter.ToUInt32(valueBytes.Reverse().ToArray(), 0x00);
                        valueString = val.ToString();
                    }
                    break;
                case "int8":
                    // The first byte is read as signed, so 0xFF gives "-1".
                    valueString = ((sbyte)valueBytes[0]).ToString();
                    break;
                case "int16":
                    if (colInfo.IsVector)
                    {
                        for (int x = 0; x < valueBytes.Length / 2; ++x)
                        {
                            byte bh = valueBytes[x * 2];
                            byte bl = valueBytes[(x * 2) + 1];
                            short a = System.BitConverter.ToInt16(new[] {bl, bh}, 0x00);
                            valueString += "," + a;
                        }
                        valueString = valueString.Substring(1);
                    }
                    else
                    {
                        // Example: {0xFF,0xFE} gives -2.
                        valueString = BitConverter.ToInt16(valueBytes.Reverse().ToArray(), 0x00).ToString();
                    }
                    break;
                case "int32":
                    if (colInfo.IsVector)
                    {
                        for (int x = 0; x < valueBytes.Length / 4; ++x)
                        {
                            byte bh = valueBytes[x * 4];
                            byte bm1 = valueBytes[(x * 4) + 1];
                            byte bm2 = valueBytes[(x * 4) + 2];
                            byte bl = valueBytes[(x * 4) + 3];
                            int a = System.BitConverter.ToInt32(new[] {bl, bm2, bm1, bh}, 0x00);
                            valueString += "," + a;
                        }
                        valueString = valueString.Substring(1);
                    }
                    else
                    {
                        valueString = BitConverter.ToInt32(valueBytes.Reverse().ToArray(), 0x00).ToString();
                    }
                    break;
                case "timespan":
                    valueString = System.Text.Encoding.ASCII.GetString(valueBytes);
                    break;
                case "datetime":
                    valueString = "";
                    if (colInfo.UnitName != null)
                    {
                        string originalDateTimeString = System.Text.Encoding.ASCII.GetString(valueBytes);
                        // The device text is parsed with UnitName as its format and shown with the
                        // current culture's short date pattern plus " HH:mm:ss", the same pattern
                        // GetBytesFromString expects back. A mismatch throws.
                        var date = System.DateTime.ParseExact(originalDateTimeString, colInfo.UnitName, CultureInfo.InvariantCulture);
                        valueString = date.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss");
                    }
                    break;
                case "onoff":
                    if (colInfo.IsVector)
                    {
                        for (int x = 0; x < valueBytes.Length; ++x)
                        {
                            byte a = valueBytes[x];
                            string v = "On";
                            // Zero gives Off and any other byte gives On, so {1,0,7} gives
                            // "On,Off,On".
                            if (a == 0) v = "Off";

                            valueString += "," + v;
                        }
                        if (valueString.Length > 1) valueString = valueString.Substring(1);
                    }
                    else
                    {
                        valueString = "On";
                        if (valueBytes.Length == 0 || valueBytes[0] == 0) valueString = "Off";
                    }

                    break;
            }

            // Converts device units to millimetres: multiply by 0.0833333333, add 0.5 and
            // truncate. A leading '-' is removed and reattached so rounding works on the
            // magnitude. Example: "30" gives 2, and "-24,-36" gives "-2,-3". Val reads only the
            // leading digits, so any fraction is dropped.
            if (colInfo.Mm12ToMm)
            {
                bool isNegative = valueString.StartsWith("-", StringComparison.Ordinal);
                if (isNegative) valueString = valueString.Substring(1);
                if (colInfo.IsVector)
                {
                    string numbersString = "";
                    string[] numbers = valueString.Split(",".ToCharArray()[0]);
                    foreach (string number in numbers)
                        numbersString += "," + (number.StartsWith("-", StringComparison.Ordinal) ? "-" : "") + (int)(Val(number.TrimStart('-')) * 0.0833333333 + 0.5);
                    valueString = numbersString.Substring(1);
                }
                else
                {
                    valueString = ((int)(Val(valueString) * 0.0833333333 + 0.5)).ToString();
                }

                if (isNegative)
                    valueString = "-" + valueString;
            }
            return valueString;
        }

        /// <summary>
        /// Reads the leading run of digit characters as an int. It returns 0 for null, blank text,
        /// text that starts with a non-digit (including '-' or a space), or a value too large for
        /// int. Example: "12]" gives 12.
        /// </summary>
        private static int Val(string pVal)
        {
            if (pVal == null) return 0;
            if (pVal.Trim() == "") return 0;

            char[] theValue = pVal.ToCharArray();
            string tempValue = string.Empty; ;
            foreach (char item in theValue)
            {
                if (char.IsNumber(item))
                    tempValue += item.ToString();
                else
                {
                    if (tempValue != "")
                    {
                        try
                        {
                            // The first non-digit after some digits ends the number; the rest of
                            // the text is ignored.
                            return Convert.ToInt32(tempValue);
                        }
                        catch
                        {
                            return 0;
                        }
                    }
                    else
                        return 0;
                }
            }

            if (tempValue.Length > 0)
            {
                try
                {
                    // Reached only when the whole string is digits; an overflow falls through to
                    // 0.
                    return Convert.ToInt32(tempValue);
                }
                catch (Exception)
                {
                }
            }
            return 0;
        }

    }
}
