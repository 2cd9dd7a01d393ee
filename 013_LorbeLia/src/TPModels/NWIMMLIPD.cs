/*
 * Builds label jobs for a printer with several printheads and exposes its configuration, status,
 * fonts and clock to the driver framework, doing all printer I/O through the lazily created Api
 * object. Finalize chooses between two outputs. One is a text format made of a header of comment
 * and SET lines, the VAR_ declarations and one TXT, BARCODE or GFX line per label element. The
 * other, used when SEND_SINGLE_GFX is on, is base64 bitmap GFX lines only. While converting
 * element content, GetMLiContent writes placeholders such as {DATE4_1} and records each symbol in
 * _usedSymbols, and GetSymbols later declares them, so elements must be converted before symbols
 * are emitted. The retrying request methods store failures in _exception for HandleException,
 * while SendSequence maps a short command set such as C11 and <I,name,count> onto API calls that
 * load the stored PrintFormat.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Quavedex.APCAPI;
using Quavedex.APCAPI.Connection;
using Quavedex.APCAPI.DemoServer;
using Tortalin.Common.Logging;
using Labelparser;
using Labelparser.DefinitionElement;
using Labelparser.MessageSymbols;
using Labelparser.PrintableElements;
using LorbeLia.HelpWrappers;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;
using PrinterDriverDLL.Encoders;
using APCAPI = Quavedex.APCAPI.APCAPI;
using Logger = Tortalin.Common.Logging.Logger;
using PrinterDriverDLL.Properties;
using Settings = PrinterDriverDLL.Components.Settings;

namespace LorbeLia.TPModels {
  /// <summary>
  /// PrinterDriver for IM-MLi
  /// </summary>
  public class NWIMMLIPD : NWPrinterDriver
  {
    #region PropertyKeys enum

    /// <summary>
    /// Only the member names matter in this class. They are matched against the keys of the
    /// in-document advanced label properties, and for IM_FORWARD_HEAD_SPEED and RIBBON_USE they are
    /// written into the header's SET lines, so renaming a member changes both stored keys and
    /// emitted commands.
    /// </summary>
    public enum PropertyKeys
    {
      PrintheadEnabled = 0,
      VisualPrintheads = 1,
      PrintheadsInDocument = 2,
      RohmPrinthead = 3,
      VisualPrintheadHeight = 4,
      SEND_RAW_BITMAP = 5,
      SEND_SINGLE_GFX = 6,
      MAX_PRINTLENGTH_MM = 7,
      FORMAT_STORE_PERSISTENT = 8,
      IM_FORWARD_HEAD_SPEED = 9,
      IM_RETRACT_HEAD_SPEED = 10,
      TPH_CONTRAST = 11,
      TPH_RESISTANCE = 12,
      TPH_USERMASK = 13,
      HYSTERESISBEHAVIOR = 14,
      TPH_HYSTERESISPARAMETER_A = 15,
      TPH_HYSTERESISPARAMETER_B = 16,
      TPH_HYSTERESISPARAMETER_C = 17,
      TPH_TEMPERATURE_HIGH = 18,
      TPH_TEMPERATURE_LOW = 19,
      TPH_PRINTTIMEOUT = 20,
      DATETIME_UTC = 21,
      TIMEZONE_OFFSET = 22,
      RIBBON_USE = 23,
      RIBBON_SPOOL_DISTANCE_FULL = 24,
      RIBBON_SPOOL_DISTANCE_PARTIAL = 25,
      RIBBON_SPOOL_NUM_PARTIALS = 26,
      RIBBON_SPOOL_SPEED_FULL = 27,
      RIBBON_SPOOL_SPEED_PARTIAL = 28,
      PRINT_LENGTH = 29,
      AUTO_INIT = 30,
      AUTO_READY = 31,
      AUTO_START = 32,
      AUTO_PRINT = 33,
      AUTO_LENGTH = 34,
      DELAY_AUTO_PRINT = 35,
      DELAY_CARRIAGE_MOVE_PRINT = 36,
      DELAY_STAGGERED_PRINTHEAD_ACTIVATION = 37,
      DELAY_EXTERNAL_PRINT_SIGNAL = 38,
      DELAY_CARRIAGE_MOVE_RETURN = 39,
      DELAY_RIBBON_SPOOL_PARTIAL = 40,
      DELAY_RIBBON_SPOOL_FULL = 41,
      FORMAT_OFFSET_X = 42,
      FORMAT_OFFSET_Y = 43,
      TPH_FORMAT_OFFSET_X = 44,
      TPH_FORMAT_OFFSET_Y = 45,
      NETWORK_MAC_ID = 46,
      NETWORK_IP = 47,
      NETWORK_SUBNET_MASK = 48,
      NETWORK_GATEWAY = 49,
      NETWORK_PORT = 50,
      NETWORK_DHCP_ENABLED = 51,
      BAUDRATE = 52,
      MACHINE_PRINTS = 53,
      LOCALE = 54,
      NOTIFICATION_PRINTED = 55,
      RIBBON_SPOOL_DISTANCE_CLEAR = 56,
      ACCELERATION_OFFSET = 57,
      SLOW_DOWN_OFFSET = 58,
      TPH_ASSEMBLY_DISTANCE = 59,
      AUTO_RIBBON_PARAMETERS = 60,
      FORMAT_FONTNAME = 61,
      RIBBON_WARNING_LENGTH = 62,
      RIBBON_TOTAL_LENGTH = 63,
      RIBBON_WARNING_ENABLED = 64,
      RIBBON_SPOOL_SPEED_CLEAR = 65
    }

    #endregion

    #region Fields

    private readonly Dictionary<string, byte[]> _configurationValueTypes = new Dictionary<string, byte[]>();
    /// <summary>
    /// Escape character, code 27, put in front of the "RD1" status text raised when a 0x1000
    /// notification arrives.
    /// </summary>
    internal readonly char cEsc = Convert.ToChar(27);

    private List<PrinterDriver.strucAdvancedLabelProperties>
      _advancedLabelPropertieses = new List<PrinterDriver.strucAdvancedLabelProperties>();

    private List<string> _configurationKeys = new List<string>();
    private Exception _exception;
    /// <summary>
    /// Printhead count returned by PrintHeads when no VisualPrintheads property is found; once a
    /// property is read its value stays here, so the last known count survives the property's
    /// removal.
    /// </summary>
    private int _printheads = 12;
    /// <summary>
    /// Symbols met while converting element content, keyed by symbol object with their
    /// "ElementCode,ElementNumber" value; GetMLiElements resets it for each label and GetSymbols
    /// turns every entry into VAR_ declarations.
    /// </summary>
    private Dictionary<BaseMessageSymbol, string> _usedSymbols = new Dictionary<BaseMessageSymbol, string>();
    /// <summary>
    /// Pixel limits of the rendered label: bitmaps are scaled to fit 640 by 1080 before cropping or
    /// encoding, and every bitmap GFX line states width 640.
    /// </summary>
    private const int MAX_W = 640;
    private const int MAX_H = 1080;
    /// <summary>
    /// Default height of one head in millimetres, also the default of the VisualPrintheadHeight
    /// property, whose upper bound is the 140 below.
    /// </summary>
    private const int MAX_H_MM_INITIAL = 90;
    private const int MAX_H_MM_MAX = 140;
    private const string SUFFIX_RAW = ".raw";
    /// <summary>
    /// Printer clock layout: year, month, day, hour, minute and second without separators, 14
    /// characters.
    /// </summary>
    private const string DATE_FORMAT = "yyyyMMddHHmmss";
    public static PacketServer DemoServer;
    /// <summary>
    /// Backing field of Api; DestroyConnection sets it to null so the next Api access builds a new
    /// instance.
    /// </summary>
    private APCAPI _api;

    private IConnection _connection;
    /// <summary>
    /// Last error byte from a 0x0050 or 0x0060 notification, reported in the C11 reply; an ERROR
    /// device status resets it to 0.
    /// </summary>
    private int _error;
    private InternalFont[] _intFonts;

    /// <summary>
    /// First data byte of the latest 0x1000 notification, passed on as text through OnPrintRelease.
    /// </summary>
    internal int Printcounter;
    /// <summary>
    /// Set through IsConnected's setter; while false, IsConnected answers false without contacting
    /// the printer.
    /// </summary>
    private bool _online = true;
    #endregion

    /// <summary>
    /// Sets the '&lt;' and '&gt;' framing that SendSequence trims from replies, marks the printer
    /// as Unicode and takes the width from PrintHeadWidth, which reads the in-document properties
    /// and rebuilds FormatSizeExt as a side effect.
    /// </summary>
    public NWIMMLIPD()
    {
      StartSeq = '<';
      EndSeq = '>';
      SupportPreviewImage = false;
      IsUnicodePrinter = true;
      MaxWMm = PrintHeadWidth;
      FillFormatSizeExt();
      SupportAllDatamatrixModulSizes = true;
      SetFirmwareList();
    }

    #region nwwss specific methods

    /// <summary>
    /// Single attempt without retry. Because C# prefers the overload that needs no default
    /// arguments, a call with only a key on this type binds here rather than to the retrying
    /// override below. Failures are logged, raised through OnRaiseMessage and give an empty array.
    /// </summary>
    public byte[] RequestDeviceConfiguration(string configKey)
    {
      try
      {
        return Api.Commands.DEVICE_INFO_GET(configKey).GetData().ToArray();
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }

      return new byte[0];
    }

    #endregion


    /// <summary>
    /// Attempts each retrying request makes before HandleException reports the last exception.
    /// </summary>
    public override int MaxRetries { get; } = 2;

    #region overrides

    #region overrides Retryabled

    /// <summary>
    /// Datafield for storing deviceconfiguration for saving time and traffic (10ms per command is considered too much)
    /// </summary>
    /// <param name="configKey"></param>
    /// <param name="useCaching"></param>
    /// <returns></returns>
    public override byte[] RequestDeviceConfiguration(string configKey, bool useCaching = true)
    {
      // Kept so the cache setting can be put back; the uncached path switches caching off only
      // around its single call.
      var prevCachingSetting = Api.UseCaching;
      _exception = null;
      for (var q = 0; q < MaxRetries; q++)
      {
        try
        {
          // With device info disabled nothing is requested: _exception is cleared, the loop ends
          // and the base value is returned without any report.
          if (DeviceInfoEnabled)
          {
            if (!useCaching)
            {
              Api.UseCaching = false;
              var data = Api.Commands.DEVICE_INFO_GET(configKey).GetData();
              Api.UseCaching = prevCachingSetting;
              return data.ToArray();
            }

            return Api.Commands.DEVICE_INFO_GET(configKey).GetData().ToArray();
          }

          _exception = null;
          break;
        }
        catch (Exception ex)
        {
          _exception = ex;
        }
      }

      // Restores caching when an exception left it off inside the uncached branch; if caching was
      // off to begin with it stays off.
      if (prevCachingSetting)
      {
        Api.UseCaching = true;
      }

      // Reached with a stored exception only when every attempt threw, since a successful attempt
      // returns from inside the loop; the base value is the fallback.
      HandleException("RequestDeviceConfiguration " + configKey);
      return base.RequestDeviceConfiguration(configKey);
    }

    /// <summary>
    /// Reports the exception kept in _exception and does nothing when there is none. It logs it
    /// with this driver's ToString as type, shows the message plus the method name only while
    /// IsConnected holds, which itself sends an ECHO to the printer, and clears _exception. By
    /// default it then raises a printer-disconnected event.
    /// </summary>
    private void HandleException(string method, bool raiseMessage = true, bool disconnect = true)
    {
      if (_exception == null)
      {
        return;
      }

      string message = "";
      lock (_exception)
      {
        Logger.LogInfo(_exception + ": ", new Dictionary<string, object> { { "type", ToString() }, { "topic", _exception } });
        message = _exception.Message;
      }

      if (raiseMessage && IsConnected)
      {
        RaiseMessage(message + Environment.NewLine + method, RaisingPrinterRaisedError);
      }

      _exception = null;
      if (disconnect)
      {
        RaisePrinterDisconnected();
      }
    }

    /// <summary>
    /// Parses the key name case-insensitively into the API's device-info enum and asks for its
    /// string form; an unknown name or any API failure gives "".
    /// </summary>
    public override string RequestDeviceConfigurationString(string deviceInfokey)
    {
      try
      {
        var key = (APCAPI.DEVICEINFOKEY)Enum.Parse(typeof(APCAPI.DEVICEINFOKEY), deviceInfokey, true);
        return _api.Methods.DEVICE_INFO_GET_STRING(key);
      }
      catch (Exception)
      {
      }

      return "";
    }

    /// <summary>
    ///     Addititonal informations about types
    /// </summary>
    /// <param name="configKey"></param>
    /// <returns></returns>
    public override byte[] RequestDeviceConfigurationValueType(string configKey)
    {
      _exception = null;
      for (var q = 0; q < MaxRetries; q++)
      {
        try
        {
          return Api.Commands.DEVICE_INFO_VALUETYPE(configKey).GetData();
        }
        catch (Exception ex)
        {
          _exception = ex;
        }
      }

      HandleException("RequestDeviceConfigurationValueType " + configKey);
      return base.RequestDeviceConfigurationValueType(configKey);
    }

    /// <summary>
    ///     AVAILABLE CONFIGKEYS AS PER FIRMWARE
    /// </summary>
    /// <returns></returns>
    public override List<string> RequestConfigurationKeys()
    {
      _exception = null;
      for (var q = 0; q < MaxRetries; q++)
      {
        try
        {
          // Names come as ASCII separated by NUL characters with a trailing NUL, so the last split
          // piece is empty; Reverse, Skip(1), Reverse drops it before sorting. For "B\0A\0" the
          // pieces are B, A and "", and the result is A, B.
          return
            Encoding.ASCII.GetString(Api.Commands.CONFIG_LISTKEYS().GetData()).Split("\0".ToCharArray()[0]).Reverse()
              .Skip(1).Reverse().ToList().OrderBy(key => key).ToList();
        }
        catch (Exception ex)
        {
          _exception = ex;
        }
      }

      HandleException("RequestConfigurationKeys");
      return base.RequestConfigurationKeys();
    }

    /// <summary>
    ///     AVAILABLE DEVICEINFO AS PER FIRMWARE
    /// </summary>
    /// <returns></returns>
    public override List<string> RequestDeviceInfoKeys()
    {
      _exception = null;
      for (var q = 0; q < MaxRetries; q++)
      {
        try
        {
          // Same NUL-separated parsing and sorting as RequestConfigurationKeys.
          return
            Encoding.ASCII.GetString(
                Api.Commands.DEVICE_INFO_LISTKEYS().GetData())
              .Split("\0".ToCharArray()[0])
              .Reverse().Skip(1).Reverse().ToList().OrderBy(key => key).ToList();
        }
        catch (Exception ex)
        {
          _exception = ex;
        }
      }

      HandleException("RequestDeviceInfoKeys");
      return base.RequestDeviceInfoKeys();
    }

    /// <summary>
    ///     CONFIG GET
    /// </summary>
    /// <param name="configKey"></param>
    /// <returns></returns>
    public override byte[] RequestConfiguration(string configKey)
    {
      _exception = null;
      for (var q = 0; q < MaxRetries; q++)
      {
        try
        {
          return Api.Commands.CONFIG_GET(configKey).GetData().ToArray();
        }
        catch (Exception ex)
        {
          _exception = ex;
        }
      }

      HandleException("RequestConfiguration " + configKey);
      return base.RequestConfiguration(configKey);
    }

    /// <summary>
    /// Three lines: "Error" with the id, the command text, then the error text.
    /// </summary>
    private string GetErrorText(Quavedex.APCAPI.Errors.ACPError error)
    {
      return "Error " + error.ErrorId + Environment.NewLine + error.CommandText + Environment.NewLine +
             error.ErrorText;
    }

    /// <summary>
    ///     CONFIG SET
    /// </summary>
    /// <param name="configKey"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public override byte[] SetConfiguration(string configKey, byte[] value)
    {
      _exception = null;
      for (var q = 0; q < MaxRetries; q++)
      {
        try
        {
          // An error reported inside the response is shown to the user but counts as success, so
          // it is not retried; only exceptions lead to another attempt.
          var response = Api.Commands.CONFIG_SET(configKey, value);
          if (!String.IsNullOrEmpty(response.Error.ErrorId))
          {
            RaiseMessage("Error" + configKey + Environment.NewLine + GetErrorText(response.Error) + " - " +
                         response.Error.ErrorText);
          }

          _exception = null;
          break;
        }
        catch (Exception ex)
        {
          _exception = ex;
        }
      }

      HandleException("SetConfiguration " + configKey);
      // Returns the value read back from the printer rather than the bytes sent, so the caller
      // sees what the device kept; this read has its own retries.
      return RequestConfiguration(configKey);
    }

    /// <summary>
    ///     Addititonal informations about values of keys
    /// </summary>
    /// <param name="configKey"></param>
    /// <returns></returns>
    public override byte[] RequestConfigurationValueType(string configKey)
    {
      _exception = null;
      for (var q = 0; q < MaxRetries; q++)
      {
        try
        {
          return Api.Commands.CONFIG_VALUETYPE(configKey).GetData();
        }
        catch (Exception ex)
        {
          _exception = ex;
        }
      }

      HandleException("RequestConfigurationValueType " + configKey);
      return base.RequestConfigurationValueType(configKey);
    }

    #endregion

    #region MLi format

    public override byte CreateDocument()
    {
      return CreateDocument(true);
    }

    /// <summary>
    /// Produces the bytes stored as PrintFormat. Unless a SEND_SINGLE_GFX property is non-zero, the
    /// element-based text from GetMLiElements is returned. Otherwise the rendered label goes out as
    /// base64 bitmap GFX lines: one per region when RawRegionBitmaps has more than one, else a
    /// single line for head "*". Exceptions are logged, and whatever was gathered by then is
    /// returned.
    /// </summary>
    protected override byte[] Finalize(byte[] labelContentBytes, List<DataSourceProxy> sourceList)
    {
      var cropOffset = 0;
      // Cropped before the branch because the single-image path needs its height and crop offset;
      // AutoCrop fills cropOffset, which becomes the Y field of the GFX line.
      var croppedImage = NWImageEncoder.AutoCrop((Bitmap)NWImageEncoder.ScaleImage(RawBitmap, MAX_W, MAX_H), ref cropOffset);
      var properties = Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc;
      var sendSingleGfx = 0;
      // If several SEND_SINGLE_GFX entries exist the last one decides; none keeps 0.
      foreach (var property in properties)
      {
        if (property.Key == PropertyKeys.SEND_SINGLE_GFX.ToString())
        {
          sendSingleGfx = Convert.ToInt32(property.Value);
        }
      }

      if (sendSingleGfx == 0)
      {
        return GetMLiElements(labelContentBytes, sourceList);
      }

      var result = new List<byte>();
      try
      {
        if (RawRegionBitmaps.Count > 1)
        {
          // head counts regions rather than lines written, so a region that crops to nothing still
          // advances the number and later regions keep their position index.
          var head = 0;
          var maxHeight = 0;
          foreach (Image regionBitmap in RawRegionBitmaps)
          {
            cropOffset = 0;
            var regionImage = NWImageEncoder.AutoCrop((Bitmap)NWImageEncoder.ScaleImage(regionBitmap, MAX_W, MAX_H), ref cropOffset);
            if (regionImage != null && regionImage.Height > 0)
            {
              if (regionImage.Height > maxHeight)
              {
                maxHeight = regionImage.Height;
              }

              var imageData = Convert.ToBase64String(GetRawBitmapData(regionImage), Base64FormattingOptions.None);
              // Fields are head, X 0, crop offset as Y, cropped height, width 640, transparency 0
              // and the data; a region at index 2 cropped to 300 rows from row 40 gives "GFX 2 0
              // 40 300 640 0 ...".
              var gfx = "GFX " + head + " 0 " + cropOffset + " " + regionImage.Height + " " + MAX_W + " 0 " +
                        imageData + Environment.NewLine;
              result.AddRange(Encoding.UTF8.GetBytes(gfx));
              // Lets the UI handle pending messages between regions, as encoding several bitmaps
              // can take a while.
              Application.DoEvents();
            }

            head++;
          }

          // The header needs the tallest region height, known only after every region is encoded,
          // so the body is set aside and the header put in front of it.
          var body = result.ToArray();
          result.Clear();
          result.AddRange(Encoding.UTF8.GetBytes(GetNewFormatHeader(maxHeight, 0)));
          result.AddRange(body);
        }
        else
        {
          result.AddRange(Encoding.UTF8.GetBytes(GetNewFormatHeader(croppedImage.Height, 0)));
          var imageData = Convert.ToBase64String(GetRawBitmapData(croppedImage), Base64FormattingOptions.None);
          var gfx = "GFX * 0 " + cropOffset + " " + croppedImage.Height + " " + MAX_W + " 0 " + imageData +
                    Environment.NewLine;
          result.AddRange(Encoding.UTF8.GetBytes(gfx));
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }

      return result.ToArray();
    }

    /// <summary>
    /// Builds the text header: "MLi" plus the Val of the selected firmware as two digits (1 gives
    /// "MLi01"), comment lines with label name, renderer version and generation time, an optional
    /// SET line for the head speed and a SET RIBBON_USE line that is always present. Speed and
    /// ribbon use start from the in-document properties.
    /// </summary>
    protected string GetNewFormatHeader(int partialHeight, int addYOffset)
    {
      var speed = 0;
      var ribbonUse = 0;
      var properties = Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc;
      foreach (var property in properties)
      {
        if (property.Key == PropertyKeys.IM_FORWARD_HEAD_SPEED.ToString())
        {
          speed = Convert.ToInt32(property.Value);
        }

        if (property.Key == PropertyKeys.RIBBON_USE.ToString())
        {
          ribbonUse = Convert.ToInt32(property.Value);
        }
      }

      var version = Assembly.GetEntryAssembly().GetName().Version;
      var header = "MLi" + Val(SelectedFirmware).ToString("00") + Environment.NewLine;
      header += "# " + Environment.NewLine;
      header += "# Label name: " + CurrentFormat + Environment.NewLine;
      header += "# Renderer: a:design2 Version " + version.Major + "." + version.Minor + "." + version.Build +
                " Build " + version.Revision + Environment.NewLine;
      header += "# generated " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() +
                Environment.NewLine;
      header += "# " + Environment.NewLine;
      // The speed line appears only when printer settings are saved in the document. A Speed_InDoc
      // other than "" or "0" replaces the property value and is clamped to 50–70, so 80 becomes
      // 70; a speed of 0 writes no line.
      if (Settings.SettingsProxy.GetInst().SavePrinterSettingsInDoc)
      {
        if (Settings.SettingsProxy.GetInst().Speed_InDoc != "" && Settings.SettingsProxy.GetInst().Speed_InDoc != "0")
        {
          speed = Val(Settings.SettingsProxy.GetInst().Speed_InDoc);
          speed = CheckMaxValue(speed, PropertyKeys.IM_FORWARD_HEAD_SPEED);
        }

        if (speed > 0)
        {
          header += "SET " + PropertyKeys.IM_FORWARD_HEAD_SPEED + "=" + speed + Environment.NewLine;
        }
      }

      // Any ribbon value other than 0 or 1, such as 5, is written as 1.
      if (ribbonUse != 0 && ribbonUse != 1)
      {
        ribbonUse = 1;
      }

      header += "SET " + PropertyKeys.RIBBON_USE + "=" + ribbonUse + Environment.NewLine;
      header += "# " + Environment.NewLine;
      return header;
    }

    /// <summary>
    /// Clamps head speed to 50–70 and contrast to 0–100; any other key passes through unchanged.
    /// </summary>
    private int CheckMaxValue(int value, PropertyKeys propertyKey)
    {
      switch (propertyKey)
      {
        case PropertyKeys.IM_FORWARD_HEAD_SPEED:
          if (value > 70) value = 70;
          if (value < 50) value = 50;
          break;
        case PropertyKeys.TPH_CONTRAST:
          if (value > 100) value = 100;
          if (value < 0) value = 0;
          break;
      }

      return value;
    }

    /// <summary>
    /// Converts each printable element of the parsed label into one command line and puts the
    /// header, the VAR_ declarations from GetSymbols and that body together, separated by "# "
    /// lines. The header height is the auto-cropped height of the scaled full bitmap, or 0 when
    /// scaling gives null or cropping fails. An element that throws is logged, shown in a message
    /// box and left out, while the others still convert.
    /// </summary>
    private byte[] GetMLiElements(byte[] labelContentBytes, List<DataSourceProxy> sourceList)
    {
      var elements = new List<byte>();
      var label = new Labelparser.Label();
      label.Load(labelContentBytes);
      var formatHeight = 0;
      // Reset so symbols of a previous label are not declared again; GetBarcodeContent and
      // GetTextContent refill it before GetSymbols reads it.
      _usedSymbols = new Dictionary<BaseMessageSymbol, string>();

      foreach (BasePrintableElement element in label.GetPrintableElements())
      {
        try
        {
          // Exact type comparisons, so subclasses of these element types match no branch and are
          // skipped.
          if (element.GetType() == typeof(PrintableBarcode))
          {
            var head = 0;
            var barcode = (PrintableBarcode)element;
            // Placeholders are filled by Replace one at a time, and order matters: type-specific
            // cases fill @OPTION_x, @MODULE_SIZE or @HEIGHT first, and the generic Replace calls
            // further down only touch placeholders still left.
            var command = "BARCODE @HEAD @X @Y @BARCODETYPE @ORIENTATION @MODULE_SIZE @HEIGHT @OPTION_0 @OPTION_1 @OPTION_2 @REVERSE @INPUTMODE @TXT_ORIENTATION @TXT_SIZE_PT @WHITESPACE \"@CONTENT\"" +
                          Environment.NewLine;
            var content = GetBarcodeContent(barcode, label);
            // Orientation codes 0 to 3 for 0°, 90°, 180° and 270°; any other direction throws and
            // the catch drops the element.
            switch (barcode.PrintDirection)
            {
              case PrintDirections.Degree0:
                command = command.Replace("@ORIENTATION", "0");
                break;
              case PrintDirections.Degree90:
                command = command.Replace("@ORIENTATION", "1");
                break;
              case PrintDirections.Degree180:
                command = command.Replace("@ORIENTATION", "2");
                break;
              case PrintDirections.Degree270:
                command = command.Replace("@ORIENTATION", "3");
                break;
              default:
                throw new ArgumentOutOfRangeException();
            }

            var gs1Mode = false;
            // GS1 handling for the stacked and expanded DataBar types, or for content holding c29
            // characters: those characters are removed, and the content is brought into the
            // bracketed "[AI]{data}" form where it can be.
            if (IsDatabarExp(barcode.BarcodeType) || content.Contains(c29.ToString(CultureInfo.InvariantCulture)))
            {
              content = content.Replace(c29.ToString(), "");
              var zintContent = content;
              if (barcode.BarcodeType == Labelparser.BarcodeTypes.DatabarStacked ||
                  barcode.BarcodeType == Labelparser.BarcodeTypes.DatabarStackedOmni)
              {
                // For the two stacked types the whole content is taken as the data of identifier
                // 01.
                content = "[01]" + content;
              }
              else
              {
                if (!content.Contains("{"))
                {
                  // Content without braces gets a converted copy built from "{FNC1}" plus the
                  // content; it serves as a fallback below when the main content does not come out
                  // bracketed.
                  zintContent = ConvertToZintGs1("{FNC1}" + content, true, false, '\u0086').Replace("\r", "");
                }

                if (IsDatabar(barcode.BarcodeType) && content.Contains("[") && !content.StartsWith("["))
                {
                  content = "[01]" + content;
                }
              }

              // Detects content like "01{0123}10{AB}", with two leading digits worth more than 0
              // and then "{". It is rewritten step by step: "{" becomes "]{" and "[" is prefixed,
              // then "}" becomes "}[", giving "[01]{0123}[10]{AB}[". The trailing "[" is then cut
              // to leave "[01]{0123}[10]{AB}".
              gs1Mode = content.Length > 3 && content.Substring(2, 1) == "{" && Val(content.Substring(0, 2)) > 0;
              if (gs1Mode)
              {
                content = "[" + content.Replace("{", "]{");
                content = content.Replace("}", "}[");
                if (content.EndsWith("]"))
                {
                  content = content.Substring(0, content.Length - 1);
                }

                if (content.EndsWith("["))
                {
                  content = content.Substring(0, content.Length - 1);
                }
              }

              // Content that already starts with "[" and has "]" at index 3, like "[01]...", is
              // treated as GS1 as well.
              if (content.Length > 0 && content.Substring(0, 1) == "[" && content.Length > 2 &&
                  content.Substring(3, 1) == "]")
              {
                gs1Mode = true;
              }

              // If the content itself is not bracketed but the converted fallback copy is, the
              // copy is sent instead.
              if (!gs1Mode && zintContent.Length > 0 && zintContent.Substring(0, 1) == "[" &&
                  zintContent.Length > 2 && zintContent.Substring(3, 1) == "]")
              {
                gs1Mode = true;
                content = zintContent;
              }
            }

            // Plain DataBar content without a leading "[" is sent in GS1 mode with identifier 01,
            // so "0123456789012" becomes "[01]0123456789012".
            if (IsDatabar(barcode.BarcodeType) && !IsDatabarExp(barcode.BarcodeType) && !content.StartsWith("["))
            {
              content = "[01]" + content;
              gs1Mode = true;
            }

            // Square brackets in the element's raw message force GS1 mode even when the content
            // checks above did not set it.
            if (barcode.Message != null && barcode.Message.Contains("[") && barcode.Message.Contains("]"))
            {
              gs1Mode = true;
            }

            // Factor for the human-readable text size, 5 unless a case below sets 4; see textSize.
            var textFactor = 5f;
            // Type numbers match the private MLI_BARCODE_TYPE enum, for example EAN8 15 and
            // Code128 8. DatabarOmni and DatabarTruncated both map to 2, and an unlisted type
            // throws, so the element is dropped.
            switch (barcode.BarcodeType)
            {
              case Labelparser.BarcodeTypes.EAN8:
                command = command.Replace("@BARCODETYPE", "15");
                break;
              case Labelparser.BarcodeTypes.UPCA:
                command = command.Replace("@BARCODETYPE", "17");
                textFactor = 4f;
                break;
              case Labelparser.BarcodeTypes.UPCE:
                command = command.Replace("@BARCODETYPE", "18");
                textFactor = 4f;
                break;
              case Labelparser.BarcodeTypes.Code93:
                command = command.Replace("@BARCODETYPE", "22");
                break;
              case Labelparser.BarcodeTypes.Code39:
                command = command.Replace("@BARCODETYPE", "21");
                break;
              case Labelparser.BarcodeTypes.Interleaved2of5:
                command = command.Replace("@BARCODETYPE", "23");
                break;
              case Labelparser.BarcodeTypes.ITF14:
                command = command.Replace("@BARCODETYPE", "19");
                break;
              case Labelparser.BarcodeTypes.EAN13:
                command = command.Replace("@BARCODETYPE", "13");
                break;
              case Labelparser.BarcodeTypes.QRCode:
                // For QR and Han Xin, OPTION_1 and OPTION_2 carry NumberOfHumanReadable and
                // RatioBetweenBars and the module size is set here, before the generic
                // replacements; DataMatrix puts only RatioBetweenBars into OPTION_2.
                command = command.Replace("@BARCODETYPE", "0");
                command = command.Replace("@OPTION_0", "0");
                command = command.Replace("@OPTION_1", barcode.NumberOfHumanReadable.ToString());
                command = command.Replace("@OPTION_2", barcode.RatioBetweenBars.ToString(CultureInfo.InvariantCulture));
                command = command.Replace("@MODULE_SIZE", barcode.NarrowBar.ToString());
                break;
              case Labelparser.BarcodeTypes.HanXin:
                command = command.Replace("@BARCODETYPE", "24");
                command = command.Replace("@OPTION_0", "0");
                command = command.Replace("@OPTION_1", barcode.NumberOfHumanReadable.ToString());
                command = command.Replace("@OPTION_2", barcode.RatioBetweenBars.ToString(CultureInfo.InvariantCulture));
                command = command.Replace("@MODULE_SIZE", barcode.NarrowBar.ToString());
                break;
              case Labelparser.BarcodeTypes.DataMatrix:
                command = command.Replace("@BARCODETYPE", "1");
                command = command.Replace("@OPTION_0", "0");
                command = command.Replace("@OPTION_1", "0");
                command = command.Replace("@OPTION_2", barcode.RatioBetweenBars.ToString(CultureInfo.InvariantCulture));
                break;
              case Labelparser.BarcodeTypes.Code128:
                command = command.Replace("@BARCODETYPE", "8");
                textFactor = 4f;
                break;
              case Labelparser.BarcodeTypes.EAN128:
                command = command.Replace("@BARCODETYPE", "9");
                textFactor = 4f;
                break;
              case Labelparser.BarcodeTypes.ISBN:
                command = command.Replace("@BARCODETYPE", "16");
                break;
              case Labelparser.BarcodeTypes.DatabarOmni:
                command = command.Replace("@BARCODETYPE", "2");
                textFactor = 4f;
                break;
              case Labelparser.BarcodeTypes.DatabarTruncated:
                command = command.Replace("@BARCODETYPE", "2");
                textFactor = 4f;
                break;
              case Labelparser.BarcodeTypes.DatabarLimited:
                command = command.Replace("@BARCODETYPE", "4");
                textFactor = 4f;
                break;
              case Labelparser.BarcodeTypes.DatabarStacked:
                command = command.Replace("@BARCODETYPE", "5");
                break;
              case Labelparser.BarcodeTypes.DatabarStackedOmni:
                command = command.Replace("@BARCODETYPE", "6");
                // Stacked omnidirectional DataBar is moved before positions are converted: by half
                // the barcode height in Y at 0° and 180°, or by NarrowBar times 20 in X at 90° and
                // 270°, so NarrowBar 2 moves X by 40. The element object itself is changed.
                switch (barcode.PrintDirection)
                {
                  case PrintDirections.Degree0:
                    barcode.YPosition += barcode.BarcodeHeightInMillimeters / 2;
                    break;
                  case PrintDirections.Degree90:
                    barcode.XPosition -= barcode.NarrowBar * 20;
                    break;
                  case PrintDirections.Degree180:
                    barcode.YPosition -= barcode.BarcodeHeightInMillimeters / 2;
                    break;
                  case PrintDirections.Degree270:
                    barcode.XPosition += barcode.NarrowBar * 20;
                    break;
                  default:
                    throw new ArgumentOutOfRangeException();
                }
                break;
              case Labelparser.BarcodeTypes.DatabarExpanded:
                command = command.Replace("@BARCODETYPE", "3");
                break;
              case Labelparser.BarcodeTypes.DatabarExpandedStacked:
                command = command.Replace("@BARCODETYPE", "7");
                break;
              case Labelparser.BarcodeTypes.PDF417:
                command = command.Replace("@BARCODETYPE", "25");
                break;
              case Labelparser.BarcodeTypes.PDF417HIBC:
                command = command.Replace("@BARCODETYPE", "27");
                break;
              case Labelparser.BarcodeTypes.MicroPDF417HIBC:
                command = command.Replace("@BARCODETYPE", "28");
                break;
              case Labelparser.BarcodeTypes.MicroPDF417:
                command = command.Replace("@BARCODETYPE", "29");
                break;
              default:
                throw new ArgumentOutOfRangeException();
            }

            // X is moved left by 2 layout units, then clamped at 0 and scaled by GetXHead.
            command = command.Replace("@X", GetXHead(barcode.XPosition - 2).ToString());
            command = command.Replace("@MODULE_SIZE", barcode.NarrowBar.ToString());
            // Truncated text size: NarrowBar 3 with factor 5 gives (int)7.5 = 7, with factor 4 it
            // gives 6.
            var textSize = (int)(barcode.NarrowBar * textFactor / 2f);
            // DataBar Limited with readable text has the text added to its height: height 10, text
            // size 6 and NarrowBar 3 give 28. The generic @HEIGHT replace below then finds nothing
            // left.
            if (barcode.HumanReadable == Readable.Yes && barcode.BarcodeType == Labelparser.BarcodeTypes.DatabarLimited)
            {
              var height = barcode.BarcodeHeightInMillimeters + textSize * barcode.NarrowBar;
              command = command.Replace("@HEIGHT", height.ToString());
            }

            command = command.Replace("@HEIGHT", barcode.BarcodeHeightInMillimeters.ToString());
            command = command.Replace("@OPTION_0", barcode.RatioBetweenBars.ToString(CultureInfo.InvariantCulture));
            // Quiet zone defaults to five times RatioBetweenBars truncated, a non-zero Whitespace
            // replaces it and QR or DataMatrix use twice NarrowBar. It is written only for inverse
            // printing and is 0 otherwise.
            var whitespace = (int)(barcode.RatioBetweenBars * 5d);
            if (barcode.Whitespace != 0)
            {
              whitespace = barcode.Whitespace;
            }

            // The two 2D codes get no text line, so their text size is 0.
            if (barcode.BarcodeType == Labelparser.BarcodeTypes.QRCode || barcode.BarcodeType == Labelparser.BarcodeTypes.DataMatrix)
            {
              textSize = 0;
              whitespace = barcode.NarrowBar * 2;
            }

            command = command.Replace("@WHITESPACE",
              barcode.Attribute == CharacterAttribute.Inverse ? whitespace.ToString() : "0");
            command = command.Replace("@OPTION_1", "0");
            command = command.Replace("@OPTION_2", "0");
            command = command.Replace("@REVERSE", barcode.Attribute == CharacterAttribute.Inverse ? "1" : "0");
            command = command.Replace("@TXT_SIZE_PT", textSize.ToString());
            command = command.Replace("@TXT_ORIENTATION", barcode.HumanReadable == Readable.Yes ? "1" : "0");
            // Input mode 2 passes the content through ConvertToZintGs1, mode 1 sends it as it is;
            // carriage returns are removed in both.
            if (gs1Mode)
            {
              command = command.Replace("@INPUTMODE", "2");
              command = command.Replace("@CONTENT",
                ConvertToZintGs1(content, true, false, '\u0086').Replace("\r", ""));
            }
            else
            {
              command = command.Replace("@INPUTMODE", "1");
              command = command.Replace("@CONTENT", content.Replace("\r", ""));
            }

            // Head and Y are filled last: FillPrintHead finds the head from the Y position, and
            // GetYHead makes Y relative to that head's region.
            command = FillPrintHead(command, barcode, ref head);
            var yHead = GetYHead(head, barcode.YPosition);
            command = command.Replace("@Y", yHead.ToString());
            elements.AddRange(Encoding.UTF8.GetBytes(command));
          }
          else if (element.GetType() == typeof(PrintableText))
          {
            var head = 0;
            var text = (PrintableText)element;
            // Text lines take X moved by 2 and scaled, the size from CharHeight, and orientation 0
            // to 3 with 4 added for inverse text.
            var command = "TXT @HEAD @X @Y @SIZE_PT @WIDTH_PCT @ORIENTATION \"@CONTENT\"" + Environment.NewLine;
            var content = GetTextContent(text);
            command = command.Replace("@X", GetXHead(text.XPosition - 2).ToString());
            command = command.Replace("@SIZE_PT", text.CharHeight.ToString());
            var yCorrection = 0;
            var inverse = text.CharAttribute == CharacterAttribute.Inverse;
            switch (text.PrintDirection)
            {
              case PrintDirections.Degree0:
                command = command.Replace("@ORIENTATION", inverse ? "4" : "0");
                break;
              case PrintDirections.Degree90:
                command = command.Replace("@ORIENTATION", inverse ? "5" : "1");
                // Text at 90° gets a Y correction of about 0.2333 of the character height, and
                // text at 270° twice that.
                yCorrection = (int)(text.CharHeight * 0.2333f);
                break;
              case PrintDirections.Degree180:
                command = command.Replace("@ORIENTATION", inverse ? "6" : "2");
                break;
              case PrintDirections.Degree270:
                command = command.Replace("@ORIENTATION", inverse ? "7" : "3");
                yCorrection = (int)(text.CharHeight * 0.2333f * 2f);
                break;
              default:
                throw new ArgumentOutOfRangeException();
            }

            command = command.Replace("@WIDTH_PCT", text.PercentWidthF.ToString());
            command = command.Replace("@CONTENT", content);
            command = FillPrintHead(command, text, ref head);
            // For CharHeight 30, (int)(30 × 0.2333) = 6: Y moves up 6 at 0° and 180°, stays the
            // same at 90°, and moves down 13 − 6 = 7 at 270°.
            var yPosition = text.YPosition - (int)(text.CharHeight * 0.2333f) + yCorrection;
            var yHead = GetYHead(head, yPosition);
            command = command.Replace("@Y", yHead.ToString());
            elements.AddRange(Encoding.UTF8.GetBytes(command));
          }
          else if (element.GetType() == typeof(PrintableGraphic))
          {
            var head = 0;
            var graphic = (PrintableGraphic)element;
            if (graphic.ContentInByteOfThePicture != null)
            {
              // The stored picture is read as UTF-8 text "height,width,data", whose parts fill the
              // GFX fields with transparency on; missing parts throw and the element is dropped.
              // Position is shifted by −7 in X and −4 in Y before scaling.
              var pictureParts = Encoding.UTF8.GetString(graphic.ContentInByteOfThePicture).Split(',');
              var command = "GFX @HEAD @X @Y @HEIGHT @WIDTH @TRANSPARENT @BASE64MONO1PPIMAGEDATA" + Environment.NewLine;
              command = command.Replace("@X", GetXHead(graphic.XPosition - 7).ToString());
              command = command.Replace("@HEIGHT", pictureParts[0]);
              command = command.Replace("@WIDTH", pictureParts[1]);
              command = command.Replace("@TRANSPARENT", "1");
              command = command.Replace("@BASE64MONO1PPIMAGEDATA", pictureParts[2]);
              command = FillPrintHead(command, graphic, ref head);
              var yHead = GetYHead(head, graphic.YPosition - 4);
              command = command.Replace("@Y", yHead.ToString());
              elements.AddRange(Encoding.UTF8.GetBytes(command));
            }
          }
        }
        catch (Exception ex)
        {
          Logger.Log(ex, "", this);
          MessageBox.Show("Error: " + ex.Message);
        }
      }

      var body = elements.ToArray();
      elements.Clear();
      var cropOffset = 0;
      var scaledImage = NWImageEncoder.ScaleImage(RawBitmap, MAX_W, MAX_H);
      if (scaledImage != null)
      {
        try
        {
          formatHeight = NWImageEncoder.AutoCrop((Bitmap)scaledImage, ref cropOffset).Height;
        }
        catch (Exception ex)
        {
          Logger.Log(ex, "", this);
        }
      }

      elements.AddRange(Encoding.UTF8.GetBytes(GetNewFormatHeader(formatHeight, 0)));
      elements.AddRange(Encoding.UTF8.GetBytes("# " + Environment.NewLine));
      elements.AddRange(GetSymbols(sourceList));
      elements.AddRange(Encoding.UTF8.GetBytes("# " + Environment.NewLine));
      elements.AddRange(body);
      return elements.ToArray();
    }

    /// <summary>
    /// True for all seven DataBar types.
    /// </summary>
    private bool IsDatabar(Labelparser.BarcodeTypes barcodeType)
    {
      switch (barcodeType)
      {
        case Labelparser.BarcodeTypes.DatabarOmni:
        case Labelparser.BarcodeTypes.DatabarTruncated:
        case Labelparser.BarcodeTypes.DatabarLimited:
        case Labelparser.BarcodeTypes.DatabarStacked:
        case Labelparser.BarcodeTypes.DatabarStackedOmni:
        case Labelparser.BarcodeTypes.DatabarExpanded:
        case Labelparser.BarcodeTypes.DatabarExpandedStacked:
          return true;
      }

      return false;
    }

    /// <summary>
    /// True for the four stacked and expanded DataBar types, the ones that always go through the
    /// GS1 bracket handling.
    /// </summary>
    private bool IsDatabarExp(Labelparser.BarcodeTypes barcodeType)
    {
      switch (barcodeType)
      {
        case Labelparser.BarcodeTypes.DatabarStacked:
        case Labelparser.BarcodeTypes.DatabarStackedOmni:
        case Labelparser.BarcodeTypes.DatabarExpanded:
        case Labelparser.BarcodeTypes.DatabarExpandedStacked:
          return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the head field. With one region and no head it is "*"; otherwise it is head + 1, so
    /// with several regions an element in the first band gets head −1 and is written as "0". The
    /// head is handed back through ref for GetYHead.
    /// </summary>
    private string FillPrintHead(string textTemplate, BasePrintableElement element, ref int head)
    {
      var headText = "*";
      head = GetPrintHeadFromElement(element);
      if (head >= 0 || RawRegionBitmaps.Count > 1)
      {
        headText = (head + 1).ToString();
      }

      textTemplate = textTemplate.Replace("@HEAD", headText);
      return textTemplate;
    }

    /// <summary>
    /// With several regions the head is Y divided by the region height minus one: region height 900
    /// and Y 1950 give 1950 / 900 − 1 = 1. With one region the result is always −1.
    /// </summary>
    private int GetPrintHeadFromElement(BasePrintableElement elem)
    {
      var yPosition = elem.YPosition;
      var regionHeight = RawRegionHeight();
      if (RawRegionBitmaps.Count > 1)
      {
        return yPosition / regionHeight - 1;
      }

      return -1;
    }

    private int GetXHead(int xPosition)
    {
      if (xPosition < 0)
      {
        return 0;
      }

      return Scale(xPosition);
    }

    /// <summary>
    /// Region height in layout units: the first VisualPrintheadHeight entry in millimetres, or
    /// MaximumHeightPerPrinthead without one, times 10; 90 mm gives 900.
    /// </summary>
    private int RawRegionHeight()
    {
      var height = MaximumHeightPerPrinthead;
      foreach (var prop in Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
      {
        if (prop.Key != PropertyKeys.VisualPrintheadHeight.ToString()) continue;
        height = Convert.ToInt32(prop.Value);
        break;
      }

      return height * 10;
    }

    /// <summary>
    /// Makes Y relative to the head's region: head 1, region 900 and Y 1950 give Scale(1950 − 2 ×
    /// 900) = Scale(150) = 181. Without a head Y is only scaled.
    /// </summary>
    private int GetYHead(int head, int y)
    {
      if (head < 0)
      {
        return Scale(y);
      }

      return Scale(y - (head + 1) * RawRegionHeight());
    }

    /// <summary>
    /// Converts layout units to printer units by 1.21, truncated: 100 becomes 121, 150 becomes 181.
    /// </summary>
    private int Scale(int i)
    {
      return (int)(i * 1.21f);
    }

    /// <summary>
    /// Returns the first DateTimeSource whose Value contains every given option text, or null; an
    /// empty option list matches the first DateTimeSource found.
    /// </summary>
    private DateTimeSource GetDataSource(List<string> datePrintingOptions, List<DataSourceProxy> dataSourceProxies)
    {
      foreach (var source in dataSourceProxies)
      {
        if (source.GetType() != typeof(DateTimeSource)) continue;

        var matches = true;
        foreach (var option in datePrintingOptions)
        {
          if (!source.Value.Contains(option))
          {
            matches = false;
            break;
          }
        }

        if (matches)
        {
          return (DateTimeSource)source;
        }
      }

      return null;
    }

    /// <summary>
    /// Writes the variable declarations. It emits VAR_FREE for every VarXProxy source, then for
    /// each used symbol VAR_TEXT, VAR_DATE, VAR_CAL or VAR_COUNTER lines, named to match the
    /// placeholders GetMLiContent put into element content.
    /// </summary>
    private IEnumerable<byte> GetSymbols(List<DataSourceProxy> dataSourceProxies)
    {
      var symbols = new List<byte>();
      foreach (var source in dataSourceProxies)
      {
        if (source.GetType() == typeof(VarXProxy))
        {
          var line = "VAR_FREE \"@NAME\" \"@CONTENT\"" + Environment.NewLine;
          line = line.Replace("@NAME", source.Name);
          line = line.Replace("@CONTENT", UnEscape(source.Value));
          symbols.AddRange(Encoding.UTF8.GetBytes(line));
        }
      }

      // Firmware value 1 or above selects templates with extra minute and hour offset fields;
      // older firmware templates lack them, so the Replace calls for those fields change nothing.
      var withTimeOffsets = Val(SelectedFirmware) >= 1;
      foreach (var usedSymbol in _usedSymbols)
      {
        var alphaNumeric = usedSymbol.Key as MessageSymbolDefinitionAlphaNumeric;
        if (alphaNumeric != null)
        {
          var definition = (DefinitionAlphaNumeric)alphaNumeric.DefinitionElementReference;
          var line = "VAR_TEXT \"@NAME\" \"@CONTENT\"" + Environment.NewLine;
          line = line.Replace("@NAME", definition.Title);
          line = line.Replace("@CONTENT", UnEscape(definition.VariableContent));
          // An alphanumeric symbol already declared as a VAR_FREE line with the same name and
          // content is not declared again.
          if (!Encoding.UTF8.GetString(symbols.ToArray()).Contains(line.Replace("VAR_TEXT", "VAR_FREE")))
          {
            symbols.AddRange(Encoding.UTF8.GetBytes(line));
          }
        }

        var oneDayBatch = usedSymbol.Key as MessageSymbolDefinitionOneDayBatch;
        if (oneDayBatch != null)
        {
          var definition = (DefinitionOneDayBatch)oneDayBatch.DefinitionElementReference;
          var index = 1;
          // One VAR_DATE line per printing option, named DATE<n>_<i> counting from 1, matching the
          // {DATE<n>_<i>} placeholders. When a matching date source exists, its SpecialOffset
          // parts split on ";" fill minutes, hours, days, months and years in that order, so
          // "0;2;1" sets minutes 0, hours 2 and days 1.
          if (definition.PrintingOptions != null)
          {
            var dateSource = GetDataSource(definition.PrintingOptions, dataSourceProxies);
            foreach (var option in definition.PrintingOptions)
            {
              var line = "VAR_DATE \"@NAME\" @TYPE @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS" + Environment.NewLine;
              if (withTimeOffsets)
              {
                line = "VAR_DATE \"@NAME\" @TYPE @OFFSET_MINUTES @OFFSET_HOURS @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS" +
                       Environment.NewLine;
              }

              line = line.Replace("@NAME", "DATE" + definition.ElementNumber + "_" + index);
              line = line.Replace("@TYPE", GetDateType(option).ToString());
              if (dateSource != null && dateSource.SpecialOffset != null)
              {
                var offsets = NWPrinterDriver.Split(dateSource.SpecialOffset, ";");
                if (offsets.Length != 0) line = line.Replace("@OFFSET_MINUTES", offsets[0]);
                if (offsets.Length > 1) line = line.Replace("@OFFSET_HOURS", offsets[1]);
                if (offsets.Length > 2) line = line.Replace("@OFFSET_DAYS", offsets[2]);
                if (offsets.Length > 3) line = line.Replace("@OFFSET_MONTHS", offsets[3]);
                if (offsets.Length > 4) line = line.Replace("@OFFSET_YEARS", offsets[4]);
              }
              else
              {
                // Without a date source the minutes offset is 0.
                line = line.Replace("@OFFSET_MINUTES", "0");
                line = line.Replace("@OFFSET_HOURS", definition.AddHours.ToString());
                line = line.Replace("@OFFSET_DAYS", definition.AddDays.ToString());
                line = line.Replace("@OFFSET_MONTHS", definition.AddMonths.ToString());
                line = line.Replace("@OFFSET_YEARS", definition.AddYear.ToString());
              }

              symbols.AddRange(Encoding.UTF8.GetBytes(line));
              index++;
            }
          }
        }

        var time = usedSymbol.Key as MessageSymbolDefinitionTime;
        if (time != null)
        {
          var definition = (DefinitionTime)time.DefinitionElementReference;
          var index = 1;
          // Time symbols follow the same scheme, named TIME<n>_<i>, and every offset is 0 when no
          // matching date source is found.
          foreach (var attribute in definition.getAttributes())
          {
            var line = "VAR_DATE \"@NAME\" @TYPE @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS" + Environment.NewLine;
            if (withTimeOffsets)
            {
              line = "VAR_DATE \"@NAME\" @TYPE @OFFSET_MINUTES @OFFSET_HOURS @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS" +
                     Environment.NewLine;
            }

            line = line.Replace("@NAME", "TIME" + definition.ElementNumber + "_" + index);
            line = line.Replace("@TYPE", GetDateType(attribute).ToString());
            var dateSource = GetDataSource(definition.getAttributes(), dataSourceProxies);
            if (dateSource != null)
            {
              var offsets = NWPrinterDriver.Split(dateSource.SpecialOffset, ";");
              if (offsets.Length != 0) line = line.Replace("@OFFSET_MINUTES", offsets[0]);
              if (offsets.Length > 1) line = line.Replace("@OFFSET_HOURS", offsets[1]);
              if (offsets.Length > 2) line = line.Replace("@OFFSET_DAYS", offsets[2]);
              if (offsets.Length > 3) line = line.Replace("@OFFSET_MONTHS", offsets[3]);
              if (offsets.Length > 4) line = line.Replace("@OFFSET_YEARS", offsets[4]);
            }
            else
            {
              line = line.Replace("@OFFSET_DAYS", "0");
              line = line.Replace("@OFFSET_MONTHS", "0");
              line = line.Replace("@OFFSET_YEARS", "0");
              line = line.Replace("@OFFSET_HOURS", "0");
              line = line.Replace("@OFFSET_MINUTES", "0");
            }

            symbols.AddRange(Encoding.UTF8.GetBytes(line));
            index++;
          }
        }

        var calendar = usedSymbol.Key as MessageSymbolDefinitionVariableDateCalendar;
        if (calendar != null)
        {
          var definition = (DefinitionVariableDateCalendar)calendar.DefinitionElementReference;
          var index = 1;
          // Calendar lines are named DATECAL<n><i> with no underscore; GetTextContent and
          // GetBarcodeContent strip the underscore from the placeholders to match.
          foreach (var option in definition.PrintingOptions)
          {
            var table = GetDateTable(definition);
            var line = "VAR_CAL \"@NAME\" @TYPE @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS \"@TABLE\"" + Environment.NewLine;
            if (withTimeOffsets)
            {
              line = "VAR_CAL \"@NAME\" @TYPE @OFFSET_MINUTES @OFFSET_HOURS @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS \"@TABLE\"" +
                     Environment.NewLine;
            }

            var name = "DATECAL" + definition.ElementNumber + index;
            var tableSeparator = Convert.ToChar(3);
            // Every printable object is scanned, and those whose source is not a DateTimeSource
            // fail the cast and are skipped by the empty catch. An offset field is filled by the
            // first source that supplies it, while a later substitution table match overwrites an
            // earlier one.
            foreach (ViewableSource printable in DocumentFactory.GetInstance().PrintableObjectList)
            {
              try
              {
                if (printable.DataSource != null)
                {
                  var dateSource = (DateTimeSource)printable.DataSource;
                  if (dateSource != null)
                  {
                    var offsets = NWPrinterDriver.Split(dateSource.SpecialOffset, ";");
                    if (offsets.Length != 0) line = line.Replace("@OFFSET_MINUTES", offsets[0]);
                    if (offsets.Length > 1) line = line.Replace("@OFFSET_HOURS", offsets[1]);
                    if (offsets.Length > 2) line = line.Replace("@OFFSET_DAYS", offsets[2]);
                    if (offsets.Length > 3) line = line.Replace("@OFFSET_MONTHS", offsets[3]);
                    if (offsets.Length > 4) line = line.Replace("@OFFSET_YEARS", offsets[4]);
                  }

                  if (dateSource.DateProperties != null)
                  {
                    foreach (DatePropertyProxy dateProperty in dateSource.DateProperties)
                    {
                      var propertyName = dateProperty.PropertyName;
                      var propertyValue = dateProperty.PropertyValue;
                      var sourceValue = printable.DataSource.Value;
                      // The X:1 to X:5 code in the source value decides which substitution table
                      // is taken.
                      if (sourceValue.Contains("X:1") && propertyName == "SUBSTI_dayCode")
                      {
                        table = propertyValue;
                      }
                      else if (sourceValue.Contains("X:2") && propertyName == "SUBSTI_weekDayCode")
                      {
                        table = propertyValue;
                      }
                      else if (sourceValue.Contains("X:3") && propertyName == "SUBSTI_monthCode")
                      {
                        table = propertyValue;
                      }
                      else if (sourceValue.Contains("X:4") && propertyName == "SUBSTI_yearCode")
                      {
                        table = propertyValue;
                      }
                      else if (sourceValue.Contains("X:5") && propertyName == "SUBSTI_hourCode")
                      {
                        table = propertyValue;
                      }
                      else if (propertyName == "OFFSET_1")
                      {
                        line = line.Replace("@OFFSET_DAYS", Convert.ToInt32(propertyValue).ToString());
                      }
                      else if (propertyName == "OFFSET_2")
                      {
                        // OFFSET_2 counts weeks and becomes days, so 2 gives 14; it fills the days
                        // field only if OFFSET_1 has not already done so.
                        line = line.Replace("@OFFSET_DAYS", (Convert.ToInt32(propertyValue) * 7).ToString());
                      }
                      else if (propertyName == "OFFSET_3")
                      {
                        line = line.Replace("@OFFSET_MONTHS", Convert.ToInt32(propertyValue).ToString());
                      }
                      else if (propertyName == "OFFSET_4")
                      {
                        line = line.Replace("@OFFSET_YEARS", Convert.ToInt32(propertyValue).ToString());
                      }
                      else if (propertyName == "OFFSET_5")
                      {
                        line = line.Replace("@OFFSET_MINUTES", Convert.ToInt32(propertyValue).ToString());
                      }
                      else if (propertyName == "OFFSET_6")
                      {
                        line = line.Replace("@OFFSET_HOURS", Convert.ToInt32(propertyValue).ToString());
                      }
                    }
                  }
                }
              }
              catch (Exception)
              {
              }
            }

            line = line.Replace("@NAME", name);
            line = line.Replace("@TYPE", GetDateType(option).ToString());
            // The table is escaped, and its separators, character code 3, become backslashes.
            line = line.Replace("@TABLE", Escape(table).Replace(tableSeparator, '\\'));
            symbols.AddRange(Encoding.UTF8.GetBytes(line));
            index++;
          }
        }

        var counter = usedSymbol.Key as MessageSymbolDefinitionCounter;
        if (counter != null)
        {
          var definition = (DefinitionCounter)counter.DefinitionElementReference;
          // Counter declaration named COUNTER<n>; start and initial value are both taken from
          // InitialValue.
          var line = "VAR_COUNTER \"@NAME\" @TYPE @START @END @STEP @INITIALVALUE @REPEATS @PADLENGTH" + Environment.NewLine;
          line = line.Replace("@NAME", "COUNTER" + definition.ElementNumber);
          line = line.Replace("@TYPE", ((int)definition.CounterType).ToString());
          line = line.Replace("@START", definition.InitialValue.ToString());
          line = line.Replace("@STEP", definition.Step.ToString());
          line = line.Replace("@INITIALVALUE", definition.InitialValue.ToString());
          line = line.Replace("@REPEATS", definition.Frequency.ToString());
          // Counting down ends at 0, padded to the digit count of the initial value, so 500 gives
          // 3. Counting up ends at NumberOfDigits nines, so 4 digits give 9999 with padding 4.
          if (definition.Step < 0)
          {
            line = line.Replace("@END", "0");
            line = line.Replace("@PADLENGTH", definition.InitialValue.ToString().Length.ToString());
          }
          else
          {
            var maxValue = "";
            for (var digit = 0; digit < definition.NumberOfDigits; digit++)
            {
              maxValue += "9";
            }

            line = line.Replace("@END", Val(maxValue).ToString());
            line = line.Replace("@PADLENGTH", maxValue.Length.ToString());
          }

          symbols.AddRange(Encoding.UTF8.GetBytes(line));
        }
      }

      return symbols;
    }

    /// <summary>
    /// Turns the "{/c}" marker back into a comma for the declared content.
    /// </summary>
    private string UnEscape(string variableContent)
    {
      variableContent = variableContent.Replace("{/c}", ",");
      return variableContent;
    }

    /// <summary>
    /// Escapes the text, then replaces each symbol token with its placeholder through
    /// GetMLiContent, which also records the symbol for GetSymbols. Alphanumeric and numeric
    /// symbols use the definition title; the others use DATE, DATECAL, TIME or COUNTER plus the
    /// element number.
    /// </summary>
    private string GetTextContent(PrintableText printableText)
    {
      var content = Escape(printableText.MessageContent);
      foreach (BaseMessageSymbol symbol in printableText.MessageSymbols)
      {
        if (symbol is MessageSymbolDefinitionAlphaNumeric)
        {
          var definition = (DefinitionAlphaNumeric)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            definition.Title);
        }
        else if (symbol is MessageSymbolDefinitionNumeric)
        {
          var definition = (DefinitionNumeric)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            definition.Title);
        }
        else if (symbol is MessageSymbolDefinitionOneDayBatch)
        {
          var definition = (DefinitionOneDayBatch)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            "DATE" + definition.ElementNumber);
        }
        else if (symbol is MessageSymbolDefinitionVariableDateCalendar)
        {
          var definition = (DefinitionVariableDateCalendar)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            "DATECAL" + definition.ElementNumber);
          // "{DATECAL3_1}" becomes "{DATECAL31}", the name GetSymbols declares; only element
          // numbers below 50 are rewritten.
          for (var i = 0; i < 50; i++)
          {
            content = content.Replace("{DATECAL" + i + "_", "{DATECAL" + i);
          }
        }
        else if (symbol is MessageSymbolDefinitionTime)
        {
          var definition = (DefinitionTime)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            "TIME" + definition.ElementNumber);
        }
        else if (symbol is MessageSymbolDefinitionCounter)
        {
          var definition = (DefinitionCounter)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            "COUNTER" + definition.ElementNumber);
        }
      }

      return content;
    }

    /// <summary>
    /// Same conversion as GetTextContent, applied to barcode content.
    /// </summary>
    private string GetBarcodeContent(PrintableBarcode printableText, Labelparser.Label label)
    {
      var content = Escape(printableText.MessageContent);
      foreach (BaseMessageSymbol symbol in printableText.MessageSymbols)
      {
        if (symbol is MessageSymbolDefinitionAlphaNumeric)
        {
          var definition = (DefinitionAlphaNumeric)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            definition.Title);
        }
        else if (symbol is MessageSymbolDefinitionNumeric)
        {
          var definition = (DefinitionNumeric)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            definition.Title);
        }
        else if (symbol is MessageSymbolDefinitionOneDayBatch)
        {
          var definition = (DefinitionOneDayBatch)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            "DATE" + definition.ElementNumber);
        }
        else if (symbol is MessageSymbolDefinitionVariableDateCalendar)
        {
          var definition = (DefinitionVariableDateCalendar)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            "DATECAL" + definition.ElementNumber);
          for (var i = 0; i < 50; i++)
          {
            content = content.Replace("{DATECAL" + i + "_", "{DATECAL" + i);
          }
        }
        else if (symbol is MessageSymbolDefinitionTime)
        {
          var definition = (DefinitionTime)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            "TIME" + definition.ElementNumber);
        }
        else if (symbol is MessageSymbolDefinitionCounter)
        {
          var definition = (DefinitionCounter)symbol.DefinitionElementReference;
          content = GetMLiContent(content, symbol, definition.ElementCode + "," + definition.ElementNumber,
            "COUNTER" + definition.ElementNumber);
        }
      }

      return content;
    }

    /// <summary>
    /// Records the symbol once per "ElementCode,ElementNumber" value, keeping the first symbol
    /// object seen, then replaces its "[|value...|]" tokens in the content. Date, time and calendar
    /// tokens become one placeholder per option joined by the definition's separator, so two
    /// options and "." give "{DATE4_1}.{DATE4_2}". Alphanumeric and counter tokens become
    /// "{Title}".
    /// </summary>
    private string GetMLiContent(string content, BaseMessageSymbol symbol, string symbolValue, string symbolTitle)
    {
      if (!_usedSymbols.ContainsValue(symbolValue))
      {
        _usedSymbols.Add(symbol, symbolValue);
      }

      var dateDefinition = symbol.DefinitionElementReference as BaseDefinitionDate;
      if (dateDefinition != null)
      {
        var index = 1;
        var replacement = "";
        if (dateDefinition.PrintingOptions != null)
        {
          foreach (var option in dateDefinition.PrintingOptions)
          {
            if (index > 1)
            {
              replacement += dateDefinition.Separator;
            }

            replacement = replacement + "{" + symbolTitle + "_" + index + "}";
            index++;
          }
        }

        content = content.Replace("[|" + symbolValue + "|]", replacement);
      }

      var timeDefinition = symbol.DefinitionElementReference as DefinitionTime;
      if (timeDefinition != null)
      {
        var index = 1;
        var replacement = "";
        foreach (var attribute in timeDefinition.getAttributes())
        {
          if (index > 1)
          {
            replacement += timeDefinition.Seperator;
          }

          replacement = replacement + "{" + symbolTitle + "_" + index + "}";
          index++;
        }

        content = content.Replace("[|" + symbolValue + "|]", replacement);
      }

      var calendarDefinition = symbol.DefinitionElementReference as DefinitionVariableDateCalendar;
      if (calendarDefinition != null)
      {
        var index = 1;
        var replacement = "";
        if (calendarDefinition.PrintingOptions != null)
        {
          foreach (var option in calendarDefinition.PrintingOptions)
          {
            if (index > 1)
            {
              replacement += calendarDefinition.Seperator;
            }

            replacement = replacement + "{" + symbolTitle + "_" + index + "}";
            index++;
          }
        }

        // Calendar tokens may carry ",0,1" or ",1,0" flags, and every form gets the same
        // replacement.
        content = content.Replace("[|" + symbolValue + "|]", replacement);
        content = content.Replace("[|" + symbolValue + ",0,1|]", replacement);
        content = content.Replace("[|" + symbolValue + ",1,0|]", replacement);
      }

      if (symbol.DefinitionElementReference is DefinitionAlphaNumeric)
      {
        var replacement = "{" + symbolTitle + "}";
        // Alphanumeric tokens carry two flag digits, and all four combinations are replaced alike.
        content = content.Replace("[|" + symbolValue + ",1,1|]", replacement);
        content = content.Replace("[|" + symbolValue + ",1,0|]", replacement);
        content = content.Replace("[|" + symbolValue + ",0,0|]", replacement);
        content = content.Replace("[|" + symbolValue + ",0,1|]", replacement);
      }

      if (symbol.DefinitionElementReference is DefinitionCounter)
      {
        var replacement = "{" + symbolTitle + "}";
        content = content.Replace("[|" + symbolValue + "|]", replacement);
      }

      return content;
    }

    /// <summary>
    /// Escapes for the quoted content fields. The backslash goes first so the backslashes added
    /// afterwards are not doubled: a"b{ becomes a\"b\{.
    /// </summary>
    private string Escape(string textContent)
    {
      textContent = textContent.Replace("\\", "\\\\");
      textContent = textContent.Replace("\"", "\\\"");
      textContent = textContent.Replace("{", "\\{");
      textContent = textContent.Replace("}", "\\}");
      return textContent;
    }

    /// <summary>
    /// Scales to fit 640 by 1080, copies a 640-wide strip at most 1080 rows tall from the top and
    /// returns the encoder's byte array.
    /// </summary>
    protected override byte[] GetRawBitmapData(Image rawBitmap)
    {
      var scaledImage = NWImageEncoder.ScaleImage(rawBitmap, MAX_W, MAX_H);
      var height = scaledImage.Height;
      if (scaledImage.Height > MAX_H)
      {
        height = MAX_H;
      }

      return NWImageEncoder.ConvertImageToByteArray(
        NWImageEncoder.Copy((Bitmap)scaledImage, new Rectangle(0, 0, MAX_W, height))).ByteArray;
    }

    /// <summary>
    /// Returns a substitution table from the first visible Text object that has substitution rules.
    /// Date type 18 (L:4) takes SUBSTI_weekDayCode, and type 5 (M:4 or X:5) takes SUBSTI_monthCode.
    /// Without a match the result is "", and errors for one object are logged and shown while the
    /// search goes on.
    /// </summary>
    private string GetDateTable(DefinitionVariableDateCalendar definition)
    {
      foreach (var option in definition.PrintingOptions)
      {
        var dateType = GetDateType(option);
        var count = DocumentFactory.GetInstance().PrintableObjectList.Count;
        for (var index = 0; index < count; index++)
        {
          var printable = DocumentFactory.GetInstance().PrintableObjectList[index];
          try
          {
            if (!printable.IsGhost && printable.ToString() == "Text")
            {
              var textProxy = (TextProxy)printable;
              var dateSource = textProxy.DataSource as DateTimeSource;
              if (dateSource != null && dateSource.HasSubstitutionRules)
              {
                if (dateType == 18 && dateSource.GetProperty("SUBSTI_weekDayCode") != null)
                {
                  return dateSource.GetProperty("SUBSTI_weekDayCode").PropertyValue;
                }

                if (dateType == 5 && dateSource.GetProperty("SUBSTI_monthCode") != null)
                {
                  return dateSource.GetProperty("SUBSTI_monthCode").PropertyValue;
                }
              }
            }
          }
          catch (Exception ex)
          {
            Logger.Log(ex, "", this);
            MessageBox.Show(
              string.Format(LorbeLiaResources.LorbeLiaRes.NWPrinterDriver_CreateDocument_Error_with_, printable.Name,
              ex.Message), Application.ProductName, MessageBoxButtons.OK,
              MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
          }
        }
      }

      return "";
    }

    private int GetDateType(string dateDefinition)
    {
      switch (dateDefinition)
      {
        case "D:1": return 0;
        case "D:2": return 1;
        case "M:1": return 2;
        case "M:2": return 3;
        case "M:3": return 4;
        case "M:4": return 5;
        case "A:0": return 6;
        case "A:1": return 7;
        case "A:2": return 8;
        case "A:4": return 9;
        case "J:1": return 10;
        case "J:3": return 11;
        case "J:4": return 12;
        case "W:1": return 13;
        case "W:2": return 14;
        case "L:1": return 15;
        case "L:2": return 16;
        case "L:3": return 17;
        case "L:4": return 18;
        case "H:1": return 19;
        case "H:2": return 20;
        case "H:3": return 21;
        case "H:4": return 22;
        case "MM:1": return 23;
        case "MM:2": return 24;
        case "S:1": return 25;
        case "S:2": return 26;
        case "T:1": return 27;
        case "T:2": return 28;
        case "X:1": return 1;
        case "X:2": return 2;
        case "X:3": return 3;
        case "X:4": return 4;
        case "X:5": return 5;
        default: return -1;
      }
    }

    /// <summary>
    /// Matches the object's full type name: the listed text and barcode types return false and are
    /// sent as printer elements, and every other type is rendered as a graphic.
    /// </summary>
    public override bool TreatAsGraphic(object oMyGraph, string type, string subtype)
    {
      switch (oMyGraph.GetType().ToString())
      {
        case "aDesign2.Classes.LabelObjects.MyText":
        case "aDesign2.Classes.LabelObjects.FreeBCodeLine":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_QRCode":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_DataMatrix":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_Databar":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_Code128":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_EAN8":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_EAN13":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_EAN128":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_UPC_A":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_UPC_E":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_ITF14":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_PDF417":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_Code93":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_Code39":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_2of5":
        case "aDesign2.Classes.LabelObjects.Barcodes.BC_Hanxin":
          return false;
        default:
          return true;
      }
    }

    #endregion

    /// <summary>
    /// Hour codes need a firmware value of 1 or above; values given to the setter are ignored.
    /// </summary>
    public override bool SupportHourCode { get { return Val(SelectedFirmware) >= 1; } set { } }

    public override bool SupportsInvertedBarcodes { get { return true; } }

    /// <summary>
    /// Rebuilt on every read; PDF417 is offered only when the selected firmware's value is above 0.
    /// </summary>
    public override InternalBarcode[] SupportedBarcodes
    {
      get
        {
          var barcodes = new List<InternalBarcode>
          {
            new InternalBarcode("QR-Code", true, true, true), new InternalBarcode("DataMatrix", true, true, true),
            new InternalBarcode("Databar", true, true, true), new InternalBarcode("EAN-8", false, false, true),
            new InternalBarcode("EAN-13", false, false, true), new InternalBarcode("Code 39", true, true, true),
            new InternalBarcode("Code 128", true, true, true),
            new InternalBarcode("Code 2/5 Interleaved", true, true, true), new InternalBarcode("UPC A", false, false, true),
            new InternalBarcode("UPC E", false, false, true), new InternalBarcode("ITF-14", true, true, true),
            new InternalBarcode("EAN-128", true, true, true),
            new InternalBarcode("Hanxin-Code", true, true, true)
          };
          if (FirmwarePDF(SelectedFirmware))
          {
            barcodes.Add(new InternalBarcode("PDF417", true, true, true));
          }
          return barcodes.ToArray();
        }
        set
        {
          base.SupportedBarcodes = value;
        }
    }

    /// <summary>
    ///     Geätzte Schriften
    /// </summary>
    public override int InternalFontsCount {get { return 1; }}

    /// <summary>
    /// treat special barcodes as bitmap
    /// </summary>
    public override List<string> GraphicalBarcodes
    {
      // Both DataBar variants are always sent as bitmaps; the list is rebuilt on each read,
      // replacing anything given to the setter.
      get
        {
          const int databarStacked = 139;
          const int databarStackedOmni = 134;
          _graphicalBarcodes = new List<string> { "Databar," + databarStacked, "Databar," + databarStackedOmni };
          return _graphicalBarcodes;
        }
        set
        {
          _graphicalBarcodes = value;
        }
    }

    /// <summary>
    /// Head widths in millimetres: 53 when a positive RohmPrinthead entry exists, 56.7 otherwise.
    /// </summary>
    public static double ROHM_MAX_WIDTH = 53;
    public static double KDE_MAX_WIDTH = 56.7;
    /// <summary>
    /// Working sizes in millimetres, changed as side effects of PrintHeadWidth and PrintHeadHeight.
    /// </summary>
    public double MaxHMm = MAX_H_MM_INITIAL;
    public double MaxWMm = ROHM_MAX_WIDTH;

    /// <summary>
    /// Maximum printable Format sizes
    /// </summary>
    public override Size MaxFormatSize
    {
      // Reading this refreshes MaxWMm from the properties; the height is one head.
      get
        {
          MaxWMm = PrintHeadWidth;
          return new Size((int)MaxWMm, (int)MaxHMm);
        }
    }

    /// <summary>
    /// Standard printable Format size
    /// </summary>
    public override Size FormatSize
    {
      get
        {
          MaxWMm = PrintHeadWidth;
          return new Size((int)MaxWMm, MaximumHeightPerPrinthead);
        }
        set
        {
          base.FormatSize = value;
        }
    }

    /// <summary>
    /// Height of one PrintHead
    /// </summary>
    public override int MaximumHeightPerPrinthead
    {
      get
        {
          return (int)MaxHMm;
        }
    }

    /// <summary>
    /// PrintHeadCount
    /// </summary>
    public override int PrintHeads
    {
      // Uses the first VisualPrintheads entry; without one the last known count, 12 at first, is
      // returned.
      get
        {
          foreach (var prop in Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
          {
            if (prop.Key != PropertyKeys.VisualPrintheads.ToString()) continue;

            _printheads = Convert.ToInt32(prop.Value);
            break;
          }
          return _printheads;
        }
    }

    /// <summary>
    /// Resets the width to 56.7 mm and switches to 53 mm only for a positive RohmPrinthead entry,
    /// then rebuilds FormatSizeExt, which also reads PrintHeads.
    /// </summary>
    public override double PrintHeadWidth
    {
      get
        {
          MaxWMm = KDE_MAX_WIDTH;

          foreach (var prop in Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
          {
            if (prop.Key != PropertyKeys.RohmPrinthead.ToString()) continue;
            if (Convert.ToInt32(prop.Value) <= 0) break;

            MaxWMm = ROHM_MAX_WIDTH;
            break;
          }
          FillFormatSizeExt();
          return MaxWMm;
        }
    }

    public override double PrintHeadHeight
    {
      get
        {
          FillFormatSizeExt();
          return MaxHMm;
        }
        // A new head height rebuilds the format size list at once.
        set
        {
          MaxHMm = value;
          FillFormatSizeExt();
        }
    }

    /// <summary>
    /// Created on first access and again after DestroyConnection clears it.
    /// </summary>
    public APCAPI Api {get { return _api ?? (_api = new APCAPI(false)); }}

    public bool IsSerialConnected {get { return Api.ConnectionString.ToUpper().StartsWith("rs232://COM".ToUpper(), StringComparison.Ordinal); }}

    protected override int LabelNameMaxLength {get { return APCAPI.LABEL_NAME_MAXLEN; }}

    /// <summary>
    /// Replaces the extension of the base name with the current one, so "Box.mli" becomes "Box.raw"
    /// in raw bitmap mode. A null base gives null and any failure gives "". The setter title-cases
    /// the value, storing "MY BOX" as "My Box".
    /// </summary>
    public override string CurrentFormat
    {
      get
        {
          try
          {
            var currFormat = base.CurrentFormat;
            if (currFormat == null) return null;
            if (currFormat.ToLower().EndsWith(".mli") || currFormat.ToLower().EndsWith(SUFFIX_RAW))
            {
              currFormat = currFormat.Substring(0, currFormat.Length - 4);
            }

            if (SendAsRawBitmap)
            {
              return currFormat + SUFFIX_RAW;
            }

            return currFormat + SUFFIX;
          }
          catch (Exception)
          {
          }
          return "";
        }
        set
        {
          var s = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
          base.CurrentFormat = s;
        }
    }

    /// <summary>
    /// Chosen per call from SEND_RAW_BITMAP; Filter, Formats and SendSequence depend on it.
    /// </summary>
    public override string Suffix
    {
      get
        {
          if (SendAsRawBitmap)
          {
            return SUFFIX_RAW;
          }

          return SUFFIX;
        }
    }
    private static readonly string SUFFIX = ".mli";

    internal override PrinterProtocol Protocol {get { return PrinterProtocol.APC; }}

    public override PrinterDriverDLL.Encoders.DateEncoder DateEncoder
    {
      get
        {
          return _oDateEncoder ??
                 (_oDateEncoder = new NWDateEncoder(this));
        }
        set
        {
          _oDateEncoder = (NWDateEncoder)value;
          base.DateEncoder = _oDateEncoder;
        }
    }

    public override bool IsConnected
    {
      get
        {
          if (Api == null || !_online)
          {
            return false;
          }

          try
          {
            // The connection counts as alive only when it was not set offline and an ECHO of "#"
            // comes back unchanged; any exception counts as disconnected.
            return "#" == Api.Commands.ECHO("#").PlainText;
          }
          catch (Exception)
          {
          }

          return false;
        }
        // Set false (offline) it stays so until CreateConnection.
        set { _online = value; }
    }

    /// <summary>
    /// Built once with six entries and returned unchanged afterwards: VisualPrintheads 1–12 default
    /// 1, VisualPrintheadHeight 10–140 mm default 90, RohmPrinthead 0/1 default 1, RIBBON_USE
    /// default 1, SEND_SINGLE_GFX default 0 and FORMAT_STORE_PERSISTENT default 1.
    /// </summary>
    public override List<PrinterDriver.strucAdvancedLabelProperties> AdvancedLabelProperties
    {
      get
        {
          if (_advancedLabelPropertieses.Count > 0) return _advancedLabelPropertieses;
          var property = new PrinterDriver.strucAdvancedLabelProperties
          {
            Key = PropertyKeys.VisualPrintheads.ToString(),
            Name = PropertyKeys.VisualPrintheads.ToString(),
            Mask = "99",
            Min = 1,
            Max = 12,
            Value = "1",
            ToolTipText = ""
          };
          _advancedLabelPropertieses.Add(property);

          property.Key = PropertyKeys.VisualPrintheadHeight.ToString();
          property.Mask = "999";
          property.Min = 10;
          property.Max = MAX_H_MM_MAX;
          property.Name = GetString("VisualPrintheadHeight", CultureInfo.CurrentUICulture);
          property.Value = MAX_H_MM_INITIAL.ToString();
          property.ToolTipText = "mm";
          _advancedLabelPropertieses.Add(property);

          property.Key = PropertyKeys.RohmPrinthead.ToString();
          property.Mask = "9";
          property.Min = 0;
          property.Max = 1;
          property.Name = GetString("Rohm", CultureInfo.CurrentUICulture);
          property.Value = "1";
          property.ToolTipText = "";
          _advancedLabelPropertieses.Add(property);

          property.Key = PropertyKeys.RIBBON_USE.ToString();
          property.Name = GetString("RIBBON_USE", CultureInfo.CurrentUICulture);
          property.Mask = "9";
          property.Min = 0;
          property.Max = 1;
          property.Value = "1";
          property.ToolTipText = "";
          _advancedLabelPropertieses.Add(property);

          property.Key = PropertyKeys.SEND_SINGLE_GFX.ToString();
          property.Name = GetString("SEND_SINGLE_GFX", CultureInfo.CurrentUICulture);
          property.Mask = "9";
          property.Min = 0;
          property.Max = 1;
          property.Value = "0";
          property.ToolTipText = "";
          _advancedLabelPropertieses.Add(property);

          property.Key = PropertyKeys.FORMAT_STORE_PERSISTENT.ToString();
          property.Name = GetString("FORMAT_STORE_PERSISTENT", CultureInfo.CurrentUICulture);
          property.Mask = "9";
          property.Min = 0;
          property.Max = 1;
          property.Value = "1";
          property.ToolTipText = "";
          _advancedLabelPropertieses.Add(property);

          return _advancedLabelPropertieses;
        }
        set
        {
          _advancedLabelPropertieses = value;
        }
    }

    /// <summary>
    /// Gives ".mli (*.mli)|*.mli", or the same with ".raw".
    /// </summary>
    public override string Filter { get { return "@ (*@)|*@".Replace("@", Suffix); } }

    /// <summary>
    /// filelist of stored formats
    /// </summary>
    public override List<string> Formats
    {
      // Lists the LABELS storage and splits the comma list, keeping names ending in .mli or .raw;
      // case and surrounding spaces are ignored for the test, but names are returned untrimmed.
      // Errors are logged and raised and give an empty list.
      get
        {
          var mFromats = new List<string>();
          try
          {
            var tFormats =
               Api.Commands.FILE_STORAGE_LIST("*", "LABELS", APCAPI.FILEMODE.FS_DIR_MODE_FILENAME).PlainText.Replace("\r\n",
                    "");
            if (tFormats.Length > 0)
            {
              mFromats.AddRange(
                   from formatName in tFormats.Split(@",".ToCharArray())
                    where
                      formatName.Trim().ToLower().EndsWith(SUFFIX) ||
                      formatName.Trim().ToLower().EndsWith(SUFFIX_RAW)
                    select formatName);
            }
          }
          catch (Exception ex)
          {
            Logger.Log(ex, "", this);
            RaiseMessage(ex.Message);
          }

          return mFromats;
        }
    }

    /// <summary>
    /// True when any SEND_RAW_BITMAP entry is non-zero.
    /// </summary>
    public override bool SendAsRawBitmap
    {
      get
        {
          foreach (PrinterDriver.strucAdvancedLabelProperties property in Settings.SettingsProxy.GetInst()
            .AdvancedLabelProperties_InDoc)
          {
            if (property.Key == PropertyKeys.SEND_RAW_BITMAP.ToString() && Convert.ToInt32(property.Value) != 0)
            {
              return true;
            }
          }
          return false;
        }
    }

    /// <summary>
    /// One character per byte of TPH_USERMASK, "1" for a non-zero byte, so bytes 1, 0, 5 give
    /// "101"; a failure gives "0".
    /// </summary>
    public string ActivePrintHeads
    {
      get
        {
          try
          {
            return
              Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.TPH_USERMASK)
                .GetData()
                .ToArray()
                .Aggregate("", (current, b) => current + (b > 0 ? "1" : "0"));
          }
          catch (Exception ex)
          {
            Logger.Log(ex, "", this);
          }

          return "0";
        }
    }

    public override bool FileNameUpperCase { get { return false; } }

    /// <summary>
    /// True when the version text before the first '-' parses as a number above 0.33, such as 0.34.
    /// Any failure, including _api not yet created, gives false.
    /// </summary>
    private bool FontsEnabled { get {
      try
      {
        return Convert.ToDecimal(_api.Methods.GET_VERSION_INFORMATION(true).Split('-')[0], CultureInfo.InvariantCulture) >
                0.33M;
      }
      catch (Exception)
      {
      }

      return false;
    } }

    /// <summary>
    /// Two selectable firmwares; the Val of the selected one gates PDF417, hour codes and time
    /// offset fields.
    /// </summary>
    private void SetFirmwareList()
    {
      HasDifferentFirmwares = true;
      FirmwareList.Clear();
      FirmwareList.Add("1.0");
      FirmwareList.Add("1.1");
    }

    private bool FirmwarePDF(string sFirmware)
    {
      return Val(sFirmware) > 0;
    }

    /// <summary>
    /// The last FORMAT_STORE_PERSISTENT entry decides; without one the result is false.
    /// </summary>
    private bool Store_Formats_Persistent()
    {
      var AdvancedLabelProperties_InDoc = Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc;
      int store_format_persistent = 0;
      foreach (
        PrinterDriver.strucAdvancedLabelProperties alproperty in AdvancedLabelProperties_InDoc)
      {
        if (alproperty.Key == PropertyKeys.FORMAT_STORE_PERSISTENT.ToString())
        {
          store_format_persistent = Convert.ToInt32(alproperty.Value);
        }
      }
      return (store_format_persistent != 0);
    }

    /// <summary>
    /// The first size is the width by head height times head count. If that height differs from 90
    /// mm per head, a second size with 90 mm per head is added; a 100 mm head with one head gives
    /// 100, so a size of height 90 is added too.
    /// </summary>
    private void FillFormatSizeExt()
    {
      FormatSizeExt = new List<Size> { new Size((int)MaxWMm, (int)(MaxHMm * PrintHeads)) };
      if (FormatSizeExt[0].Height != MAX_H_MM_INITIAL*PrintHeads)
        FormatSizeExt.Add(new Size((int)MaxWMm, (MAX_H_MM_INITIAL*PrintHeads)));
    }

    /// <summary>
    /// Writes the text as ASCII to DATETIME_UTC and always returns "".
    /// </summary>
    public override string SetPrinterDateTime(string sValue)
    {
      try
      {
        Api.Commands.CONFIG_SET(APCAPI.CONFIGKEY.DATETIME_UTC, Encoding.ASCII.GetBytes(sValue));
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }
      return "";
    }

    public override string GetString(string key, CultureInfo culture)
    {
      return APCAPI.GetString(key, culture);
    }

    #region Messages

    /// <summary>
    /// Gives the error text when the print info carries an error id, otherwise the loaded label
    /// name; an exception falls back to the base status.
    /// </summary>
    public override string RequestStatus()
    {
      try
      {
        var printInfo = Api.Methods.GET_PRINT_INFO();
        if (printInfo.ERROR.ErrorId != null)
        {
          return printInfo.ERROR.CommandText + " - " + printInfo.ERROR.ErrorId + " - " + printInfo.ERROR.ErrorText;
        }
        return printInfo.LABELINFO.LABEL_NAME;
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }

      return base.RequestStatus();
    }

    #endregion

    #region Events

    #region RaisingMessage

    public delegate void PrinterEvent(object sender, string eventData);

    public event PrinterEvent OnRaiseMessage;

    public void RaiseMessage(string message)
    {
      if (OnRaiseMessage != null)
      {
        OnRaiseMessage(this, message);
      }
    }

    #endregion

    public override bool CreateConnection(string stype, string sConString)
    {
      IsConnected = true;
      try
      {
        String connectionString = "";
        var n = sConString.Split(":".ToCharArray());
        if (n.Length > 1) //IP
        {
          if (n[0] == "127.0.0.1")
          {
            string sHostname = n[0];
            int iPort = Convert.ToInt32(n[1]);
            DemoServer = new PacketServer(sHostname, iPort);
            DemoServer.StartListening();
          }

          Api.OnResponseRecieved += OnResponseRecieved;

          Api.OnNotificationRecieved += OnNotificationRecieved;

          connectionString = "tcpip://" + n[0] + ":" + n[1];
        }
        else if (stype == "Seriell")
        {
          if (sConString.ToLower().StartsWith("com"))
          {
            string port = sConString.ToLower().Split(",".ToCharArray()[0])[0].Replace("com", "");
            connectionString = "rs232://COM" + port + ":115200,8,N,1,None";
          }
        }

        if (connectionString.Length > 0)
        {
          _connection = Api.Open(connectionString, "", "user", "pass");
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }

      return _connection != null;
    }

    private void OnResponseRecieved(object sender, Quavedex.APCAPI.Messages.IMessage eventdata)
    {
    }

    /// <summary>
    /// Handles only notification messages. IDs 0x0050 and 0x0060 store the first data byte as
    /// _error and raise it. 0x1000 raises ESC + "RD1", stores the first data byte as Printcounter
    /// and raises a print release, and 0x0080 forwards the data after its first byte as ASCII text.
    /// Other IDs are ignored.
    /// </summary>
    private void OnNotificationRecieved(object sender, Quavedex.APCAPI.Messages.IMessage eventdata)
    {
      var message = eventdata as Quavedex.APCAPI.Messages.NotificationMessage;

      if (message == null) return;

      switch (message.Notification.NOTIFICATION_ID)
      {
        case 0x0020:
          break;
        case 0x0030:
          break;
        case 0x0050:
          _error = message.Notification.DATA[0];
          RaisePrinterRaisedError(_error.ToString());
          break;
        case 0x0060:
          _error = message.Notification.DATA[0];
          RaisePrinterRaisedError(_error.ToString());
          break;
        case 0x1000:
            RaiseOnStatusRecieved(this, cEsc + "RD1");
                //Needs to be the same format like that of SendDocument as per custom feed back(0..> prints remaining)
          Printcounter = message.Notification.DATA[0];
          RaiseOnPrintRelease(this,
            Printcounter.ToString(CultureInfo.InvariantCulture));
          break;
        case 0x0080:
          RaiseOnCharacterRecieved(this,
            Encoding.ASCII.GetString(message.Notification.DATA.Skip(1).ToArray()) + Environment.NewLine);
          break;
      }
    }

    public event PrinterEvent OnCharacterRecieved;

    public void RaiseOnCharacterRecieved(object sender, string sStat)
    {
      if (OnCharacterRecieved != null)
      {
        OnCharacterRecieved(this, sStat);
      }
    }

    public delegate void PrinterRaisedErrorEvent(string errorId);

    public event PrinterEvent OnPrintRelease;

    public void RaiseOnPrintRelease(object sender, string sStat)
    {
      if (OnPrintRelease != null)
      {
        OnPrintRelease(this, sStat);
      }
    }

    public event PrinterEvent OnStatusRecieved;

    public void RaiseOnStatusRecieved(object sender, string sStat)
    {
      if (OnStatusRecieved != null)
      {
        OnStatusRecieved(this, sStat);
      }
    }

    public event PrinterRaisedErrorEvent PrinterRaisedError;

    internal void RaisePrinterRaisedError(string sErrorId)
    {
      if (PrinterRaisedError != null)
      {
        PrinterRaisedError(sErrorId);
      }
    }

    #endregion

    /// <summary>
    /// Unsubscribes the handlers, closes the device, stops any demo server and drops the API so the
    /// next access builds a new one; it always returns true.
    /// </summary>
    public override bool DestroyConnection()
    {
      if (_api != null)
      {
        Api.OnResponseRecieved -= OnResponseRecieved;
        Api.OnNotificationRecieved -= OnNotificationRecieved;

        Api.CloseDevice(true);
        DemoServer?.StopListening();
        _api = null;
      }
      return true;
    }

    /// <summary>
    ///     Druckgeschwindigkeit
    /// </summary>
    /// <returns></returns>
    public override string RequestSpeed()
    {
      try
      {
        byte[] speedByte = Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED).GetData();
        // The value is two bytes, most significant first, swapped for BitConverter on a
        // little-endian machine, so 0x00,0x3C reads as 60. Fewer than two bytes throw, and the
        // base value is returned.
        int speed = BitConverter.ToUInt16(new[] { speedByte[1], speedByte[0] }, 0);
        return speed.ToString();
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }

      return base.RequestSpeed();
    }

    /// <summary>
    ///     Druckgeschwindigkeit
    /// </summary>
    /// <param name="sValue"></param>
    /// <returns></returns>
    public override string SetSpeed(string sValue)
    {
      try
      {
        // Inverse of RequestSpeed: "60" becomes 0x3C,0x00 and is reversed to 0x00,0x3C.
        // Non-numeric or out-of-range text throws into the catch, and the value read back is
        // returned either way.
        byte[] mSpeed = BitConverter.GetBytes(ushort.Parse(sValue)).Reverse().ToArray();
        Api.Commands.CONFIG_SET(APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED, mSpeed);
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }

      return RequestSpeed();
    }

    /// <summary>
    ///     Druckdichte
    /// </summary>
    /// <returns></returns>
    public override string RequestDensity()
    {
      try
      {
        byte[] speedByte = Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.TPH_CONTRAST).GetData();
        // Same two-byte decoding as RequestSpeed, for TPH_CONTRAST.
        int speed = BitConverter.ToUInt16(new[] { speedByte[1], speedByte[0] }, 0);
        return speed.ToString();
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }
      return base.RequestDensity();
    }

    /// <summary>
    ///     Druckdichte
    /// </summary>
    /// <param name="sValue"></param>
    /// <returns></returns>
    public override string SetDensity(string sValue)
    {
      try
      {
        byte[] dens = BitConverter.GetBytes(ushort.Parse(sValue)).Reverse().ToArray();
        Api.Commands.CONFIG_SET(APCAPI.CONFIGKEY.TPH_CONTRAST.ToString(), dens);
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }
      return RequestDensity();
    }

    public override string ToString()
    {
      return "NWIMMLIPD";
    }

    #region SEND GROUP

    /// <summary>
    /// Deletes a stored file by name; errors are logged and raised.
    /// </summary>
    public override void DeleteFormat(string formatName)
    {
      try
      {
          Api.Commands.FILE_STORAGE_DELETE(formatName);
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }
    }

   

    /// <summary>
    /// When connected, sets the progress bar to full and returns 1 without transmitting anything;
    /// the format reaches the printer in SendSequence's "&lt;I," and "&lt;J," branches. Otherwise
    /// it returns 0, and LastTransmissionTime is always set to −1.
    /// </summary>
    public override byte SendDocument(ToolStripProgressBar optionalToolbar)
    {
      var iACK = (byte)0;
      try
      {
        if (IsConnected)
        {
          var iFormatLen = PrintFormat.Length;
          if (optionalToolbar != null)
          {
            optionalToolbar.Value = 0;
            optionalToolbar.Minimum = 0;
            optionalToolbar.Maximum = iFormatLen;
            optionalToolbar.Value = iFormatLen;
          }

          iACK = 1;
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }

      LastTransmissionTime = -1;
      return iACK;
    }

    #endregion

    /// <summary>
    /// Shows the print form modally and disposes it on close.
    /// </summary>
    public override void ShowPrinterDialog(PrinterDriver.PrinterAction action)
    {
      using (var formPrint = new PDMLIPrintForm(this))
      {
        formPrint.ShowDialog();
      }
    }

    /// <summary>
    /// One block per pending error with the code as three digits, its text, details and module, so
    /// code 7 begins " - [007]".
    /// </summary>
    public override string GetPrinterErrors(string errorId = "")
    {
      var errors = new List<string>();
      foreach (var errMsg in Api.Methods.GET_PENDING_ERRORS())
      {
        var err = Environment.NewLine + " - [" + errMsg.ERROR_CODE.ToString("000") + "] " + errMsg.ERROR_TEXT.Trim() +
                   Environment.NewLine + " " + errMsg.ERROR_DETAILS.Trim() + errMsg.MODULE;
        errors.Add(err);
      }
      return errors.Aggregate("", (current, err) => current + err + Environment.NewLine);
    }

    /// <summary>
    /// Clears pending printer errors and always returns "".
    /// </summary>
    public override string ResetErrors()
    {
      try
      {
        Api.Methods.RESET_ERRORS();
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
        RaiseMessage(ex.Message);
      }
      return "";
    }

    /// <summary>
    /// UTF-8 round trip through SendSequence, passing the timeout as its second argument.
    /// </summary>
    public override byte[] SendBytes(byte[] bytes, int iTimeout)
    {
      var sResponse = SendSequence(Encoding.UTF8.GetString(bytes), iTimeout);
      return Encoding.UTF8.GetBytes(sResponse);
    }

    /// <summary>
    /// Barcode type numbers of the format; they match the numbers GetMLiElements writes.
    /// </summary>
    private enum MLI_BARCODE_TYPE
    {
      QR_CODE = 0,
      DATAMATRIX = 1,
      RSS14 = 2,
      RSS_EXP = 3,
      RSS_LTD = 4,
      RSS14STACK = 5,
      RSS14STACK_OMNI = 6,
      RSS_EXPSTACK = 7,
      CODE128 = 8,
      EAN128 = 9,
      EAN14 = 10,
      EAN18 = 11,
      NVE18 = 12,
      EAN13 = 13,
      SSCC18 = 14,
      EAN8 = 15,
      ISBN = 16,
      UPCA = 17,
      UPCE = 18,
      ITF14 = 19,
      CODE11 = 20,
      CODE39 = 21,
      CODE93 = 22,
      CODE2_5 = 23,
      HANXIN = 24,
      PDF417 = 25,
      PDF417TRUNC = 26,
      PDF417HIBC = 27,
      PDF417HIBCMICRO = 28,
      PDF417MICRO = 29,
    }

    /// <summary>
    /// Maps a small command set onto API calls. C10 reports head temperature and firmware, C11
    /// device state and last error, and C12 print progress; C00 stops and C20 triggers a print.
    /// &lt;LD,name&gt; deletes a file, and &lt;I,name,count&gt; and &lt;J,name,count&gt; load
    /// PrintFormat. Unknown sequences and exceptions give "".
    /// </summary>
    public override String SendSequence(String sequence, int iReturnLen)
    {
      var response = "";
      try
      {
        if (sequence == "C10") //Read Status
        {
          var firmware = Api.Methods.GET_VERSION_INFORMATION(true);
          var printheadTemperature =
            Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.TPH_CURRENT_TEMPERATURE).PlainText;
          var step = 0;
          // After framing is trimmed the reply reads "3,0,<temperature>,<firmware>,"; the step
          // field is always 0.
          response = "<3," + step + "," + printheadTemperature + "," + firmware + ",>";
        }
        else if (sequence == "C11") //Read Error
        {
          // State codes are READY 0, PRINTING 1, NOTREADY 3, ERROR 4 (also clearing _error) and
          // UNKNOWN 99; no data or any other status stays 0. An error state gives "3,4,0,0".
          var stateCode = 0; //"OFFLINE";
          var devStatus = default(APCAPI.DEVICE_STATUS);
          var trans = (Quavedex.APCAPI.Messages.ResponseMessage)_api.Commands.GET_DEVICE_STATUS();
          if (trans.Response.DATA.Length > 0)
          {
            devStatus = (APCAPI.DEVICE_STATUS)trans.Response.DATA[0];
          }

          if (devStatus == APCAPI.DEVICE_STATUS.READY)
          {
            stateCode = 0; // "OK";
          }

          if (devStatus == APCAPI.DEVICE_STATUS.PRINTING)
          {
            stateCode = 1; // "BUSY";
          }

          if (devStatus == APCAPI.DEVICE_STATUS.NOTREADY)
          {
            stateCode = 3; // "BUSY";
          }

          if (devStatus == APCAPI.DEVICE_STATUS.ERROR)
          {
            stateCode = 4; // "ERROR";
            _error = 0;
          }

          if (devStatus == APCAPI.DEVICE_STATUS.UNKNOWN)
          {
            stateCode = 99; // "UNKNOWN";
          }

          response = "<3," + stateCode + "," + _error + ",0>";
        }
        else if (sequence == "C12") //Read Status
        {
          // Lets the UI run and waits 200 ms before asking; a ready printer gives
          // "3,name,performed,toPerform", otherwise the reply is "0".
          Application.DoEvents();
          Thread.Sleep(200);
          if (Api.Methods.GET_DEVICE_STATUS() == APCAPI.DEVICE_STATUS.READY)
          {
            var printInfo = Api.Methods.GET_PRINT_INFO();
            return ("<3," + printInfo.LABELINFO.LABEL_NAME + "," + printInfo.LABELINFO.PRINTS_PERFORMED + "," +
                   printInfo.LABELINFO.PRINTS_TO_PERFORM + ">").Trim(StartSeq, EndSeq);
          }

          response = "<0>";
        }
        else if (sequence == "C00")
        {
          Api.Commands.STOP();
          response = ""; // Action is a state change, no response
        }
        else if (sequence == "C20")
        {
          Api.Commands.PRINT_TRIGGER();
          response = ""; // Action is a state change, no response
        }
        else if (sequence.StartsWith("<LD,"))
        {
          // "<LD,name>" gives name by cutting the four leading characters "<LD," and the closing
          // ">".
          var recD = sequence.Substring(4, sequence.Length - 5);
          Api.Commands.FILE_STORAGE_DELETE(recD);
          response = ""; // Action is a state change, no response
        }
        else if (sequence.StartsWith("<I,"))
        {
          // "<I,Box,5>" gives name "Box" and count "5". Outside raw mode ".mli" is added unless
          // the trimmed lowercase name already ends with it. The count must fit a UInt16.
          var recI = sequence.Split(",".ToCharArray()[0])[1];
          var printCountI = sequence.Split(",".ToCharArray()[0])[2].Replace(">", "");
          if (!SendAsRawBitmap)
          {
            if (!recI.ToLower().Trim().EndsWith(SUFFIX, StringComparison.Ordinal))
            {
              recI = recI.Trim() + SUFFIX;
            }
          }
          var labelInfo = new APCAPI.LABELINFO { LABEL_NAME = recI, PRINTS_TO_PERFORM = Convert.ToUInt16(printCountI) };
          var stored = true;
          // With persistent storing on, an existing file is deleted under its name as given,
          // upper-cased and lower-cased, before the format is stored.
          if (Store_Formats_Persistent())
          {
            if (Api.Methods.FILE_STORAGE_EXISTS(labelInfo.LABEL_NAME))
            {
              Api.Methods.FILE_STORAGE_DELETE(labelInfo.LABEL_NAME);
              Api.Methods.FILE_STORAGE_DELETE(labelInfo.LABEL_NAME.ToUpper());
              Api.Methods.FILE_STORAGE_DELETE(labelInfo.LABEL_NAME.ToLower());
            }
            stored = Api.Methods.FILE_STORAGE_PUT(labelInfo.LABEL_NAME, PrintFormat);
          }

          // Loads PrintFormat as raw content with 30000 passed as timeout. On success it waits 2 s
          // and replies with the label name the printer reports, which ReadyToPrint compares with
          // the requested name; otherwise it replies with the error id and text.
          var transmissionNFO = Api.Commands.LABEL_LOAD(labelInfo, APCAPI.LABELCONTENTTYPE.RAW, PrintFormat, 0, 30000);
          if (stored && String.IsNullOrEmpty(transmissionNFO.Error.ErrorId))
          {
            Thread.Sleep(2000);
            response = Api.Methods.GET_PRINT_INFO().LABELINFO.LABEL_NAME;
          }
          else
          {
            response = transmissionNFO.Error.ErrorId + " " + transmissionNFO.Error.ErrorText;
          }
        }
        else if (sequence.StartsWith("<J,"))
        {
          // Like "<I," but the name is used as given, and storing does not delete an older copy
          // first.
          var recJ = sequence.Split(",".ToCharArray()[0])[1];
          var printCountJ = sequence.Split(",".ToCharArray()[0])[2].Replace(">", "");
          var stored = true;
          if (Store_Formats_Persistent())
          {
            stored = Api.Methods.FILE_STORAGE_PUT(recJ, PrintFormat);
          }

          var labelInfo = new APCAPI.LABELINFO { LABEL_NAME = recJ, PRINTS_TO_PERFORM = Convert.ToUInt16(printCountJ) };
          var transmissionNFO = Api.Commands.LABEL_LOAD(labelInfo, APCAPI.LABELCONTENTTYPE.RAW, PrintFormat, 0, 30000);
          if (stored && String.IsNullOrEmpty(transmissionNFO.Error.ErrorId))
          {
            Thread.Sleep(2000);
            response = Api.Methods.GET_PRINT_INFO().LABELINFO.LABEL_NAME;
          }
          else
          {
            response = transmissionNFO.Error.ErrorId + " " + transmissionNFO.Error.ErrorText;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }
      // Without its framing, as the base's SendSequence answers.
      return response.Trim(StartSeq, EndSeq);
    }

    #region AddInfo

    /// <summary>
    /// Stops printing, waits 1 s, then loads the current format with the last quantity; this
    /// reaches the "&lt;I," branch only if CreateSequence yields that prefix. A non-empty reply
    /// that differs from the format name, ignoring case, shows a download failure. The result is
    /// always false.
    /// </summary>
    public override bool ReadyToPrint()
    {
      if (CurrentFormat != null && IsConnected)
      {
        SendSequence("C00", 0);
        Thread.Sleep(1000);
        string current = CurrentFormat;
        var res = SendSequence(CreateSequence("I," + current + "," + base.LastQuantity), 0);
        if (!string.IsNullOrEmpty(res) && res.ToUpper() != current.ToUpper())
        {
          MessageBox.Show(LorbeLiaResources.LorbeLiaRes.txtDownloadFailed + Environment.NewLine + res);
        }
      }

      return false;
    }

    #endregion

    public override string RequestPrinterDateTime()
    {
      try
      {
        // Parses the first 14 characters with DATE_FORMAT and formats them again; a failure gives
        // DateTime.MinValue as "00010101000000".
        var dt = DateTime.ParseExact(Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.DATETIME_UTC).PlainText
          .Substring(0, DATE_FORMAT.Length), DATE_FORMAT, null);
        return dt.ToString(DATE_FORMAT);
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }
      return DateTime.MinValue.ToString(DATE_FORMAT);
    }

    /// <summary>
    /// Writes the date with invariant culture and returns the clock read back, which is
    /// DateTime.MinValue when reading fails.
    /// </summary>
    internal DateTime SetPrinterDateTime(DateTime date)
    {
      try
      {
        Api.Commands.CONFIG_SET(APCAPI.CONFIGKEY.DATETIME_UTC,
          Encoding.ASCII.GetBytes(date.ToString(DATE_FORMAT,
            CultureInfo.InvariantCulture)));
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }

      return DateTime.ParseExact(RequestPrinterDateTime(), DATE_FORMAT, null);
    }

    /// <summary>
    /// returns Bitmap from Printer
    /// </summary>
    /// <param name="optionalProgressBar"></param>
    /// <param name="head"></param>
    /// <returns></returns>
    public override Bitmap RequestPostViewImage(ProgressBar optionalProgressBar, int head)
    {
      try
      {
        // The head number is narrowed to a byte; a failed request or decode gives the noImage
        // resource.
        return (Bitmap)Image.FromStream(new MemoryStream(Api.Methods.LABEL_POSTVIEW((byte)head)));
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }
      return Resources.noImage;
    }

    #region Rohm Firmware

    private List<string> InternalFontNames_printer()
    {
      return new List<string> { "Arial Unicode Ms.ttf", "Ocr B Std.ttf", "Newsgoth Cn Bt.ttf" , "Swiss 721 Bt Bold.ttf", "Swiss 721 Bt.ttf" };
    }
    private List<string> InternalFontNames_adesign() { return new List<string> { "Arial", "OcrB", "News Gothic Bold", "Swiss Bold", "Swiss Roman" }; }

    /// <summary>
    /// Pairs the printer's font file names with the designer's names by position, so "Arial Unicode
    /// Ms.ttf" maps to "Arial" and "Ocr B Std.ttf" to "OcrB", for five pairs.
    /// </summary>
    public override Dictionary<string, string> InternalFontNames()
    {
      var fonts = new Dictionary<string, string>();
      int count = 0;
      foreach (string font in InternalFontNames_printer())
      {
        if (InternalFontNames_adesign().ToArray().Length > count)
        {
          fonts.Add(font, InternalFontNames_adesign().ToArray()[count]);
        }
        count++;
      }
      return fonts;
    }

    /// <summary>
    /// Needs an existing file. It reads the bytes, takes the first family name from a
    /// PrivateFontCollection as the font name and uploads through UpdateFont while a busy window
    /// shows; any exception gives false.
    /// </summary>
    public override bool SendFont(int fontNr, string fontPath)
    {
      Progressbar p = new Progressbar();
      try
      {
        if (fontPath == "" || !File.Exists(fontPath)) return false;
        Cursor.Current = Cursors.WaitCursor;
        byte[] fontToSend = File.ReadAllBytes(fontPath);
        PrivateFontCollection fonts = new PrivateFontCollection();
        fonts.AddFontFile(fontPath);
        p.lblStatus.Text = NWPrinterDriver.PrinterStatus.Busy.ToString();
        p.progressBar1.Value = 0;
        p.Show();
        p.Refresh();

        string fontName = fonts.Families[0].Name;
        fonts.Dispose();
        int count = 0;

        Api.UpdateFont(fontToSend, ref count, fontToSend.Length, fontName);
      }
      catch (Exception ex)
      {
        //Close progressbar
        p.Close();
        Cursor.Current = Cursors.Default;
        Logger.Log(ex, "", this);
        return false;
      }
      p.Close();
      Cursor.Current = Cursors.Default;
      return true;
    }

    /// <summary>
    /// Printer font list when fonts are supported, otherwise empty.
    /// </summary>
    public override string[] RequestYL()
    {
      try
      {
        if (FontsEnabled)
        {
          return Api.Methods.LIST_FONTS();
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }

      return new string[0];
    }

    /// <summary>
    /// Deletes every printer font not among the five built-in file names, then returns those names.
    /// </summary>
    public override string[] RequestYD()
    {
      try
      {
        if (FontsEnabled)
        {
          foreach (string font in Api.Methods.LIST_FONTS())
          {
            if (!InternalFontNames_printer().Contains(font) )
            {
              Api.Methods.FONT_STORAGE_DELETE(font);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }
      return InternalFontNames_printer().ToArray();
    }

    /// <summary>
    /// Returns _intFonts when set, otherwise builds the list through CreateInternalFonts.
    /// </summary>
    public override InternalFont[] SupportedFonts
    {
      get
        {
          if (_intFonts != null) return _intFonts;

          return CreateInternalFonts();
        }
    }

    /// <summary>
    /// Clears both font arrays so the next build reads the installed fonts again.
    /// </summary>
    public override InternalFont[] ReloadSupportedFonts()
    {
      _internalFonts = null;
      _intFonts = null;
      return SupportedFonts;
    }

    /// <summary>
    /// At least five slots, the first five holding the built-in fonts. Installed fonts at positions
    /// 5 and beyond fill the same positions with ".ttf" removed, so the first five installed are
    /// not added. Seven installed fonts give seven slots, the last two taken from installed entries
    /// 5 and 6.
    /// </summary>
    private InternalFont[] CreateInternalFonts()
    {
      RequestInstalledFonts(Settings.SettingsProxy.GetInst().PrinterName);
      var size = _installedFonts.Count;

      if (size < 5)
      {
        size = 5;
      }

      _internalFonts = new InternalFont[size];
      _internalFonts[0] = new InternalFont(false, "Arial", 0, 0, 0.9f, false, false, false, 10, " 0", true, "00");
      _internalFonts[1] = new InternalFont(false, "OCRb", 0, 0, FontScaleFactor + .02f, false, false, true, 10, "00");
      _internalFonts[2] = new InternalFont(false, "News Gothic Bold", 0, 0, PrinterDriver.DefaultFontScale, false, false, false, 10, " 3", true, "00");
      _internalFonts[3] = new InternalFont(false, "Swiss Bold", 0, 0, PrinterDriver.DefaultFontScale, false, false, false, 10, " 2", true, "00");
      _internalFonts[4] = new InternalFont(true, "Swiss Roman", 0, 0, PrinterDriver.DefaultFontScale, false, false, false, 10, " 1", true, "00");

      int count = 0;
      if (_installedFonts.Count > 0)
      {
        foreach (var font in _installedFonts)
        {
          try
          {
            if (count > 4)
            {
              string fontname = font.Fontname;
              if (fontname.EndsWith(".ttf", StringComparison.Ordinal))
              {
                fontname = fontname.Replace(".ttf", "");
              }

              _internalFonts[count] = new InternalFont(false, fontname, 0, 0, FontScaleFactor,
                false, false, false, 10, font.Nr, true, "00");
            }
          }
          catch (Exception ex)
          {
            Logger.Log(ex, "", this);
          }
          count++;
        }
      }
      return _internalFonts;
    }

    /// <summary>
    /// Empty when fonts are unsupported, otherwise the first line of FORMAT_FONTNAME.
    /// </summary>
    public override string CurrentPrinterFont
    {
      get
        {
          if (!FontsEnabled)
            {
                return "";
            }
          try
          {
            var current_Font = Encoding.ASCII.GetString(Api.Methods.CONFIG_GET(APCAPI.CONFIGKEY.FORMAT_FONTNAME)).Split('\n')[0].Replace("\n","") ;
            return current_Font;
          }
          catch (Exception ex)
          {
            Logger.Log(ex, "", this);
          }
          return "";
        }
    }

    /// <summary>
    /// Adds ".ttf" when missing and looks for a printer font with that name, ignoring case, which
    /// it loads as volatile. The result is true only when the load reports no error id, and false
    /// when no font matches or fonts are unsupported.
    /// </summary>
    public override bool ActivateFont(string fontName)
    {
      if (!fontName.ToLower().EndsWith(".ttf")) fontName += ".ttf";
      try
      {
        if (FontsEnabled)
        {
          foreach (string font in Api.Methods.LIST_FONTS())
          {
            if (font.ToLower() == fontName.ToLower())
            {
              return String.IsNullOrEmpty(Api.Methods.FONT_LOAD_VOLATILE(font).ErrorId);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Log(ex, "", this);
      }

      return false;
    }

    #endregion

    #endregion
  }
}
