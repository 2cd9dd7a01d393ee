using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tortalin.Common.Logging;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;
using PrinterDriverDLL.Encoders;

namespace PrinterDriverDLL
{
  /// <summary>
  /// The constructor is protected, so instances come only from derived drivers or from
  /// CreatePrinterDriver, and each one replaces CurrentDriver when it is built.
  /// </summary>
  public class PrinterDriver : IPrinterDriver
  {
    /// <summary>
    /// FontScaleFactor returns its own literal 0.9 and does not read this field, so changing this
    /// value leaves FontScaleFactor unchanged.
    /// </summary>
    public static float DefaultFontScale = 0.9f;
    /// <summary>
    /// The byte of a space character, which StringToByteArray writes in place of any character
    /// whose code is above 255.
    /// </summary>
    private readonly byte _bSpaceChar = Convert.ToByte(Convert.ToChar(" "));
    /// <summary>
    /// These backing fields hold the last value read or written through the matching property; each
    /// getter overwrites its field with a fresh Request* result, so the fields are never read back
    /// as a cache.
    /// </summary>
    private string _density = "";
    private string _errorLevel = "";
    private List<Size> _formatSizeExt;
    private List<string> _graphicalBarcodes;
    private string _inhibitLevel = "";
    private string _networkFitted = "";
    private string _printBuffer = "";
    private string _printDelay = "";
    private string _printerDateTime = "";
    private string _printLevel = "";
    private string _quantity = "";
    private string _resistance = "";
    private string _ribbonLength = "";
    private string _speed = "";
    private Size _minimumSizePerPrinthead;
    private bool _needAllObjectsAsBitmap = false;
    /// <summary>
    /// Stays 0 until PrintHeads is set; the PrintHeads getter turns any value of 0 or below into 1.
    /// </summary>
    private int _printHeads = 0;
    private bool _supportPreviewImage;
    private string _warningRibbonLength = "";
    /// <summary>
    /// Static, so results stored by ConvertToZintGs1 are shared by all driver instances; keys
    /// combine the input text with the three option values.
    /// </summary>
    private static readonly Dictionary<string, string> htZintGS1 = new Dictionary<string, string>();

    public byte[] PrintFormat;

    protected bool RaisingPrinterRaisedError = false;


    /// <summary>
    /// Sets defaults that derived constructors can override. FormatSize of 100 x 100 also feeds
    /// MaxStroke, MaxFormatSize and MaximumHeightPerPrinthead until a derived class changes them.
    /// IsConnected starts as true before any connection has been made.
    /// </summary>
    protected PrinterDriver()
    {
      AdvancedLabelProperties = new List<strucAdvancedLabelProperties>();
      WaitForResponse = true;
      FormatSize = new Size(100, 100);
      LastTransmissionTime = -1;
      SupportedDatamatrixModulSizes = "";
      DefaultMinimumLinewidth = 2;
      SupportAllDatamatrixModulSizes = true;
      SelectedFirmware = "";
      FirmwareList = new List<string>();
      MasterPassword = "";
      Password = "";
      DefaultPort = "";
      ResName = "";

      IsConnected = true;

      SupportedWithPercent = "100";

      // Assigned last, so CurrentDriver refers to the newest instance, including the one built
      // inside CreatePrinterDriver.
      CurrentDriver = this;
    }

    private System.Drawing.Image _rawBitmap;

    /// <summary>
    /// Static and shared by every driver; it is set by each constructor, so creating a second
    /// driver silently replaces the first as CurrentDriver.
    /// </summary>
    public static PrinterDriver CurrentDriver { get; set; }


    public virtual bool SupportsInvertedBarcodes { get; set; }

    public virtual List<string> GlobalVariables { get; set; }

    public virtual List<string> AuditCode { get; set; }

    public virtual List<strucAdvancedLabelProperties> AdvancedLabelProperties { get; set; }

    public virtual List<string> GraphicalBarcodes
    {
      get
      {
        _graphicalBarcodes = new List<string>();
        return _graphicalBarcodes;
      }
      set
      {
        _graphicalBarcodes = value;
      }
    }

    public virtual float FontScaleFactor => 0.9f;

    public virtual bool SendAsRawBitmap { get; set; }

    public int DefaultMinimumLinewidth { get; set; }

    public virtual Image RawBitmap
    {
      get
      {
        return _rawBitmap;
      }
      set
      {
        _rawBitmap = value;
      }
    }

    public virtual List<Image> RawRegionBitmaps { get; set; }

    public bool RibbonAuto { get; set; }

    /// <summary>
    /// Created lazily, so the getter never returns null; assigning null makes the next read create
    /// a new empty list.
    /// </summary>
    public virtual List<Size> FormatSizeExt
    {
      get
      {
        if (_formatSizeExt == null)
          _formatSizeExt = new List<Size>();
        return _formatSizeExt;
      }
      set
      {
        _formatSizeExt = value;
      }
    }

    public virtual double PrintHeadHeight { get; set; }

    /// <summary>
    /// MaximumHeightPerPrinthead reads MaxStroke, and MaxStroke reads FormatSize.Height, so
    /// overriding FormatSize or MaxStroke in a derived driver also moves the values built on it.
    /// </summary>
    public virtual int MaxStroke => FormatSize.Height;

    public virtual Dictionary<int, DateTable> DateTables { get; set; }

    public virtual Size MaxFormatSize => FormatSize;

    public virtual int MaximumHeightPerPrinthead => MaxStroke;

    /// <summary>
    /// Always reports true and ignores any assigned value; a derived driver must override the
    /// property to restrict HanXin module sizes.
    /// </summary>
    public virtual bool SupportAllHanXinCodeModulSizes
    {
      get
      {
        return true;
      }
      set {}
    }

    public string SupportedHanxinCodeModulSizes { get; set; }

    public virtual bool SupportsDateCalendars => true;

    public virtual int InternalFontsCount => -1;

    public virtual bool SupportHourCode { get; set; }

    public virtual bool SecureTransfer { get; set; }

    public virtual string DocumentName { get; set; }

    /// <summary>
    /// The getter always returns an empty string and the setter discards its value, so assignments
    /// are lost unless a derived class overrides both.
    /// </summary>
    public virtual string FormatName
    {
      get
      {
        return String.Empty;
      }
      set {}
    }

    public FileInfo SavedNativeFile { get; set; }

    /// <summary>
    /// Decided only by the directory separator: '/' on Unix-like systems gives true, while '\\' on
    /// Windows gives false.
    /// </summary>
    public static bool IsLinux
    {
      get
      {
        return Path.DirectorySeparatorChar == '/';
      }
    }
    
    /// <summary>
    /// A new empty list is built on every read, so items a caller adds are not kept.
    /// </summary>
    public virtual List<string> Formats
    {
      get
      {
        return new List<string>();
      }
    }

    /// <summary>
    /// Computed on every access by calling the virtual GetPropertyNames; DeviceInfoNames below
    /// works the same way with GetDeviceInfoNames.
    /// </summary>
    public List<string> PropertyNames => GetPropertyNames();

    public List<string> DeviceInfoNames => GetDeviceInfoNames();

    public virtual InternalBarcode[] SupportedBarcodes
    {
      get
      {
        return null;
      }
      set {}
    }

    public virtual string SupportedWithPercent { get; set; }

    public virtual bool SupportAllQRCodeModulSizes { get; set; }

    public virtual string SupportedQRCodeModulSizes { get; set; }

    public virtual bool SupportsTextAlignment => false;

    public virtual bool SupportsKerning => false;

    /// <summary>
    /// Returns a fresh list on each read with twelve brace-wrapped placeholders; ConvertToZintGs1
    /// treats "{FNC1}" as a separator and removes "{GS}" when handling the parenthesised form.
    /// </summary>
    public virtual List<string> SupportedConstants
    {
      get
      {
        return new List<string>
        {
          "{FNC1}",
          "{FNC2}",
          "{FNC3}",
          "{FNC4}",
          "{CODE A}",
          "{CODE B}",
          "{CODE C}",
          "{CR}",
          "{LF}",
          "{STX}",
          "{ETX}",
          "{GS}"
        };
      }
    }

    /// <summary>
    /// Five single-character operators, rebuilt on every read.
    /// </summary>
    public virtual List<string> SupportedOperators
    {
      get
      {
        return new List<string> {"+", "-", "/", "*", "&"};
      }
    }

    public virtual InternalFont[] SupportedFonts
    {
      get
      {
        return null;
      }
      set {}
    }

    /// <summary>
    /// Turning support off also clears PreviewImage so an old preview is not kept; turning it on
    /// does not create a new preview.
    /// </summary>
    public bool SupportPreviewImage
    {
      get
      {
        return _supportPreviewImage;
      }
      set
      {
        _supportPreviewImage = value;
        if (!value)
          PreviewImage = null;
      }
    }

    public bool SupportAllDatamatrixModulSizes { get; set; }

    public string SupportedDatamatrixModulSizes { get; set; }
    

    public virtual string DefaultIP { get; set; } = "192.168.173.50";
    
    public virtual Image PreviewImage { get; set; }

    public virtual string ResName { get; set; }

    public virtual string DefaultPort { get; set; }

    public bool NeedAllObjectsAsBitmap
    {
      get
      {
        return _needAllObjectsAsBitmap;
      }
      set
      {
        _needAllObjectsAsBitmap = true;
      }
    }

    public bool UseNewFirmware { get; set; }

    public virtual int MaxRetries => 1;

    public virtual long LastTransmissionTime { get; set; }

    public bool HasDifferentFirmwares { get; set; }


    public List<string> FirmwareList { get; set; }


    public virtual string SelectedFirmware { get; set; }

    public virtual PrinterConfig oPrinterConfig { get; set; }

    public virtual bool
      IsConnected { get; set; }

    public virtual string Password { get; set; }

    public virtual string MasterPassword { get; set; }

    public virtual bool SupportRegions { get; set; }
    
    
    public int RibbonAdvance { get; set; }

    public int RibbonRewind { get; set; }


    public virtual Size FormatSize { get; set; }

    /// <summary>
    /// Reading the property also writes the normalised value back, so after setting -3 the getter
    /// returns 1 and _printHeads holds 1 from then on.
    /// </summary>
    public virtual int PrintHeads
    {
      get
      {
        if (_printHeads <= 0) _printHeads = 1;

        return _printHeads;
      }
      set
      {
        _printHeads = value;
      }
    }

    /// <summary>
    /// Every read calls RequestStatus, so in a derived driver each access may be a new round trip
    /// to the device.
    /// </summary>
    public string Status => RequestStatus();

    public virtual List<string> FontList => new List<string>();

    public virtual string ErrorStatus => string.Empty;


    public bool WaitForResponse { get; set; }


    public virtual bool HasAdvancedPrintingOptions => true;

    public virtual DateEncoder DateEncoder
    {
      get
      {
        return null;
      }
      set {}
    }

    /// <summary>
    /// Pattern shared by the device-backed string properties down to PrintLevel: the getter queries
    /// the device through Request* on every read and stores the reply, while the setter stores the
    /// value and then pushes it through Set*, discarding the string Set* returns.
    /// </summary>
    public string Speed
    {
      get
      {
        _speed = RequestSpeed();
        return _speed;
      }
      set
      {
        _speed = value;
        SetSpeed(_speed);
      }
    }

    public string Density
    {
      get
      {
        _density = RequestDensity();
        return _density;
      }
      set
      {
        _density = value;
        SetDensity(_density);
      }
    }

    public string Resistance
    {
      get
      {
        _resistance = RequestResistance();
        return _resistance;
      }
      set
      {
        _resistance = value;
        SetResistance(_resistance);
      }
    }

    public int LastQuantity { get; set; }

    public string PrintDelay
    {
      get
      {
        _printDelay = RequestPrintDelay();
        return _printDelay;
      }
      set
      {
        _printDelay = value;
        SetPrintDelay(_printDelay);
      }
    }

    /// <summary>
    /// Unlike its neighbours, this property has no backing field and simply passes reads and writes
    /// through.
    /// </summary>
    public string FormatOrientation
    {
      get
      {
        return RequestFormatOrientation();
      }
      set
      {
        SetFormatOrientation(value);
      }
    }

    public string RibbonLength
    {
      get
      {
        _ribbonLength = RequestRibbonLength();
        return _ribbonLength;
      }
      set
      {
        _ribbonLength = value;
        SetRibbonLength(_ribbonLength);
      }
    }

    public string WarningRibbonLength
    {
      get
      {
        _warningRibbonLength = RequestWarningRibbonLength();
        return _warningRibbonLength;
      }
      set
      {
        _warningRibbonLength = value;
        SetWarningRibbonLength(_warningRibbonLength);
      }
    }

    public string Quantity
    {
      get
      {
        _quantity = RequestQuantity();
        return _quantity;
      }
      set
      {
        _quantity = value;
        SetQuantity(_quantity);
      }
    }

    public string PrinterDateTime
    {
      get
      {
        _printerDateTime = RequestPrinterDateTime();
        return _printerDateTime;
      }
      set
      {
        _printerDateTime = value;
        SetPrinterDateTime(_printerDateTime);
      }
    }

    public virtual string NetworkFitted
    {
      get
      {
        _networkFitted = RequestNetworkFitted();
        return _networkFitted;
      }
      set
      {
        _networkFitted = value;
        SetNetworkFitted(_networkFitted);
      }
    }

    public virtual string InhibitLevel
    {
      get
      {
        _inhibitLevel = RequestInhibitLevel();
        return _inhibitLevel;
      }
      set
      {
        _inhibitLevel = value;
        SetInhibitLevel(_inhibitLevel);
      }
    }

    public virtual string PrinterBuffer
    {
      get
      {
        _printBuffer = RequestPrinterBuffer();
        return _printBuffer;
      }
      set
      {
        _printBuffer = value;
        SetPrinterBuffer(_printBuffer);
      }
    }

    public virtual string ErrorLevel
    {
      get
      {
        _errorLevel = RequestErrorLevel();
        return _errorLevel;
      }
      set
      {
        _errorLevel = value;
        SetErrorLevel(_errorLevel);
      }
    }

    /// <summary>
    /// The device is written before the field is updated, so if SetPrintLevel throws, _printLevel
    /// keeps its previous value.
    /// </summary>
    public virtual string PrintLevel
    {
      get
      {
        _printLevel = RequestPrintLevel();
        return _printLevel;
      }
      set
      {
        SetPrintLevel(value);
        _printLevel = value;
      }
    }

    /// <summary>
    /// Raised by CallHelpEventMethod and CallLoadFormat; both check for subscribers first, so
    /// raising with no handler attached does nothing.
    /// </summary>
    public event DelOnUserHelpRequested OnUserHelpRequested;
    public event DelOnLoadFormat OnLoadFormat;


    public virtual string GetFirmwareString(string sSelectedFirmware)
    {
      return "";
    }



    public virtual string CurrentFormat { get; set; }


    public virtual bool TriggerPrint()
    {
      return false;
    }

    /// <summary>
    /// Delegates to GetInternalFontByName, so an unknown default name falls back to the first
    /// supported font at the requested size rather than returning null.
    /// </summary>
    public virtual InternalFont GetDefaultInternalFont(string defaultFontName, float defaultFontSize)
    {
      return GetInternalFontByName(
        defaultFontName,
        defaultFontSize);
    }

    public virtual string RequestNetworkFitted()
    {
      return "";
    }

    public virtual string SetNetworkFitted(string sValue)
    {
      return "";
    }

    public virtual string RequestInhibitLevel()
    {
      return "";
    }

    public virtual string SetInhibitLevel(string sValue)
    {
      return "";
    }

    public virtual string RequestPrinterBuffer()
    {
      return "";
    }

    public virtual string SetPrinterBuffer(string sValue)
    {
      return "";
    }

    public virtual void SetPrintBuffer(string value) {}

    public virtual string RequestErrorLevel()
    {
      return "";
    }

    public virtual string SetErrorLevel(string sValue)
    {
      return "";
    }

    public virtual string RequestStatus()
    {
      return "";
    }

    public virtual string RequestSpeed()
    {
      return "";
    }

    public virtual string SetSpeed(string sValue)
    {
      return "";
    }

    public virtual string RequestDensity()
    {
      return "";
    }

    public virtual string SetDensity(string sValue)
    {
      return "";
    }

    public virtual string RequestResistance()
    {
      return "";
    }

    public virtual string SetResistance(string sValue)
    {
      return "";
    }

    public virtual string RequestRibbonLength()
    {
      return "";
    }

    public virtual string SetRibbonLength(string sValue)
    {
      return "";
    }

    public virtual string RequestWarningRibbonLength()
    {
      return "";
    }

    public virtual string SetWarningRibbonLength(string sValue)
    {
      return "";
    }

    public virtual string RequestQuantity()
    {
      return "";
    }

    public virtual string SetQuantity(string sValue)
    {
      return "";
    }

    public virtual string RequestPrinterDateTime()
    {
      return "";
    }

    public virtual string SetPrinterDateTime(string sValue)
    {
      return "";
    }

    public virtual string SetPrintLevel(string value)
    {
      return "";
    }

    public virtual string GetPrintLevel(string value)
    {
      return "";
    }

    public virtual string RequestPrintLevel()
    {
      return "";
    }

    public virtual string RequestFormatOrientation()
    {
      return "";
    }

    public virtual string SetFormatOrientation(string value)
    {
      return "";
    }

    public virtual string RequestPrintDelay()
    {
      return "";
    }

    public virtual string SetPrintDelay(string printDelay)
    {
      return "";
    }

    public virtual string GetPrinterError(string errorId)
    {
      return "";
    }


    /// <summary>
    ///   <para lang="en">Create Connection to printer.</para>
    /// </summary>
    /// <param name="sConnectionString">printer
    ///   <see cref="T:System.String" /></param>
    /// <returns>Bool</returns>
    public virtual bool CreateConnection(string conType, string sConnectionString)
    {
      // The base implementation opens nothing and always reports success; conType is not used
      // here.
      return true;
    }

    public virtual bool DestroyConnection()
    {
      return true;
    }

    public virtual string CreateSequence(string sequence)
    {
      return "";
    }

    public virtual string SendSequence(string sequence, int iReturnLen)
    {
      return "";
    }

    public virtual byte[] SendSequence(byte[] sequence, int iReturnLen)
    {
      // The byte overload returns an empty array, while the string overload above returns an empty
      // string; the one-argument SendSequence forwards to the string version with a reply length
      // of 0.
      return new byte[0];
    }

    /// <summary>
    /// Sends a command that expects no reply (length 0).
    /// </summary>
    public string SendSequence(string sequence)
    {
      return SendSequence(sequence, 0);
    }

    public virtual byte CreateDocument()
    {
      return 0;
    }

    public virtual byte SaveDocumentToFile(string fileName = "")
    {
      // A call with a single argument binds to this overload, not to the three-parameter one
      // further down, because that one requires overwriteMessage.
      return 0;
    }

    public virtual string GetBase64Document()
    {
      return "";
    }


    public virtual byte SendDocument(ToolStripProgressBar optnlPrgrssBr)
    {
      return 0;
    }


    /// <summary>
    ///   <para lang="en">Generate string.</para>
    /// </summary>
    /// <param name="oldText">text</param>
    /// <param name="iLength">length</param>
    /// <returns>
    ///   <see cref="T:System.String" />
    /// </returns>
    public virtual string MakeXChars(string oldText, int iLength)
    {
      // Null and empty input both return an empty string, so an empty value is not padded out to
      // iLength spaces.
      if (!string.IsNullOrEmpty(oldText))
      {
        // Characters outside the allowed set are removed before the length is adjusted, so the
        // width counts only surviving characters: "Hello World!" with iLength 5 becomes
        // "HelloWorld" and is then cut to "Hello", while "ab" with iLength 4 is padded to "ab"
        // followed by two spaces.
        oldText = RemoveSpecialCharacters(oldText);
        if (oldText.Length > iLength)
          oldText = oldText.Substring(0, iLength);
        if (oldText.Length < iLength)
          oldText = oldText.PadRight(iLength, Convert.ToChar(" "));

        return oldText.Replace(",", ".");
      }

      return "";
    }


    /// <summary>
    /// Produces exactly one byte per character: codes up to 255 map straight to their byte, and
    /// anything higher becomes a space, so "a€" (where € is 8364) gives 0x61 0x20. sString must not
    /// be null.
    /// </summary>
    public virtual byte[] StringToByteArray(string sString)
    {
      int i = 0;
      int iLen = sString.Length;

      byte[] bArray = new byte[iLen];
      for (; i < iLen; i++)
        if (Convert.ToInt32(sString[i]) <= 255)
          bArray[i] = Convert.ToByte(sString[i]);
      else
          bArray[i] = _bSpaceChar;
      return bArray;
    }


    /// <summary>
    /// Builds a byte list in which characters up to 255, except backslash (92), pass through as
    /// single bytes; the list is then decoded with code page 1252. Backslash and every character
    /// above 255 are written as an escape built from DecToHex.
    /// </summary>
    public virtual string Unicode(string value)
    {
      if (value.Length == 0) return value;

      ArrayList byLArray = new ArrayList();

      int i = 0;
      int iLen = value.Length;
      while (i < iLen)
      {
        int i1 = Convert.ToInt32(value[i]);
        if ((i1 <= 255) && (i1 != 92))
        {
          byLArray.Add(Convert.ToByte(value[i]));
        }
        else
        {
          // The escape is assembled as prefix, uppercase hex and ")>"; for example € (8364)
          // becomes \<UNIC(0x20AC)> and a backslash becomes \<UNIC(0x5C)>.
          string s1 = @"\<UNIC(0x";
          byte[] bA1 = StringToByteArray(s1);
          foreach (byte by in bA1)
            byLArray.Add(by);
          s1 = DecToHex(i1);
          bA1 = StringToByteArray(s1);
          foreach (byte by in bA1)
            byLArray.Add(by);
          s1 = ")>";
          bA1 = StringToByteArray(s1);
          foreach (byte by in bA1)
            byLArray.Add(by);
        }

        i++;
      }

      byte[] bA = new byte[byLArray.Count];
      byLArray.CopyTo(bA);
      return Encoding.GetEncoding(1252).GetString(bA);
    }

    /// <summary>
    /// The inverse of StringToByteArray for codes up to 255: each byte becomes the character with
    /// the same code, so 0x41 0xE4 gives "Aä".
    /// </summary>
    public virtual string ByteArrayToString(byte[] bArray)
    {
      string sResultString = "";
      int i = 0;
      int iLen = bArray.Length;
      while (i < iLen)
      {
        sResultString = sResultString + Convert.ToChar(bArray[i]).ToString();
        i++;
      }

      return sResultString;
    }


    public virtual void ShowPrinterDialog(PrinterAction action) {}
    

    public virtual void ShowFontInstallerDialog(Form form) {}

    /// <summary>
    /// Settings are created and loaded only when the flag is true. If LoadPrinterConfig throws, the
    /// error is logged and swallowed, and oPrinterConfig stays assigned even though loading failed.
    /// </summary>
    public virtual void CreatePrinterConfig(string
        printerName,
      string printerModel,
      bool savePrinterSettingsFromConfig)
    {
      try
      {
        if (savePrinterSettingsFromConfig)
        {
          oPrinterConfig = new PrinterConfig(
            printerName,
            printerModel);
          oPrinterConfig.LoadPrinterConfig();
        }
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
      }
    }

    /// <summary>
    /// An empty speed or density means the stored value is kept. Nothing is saved when saving is
    /// off or no config exists, but when both are present the config is saved even if both strings
    /// are empty.
    /// </summary>
    public virtual void SetPrinterConfig(string sSpeed,
      string sDensity,
      bool savePrinterSettings)
    {
      try
      {
        if (!savePrinterSettings) return;
        if (oPrinterConfig == null) return;
        if (sSpeed != "")
          oPrinterConfig.Speed = sSpeed;
        if (sDensity != "")
          oPrinterConfig.Density = sDensity;
        oPrinterConfig.SavePrinterConfig();
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
      }
    }


    public virtual string GetPrinterConfig()
    {
      return "";
    }

    public InternalFont GetInternalFontByName(string intName)
    {
      // Uses a default size of 10 when none is given.
      return GetInternalFontByName(intName, 10);
    }

    /// <summary>
    /// Names are compared case-insensitively. A match on both name and style returns at once;
    /// otherwise the last font with the same name wins, because each later match overwrites
    /// tmpIntFont. For example, with Arial Regular and Arial Bold supported, a request for Arial
    /// Italic returns a clone of Arial Bold.
    /// </summary>
    public InternalFont GetInternalFontEquivalent(Font windowsFont)
    {
      InternalFont[] tmpSupFonts = SupportedFonts;

      InternalFont tmpIntFont = null;
      foreach (InternalFont intFont in tmpSupFonts)
      {
        if (intFont.DrawingFont.Name.ToLower() == windowsFont.Name.ToLower() &&
          intFont.DrawingFont.Style == windowsFont.Style) return intFont.Clone();
        if (intFont.DrawingFont.Name.ToLower() == windowsFont.Name.ToLower())
          tmpIntFont = intFont.Clone();
      }

      if (tmpIntFont != null) return tmpIntFont;
      // Look for just the same family name
      // Didn't find it, return the first one 
      if (tmpSupFonts.Length != 0) return tmpSupFonts[0];
      return null;
    }

    /// <summary>
    /// Each candidate is cloned before its size is changed, so the entries in SupportedFonts are
    /// never altered. A match on either PrinterFontName or DrawingFont.Name, ignoring case, wins.
    /// When nothing matches, or an exception is logged, the first supported font is returned at the
    /// requested size.
    /// </summary>
    public InternalFont GetInternalFontByName(string intName, float fSize)
    {
      int i = 0;
      try
      {
        if ((SupportedFonts == null) || (SupportedFonts.Length == 0))
          return null;

        while (i < SupportedFonts.Length)
        {
          InternalFont intFont = SupportedFonts[i].Clone();
          if ((intFont.PrinterFontName.ToLower() == intName.ToLower()) ||
            (intFont.DrawingFont.Name.ToLower() == intName.ToLower()))
          {
            intFont.FontSize = fSize;
            return intFont;
          }

          i++;
        }
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
      }

      if (SupportedFonts != null)
      {
        InternalFont intFont1 = SupportedFonts[0].Clone();
        intFont1.FontSize = fSize;
        return intFont1;
      }

      return null;
    }


    /// <summary>
    /// Readable-text placement check: an Unset position is always accepted, a Bottom position is
    /// accepted only with Center alignment, and any other position is rejected. For example, Top
    /// with Center returns false, and Unset with Left returns true.
    /// </summary>
    public virtual bool IsSupportedBarcode(BarcodeProxy oCode)
    {
      bool bIsReadableSupported = oCode.ReadableAlignment == AlignmentPositions.Center;
      if (oCode.ReadablePosition != AlignmentPositions.Bottom) bIsReadableSupported = false;
      if (oCode.ReadablePosition == AlignmentPositions.Unset) bIsReadableSupported = true;

      return bIsReadableSupported;
    }

    public virtual Bitmap RequestPostViewImage(ProgressBar optionalProgressBar,
      int head)
    {
      return Properties.Resources.noImage;
    }

    public virtual byte[] ConvertToImageArray(PrintableObject obj, float faktor = 12f)
    {
      // The object is rendered at the given scale, which defaults to 12, and then packed to 1-bit
      // data by ImageToByteArray.
      Bitmap img = obj.ObjectToBitmap(faktor);
      return ImageToByteArray(img);
    }

    /// <summary>
    /// Two passes. The first copies the red byte of each 3-byte pixel into tmp, indexed by byte
    /// column; the second turns each value into a bit (red 255 gives 0, any other value gives 1)
    /// and packs the bits eight per byte with the most significant bit first. If the packing fails,
    /// the error is logged and null is returned.
    /// </summary>
    public virtual unsafe byte[] ImageToByteArray(Bitmap bmap)
    {
      int xC = 0;
      int yC = 0;
      int tmpC = 0;

      int w = (bmap.Width) * 3; //1 Pixel = 3 Bytes
      int h = bmap.Height;

      byte[,] tmp = new byte[w, h];
      BitmapData bd = bmap.LockBits(new Rectangle(0,
          0,
          w / 3,
          h),
        ImageLockMode.ReadWrite,
        bmap.PixelFormat);
      byte* curpos;

      curpos = ((byte*) bd.Scan0);
      for (yC = 0; yC < h; yC++)
      {
        for (xC = 0; xC < w; xC += 3)
        {
          // Rows start every bd.Stride bytes, which is Width * 3 rounded up to a multiple of 4.
          PixelData* pixel = (PixelData*) (curpos + xC + (yC * bd.Stride));
          // Only the red channel is looked at, so a pure red pixel (255, 0, 0) counts as white,
          // just as a white pixel does.
          tmp[xC, yC] = (*pixel).Red;
        }
      }

      bmap.UnlockBits(bd);

      //2Convert to Byte-Array (Bits)
      w = bmap.Width;
      xC = 0;
      yC = 0;
      StringBuilder strb = new StringBuilder();
      // The size is the number of whole bytes in Width times Height bits. Bits run on across rows
      // without padding, so a leftover group of fewer than eight bits at the end is dropped: a 10
      // x 2 image gives 20 bits, fills 2 bytes, and loses the last 4 bits.
      byte[] bArray = new byte[(int) ((w / 8F) * h)];
      try
      {
        for (yC = 0; yC < h; yC++)
        {
          for (xC = 0; xC < (w * 3); xC += 3)
          {
            strb.Append(tmp[xC,
                  yC] ==
                255
                ? "0"
                : "1");
            if (strb.Length == 8)
            {
              // Because the array starts at zero, += acts like an assignment here; Convert.ToByte
              // with base 2 reads "10000000" as 128.
              bArray[tmpC] += Convert.ToByte(strb.ToString(), 2);
              strb.Remove(0,
                strb.Length);
              tmpC++;
            }
          }
        }
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
        return null;
      }

      return bArray;
    }

    /// <summary>
    /// CallHelpEventMethod passes this text to help handlers, so a derived driver that overrides
    /// ToString changes what those handlers receive.
    /// </summary>
    public override string ToString()
    {
      return "PrinterDriver";
    }

    public void CallHelpEventMethod()
    {
      if (OnUserHelpRequested != null)
        OnUserHelpRequested(ToString());
    }

    /// <summary>
    /// Sends a font query through the virtual CreateSequence and SendSequence, passing -2 as the
    /// reply length, and then reads the reply as pairs of number and file name. With the base
    /// stubs, the reply is empty, so splitting it gives a single entry, the pair loop never runs,
    /// and the result is an empty list.
    /// </summary>
    public List<InstalledFontObj> RequestFontList()
    {
      List<string> results = new List<string>();
      string request = CreateSequence("UDTÿ");
      string value = SendSequence(request,
        -2);
      // The reply is split at the byte 0xFF; entries are then read in pairs of number and file name.
      results.AddRange(value.Split("\xFF".ToCharArray()));

      List<InstalledFontObj> fonts = new List<InstalledFontObj>();
      fonts.Clear();
      // A last entry without a file name (an odd count) is skipped.
      for (int i = 0; i + 1 < results.Count; i = i + 2)
      {
        string nr = results[i];
        string file = results[i + 1];

        if (nr.Length > 0)
        {
          // Only the first character of the number is used: subtracting 48 (ASCII '0') turns "3"
          // into 3, and "12" also yields 1. Characters below '0' give a negative value and are
          // skipped, while letters pass the check.
          int fs = Encoding.ASCII.GetBytes(nr.Substring(0,
            1))[0] - 48;
          if (fs >= 0)
          {
            InstalledFontObj obj = new InstalledFontObj { Nr = fs.ToString(CultureInfo.InvariantCulture) };
            // Seven fixed file names are left out of the list; every other entry gets its display
            // name from the installed font file, or keeps the file name if no such file is found.
            if (file != "ocr-b_3" &&
              file != "gill" &&
              file != "helvet_2" &&
              file != "gothic_2" &&
              file != "aribd_2" &&
              file != "arial_2" &&
              file != "ocr-a_2")
            {
              obj.Fontname = GetFontNameByWindowsName(file);
              obj.Fontfile = obj.Fontname;
              fonts.Add(obj);
            }
          }
        }
      }

      return fonts;
    }

    /// <summary>
    ///   For Windows and Driver's fonts may be different, so we need to transform them somehow
    /// </summary>
    /// <param name="sFontName"></param>
    /// <returns></returns>
    public virtual string ConvertFontName(string sFontName)
    {
      if (sFontName == "Arial MT")
        sFontName = "Arial";
      if (sFontName == "Gill Sans")
        sFontName = "Gill Sans Bold";
      if (sFontName == "Helvetica LT")
        sFontName = "Helvetica";
      if (sFontName == "OCR B Std")
        sFontName = "OCRb";
      if (sFontName == "OCRA LT A")
        sFontName = "OCR-A";

      return sFontName;
    }


    public virtual string GetTextExpression(DataSourceProxy oProxy,
      bool bTagOnly,
      bool bSequenceOnly = false)
    {
      return "";
    }

    public virtual string GetDataSourceSequenceString(DataSourceProxy oDsp,
      BarcodeProxy oBarcode = null,
      bool bAddValue = true)
    {
      return "";
    }

    public virtual string GetDataSourceSequence(DataSourceProxy oDsp,
      string sField,
      BarcodeProxy oBarcode = null,
      bool bAddValue = true)
    {
      return "";
    }

    public virtual int GetDataSourceNumber(DataSourceProxy dataSourceProxy)
    {
      return 0;
    }

    public event DelDriver OnPrinterDisconnected;


    public void RaisePrinterDisconnected()
    {
      if (OnPrinterDisconnected != null)
        OnPrinterDisconnected(this);
    }


    public event DelPrinterEvent OnRaiseMessage;


    /// <summary>
    /// The message is raised first, then IsConnected is cleared, then the disconnect event fires,
    /// so disconnect handlers already see IsConnected as false. The disconnect steps run only when
    /// a message handler is attached.
    /// </summary>
    public void RaiseMessage(string message,
      bool raiseDisconnect = false)
    {
      if (OnRaiseMessage != null)
      {
        OnRaiseMessage(this,
          message);
        if (raiseDisconnect)
        {
          IsConnected =
            false;
          RaisePrinterDisconnected();
        }
      }
    }

    public virtual byte[] RequestFormat(ProgressBar optionalProgressBar,
      int head)
    {
      return new byte[0];
    }

    public void CallLoadFormat(string format)
    {
      if (OnLoadFormat != null)
        OnLoadFormat(format);
    }

    public virtual string GetSlot()
    {
      return "";
    }

    public virtual List<PrinterVariable> RequestVariables()
    {
      return new List<PrinterVariable>();
    }

    public virtual List<PrinterVariable> FreeVariables()
    {
      return new List<PrinterVariable>();
    }

    public virtual bool SaveVariable(PrinterVariable variable,
      string newvalue)
    {
      return false;
    }

    public virtual byte[] SendBytes(byte[] bytes,
      int iTimeout)
    {
      return new byte[0];
    }

    public virtual bool SetSlot(int slot)
    {
      return false;
    }

    /// <summary>
    /// The base ignores the culture and returns the key unchanged, so keys show up as their own
    /// text until a derived driver supplies translations.
    /// </summary>
    public virtual string GetString(string key,
      CultureInfo culture)
    {
      return key;
    }

    public virtual bool ReadyToPrint()
    {
      return true;
    }

    public virtual bool IsIM()
    {
      return true;
    }


    public virtual string ResetErrors()
    {
      return "";
    }


    /// <summary>
    ///   Returns all errors of connected printer, if a specific error-id is set, only this error-description will
    ///   be returned
    /// </summary>
    /// <param name="errorId">Error-Identification</param>
    /// <returns></returns>
    public virtual string GetPrinterErrors(string errorId = "")
    {
      return "";
    }

    public virtual byte SaveDocumentToFile(string path,
      string overwriteMessage,
      bool silent = false)
    {
      // FileInfo does not check that the file exists, so SavedNativeFile records the path even
      // though the base writes nothing.
      SavedNativeFile = new FileInfo(path);
      return 0;
    }

    /// <summary>
    ///   For FileNames and descriptions with special chars
    /// </summary>
    /// <returns></returns>
    public static string RemoveSpecialCharacters(string str)
    {
      // Keeps only ASCII letters, digits and the characters _ . ( ) + -; everything else,
      // including spaces, commas, slashes and letters such as ä, is removed, so "Label 1/ä.txt"
      // becomes "Label1.txt". A null argument makes Regex.Replace throw ArgumentNullException.
      return Regex.Replace(str,
        "[^a-zA-Z0-9_.()+-]+",
        "",
        RegexOptions.Compiled);
    }

    public static string DecToHex(int decValue)
    {
      // Uppercase hex with no prefix and no padding: 255 gives "FF" and 10 gives "A"; negative
      // values appear in their 32-bit two's-complement form, so -1 gives "FFFFFFFF".
      return string.Format("{0:x}",
        decValue).ToUpper();
    }

    public static PrinterDriver CreatePrinterDriver(string sPrinterDriver,
      string sModel)
    {
      // The concrete driver is always the one type loaded from WELBEVEX.dll in the startup folder;
      // sPrinterDriver is not used.
      ObjectHandle _handle = null;
      string loc = Application.StartupPath + @"\WELBEVEX.dll";

      PrinterDriver printerDriver = null;
      // If the assembly cannot be loaded, the exception passes to the caller; if the loaded type
      // does not derive from PrinterDriver, the cast below throws InvalidCastException.
      _handle = Activator.CreateInstanceFrom(loc,
        "WELBEVEX.NGModels.NGPrinterDriver");

      printerDriver = (PrinterDriver) _handle.Unwrap();

      // The fixed name "Test" and the given model are used to load the saved settings; the flag
      // true makes CreatePrinterConfig both create and load them.
      printerDriver.CreatePrinterConfig("Test",
        sModel,
        true);
      return printerDriver;
    }


    /// <summary>
    ///   converts GS1-String into Format for Zint
    /// </summary>
    /// <param name="input"></param>
    /// <param name="showError"></param>
    /// <param name="xlufnc1"></param>
    /// <param name="fnc1Char"></param>
    /// <returns></returns>
    public static string ConvertToZintGs1(string input,
      bool showError = true,
      bool xlufnc1 = false,
      Char fnc1Char = (char) 0x86)
    {
      // Markers of the form [|A,i,0,1|] for i from 0 to 98 are replaced by the literal text \xFF
      // followed by i, so their brackets and bars are not taken for GS1 syntax during parsing; the
      // loop near the end restores them.
      for (int i = 0; i < 99; i++)
        input = input.Replace(("[|A," + i.ToString() +
            ",0,1|]"),
          "\\xFF" + i.ToString());

      htZintGS1.Clear();
      // The key joins the marker-replaced input and the three options with '#' separators.
      string sIndex = input +
        "#" +
        showError +
        "#" +
        xlufnc1 +
        "#" +
        fnc1Char;
      if (htZintGS1.ContainsKey(sIndex))
        return htZintGS1[sIndex];
      string sResult = "";
      // Parsing and the final Add happen while holding a lock on the shared static dictionary.
      lock (htZintGS1)
      {
        // Parenthesised input skips AI parsing: {FNC1} and {GS} are removed, parentheses become
        // brackets, and newlines are stripped, with a single "\n" appended. For example,
        // "{FNC1}(01)12345678901231(10)ABC" becomes "[01]12345678901231[10]ABC\n". This path
        // returns before anything is stored in htZintGS1.
        if (input.StartsWith("{FNC1}(")) // Not normal GS1
        {
          return (input.Replace("{FNC1}",
                  "")
                .Replace("(",
                  "[")
                .Replace(")",
                  "]")
                .Replace("\n",
                  "") + "\n")
            .Replace("{GS}",
              "")
            .Replace("(",
              "[")
            .Replace(")",
              "]")
            .Replace("\n",
              "") +
            "\n";
        }

        #region Normal GS1-Encoding

        try
        {
          string path =
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
            Path.DirectorySeparatorChar +
            "Tortalin" +
            Path.DirectorySeparatorChar +
            "aDesign" +
            Path.DirectorySeparatorChar +
            "AIListe_en.xml";
          // The AI definitions are read from the first of two fixed files under the local
          // application data folder; if neither file exists, no file is read here.
          if (File.Exists(path))
            AiManager.GetInstance()
              .ReadFile(path);
          else
          {
            path =
              Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
              Path.DirectorySeparatorChar +
              "Tortalin" +
              Path.DirectorySeparatorChar +
              "FormatConverter" +
              Path.DirectorySeparatorChar +
              "AIListe_en.xml";
            if (File.Exists(path))
              AiManager.GetInstance()
                .ReadFile(path);
          }

          List<AiReader.ApplicationIdentifier> foundedApplications = new List<AiReader.ApplicationIdentifier>();
          // The input is split at each {FNC1}. Every later piece is one AI string: a final piece
          // with no "|]" has its carriage returns removed, a piece containing "|]" is split
          // further by GetParts, and any other piece is kept whole.
          // "X{FNC1}0112345678901231{FNC1}10ABC" gives prefix "X" and parts "0112345678901231" and
          // "10ABC".
          string[] gs1parts = input.Split(new[]
          {
            "{FNC1}"
          },
            StringSplitOptions.None);
          List<string> singlepartvalues = new List<string>();
          int looppart = 0;
          foreach (string part in gs1parts)
          {
            if (looppart > 0)
            {
              if (looppart == gs1parts.Length - 1 && !part.Contains("|]"))
                singlepartvalues.Add(part.Replace("\r",
                  ""));
              else if (part.Contains("|]"))
                singlepartvalues.AddRange(GetParts(part));
              else
                singlepartvalues.Add(part);
            }
            else
              sResult +=
                part; //*** Erster Teil ist ist immer der Barcode, der mit GS1 nichts zu tun hat

            looppart++;
          }

          foreach (string part in singlepartvalues)
          {
            if (part.Length != 0)
            {
              int iPos = 0;
              bool searchNext = true;

              // Walks each part from position iPos, trying the AIs in AiList order; the first ID
              // that matches at iPos wins. A variable-length last field takes the rest of the part
              // and ends the scan. A fixed field takes its length and moves on while text remains.
              // Exceptions are swallowed, so a failing AI is simply skipped.
              while (searchNext)
              {
                searchNext = false;
                foreach (AiReader.ApplicationIdentifier application in AiManager.GetInstance().AiList)
                  try
                  {
                    int iAILgt = application.AI_NumberLength;
                    if (application.NeedsTag) iAILgt--;
                    // The ID is zero-padded to its digit count, less one when a tag digit follows.
                    // For an entry with AI_NumberLength 4 and NeedsTag, only three digits are
                    // compared, so "3103..." matches ID 310 and "3" becomes ParsedTag.
                    string icheck = application.AI_ID.ToString("D" + iAILgt);

                    // The part must be longer than the ID, so an AI with no data after it is never
                    // matched.
                    if (part.Length > iPos + iAILgt && part.Substring(iPos,
                        iAILgt) ==
                      icheck)
                    {
                      //*** looking for Variable Fields
                      if (application.InputFields[application.InputFields.Length - 1].HasVariableLength)
                      {
                        application.InputFields[application.InputFields.Length - 1].ParsedValue =
                          part.Substring(iPos + application.AI_NumberLength);
                        if (application.NeedsTag) application.InputFields[application.InputFields.Length - 1].ParsedTag =
                          part.Substring(iPos + application.AI_NumberLength - 1,
                            1);
                        foundedApplications.Add(application);
                        break;
                      }

                      //*** Find Variable length, add to String
                      string sValueOfInput = (part + new string(' ', application.InputFields[0].Length)).Substring(iPos + application.AI_NumberLength,
                        application.InputFields[application.InputFields.Length - 1].Length);
                      application.InputFields[application.InputFields.Length - 1].ParsedValue =
                        sValueOfInput;
                      if (application.NeedsTag) application.InputFields[application.InputFields.Length - 1].ParsedTag =
                                           part.Substring(iPos + application.AI_NumberLength -
                          1,
                            1);
                      iPos += application.AI_NumberLength + sValueOfInput.Length;
                      foundedApplications.Add(application);
                      if (iPos < part.Length)
                        searchNext = true;
                      break;
                    }
                  }
                  catch (Exception)
                  {
                  }
              }
            }
          }

          int index = 0;
          // When xlufnc1 is set, the FNC1 character goes straight after the prefix and, for AIs
          // with AppendFNC1, after their value as well.
          if (xlufnc1) sResult += fnc1Char;

          foreach (AiReader.ApplicationIdentifier application in foundedApplications)
          {
            int iAILgt = application.AI_NumberLength;
            if (application.NeedsTag)
            {
              iAILgt--;
              // Each AI is written as its bracketed ID, with its tag inside the brackets when it
              // has one, followed by the trimmed value. A value that opens with "[" but has no
              // closing "]" gets one added. The example above becomes "X[01]12345678901231[10]ABC"
              // before the ending is added.
              sResult = sResult + "[" +
                application.AI_ID.ToString("D" + iAILgt) +
                application.InputFields[application.InputFields.Length - 1].ParsedTag +
                "]";
            }
            else
              sResult = sResult + "[" +
                application.AI_ID.ToString("D" + iAILgt) +
                "]";

            if (application.InputFields[application.InputFields.Length - 1].ParsedValue.Trim().StartsWith("[") &&
              !application.InputFields[application.InputFields.Length - 1].ParsedValue.Trim().EndsWith("]"))
              sResult += application.InputFields[application.InputFields.Length - 1].ParsedValue.Trim() +
                "]";
            else
              sResult += application.InputFields[application.InputFields.Length - 1].ParsedValue.Trim();
            if (xlufnc1 && application.AppendFNC1) sResult += fnc1Char;
            index++;
          }

          //End Text
          string[] sTarget = input.Split(new[] {"\r"},
            StringSplitOptions.None);
          if (sTarget.Length > 1)
          {
            foreach (string sPart in sTarget)
            {
              if (!sPart.StartsWith("B,"))
                sResult = sResult + "\r" + sPart;
            }
          }

          sResult += "\r";
        }
        catch (Exception err)
        {
          // With showError false, a failure is neither shown nor logged, and whatever sResult
          // holds at that point still goes on to marker restoration and storage.
          if (showError)
          {
            MessageBox.Show("GS1-Error" +
              Environment.NewLine +
              err.Message,
              Application.ProductName,
              MessageBoxButtons.OK,
              MessageBoxIcon.Asterisk,
              MessageBoxDefaultButton.Button1);
            Logger.Log(err,
              "",
              "PrinterDriver");
          }
        }

        #endregion

        for (int i = 0; i < 99; i++)
          sResult = sResult.Replace(("\\xFF" +
              i.ToString()),
            "[|A," + i.ToString() +
            ",0,1|]");
        htZintGS1.Add(sIndex,
          sResult);
      }

      return sResult;
    }


    /// <summary>
    /// Splits at ']' and puts the bracket back on pieces ending in '|', trimming each piece, so
    /// "AB[|X|]CD" becomes "AB[|X|]" and "CD". Pieces without a marker lose their ']'.
    /// </summary>
    private static IEnumerable<string> GetParts(string inp)
    {
      List<string> r = new List<string>();

      string[] pis = inp.Split(']');
      foreach (string pi in pis)
      {
        string apndstr = pi;
        if (pi.EndsWith("|",
          StringComparison.Ordinal))
          apndstr += "]";
        r.Add(apndstr.Trim());
      }

      return r;
    }

    /// <summary>
    ///   Get WindowsName from font filename
    /// </summary>
    /// <returns></returns>
    private string GetFontNameByWindowsName(string fontName)
    {
      string r = fontName;
      string fontpath =
        Environment.GetFolderPath(Environment.SpecialFolder.System)
          .ToLower()
          .Replace("system32",
            "fonts");
      string pf = fontpath + Path.DirectorySeparatorChar + fontName + ".ttf";
      if (!File.Exists(pf))
        pf = fontpath + Path.DirectorySeparatorChar + fontName + ".otf";
      if (File.Exists(pf))
      {
        System.Windows.Media.GlyphTypeface k =
          new System.Windows.Media.GlyphTypeface(new Uri(pf));
        r = k.Win32FamilyNames[new CultureInfo("en-us")];
        string r2 = k.Win32FaceNames[new CultureInfo("en-us")];
        Console.WriteLine("Font: " + r + " " + r2);
      }

      return r;
    }

    public virtual string GetVariablePrefix(DataSourceProxy dsp,
      string variable)
    {
      return variable;
    }

    public virtual DateTable RequestDateTable(int value)
    {
      return default(DateTable);
    }

    public virtual void SendStop() {}

    public virtual bool TreatAsGraphic(object oMyGraph,
      string type,
      string subtype)
    {
      return false;
    }

    /// <summary>
    ///   Load the fonts that are supported by the driver (useful when the printer has changeable font options)
    /// </summary>
    /// <returns>An internal font</returns>
    public virtual InternalFont[] ReloadSupportedFonts()
    {
      return SupportedFonts;
    }

    /// <summary>
    ///   Tell the printer to stop sending data for this transaction.
    ///   Buffer data and see whether there's a new object to print (check in again after this).
    ///   If there is, print next object.
    /// </summary>
    /// <returns></returns>
    public virtual bool BeginTransaction()
    {
      return true;
    }

    /// <summary>
    ///   This creates printable object from the array of data
    ///   Resume transfer. If there's no object, print out label, return.
    /// </summary>
    /// <returns>true - there's no object - last element</returns>
    public virtual bool CommitTransaction(bool resetDefaults = false)
    {
      return true;
    }

    /// <summary>
    /// Splits at every non-overlapping occurrence of the separator sequence and always returns at
    /// least one part. Separators at the ends or next to each other produce empty parts, so
    /// {1,0,2,0,0,3} split by {0} gives {1}, {2}, {} and {3}.
    /// </summary>
    public static byte[][] Separate(byte[] source,
      byte[] separator)
    {
      var Parts = new List<byte[]>();
      var Index = 0;
      byte[] Part;
      for (var I = 0; I < source.Length; ++I)
      {
        if (Equals(source,
          separator,
          I))
        {
          Part = new byte[I - Index];
          Array.Copy(source,
            Index,
            Part,
            0,
            Part.Length);
          Parts.Add(Part);
          Index = I + separator.Length;
          I += separator.Length - 1;
        }
      }

      Part = new byte[source.Length - Index];
      Array.Copy(source,
        Index,
        Part,
        0,
        Part.Length);
      Parts.Add(Part);
      return Parts.ToArray();
    }

    /// <summary>
    /// Returns false once the separator would run past the end of source, so a partial separator at
    /// the tail is not counted as a match.
    /// </summary>
    private static Boolean Equals(byte[] source,
      byte[] separator,
      int index)
    {
      for (int i = 0; i < separator.Length; ++i)
        if ((index + i >= source.Length) ||
          (source[index + i] !=
            separator[i]))
          return false;
      return true;
    }

    /// <summary>
    /// All runs of digits are joined, and a leading '-' after trimming makes the result negative:
    /// "-12ab34" gives -1234, "abc" gives 0 and null gives 0. Joined digits beyond the int range
    /// make int.Parse throw OverflowException, which is not caught here.
    /// </summary>
    public static int Val(string value)
    {
      string fmtStrNumber = string.Empty;

      if (value == null) return 0;

      fmtStrNumber = Regex.Matches(value,
          @"\d+").Cast<Match>()
        .Aggregate(fmtStrNumber,
          (current,
            match) => current + match);

      if (fmtStrNumber == "") fmtStrNumber = "0";

      if (value.Trim()
        .StartsWith("-")) return -int.Parse(fmtStrNumber);

      return int.Parse(fmtStrNumber);
    }

    public virtual bool SendRawData(byte[] bData)
    {
      // The base never sends data and always returns false.
      try
      {
        return false;
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
        return false;
      }
    }

    public virtual byte[] RequestDeviceConfiguration(string configKey,
      bool useCaching = true)
    {
      return new byte[0];
    }

    public virtual List<string> GetDeviceInfoNames()
    {
      return new List<string>();
    }

    public virtual string RequestDeviceConfigurationString(string configKey)
    {
      return "";
    }

    public virtual byte[] RequestDeviceConfigurationValueType(string configKey)
    {
      return new byte[0];
    }

    public virtual byte[] RequestConfiguration(string configKey)
    {
      return new byte[0];
    }

    public virtual string RequestConfigurationString(string configKey)
    {
      return "";
    }

    public virtual byte[] SetConfiguration(string configKey,
      byte[] newValue)
    {
      // The base ignores newValue and returns the current value read through RequestConfiguration.
      return RequestConfiguration(configKey);
    }

    public virtual bool SetConfigurationString(string configKey,
      string newValue)
    {
      // The base never writes anything; it reports true only when the current value already equals
      // newValue.
      return RequestConfigurationString(configKey) == newValue;
    }

    public virtual List<string> GetPropertyNames()
    {
      return new List<string>();
    }

    /// <summary>
    /// An empty filter returns every name in its original order; otherwise only names found in the
    /// filter are kept, sorted with the default string comparer. For example, names {"b","a","c"}
    /// with filter {"c","a"} give {"a","c"}.
    /// </summary>
    public List<string> GetPropertyNames(List<string> configurationKeys)
    {
      List<string> PropertyNames = GetPropertyNames();
      if (configurationKeys.Count == 0) return PropertyNames;

      return PropertyNames.Where(configurationKeys.Contains)
        .OrderBy(q => q)
        .ToList();
    }

    public virtual List<string> RequestConfigurationCategory(ConfigurationCategory category,
      List<string> configurationCategoryeys)
    {
      return new List<string>();
    }

    public virtual List<string> RequestDebugConfigurationKeys()
    {
      return new List<string>();
    }

    /// <summary>
    /// A null name throws before the try block. Other names are lowercased with the invariant
    /// culture and matched against GetPropertyNames; the first match is passed on in its original
    /// casing. An unknown name, or an exception that gets logged, returns false.
    /// </summary>
    public bool SetProperty(string propertyName,
      string propertyValue)
    {
      if (propertyName == null)
      {
        throw
          new ArgumentNullException("propertyName");
      }

      try
      {
        propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
        foreach (string s in GetPropertyNames())
        {
          if (s.ToLower(CultureInfo.InvariantCulture) == propertyName)
            return SetConfigurationString(s,
              propertyValue);
        }
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
      }

      return false;
    }

    /// <summary>
    /// A null name throws inside the try block, so it is logged and the method returns an empty
    /// string.
    /// </summary>
    public string GetProperty(string propertyName)
    {
      try
      {
        propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
        foreach (string s in GetPropertyNames())
        {
          if (s.ToLower(CultureInfo.InvariantCulture) == propertyName)
            return RequestConfigurationString(s);
        }
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
      }

      return "";
    }

    /// <summary>
    /// Each value is fetched through GetProperty, which walks the name list again. Duplicate names
    /// from GetPropertyNames would make Dictionary.Add throw, and that exception is not caught
    /// here.
    /// </summary>
    public List<KeyValuePair<string, string>> GetAllProperties()
    {
      Dictionary<string, string> myDic = new Dictionary<string, string>();
      List<KeyValuePair<string, string>> myList = new List<KeyValuePair<string, string>>();
      foreach (string s in GetPropertyNames()) myDic.Add(s,
        GetProperty(s));
      foreach (var myDicPair in myDic) myList.Add(myDicPair);
      return myList;
    }

    /// <summary>
    /// Looks the name up in RequestConfigurationKeys rather than GetPropertyNames. The value-type
    /// bytes are decoded as UTF-8 with each NUL turned into ';', so bytes "mm\09" become "mm;9".
    /// </summary>
    public string GetPropertyAttributes(string propertyName)
    {
      try
      {
        propertyName = propertyName.ToLower(CultureInfo.InvariantCulture);
        foreach (string s in RequestConfigurationKeys())
        {
          if (s.ToLower(CultureInfo.InvariantCulture) == propertyName)
            return Encoding.UTF8.GetString(RequestConfigurationValueType(s)).Replace('\0',
              ';');
        }
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
      }

      return "";
    }

    /// <summary>
    /// A null name stays null and never equals a lowercased key, so it returns an empty string.
    /// Unlike its neighbours this method has no try block, so exceptions from the device calls
    /// reach the caller.
    /// </summary>
    public string GetDeviceInfoAttributes(string deviceInfoName)
    {
      deviceInfoName = deviceInfoName?.ToLower(CultureInfo.InvariantCulture);
      foreach (string s in GetDeviceInfoNames())
      {
        if (s.ToLower(CultureInfo.InvariantCulture) == deviceInfoName)
          return Encoding.UTF8.GetString(RequestDeviceConfigurationValueType(s)).Replace('\0',
            ';');
      }

      return "";
    }

    public string GetDeviceInfo(string deviceInfoName)
    {
      try
      {
        deviceInfoName = deviceInfoName.ToLower(CultureInfo.InvariantCulture);
        foreach (string s in GetDeviceInfoNames())
        {
          if (s.ToLower(CultureInfo.InvariantCulture) == deviceInfoName)
            return RequestDeviceConfigurationString(s);
        }
      }
      catch (Exception err)
      {
        Logger.Log(err, "", this);
      }

      return "";
    }

    /// <summary>
    /// Uses the same filter-and-sort rule as GetPropertyNames(List&lt;string&gt;), but applied to
    /// RequestConfigurationKeys.
    /// </summary>
    public List<string> RequestConfigurationKeys(List<string> configurationKeys)
    {
      List<string> PropertyNames = RequestConfigurationKeys();
      if (configurationKeys.Count == 0) return PropertyNames;

      return PropertyNames.Where(configurationKeys.Contains)
        .OrderBy(q => q)
        .ToList();
    }

    public virtual List<string> RequestConfigurationKeys()
    {
      return new List<string>();
    }

    public virtual List<string> RequestDeviceInfoKeys()
    {
      return new List<string>();
    }

    public virtual byte[] RequestConfigurationValueType(string configKey)
    {
      return new byte[0];
    }

    public virtual DEVICEINFO_TYPE GetDeviceInfoType(string deviceInfoKey,
      byte[] bytes)
    {
      // Byte 0 is the idle-only flag and byte 1 is the debug flag; after them come NUL-separated
      // unit and type-range texts. For example, {1,0,'m','m',0,'9'} gives IDLE_ONLY true, DEBUG
      // false, UNIT "mm" and TYPE_RANGE "9". Input with fewer than two bytes or no separator
      // throws IndexOutOfRangeException.
      byte[][] data = Separate(bytes.Skip(2)
          .ToArray(),
        new byte[]
        {
          0x00
        });
      return new DEVICEINFO_TYPE
      {
        IDLE_ONLY = bytes[0] !=
          0x0,
        DEBUG = bytes[1] !=
          0x0,
        NAME = deviceInfoKey,
        UNIT = Encoding.UTF8.GetString(data.ToArray()[0]),
        TYPE_RANGE = Encoding.UTF8.GetString(data.ToArray()[1])
      };
    }

    public virtual bool DeviceInfoEnabled => true;

    public virtual CONFIG_TYPE GetConfigType(string configKey,
      byte[] bytes)
    {
      // Three flag bytes come first: restart-needed, idle-only and debug. Then unit and type range
      // follow, and everything after the second NUL is joined back with NUL bytes as the default
      // value, since the default may itself contain NULs.
      byte[][] data = Separate(bytes.Skip(3)
          .ToArray(),
        new byte[]
        {
          0x00
        });
      List<byte> data2 = new List<byte>();
      // For {0,1,0,'s',0,'9',0,'1',0,'2'} the parts are "s", "9", "1" and "2", so DEFAULT_VALUE is
      // {'1',0,'2'}; with no part after the type range it is an empty array.
      for (int d = 2; d <
        data.Count();
        ++d)
      {
        if (d > 2) data2.Add(0x0);
        data2.AddRange(data.ToArray()[d]);
      }

      return new CONFIG_TYPE
      {
        RESTART_NEEDED = bytes[0] !=
          0x0,
        IDLE_ONLY = bytes[1] !=
          0x0,
        DEBUG = bytes[2] !=
          0x0,
        NAME = configKey,
        TYPE_RANGE = Encoding.UTF8.GetString(data.ToArray()[1]),
        UNIT = Encoding.UTF8.GetString(data.ToArray()[0]),
        DEFAULT_VALUE = data2.ToArray()
      };
    }

    public virtual byte[] RequestConfigurationDefaultValue(string configKey)
    {
      return new byte[0];
    }

    /// <summary>
    /// Signature of OnPrinterDisconnected, which RaisePrinterDisconnected invokes with this driver.
    /// </summary>
    public delegate void DelDriver(PrinterDriver printerDriver);

    public delegate void DelOnLoadFormat(string formatName);

    public delegate void DelOnUserHelpRequested(string driverName);

    /// <summary>
    /// Signature of OnRaiseMessage; RaiseMessage passes the driver as sender and the message as
    /// eventData.
    /// </summary>
    public delegate void DelPrinterEvent(object sender,
      string eventData);

    /// <summary>
    /// Passed to RequestConfigurationCategory to choose which group of keys to return.
    /// </summary>
    public enum ConfigurationCategory
    {
      All,
      Label,
      Machine,
      Service,
      Communication,
      Spool,
      Hidden
    }

    /// <summary>
    /// Passed to ShowPrinterDialog to choose which dialog a derived driver shows.
    /// </summary>
    public enum PrinterAction
    {
      Default,
      ShowDateTables,
      TimeAndDate
    }

    /// <summary>
    /// Item type of AdvancedLabelProperties, which the constructor sets up as an empty list.
    /// </summary>
    [Serializable]
    public struct strucAdvancedLabelProperties
    {
      /// <summary>
      /// Only alphanumeric characters allowed
      /// </summary>
      public bool Alphanumeric;
      /// <summary>
      /// Default value
      /// </summary>
      public string Default;
      /// <summary>
      /// Key to identify field in database
      /// </summary>
      public string Key;
      /// <summary>
      /// Required format mask
      /// ["0" ... Always a digit is required; "9" ... Always a digit or nothing is required ("1 " will be parsed as "1"," 1" will be as "1"); "L" ... Always an alphanumeric character is required; "?" ... An alphanumeric character or nothing is required (" asdf" will be parsed as "asdf"); "X" ... Anything allowed]
      /// Example formats: ["0-9] ["0000-0000-0000] [9999-9 999 999] [L9999] [???yyyy] [XL???]
      /// </summary>
      public string Mask;
      /// <summary>
      /// Maximum value for numeric fields - also maximum length
      /// </summary>
      public int Max;
      /// <summary>
      /// Minimum value for numeric fields - also minimum length
      /// </summary>
      public int Min;
      /// <summary>
      /// Label description
      /// </summary>
      public string Name;
      /// <summary>
      /// For tags
      /// </summary>
      public string Tag;
      /// <summary>
      /// Hint
      /// </summary>
      public string ToolTipText;
      /// <summary>
      /// Current value
      /// </summary>
      public string Value;
    }

    /// <summary>
    /// Built by GetDeviceInfoType from the flag and text bytes of a device-info value type.
    /// </summary>
    public struct DEVICEINFO_TYPE
    {
      /// <summary>
      /// DEBUG: Should this property be skipped in non-debug mode?
      /// </summary>
      public bool DEBUG;

      /// <summary>
      /// IDLE_ONLY: Does the printer have to be in a certain state before setting this value?
      /// </summary>
      public bool IDLE_ONLY;

      /// <summary>
      /// NAME: Configuration key, a name for this property - via this key the other M95methods can communicate
      /// </summary>
      public string NAME;

      /// <summary>
      /// TYPE_RANGE: Range of acceptable values
      /// 'E': An alphabetic character,
      /// '9': A numeric character,
      /// '-': The following character means 'all of X till Y',
      /// '_': Any character is allowed,
      /// 'Ax': Any byte but x is allowed,
      /// 'x': The byte 0xx (should be used the chars '_Ax' are NOT allowed) - for example 0x0D for carriage return.
      /// Examples: "r_7" different bytes between 'r' and '7',
      /// "c" any character is allowed, "AcE-G" Every alphabetical character but 'c',
      /// "ABC" 'A'... 'C', "c4-5" the characters '4' or '5', "79E-G" '7','9'... , "0x09AE-G" byte value '0x09'
      /// or every alphabetical character but 'E', 'F', or 'G' (meaning 'E', 'F', 'G', '7', '9', horizontal tab).
      /// </summary>
      public string TYPE_RANGE;

      /// <summary>
      /// UNIT: Unit of the configuration property - for example 'bytes'
      /// </summary>
      public string UNIT;
    }

    /// <summary>
    /// Built by GetConfigType from the three flag bytes and the NUL-separated texts of a
    /// configuration value type.
    /// </summary>
    public struct CONFIG_TYPE
    {
      /// <summary>
      /// DEBUG: Should this property be skipped in non-debug mode?
      /// </summary>
      public bool DEBUG;

      /// <summary>
      /// DEFAULT_VALUE: Default value of the configuration property
      /// </summary>
      public byte[] DEFAULT_VALUE;

      /// <summary>
      /// IDLE_ONLY: Does the printer have to be in a certain state before setting this configuration value?
      /// </summary>
      public bool IDLE_ONLY;

      /// <summary>
      /// NAME: Configuration key, a name for this property - via this key the other M95methods can communicate
      /// </summary>
      public string NAME;

      /// <summary>
      /// RESTART_NEEDED: For some property changes the printer has to be restarted
      /// </summary>
      public bool RESTART_NEEDED;

      /// <summary>
      /// TYPE_RANGE: Range of acceptable values
      /// 'E': An alphabetic character,
      /// '9': A numeric character,
      /// '-': The following character means 'all of X till Y',
      /// '_': Any character is allowed,
      /// 'Ax': Any byte but x is allowed,
      /// 'x': The byte 0xx (should be used the chars '_Ax' are NOT allowed) - for example 0x0D for carriage return.
      /// Examples: "r_7" different bytes between 'r' and '7',
      /// "c" any character is allowed, "AcE-G" Every alphabetical character but 'c',
      /// "ABC" 'A'... 'C', "c4-5" the characters '4' or '5', "79E-G" '7','9'... , "0x09AE-G" byte value '0x09'
      /// or every alphabetical character but 'E', 'F', or 'G' (meaning 'E', 'F', 'G', '7', '9', horizontal tab).
      /// </summary>
      public string TYPE_RANGE;

      /// <summary>
      /// UNIT: Unit of the configuration property - for example 'bytes'
      /// </summary>
      public string UNIT;
    }

    /// <summary>
    /// Value type of DateTables and return type of RequestDateTable; the base RequestDateTable
    /// returns the default struct, in which both lists are null.
    /// </summary>
    [Serializable]
    public struct DateTable
    {
      public List<String> Day;
      public List<String> Month;
    }

    /// <summary>
    /// The field order Blue, Green, Red matches the byte order of a 24-bit GDI+ pixel in memory,
    /// which lets ImageToByteArray read the red byte of each pixel through a pointer to this
    /// struct.
    /// </summary>
    public struct PixelData
    {
      public byte Blue;
      public byte Green;
      public byte Red;
    }
  }
}
