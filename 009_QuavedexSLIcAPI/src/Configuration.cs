/*
 * Queries a device for its configuration keys and their type descriptors, and turns each
 * descriptor into a strucColumnInfo that describes how a setting is shown, checked and converted.
 * RequestConfigurationKeys lists the keys, and RequestValueType fetches raw descriptor bytes from
 * either the DeviceInfo or the Config command set. GetColumnInfo parses those bytes into type
 * name, range, unit, flags, input mask and default value, and records description-to-key pairs in
 * the instance's KVP dictionary. GetBytesFromString and GetStringFromBytes then use a
 * strucColumnInfo to convert between display strings and device bytes: multi-byte integers are
 * byte-reversed relative to BitConverter, and "12/mm" values are scaled to millimetres in both
 * directions. RequestConfigurationKeys, RequestValueType and GetColumnInfo catch failures in their
 * device calls and parsing, and return null or a partly filled struct.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Quavedex.SLIcAPI
{
  /// <summary>
  /// Every device query in this class goes through the SLIcAPI instance held in _api, which is
  /// supplied to or created by the constructors.
  /// </summary>
  public class Configuration
  {
    private readonly SLIcAPI _api;
    /// <summary>
    /// Returns a Generic.List of string description keys for (Config or DeviceInfo items) configuration items that exists on the device.
    /// Will be sorted by value, String.CompareOrdinal sorting order.
    /// </summary>
    /// <param name="configurationKeys">Configuration keys to request from device.</param>
    /// <returns>Returns a Generic.List of string description keys for (Config or DeviceInfo items) configuration items that exists on the device.
    /// Will be sorted by value, String.CompareOrdinal sorting order.</returns>
    public List<string> RequestConfigurationKeys(List<string> configurationKeys)
    {
      // The full device list is fetched first. If that query failed, the null is passed straight
      // back to the caller.
      List<string> list = RequestConfigurationKeys();
      // An empty filter returns the whole device list rather than an empty one. configurationKeys
      // itself must not be null, since its Count is read outside any try.
      if (list == null || configurationKeys.Count == 0)
      {
        return list;
      }
      // Keeps only the device keys that also appear in the filter, matched by exact,
      // case-sensitive equality. Requested keys the device does not report are dropped, and
      // duplicates in the device list are kept.
      List<string> deviceKeys = list.Where(configurationKeys.Contains).ToList();
      return deviceKeys.OrderBy(q => q).ToList();
    }

    /// <summary>
    /// Returns a Generic.List of string description keys for (Config or DeviceInfo items) configuration items that exists on the device.
    /// Will be sorted by value, String.CompareOrdinal sorting order.
    /// </summary>
    /// <returns>Returns a Generic.List of string description keys for (Config or DeviceInfo items) configuration items that exists on the device.
    /// Will be sorted by value, String.CompareOrdinal sorting order.</returns>
    public List<string> RequestConfigurationKeys()
    {
      // The reply is ASCII text of zero-terminated keys. Splitting on '\0' leaves an empty element
      // after the final terminator, and Reverse().Skip(1).Reverse() removes it before sorting. For
      // "A\0B\0" the split gives "A", "B" and "", and the result is "A", "B".
      try
      {
        /*
        ASCII.GetString(api.Commands.Config_List(4000).GetData())
        What we will get is  a large string containing zero-seperated config keys. Example:

        "AuthorizationList\0ConnectionConfig\0CoreReset\0DebugCANTask\0DebugConnector\0DebugCoordinator\0DebugDatabaseSync\0DebugLANManager\0DebugLANTask\0DebugService3\0DebugUserInterface\0DebugVolatilePropertyStore\0HistoryReset\0IP\0IPAddress\0LocalOperations\0Mode\0NetworksAliases\0PortalConfig\0PortalConfigRuåtFile\0ServerBOOTP\0SettingsList\0"
        */
        return Encoding.ASCII.GetString(_api.Commands.Config_List(4000).GetData()).Split('\0'.ToString().ToCharArray()[0]).Reverse().Skip(1).Reverse().ToList().OrderBy(q => q).ToList();
      }
      catch (Exception ex)
      {
        // A failure in the command or in decoding is logged, and execution falls through to return
        // null, so callers must check for null.
        Logger.Log(ex, "", this, Logger.LogType.Error);
      }
      return null;
    }

    /// <summary>
    /// Returns value type of given DeviceInfo key.
    /// </summary>
    /// <param name="deviceInfokey">DeviceInfo key to request type value for.</param>
    public byte[] RequestValueType(SLIcAPI.DeviceInfoKey deviceInfokey)
    {
      // The enum member's name is used as the key text, so member names must match the device's
      // key names exactly.
      return RequestValueType(deviceInfokey.ToString());
    }

    /// <summary>
    /// Returns value type of given configuration key.
    /// </summary>
    /// <param name="configKey">Configuration key to request type value for.</param>
    public byte[] RequestValueType(SLIcAPI.ConfigurationKey configKey)
    {
      return RequestValueType(configKey.ToString());
    }

    /// <summary>
    /// Maps a localized description back to its configuration key. GetColumnInfo fills it, and the
    /// first key seen for a description wins. It lives for the lifetime of this instance and grows
    /// with each new description.
    /// </summary>
    private readonly Dictionary<string, string> KVP = new Dictionary<string, string>();

    /// <summary>
    /// Returns value type of given configuration key. Example: for Ip address will return an ascii string "IP<0-99999999999999999999>"
    /// </summary>
    /// <param name="configKey">Configuration key to request type value for.</param>
    public byte[] RequestValueType(string configKey)
    {
      try
      {
        // The command set is chosen per key: if DeviceInfo_Exists reports the key, DeviceInfo_Type
        // is asked, otherwise Config_Type. A name present in both sets is therefore treated as
        // DeviceInfo. The raw bytes are parsed by GetColumnInfo.
        return _api.Methods.DeviceInfo_Exists(configKey) ? _api.Commands.DeviceInfo_Type(configKey, 4000).GetData() : _api.Commands.Config_Type(configKey, 4000).GetData();
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this, Logger.LogType.Error);
      }
      // Null on any failure. GetColumnInfo reads Length on this result, so a null lands in its
      // outer catch.
      return null;
    }

    /// <summary>
    /// Returns specific column info for passed DeviceInfo key
    /// </summary>
    /// <param name="deviceInfokey">DeviceInfo key of item to request column info.</param>
    public strucColumnInfo GetColumnInfo(SLIcAPI.DeviceInfoKey deviceInfokey)
    {
      return GetColumnInfo(deviceInfokey.ToString());
    }

    /// <summary>
    /// Returns specific column info for passed config key
    /// </summary>
    /// <param name="configKey">Config key of config item to request column info.</param>
    public strucColumnInfo GetColumnInfo(SLIcAPI.ConfigurationKey configKey)
    {
      return GetColumnInfo(configKey.ToString());
    }

    /// <summary>
    /// Returns specific column info for passed config key
    /// </summary>
    /// <param name="configKey">Config key of config item to request column info.</param>
    public strucColumnInfo GetColumnInfo(string configKey)
    {
      // This struct is returned on every path, filled only as far as parsing got.
      strucColumnInfo colInfo = new strucColumnInfo();
      try
      {
        SLIcAPI.ConfigType configType = new SLIcAPI.ConfigType();
        byte[] valueTypeInfo = RequestValueType(configKey);

        // Descriptor layout: byte 0 is the idle-only flag, byte 1 is restart-required, byte 2 is
        // debug. From index 3 on come zero-separated fields. Field 1 is the type range text, field
        // 2 is the unit, and field 3 (if present) is the default value. Field 0 is not used here.
        if (valueTypeInfo.Length > 2)
        {
          // Start at index 3 skipping bytes that indicate if the type is an idle type a restart is required. 
          IEnumerable<byte[]> values = Separate(valueTypeInfo.Skip(3).ToArray(), new byte[1]);
          configType = new SLIcAPI.ConfigType
          {
            IdleOnly = valueTypeInfo[0] != 0,
            RestartRequired = valueTypeInfo[1] != 0,
            Debug = valueTypeInfo[2] != 0,
            Name = configKey,
            TypeRange = Encoding.UTF8.GetString(values.ToArray()[1]),
            Unit = Encoding.UTF8.GetString(values.ToArray()[2])
          };
          // When there is no fourth field, DefaultValue becomes an empty array, so the type
          // decoders below see zero length instead of null.
          if (values.ToArray().Length > 3)
          {
            configType.DefaultValue = values.ToArray()[3];
            configType.DefaultValueString = Encoding.UTF8.GetString(values.ToArray()[3]);
          }
          else
          {
            configType.DefaultValue = new byte[0];
            configType.DefaultValueString = "";
          }
        }

        // If the descriptor had three bytes or fewer, TypeRange is still null here. The prefix
        // tests below then throw into the outer catch.
        string remainder = configType.TypeRange;

        // An empty type range returns directly without ConvertColumninfo, so OriginalUnitName and
        // the flags copied below stay unset.
        if (remainder == "") return colInfo;

        // Only the outermost wrapper is tested, with ordinal prefix checks, so at most one of the
        // three flags is true.
        colInfo.IsVector = remainder.StartsWith("VECTOR<", StringComparison.Ordinal);
        colInfo.IsTuple = remainder.StartsWith("TUPLE<", StringComparison.Ordinal);
        colInfo.IsList = remainder.StartsWith("LIST<", StringComparison.Ordinal);

        //VECTOR<uint8[0,20,1]>
        //TUPLE<VECTOR<uint8[0,5,1]><int16[]><int16[0,99999999999,1]>>
        if (colInfo.IsTuple | colInfo.IsVector|colInfo.IsList)
        {
          // Each wrapper is stripped by replacing only its first occurrence. For
          // "VECTOR<uint8[0,20,1]>", the first "]>" becomes "]", which gives
          // "VECTOR<uint8[0,20,1]", and removing "VECTOR<" leaves "uint8[0,20,1]".
          Regex TupleEndRegex = new Regex(Regex.Escape("]>"));
          remainder = TupleEndRegex.Replace(remainder, "]", 1);

          Regex VectorRegex = new Regex(Regex.Escape("VECTOR<"));
          remainder = VectorRegex.Replace(remainder, "", 1);

          Regex TupleRegex = new Regex(Regex.Escape("TUPLE<"));
          remainder = TupleRegex.Replace(remainder, "", 1);

          Regex ListRegex = new Regex(Regex.Escape("LIST<"));
          remainder = ListRegex.Replace(remainder, "", 1);

        }
        
        // now we have something like uint8[]
        colInfo.RestartNeeded = configType.RestartRequired;
        colInfo.Debug = configType.Debug;
        colInfo.IdleOnly = configType.IdleOnly;
        colInfo.UnitName = configType.Unit;
        
        // Failures from here on are logged. Fields assigned before the failure keep their values,
        // and the later ones stay at their defaults.
        try
        {
          // Type is the text before the first '[' with any '>' removed. For "uint8[0,20,1]" it is
          // "uint8".
          colInfo.Type = remainder.Split('[')[0].Replace(">","");

          // Two bracket groups ("][") mean an item count in the first group, read with Val. The
          // remainder is then replaced by the text after the first '>' of the original TypeRange,
          // and that text supplies the range.
          if (remainder.Contains("]["))
          {
            colInfo.ItemCount =Val(remainder.Split('[')[1].Split(']')[0]);
            remainder = configType.TypeRange.Split('>')[1];
          }

          if (remainder.Contains("["[0]))
          {
            if (colInfo.IsList)
            {
              // For lists, the first bracket group holds the choices. "[a,b,c]" becomes "a|b|c":
              // Aggregate builds "|a|b|c" and Substring(1) drops the leading pipe.
              string[] typeOfParts = remainder.Split('[')[1].Split(']');
              colInfo.ComboboxValues = typeOfParts[0].Split(',').Aggregate("", (current, t) => current + "|" + t).Substring(1);
            }
            else
            {
              // Range parsing. With three or more parts, "[0,20,1]" gives Min 0 and Max 20. With
              // two parts, "[a,b]" gives Max a and Min b. With one part, that part is Max and Min
              // stays 0.
              string[] rangeArray = remainder.Split('[')[1].Split(']')[0].Split(',');
              colInfo.Min = 0;
              colInfo.Max = uint.Parse(rangeArray[rangeArray.Length > 2 ? 1 : 0]);
              if (rangeArray.Length > 1)
              {
                colInfo.Min = Convert.ToInt32(rangeArray[rangeArray.Length > 2 ? 0 : 1]);
              }
            }
          }
          colInfo.Name = configKey;
          // The description comes from SLIcAPI.GetString in the current UI culture. It is also the
          // KVP key, so an empty or repeated description maps only to the first configKey that
          // produced it.
          colInfo.Description = GetString(configKey, CultureInfo.CurrentUICulture);
          if (!KVP.ContainsKey(colInfo.Description))
          {
            KVP.Add(colInfo.Description, colInfo.Name);
          }

          colInfo.Mask = "";
          // The type name is matched case-insensitively. Types without a case here, such as float
          // and double, keep Mask "" and Default null, and IsNumeric stays false.
          switch (colInfo.Type.ToLower(CultureInfo.InvariantCulture))
          {
            case "ip":
              colInfo.Alphanumeric = true;
              if (colInfo.Max > 0)
              {
                // The mask width is the number of digits in Max. For Max 20 the mask is "aa".
                colInfo.Mask = new string('a', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              {
                // The IP default is shown as one 32-bit number read from the reversed bytes. For
                // bytes 192,168,0,1 it is 3232235521. At least four default bytes are needed.
                uint defaultValue = BitConverter.ToUInt32(configType.DefaultValue.Reverse().ToArray(), 0);
                colInfo.Default = defaultValue.ToString();
              }
              break;
            case "mac":
              colInfo.Alphanumeric = true;
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('a', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              {
                // The MAC default is shown as uppercase hex pairs joined by ':'. For bytes 0,17
                // the result is "00:11".
                colInfo.Default = string.Join(":", configType.DefaultValue.Select(x => x.ToString("X2")).ToArray());
              }
              break;
            case "ascii":
              colInfo.Alphanumeric = true;
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('a', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              colInfo.Default = Encoding.ASCII.GetString(configType.DefaultValue);
              break;
            case "list":
              colInfo.Alphanumeric = true;
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('a', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              break;
            case "string":
            case "utf8":
              colInfo.Alphanumeric = true;
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('a', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              colInfo.Default = Encoding.UTF8.GetString(configType.DefaultValue);
              break;
            case "uint8":
              // The numeric mask is computed before the fallback range below. For Max 255 it is
              // "000", and when the device gave no range (Max 0) it stays "".
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('0', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              colInfo.IsNumeric = true;
              // A range of 0..0 is treated as "no range given", and the full span of the type is
              // used instead.
              if (colInfo.Min == 0 && colInfo.Max == 0)
              {
                colInfo.Min = 0;
                colInfo.Max = 255;
              }
              // An empty default gives "" rather than throwing.
              colInfo.Default = configType.DefaultValue.Length > 0 ? configType.DefaultValue[0].ToString() : "";
              break;
            case "uint16":
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('0', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              colInfo.IsNumeric = true;
              if (colInfo.Min == 0 && colInfo.Max == 0)
              {
                colInfo.Min = 0;
                colInfo.Max = 65535;
              }
              // The default is decoded only when it is exactly two bytes, read in reversed order.
              // Bytes 0x01,0x2C give 300. Any other length leaves Default unset.
              if (configType.DefaultValue.Length == 2)
                colInfo.Default = BitConverter.ToUInt16(configType.DefaultValue.Reverse().ToArray(), 0).ToString();
              break;
            case "uint32":
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('0', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              colInfo.IsNumeric = true;
              if (colInfo.Min == 0 && colInfo.Max == 0)
              {
                colInfo.Min = 0;
                colInfo.Max = uint.MaxValue;
              }
              // Same rule as uint16, but with exactly four bytes.
              if (configType.DefaultValue.Length == 4)
              {
                uint defaultValue = BitConverter.ToUInt32(configType.DefaultValue.Reverse().ToArray(), 0);
                colInfo.Default = defaultValue.ToString();
              }
              break;
            case "int8":
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('0', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              colInfo.IsNumeric = true;
              if (colInfo.Min == 0 && colInfo.Max == 0)
              {
                colInfo.Min = -128;
                colInfo.Max = 127;
              }
              // The byte is cast to sbyte, so 0xFF is shown as -1.
              colInfo.Default = configType.DefaultValue.Length > 0 ? ((sbyte)configType.DefaultValue[0]).ToString() : "";
              // Signed types get a leading "#" so the mask allows a minus sign. For Max 100 this
              // gives "#000", and with no range it is just "#".
              if (!colInfo.Mask.StartsWith("#", StringComparison.Ordinal))
              {
                colInfo.Mask = "#" + colInfo.Mask;
              }
              break;
            case "int16":
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('0', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              colInfo.IsNumeric = true;
              if (colInfo.Min == 0 && colInfo.Max == 0)
              {
                colInfo.Min = -32768;
                colInfo.Max = 32767;
              }
              if (configType.DefaultValue.Length == 2)
                colInfo.Default = BitConverter.ToInt16(configType.DefaultValue.Reverse().ToArray(), 0).ToString();
              if (!colInfo.Mask.StartsWith("#", StringComparison.Ordinal))
              {
                colInfo.Mask = "#" + colInfo.Mask;
              }
              break;
            case "int32":
              if (colInfo.Max > 0)
              {
                colInfo.Mask = new string('0', Convert.ToInt32(colInfo.Max.ToString().Length));
              }
              colInfo.IsNumeric = true;
              if (colInfo.Min == 0 && colInfo.Max == 0)
              {
                colInfo.Min = Int32.MinValue;
                colInfo.Max = Int32.MaxValue;
              }
              if (configType.DefaultValue.Length == 4)
                colInfo.Default = BitConverter.ToInt32(configType.DefaultValue.Reverse().ToArray(), 0).ToString();
              if (!colInfo.Mask.StartsWith("#", StringComparison.Ordinal))
              {
                colInfo.Mask = "#" + colInfo.Mask;
              }
              break;
            case "timespan":
              // Timespans have no mask, and the default is shown as the device's ASCII text.
              colInfo.Mask = "";
              colInfo.Default = Encoding.ASCII.GetString(configType.DefaultValue);
              break;
            case "datetime":
              // The mask is built from the culture's short date pattern plus time, with the
              // pattern letters replaced by '0'. For "dd/MM/yyyy" it becomes "00/00/0000
              // 00:00:00".
              colInfo.Mask = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
              colInfo.Mask = colInfo.Mask.Replace("HH", "00");
              colInfo.Mask = colInfo.Mask.Replace("mm", "00");
              colInfo.Mask = colInfo.Mask.Replace("ss", "00");
              colInfo.Mask = colInfo.Mask.Replace("yyyy", "0000");
              colInfo.Mask = colInfo.Mask.Replace("MM", "00");
              colInfo.Mask = colInfo.Mask.Replace("dd", "00");
              colInfo.ValidatingType = typeof(DateTime);
              colInfo.Default = Encoding.ASCII.GetString(configType.DefaultValue);
              break;
            case "onoff":
              colInfo.ComboboxValues = "On|Off";
              colInfo.Default = "On";
              // A first default byte of 0 shows "Off", and any other value shows "On". This reads
              // index 0, so an empty default throws into the inner catch.
              if (configType.DefaultValue[0] == 0)
              {
                colInfo.Default = "Off";
              }
              break;
          }
        }
        catch(Exception ex)
        {
          Logger.Log(ex, "", this, Logger.LogType.Error);
        }
      }
      catch (Exception)
      {
      }
      // Both the successful path and the outer-catch path pass through unit conversion.
      return ConvertColumninfo(colInfo);
    }
    
    /// <summary>
    /// Because strucColumnInfo is a struct, the parameter is a copy, and changes reach the caller
    /// only through the return value. Only the unit "12/mm" is converted. Min and Max are
    /// multiplied by 0.0833333333 and truncated toward zero, so Max 1200 becomes 99, not 100.
    /// </summary>
    private strucColumnInfo ConvertColumninfo(strucColumnInfo columnInfo)
    {
      columnInfo.OriginalUnitName = columnInfo.UnitName;
      if (columnInfo.UnitName == "12/mm")
      {
        columnInfo.UnitName = "mm";
        columnInfo.Mm12ToMm = true;
        columnInfo.Min = (int)(columnInfo.Min * 0.0833333333);
        columnInfo.Max = (uint)(columnInfo.Max * 0.0833333333);
      }
      return columnInfo;
    }
    /// <summary>
    /// A value-type description of one configuration item, built by GetColumnInfo and consumed by
    /// GetBytesFromString and GetStringFromBytes. Being a struct, it is copied on every assignment
    /// and call.
    /// </summary>
    [Serializable]
    public struct strucColumnInfo
    {
      /// <summary>
      /// A pipe sperated string (|) containing valid values of a config value. This comes into play if valid values are a list of strings.
      /// </summary>
      public string ComboboxValues;
      /// <summary>
      /// Default value of the config item, as a string.
      /// </summary>
      public string Default;
      /// <summary>
      /// Type of value. (List, Ip, Uint16 etc)
      /// </summary>
      public string Type;
      /// <summary>
      /// Set for ip, mac, ascii, list, string and utf8 types.
      /// </summary>
      public bool Alphanumeric;
      /// <summary>
      /// IsTuple, IsVector and IsList reflect only the outermost wrapper of the type range.
      /// IsVector makes the converters treat values as comma-separated lists.
      /// </summary>
      public bool IsTuple;
      public bool IsVector;
      public bool IsList;
      /// <summary>
      /// Read with Val from the first bracket group when the range has two bracket groups.
      /// Otherwise it stays 0.
      /// </summary>
      public int ItemCount;
      /// <summary>
      /// Remapped name for setting in devices file.
      /// </summary>
      public string Name;
      /// <summary>
      /// Description of config item, for the user.
      /// </summary>
      public string Description;
      /// <summary>
      /// Min. found for value
      /// </summary>
      public int Min;
      /// <summary>
      /// Max. found for value
      /// </summary>
      public uint Max;
      /// <summary>
      /// Requiring device restart after setting.
      /// </summary>
      public bool RestartNeeded;
      /// <summary>
      /// Debug setting
      /// </summary>
      public bool Debug;
      /// <summary>
      /// Not implemented.
      /// </summary>
      public bool NotImplemented;
      /// <summary>
      /// Config item is settable only at idle.
      /// </summary>
      public bool IdleOnly;
      /// <summary>
      /// Determines if this item can be part of primary key in settings file.
      /// </summary>
      public bool Index;
      /// <summary>
      /// A mask for the column to determine how many valid input characters there are. This is hocus pocus and does not work in the datagrid. Use the new "#" prefix - to allow decimal places and negative numbers.
      /// </summary>
      public string Mask;
      /// <summary>
      /// Set by GetColumnInfo for the integer types uint8 through int32.
      /// </summary>
      public bool IsNumeric;
      public bool Changed;
      /// <summary>
      /// Unit text after conversion ("12/mm" becomes "mm"). For datetime items, both converters use
      /// it as the device-side date format string.
      /// </summary>
      public string UnitName;
      /// <summary>
      /// True when the device unit is "12/mm". The converters then divide by 0.0833333333 on the
      /// way to the device and multiply by it on the way back.
      /// </summary>
      public bool Mm12ToMm;
      /// <summary>
      /// Keeps the unit exactly as the device reported it, before ConvertColumninfo rewrites
      /// UnitName.
      /// </summary>
      public string OriginalUnitName;
      
      /// <summary>
      /// A DateTime for validating a string for a datetime.
      /// </summary>
      public Type ValidatingType;
    }
    /// <summary>
    /// Initializes a new instance of the Configuration class
    /// </summary>
    public Configuration()
    {
      // Creates its own SLIcAPI instance.
      _api = new SLIcAPI();
    }
    /// <summary>
    /// Initializes a new instance of the Configuration class
    /// </summary>
    public Configuration(SLIcAPI api)
    {
      // Uses the caller's SLIcAPI, so device state is shared with that caller.
      _api = api;
    }
    /// <summary>
    /// Splits source at every occurrence of separator and always returns at least one piece.
    /// Adjacent separators yield empty arrays. For source 65,0,66,0 and separator 0, the pieces are
    /// [65], [66] and [] (the empty tail).
    /// </summary>
    private static IEnumerable<byte[]> Separate(byte[] source, byte[] separator)
    {
      List<byte[]> res = new List<byte[]>();
      int k = 0;
      for (int i = 0; i < source.Length; i++)
      {
        if (Equals(source, separator, i))
        {
          byte[] w = new byte[i - k];
          Array.Copy(source, k, w, 0, w.Length);
          res.Add(w);
          k = i + separator.Length;
          // Jumps past the rest of the separator. The loop's own i++ covers its last byte.
          i += separator.Length - 1;
        }
      }
      // Everything after the last separator is added even when it is empty, so a trailing
      // separator produces a final empty piece.
      byte[] r = new byte[source.Length - k];
      Array.Copy(source, k, r, 0, r.Length);
      res.Add(r);
      return res.ToArray();
    }

    private static bool Equals(byte[] source, byte[] separator, int index)
    {
      // True only when every separator byte matches source starting at index. A separator that
      // would run past the end of source counts as no match.
      return !(separator.Where((t, i) => (index + i >= source.Length) || (source[index + i] != t)).Any());
    }

    private string GetString(string key, CultureInfo culture)
    {
      // Returns the localized text from SLIcAPI.GetString for the key and culture. The comparison
      // with "" passes that result through unchanged.
      return SLIcAPI.GetString(key, culture) != "" ? SLIcAPI.GetString(key, culture) : "";
    }
    public static bool IsIP(string ip)
    {
      // Checks for four dot-separated decimal octets, each 0 to 255.
      return Regex.IsMatch(ip, @"\b((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");

    }
    /// <summary>
    /// Returns true / false given input string.
    /// </summary>
    /// <param name="mac">MAC address string to check.</param>
    public static bool IsMAC(string mac)
    {
      // Accepts six hex pairs separated by ':' or '-', in either case.
      return Regex.IsMatch(mac, "^([0-9A-F]{2}[:-]){5}([0-9A-F]{2})$", RegexOptions.IgnoreCase);
    }
    public static byte[] HexStringToByteArray(string hex)
    {
      // Parses each pair of characters as a hex byte, starting at even offsets. "0A1B" gives
      // 0x0A,0x1B. An odd length makes the last Substring throw.
      return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
    }
    

    /// <summary>
    /// Returns bytes from string.
    /// </summary>
    public static byte[] GetBytesFromString(strucColumnInfo colInfo, string valueString, ref bool invalidCast)
    {
      // Converts millimetre input back to device units by dividing by 0.0833333333 and rounding
      // with +0.5. "10" gives 120. This runs before the try, so an unparsable number throws to the
      // caller instead of setting invalidCast.
      if (colInfo.Mm12ToMm)
      {
        if (colInfo.IsVector)
        {
          string newValueString = "";
          foreach (string s in valueString.Split(','))
          {
            int value = (int)(float.Parse(s) / 0.0833333333 + 0.5);
            newValueString += "," + value.ToString();
          }
          valueString = newValueString.Substring(1);
        }
        else
        {
          if (valueString.Length > 0)
          {
            int value = (int)(float.Parse(valueString) / 0.0833333333 + 0.5);
            valueString = value.ToString();
          }
          else
          {
            // An empty non-vector entry is sent as 0.
            valueString = "0";
          }
        }

      }

      //converts string value into byte[] given valuetype.

      string valueType = colInfo.Type;
      List<byte> b = new List<byte>();
      // valueBytes starts empty. It is returned unchanged for types without a case here and after
      // a caught failure. invalidCast is only ever set to true, so the caller must initialise it
      // to false.
      byte[] valueBytes = new byte[0];
      try
      {
        
        switch (valueType.ToLower(CultureInfo.InvariantCulture))
        {
          case "ip":
            try
            {

              string[] ipOctetArray = valueString.Split(".".ToCharArray()[0]);

              // Both the regex and the part count must pass. Otherwise the result is an empty
              // array and invalidCast is set.
              if (IsIP(valueString) && ipOctetArray.Length == 4)
              {
                valueBytes = new[]{Convert.ToByte(ipOctetArray[0]),
                                   Convert.ToByte(ipOctetArray[1]),
                                   Convert.ToByte(ipOctetArray[2]),
                                   Convert.ToByte(ipOctetArray[3])};
              }
              else
              {
                invalidCast = true;
              }
              // The IP and MAC cases return from inside their own try, so the outer catch never
              // sees their errors.
              return valueBytes;
            }
            catch (Exception)
            {
              invalidCast = true; 
              return valueBytes;
            }

          case "mac":
            try
            {
              // Only the full 17-character form is accepted. The separators are removed before hex
              // parsing, which gives six bytes.
              if (IsMAC(valueString) && valueString.Length == 17)
              {
                valueString = valueString.Replace("-", "").Replace(":", "");
                valueBytes = HexStringToByteArray(valueString);
              }
              else
              {
                invalidCast = true;
              }
              return valueBytes;
            }
            catch (Exception)
            {
              invalidCast = true;
              return valueBytes;
            }

          case "ascii":
            b = new List<byte>();
            b.AddRange(Encoding.ASCII.GetBytes(valueString));
            // ASCII values are sent with a trailing zero terminator.
            b.Add(0x0);
            valueBytes = b.ToArray();
            break;
          case "string":
          case "utf8":
            b = new List<byte>();
            b.AddRange(Encoding.UTF8.GetBytes(valueString));
            // UTF-8 strings get a zero terminator unless the item is a list.
            if (!colInfo.IsList)
            {
              b.Add(0x0);
            }
            valueBytes = b.ToArray();
            break;
          #region numeric handling

          case "uint8":
            // A vector is a comma-separated list, sent as one byte per element.
            if (colInfo.IsVector)
            {
              b = new List<byte>();
              foreach (string s in valueString.Split(','))
              {
                b.Add(Convert.ToByte(s));
              }
              valueBytes = b.ToArray();
            }
            else
            {
              valueBytes = new[] { Convert.ToByte(valueString) };
            }


            break;
          case "float":
            // Floats and doubles use BitConverter's host byte order without reversal, matching how
            // GetStringFromBytes reads them.
            if (colInfo.IsVector)
            {
              b = new List<byte>();
              foreach (string s in valueString.Split(','))
              {
                byte[] bytes = BitConverter.GetBytes(Convert.ToSingle(s));
                b.AddRange(bytes);
              }
              valueBytes = b.ToArray();
            }
            else
            {
              valueBytes = BitConverter.GetBytes(Convert.ToSingle(valueString)).ToArray();
            }
            break;
          case "double":
            if (colInfo.IsVector)
            {
              b = new List<byte>();
              foreach (string s in valueString.Split(','))
              {
                byte[] bytes = BitConverter.GetBytes(Convert.ToDouble(s));
                b.AddRange(bytes);
              }
              valueBytes = b.ToArray();
            }
            else
            {
              valueBytes = BitConverter.GetBytes(Convert.ToDouble(valueString)).ToArray();
            }
            break;
          case "uint16":
            // Integers are byte-reversed after BitConverter. On a little-endian host, 300 becomes
            // 0x2C,0x01 and is sent as 0x01,0x2C.
            if (colInfo.IsVector)
            {
              b = new List<byte>();
              foreach (string s in valueString.Split(','))
              {
                byte[] bytes = BitConverter.GetBytes(Convert.ToUInt16(s)).Reverse().ToArray();
                b.AddRange(bytes);
              }
              valueBytes = b.ToArray();
            }
            else
            {
              valueBytes = BitConverter.GetBytes(Convert.ToUInt16(valueString)).Reverse().ToArray();
            }
            break;
          case "uint32":
            if (colInfo.IsVector)
            {
              b = new List<byte>();
              foreach (string s in valueString.Split(','))
              {
                byte[] bytes = BitConverter.GetBytes(Convert.ToUInt32(s)).Reverse().ToArray();
                b.AddRange(bytes);
              }
              valueBytes = b.ToArray();
            }
            else
            {
              valueBytes = BitConverter.GetBytes(Convert.ToUInt32(valueString)).Reverse().ToArray();
            }
            break;
          case "int8":
            // int8 is sent as one two's-complement byte, so -1 becomes 0xFF. This case does not
            // handle vectors.
            valueBytes = new[] { (byte)Convert.ToSByte(valueString) };
            break;
          case "int16":
            if (colInfo.IsVector)
            {
              b = new List<byte>();
              foreach (string s in valueString.Split(','))
              {
                byte[] bytes = BitConverter.GetBytes(Convert.ToInt16(s)).Reverse().ToArray();
                b.AddRange(bytes);
              }
              valueBytes = b.ToArray();
            }
            else
            {
              valueBytes = BitConverter.GetBytes(Convert.ToInt16(valueString)).Reverse().ToArray();
            }
            break;
          case "int32":
            if (colInfo.IsVector)
            {
              b = new List<byte>();
              foreach (string s in valueString.Split(','))
              {
                byte[] bytes = BitConverter.GetBytes(Convert.ToInt32(s)).Reverse().ToArray();
                b.AddRange(bytes);
              }
              valueBytes = b.ToArray();
            }
            else
            {
              valueBytes = BitConverter.GetBytes(Convert.ToInt32(valueString)).Reverse().ToArray();
            }
            break;
          #endregion
          case "timespan":
            // Timespans are sent as their ASCII text, with no terminator.
            valueBytes = Encoding.ASCII.GetBytes(valueString);
            break;
          case "datetime":
            // The input is read in the culture's short date pattern plus " HH:mm:ss", then
            // re-formatted with UnitName as the device's format string. With no UnitName, nothing
            // is produced.
            if (colInfo.UnitName != null)
            {
              string format = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
              DateTime f = DateTime.ParseExact(valueString, format, CultureInfo.InvariantCulture);
              string v = f.ToString(colInfo.UnitName);
              valueBytes = Encoding.ASCII.GetBytes(v);
            }
            break;
          case "onoff":
            // "on" in any case becomes 1. Any other text, including a misspelling, becomes 0.
            if (colInfo.IsVector)
            {
              List<byte> lb = new List<byte>();
              foreach (string s in valueString.Split(','))
              {
                string item = s;
                byte[] bytes = new byte[1];
                if (item.ToLower(CultureInfo.InvariantCulture) == "on")
                {
                  bytes = new byte[] { 1 };
                }
                lb.AddRange(bytes);
              }
              valueBytes = lb.ToArray();
            }
            else
            {
              valueBytes = new byte[1];
              if (valueString.ToLower(CultureInfo.InvariantCulture) == "on")
              {
                valueBytes = new byte[] { 1 };
              }
            }
            break;
        }
      }
      catch (Exception)
      {
        // Parse and overflow errors in the non-IP, non-MAC cases end here. The partly built bytes
        // are discarded only when valueBytes had not yet been assigned.
        invalidCast = true;
      }

      return valueBytes;
    }
    /// <summary>
    /// Returns a string given expected type from bytes[] (Such as converting queried device bytes config bytes into a string.
    /// </summary>
    public string GetStringFromBytes(strucColumnInfo colInfo, byte[] valueBytes)
    {
      // The inverse of GetBytesFromString, using the same byte orders. Empty input gives "" before
      // any type handling.
      if (valueBytes.Length == 0)
        return "";

      string valueType = colInfo.Type;
      string strValue = "";
      // A null Type skips decoding, but the 12/mm step below still runs on the empty string.
      if (valueType != null)
        switch (valueType.ToLower(CultureInfo.InvariantCulture))
        {
          case "ip":
            for (int i = 0; i < valueBytes.Length / 4; i++)
            {
              strValue = valueBytes[i * 4].ToString() + "." + valueBytes[(i * 4) + 1] + "." + valueBytes[(i * 4) + 2] + "." + valueBytes[(i * 4) + 3];
            }
            break;
          case "mac":
            foreach (byte u in valueBytes)
            {
              // Bytes are shown as two-digit hex, joined by ':' and uppercased afterwards. Bytes
              // 0x0a,0x1b give "0A:1B".
              strValue = strValue + @":" + Convert.ToString(u, 16).PadLeft(2, "0".ToCharArray()[0]);
            }
            if (strValue.Length > 1)
            {
              strValue = strValue.Substring(1).ToUpper();
            }
            break;
          case "ascii":
            strValue = Encoding.ASCII.GetString(valueBytes);
            break;
          case "string":
          case "utf8":
            strValue = Encoding.UTF8.GetString(valueBytes);
            break;
          case "uint8":
            if (colInfo.IsVector)
            {
              // Vector values are joined with commas, one element per byte.
              for (int i = 0; i < valueBytes.Length; i++)
              {
                byte u = valueBytes[i];
                strValue = strValue + "," + u;
              }
              strValue = strValue.Substring(1);
            }
            else
            {
              strValue = valueBytes[0].ToString();
            }

            break;
          case "uint16":
            if (colInfo.IsVector)
            {
              for (int i = 0; i < valueBytes.Length / 2; i++)
              {
                // Each element is a high byte followed by a low byte. 0x01,0x2C gives 300. An odd
                // trailing byte is ignored.
                byte byteHi = valueBytes[i * 2];
                byte byteLo = valueBytes[(i * 2) + 1];
                ushort value = BitConverter.ToUInt16(new[] { byteLo, byteHi }, 0);
                strValue = strValue + "," + value;
              }
              strValue = strValue.Substring(1);
            }
            else
            {
              ushort value = BitConverter.ToUInt16(valueBytes.Reverse().ToArray(), 0);
              strValue = value.ToString();
            }
            break;
          case "uint32":
            if (colInfo.IsVector)
            {
              for (int i = 0; i < valueBytes.Length / 4; i++)
              {
                byte byte1 = valueBytes[i * 4];
                byte byte2 = valueBytes[(i * 4) + 1];
                byte byte3 = valueBytes[(i * 4) + 2];
                byte byte4 = valueBytes[(i * 4) + 3];
                // The four bytes are reassembled in reverse order, so they are read big-endian
                // like the single-value case.
                uint value = BitConverter.ToUInt32(new[] { byte4, byte3, byte2, byte1 }, 0);
                strValue = strValue + "," + value;
              }
              strValue = strValue.Substring(1);
            }
            else
            {
              uint value = BitConverter.ToUInt32(valueBytes.Reverse().ToArray(), 0);
              strValue = value.ToString();
            }
            break;
          case "int8":
            // The first byte is read as signed, so 0xFF gives -1.
            sbyte sByteValue = (sbyte)valueBytes[0];
            strValue = sByteValue.ToString();
            break;
          case "int16":
            if (colInfo.IsVector)
            {
              for (int i = 0; i < valueBytes.Length / 2; i++)
              {
                byte byteHi = valueBytes[i * 2];
                byte byteLo = valueBytes[(i * 2) + 1];
                short value = BitConverter.ToInt16(new[] { byteLo, byteHi }, 0);
                strValue = strValue + "," + value;
              }
              strValue = strValue.Substring(1);
            }
            else
            {
              short value = BitConverter.ToInt16(valueBytes.Reverse().ToArray(), 0);
              strValue = value.ToString();
            }
            break;
          case "int32":
            if (colInfo.IsVector)
            {
              for (int i = 0; i < valueBytes.Length / 4; i++)
              {
                // Each 4-byte slice is reversed on its own before decoding.
                int value = BitConverter.ToInt32(valueBytes.Skip(i * 4).Take(4).Reverse().ToArray(), 0);
                strValue = strValue + "," + value;
              }
              strValue = strValue.Substring(1);
            }
            else
            {
              int newInteger = BitConverter.ToInt32(valueBytes.Reverse().ToArray(), 0);
              strValue = newInteger.ToString();
            }
            break;
          case "float":
            if (colInfo.IsVector)
            {
              for (int i = 0; i < valueBytes.Length / 4; i++)
              {
                // Floats are read in host order at 4-byte steps, with no reversal.
                strValue = strValue + "," + BitConverter.ToSingle(valueBytes, i * 4);
              }
              strValue = strValue.Substring(1);
            }
            else
            {
              strValue = BitConverter.ToSingle(valueBytes, 0).ToString();
            }
            break;
          case "double":
            if (colInfo.IsVector)
            {
              for (int i = 0; i < valueBytes.Length / 8; i++)
              {
                strValue = strValue + "," + BitConverter.ToDouble(valueBytes, i * 8);
              }
              strValue = strValue.Substring(1);
            }
            else
            {
              strValue = BitConverter.ToDouble(valueBytes, 0).ToString();
            }
            break;
          case "timespan":
            strValue = Encoding.ASCII.GetString(valueBytes);
            break;
          case "datetime":
            strValue = "";
            if (colInfo.UnitName != null)
            {
              // The device text is parsed with UnitName as its exact format, then shown in the
              // culture's short date pattern plus " HH:mm:ss". This is the reverse of the
              // conversion in GetBytesFromString.
              DateTime dt = DateTime.ParseExact(Encoding.ASCII.GetString(valueBytes), colInfo.UnitName, CultureInfo.InvariantCulture);
              strValue = dt.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss");
            }
            break;
          case "onoff":
            if (colInfo.IsVector)
            {
              foreach (byte b in valueBytes)
              {
                // Each byte becomes "Off" when it is zero and "On" otherwise.
                string resultString = "On";
                if (b == 0)
                {
                  resultString = "Off";
                }
                strValue = strValue + "," + resultString;
              }
              if (strValue.Length > 1)
              {
                strValue = strValue.Substring(1);
              }
            }
            else
            {
              strValue = "On";
              if ((valueBytes.Length == 0) || (valueBytes[0] == 0))
              {
                strValue = "Off";
              }
            }
            break;
        }


      // Device units are turned into millimetres by multiplying by 0.0833333333 and rounding with
      // +0.5. "120" gives 10.
      if (colInfo.Mm12ToMm)
      {
        // The sign is stripped first because Val returns 0 for text that starts with '-'. It is
        // put back afterwards.
        bool Negative = strValue.StartsWith("-", StringComparison.Ordinal);
        if (Negative)
        {
          strValue = strValue.Substring(1);
        }
        if (colInfo.IsVector)
        {
          string newValueString = "";
          foreach (string s in strValue.Split(','))
          {
            int value = (int)(Val(s) * 0.0833333333 + 0.5);
            newValueString += "," + value.ToString();
          }
          strValue = newValueString.Substring(1);
        }
        else
        {
          int value = (int)(Val(strValue) * 0.0833333333 + 0.5);
          strValue = value.ToString();
        }
        if (Negative)
        {
          strValue = "-" + strValue;
        }
      }
      return strValue;
    }

    /// <summary>
    /// Returns the integer formed by the leading run of digits. "12.7" gives 12. Null, blank text,
    /// text starting with a non-digit, and digit runs too large for Int32 all give 0.
    /// </summary>
    private static int Val(string pVal)
    {
      if (pVal == null) return 0;
      if (pVal.Trim() == "") return 0;
      var chars = pVal.ToCharArray();
      var strNum = string.Empty;
      foreach (char c in chars)
      {
        if (Char.IsNumber(c))
        {
          strNum += c;
        }
        else
        {
          // The first non-digit ends the scan. Any digits collected so far are converted, and
          // leading non-digits give 0.
          if (strNum != "")
          {
            try
            {
              return Convert.ToInt32(strNum);
            }
            catch
            {
              return 0;
            }
          }
          return 0;
        }
      }
      // Reached only when every character was a digit. An overflow is caught and falls through to
      // 0.
      if (strNum.Length > 0)
      {
        try
        {
          return Convert.ToInt32(strNum);
        }
        catch (Exception)
        {
        }
      }
      return 0;
    }
  }
}
