/*
 * Drives one printer model through the APCAPI library. It opens a TCP or serial link, turns the
 * host's short command sequences (C10, C11, C12, C00, C20, <LD,…>, <I,…>, <J,…>) into APCAPI
 * calls, and reads and writes device configuration values. Label output is built in Finalize in
 * one of two ways: a text format of BARCODE, TXT, GFX and VAR_* lines made from the parsed label
 * elements, or raw GFX bitmap lines per region, each headed by GetNewFormatHeader. Geometry, file
 * suffix and output mode are read from the shared Settings proxy's in-document advanced properties
 * at each access, so changing those settings changes behaviour without any call here. Content
 * conversion records variables in _usedSymbols, and GetSymbols reads them afterwards, so elements
 * must be converted before the variable declarations are written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Quavedex.APCAPI;
using Quavedex.APCAPI.Connection;
using Quavedex.APCAPI.DemoServer;
using Quavedex.APCAPI.Messages;
using Labelparser;
using Labelparser.DefinitionElement;
using Labelparser.MessageSymbols;
using Labelparser.PrintableElements;
using LorbeLia.HelpWrappers;
using LorbeLia.LorbeLiaResources;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.DataSources;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;
using PrinterDriverDLL.HelpWrappers;
using Label = Labelparser.Label;
using Logger = PrinterDriverDLL.Logger;
using APCAPI = Quavedex.APCAPI.APCAPI;

namespace LorbeLia.PrinterModels
{
    public class NWIMMLIPD : NWPrinterDriver
    {
        #region Constants

        /// <summary>
        /// Public, static and writable. PrintHeadWidth switches MaxWMm to this width when the
        /// in-document RohmPrinthead property is above zero. Changing it affects every instance.
        /// </summary>
        public static double ROHM_MAX_WIDTH = 53.0;

        /// <summary>
        /// Width that PrintHeadWidth starts from on every read. It stays in use when the
        /// RohmPrinthead property is absent, zero or negative.
        /// </summary>
        public static double KDE_MAX_WIDTH = 56.7;


        /// <summary>
        /// Cache of value-type bytes per configuration key, filled by
        /// RequestConfigurationValueType. Entries are never removed, so each key's type is fetched
        /// from the printer at most once per instance. Failed lookups are not stored, so they are
        /// retried.
        /// </summary>
        private readonly Dictionary<string, byte[]> _configurationValueTypes = new Dictionary<string, byte[]>();
        /// <summary>
        /// Character code 27, prepended to the "RD1" status text that the notification handler
        /// raises.
        /// </summary>
        internal readonly char cEsc = Convert.ToChar(27);
        /// <summary>
        /// Filled with default property definitions by the AdvancedLabelProperties getter, but only
        /// while it is empty. A list assigned through the setter replaces the defaults completely.
        /// </summary>
        private List<strucAdvancedLabelProperties> _advancedLabelPropertieses = new List<strucAdvancedLabelProperties>();
        /// <summary>
        /// Cache of configuration key names for RequestConfigurationKeys. An empty result is not
        /// cached, so the next call asks the printer again.
        /// </summary>
        private List<string> _configurationKeys = new List<string>();
        /// <summary>
        /// Head count returned by PrintHeads. It starts at 12 and is overwritten only when a
        /// VisualPrintheads property is found, so the last value read stays in effect if the
        /// property later disappears.
        /// </summary>
        private int _printheads = 12;
        /// <summary>
        /// Maps each variable symbol met during content conversion to its
        /// "ElementCode,ElementNumber" string. GetMLiElements resets it, GetMLiContent fills it,
        /// and GetSymbols turns it into VAR_* declarations.
        /// </summary>
        private Dictionary<BaseMessageSymbol, string> _usedSymbols = new Dictionary<BaseMessageSymbol, string>();
        /// <summary>
        /// Height in millimetres of one printhead region. FillFormatSizeExt multiplies it by
        /// PrintHeads, and the PrintHeadHeight setter writes it.
        /// </summary>
        public double MaxHMm = 90;
        /// <summary>
        /// Rewritten from PrintHeadWidth whenever MaxFormatSize, FormatSize or PrintHeadWidth is
        /// read, so a value assigned directly lasts only until the next such read.
        /// </summary>
        public double MaxWMm = ROHM_MAX_WIDTH;
        /// <summary>
        /// Pixel bounds that label bitmaps are scaled into before cropping. MAX_W is also written
        /// as the width field of every raw GFX line, and GetRawBitmapData copies exactly MAX_W
        /// columns.
        /// </summary>
        private const int MAX_W = 640;
        private const int MAX_H = 1080;
        /// <summary>
        /// Default per-head height offered for VisualPrintheadHeight. It also sizes the second
        /// FormatSizeExt entry: 90 × PrintHeads millimetres.
        /// </summary>
        private const int MAX_H_MM_INITIAL = 90;
        /// <summary>
        /// Upper limit offered for the VisualPrintheadHeight property.
        /// </summary>
        private const int MAX_H_MM_MAX = 140;
        private const string SUFFIX_RAW = ".raw";
        /// <summary>
        /// Fourteen-character timestamp layout used both to write the printer clock and to parse it
        /// back.
        /// </summary>
        private const string DATE_FORMAT = "yyyyMMddHHmmss";

        public static PacketServer DemoServer;

        #endregion

        #region Constructor

        #region public

        /// <summary>
        /// The order matters here. MaxWMm is taken from PrintHeadWidth before FillFormatSizeExt
        /// because that method sizes the format list from MaxWMm. Both read the Settings singleton,
        /// so it must be available before construction.
        /// </summary>
        public NWIMMLIPD()
        {
            // SendSequence recognises bracketed forms such as "<I,name,quantity>" and "<LD,name>",
            // which use these delimiters.
            StartSeq = '<';
            EndSeq = '>';

            SupportPreviewImage = false;
            IsUnicodePrinter = true;

            MaxWMm = PrintHeadWidth;
            FillFormatSizeExt();

            SupportAllDatamatrixModulSizes = true;

            // Fills FirmwareList with two entries. SupportHourCode, FirmwarePDF and the MLi header
            // number all derive from Val of the selected entry.
            SetFirmwareList();
        }

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Signature shared by OnRaiseMessage, OnCharacterRecieved, OnPrintRelease and
        /// OnStatusRecieved.
        /// </summary>
        public delegate void PrinterEvent(object sender, string eventData);

        public event PrinterEvent OnRaiseMessage;

        /// <summary>
        /// Most printer calls here catch their exceptions and pass the message on through this
        /// method. Without a subscriber the text is dropped and only the log keeps it.
        /// </summary>
        public void RaiseMessage(string message)
        {
            if (OnRaiseMessage != null)
                OnRaiseMessage(this, message);
        }

        /// <summary>
        /// Carries only the error id. It is raised from notification ids 80 and 96 with the first
        /// data byte of the notification.
        /// </summary>
        public delegate void PrinterRaisedErrorEvent(string errorId);

        #endregion

        #region properties

        private APCAPI _api;
        private static readonly string SUFFIX = ".mli";
        /// <summary>
        /// Result of Api.Open in CreateConnection. CreateConnection reports success by whether this
        /// holds a value.
        /// </summary>
        private IConnection _connection;
        /// <summary>
        /// Last error byte taken from an error notification. The C11 reply reports it, and an
        /// INITIAL device status resets it to 0.
        /// </summary>
        private int _error;
        private InternalFont[] _intFonts;

        public override bool SupportHourCode
        {
            // True when Val of the selected firmware is at least 1. The setter is empty, so
            // assignments have no effect.
            get { return Val(SelectedFirmware) >= 1; }
            set { }
        }

        public override bool SupportsInvertedBarcodes
        {
            get { return true; }
        }

        public override InternalBarcode[] SupportedBarcodes
        {
            get
            {
                // The list is rebuilt on every read. PDF417 is appended only when FirmwarePDF
                // accepts the selected firmware, and a value passed to the setter is not what a
                // later read returns.
                List<InternalBarcode> supportedList = new List<InternalBarcode>() { new InternalBarcode("QR-Code", true, true, true),
                                                                                          new InternalBarcode("DataMatrix", true, true, true), 
                                                                                          new InternalBarcode("Databar", true, true, true),
                                                                                          new InternalBarcode("EAN-8", false, false, true),
                                                                                          new InternalBarcode("EAN-13", false, false, true),
                                                                                          new InternalBarcode("Code 39", true, true, true),
                                                                                          new InternalBarcode("Code 128", true, true, true),
                                                                                          new InternalBarcode("Code 2/5 Interleaved", true, true, true),
                                                                                          new InternalBarcode("UPC A", false, false, true),
                                                                                          new InternalBarcode("UPC E", false, false, true),
                                                                                          new InternalBarcode("ITF-14", true, true, true),
                                                                                          new InternalBarcode("EAN-128", true, true, true),
                                                                                          new InternalBarcode("Hanxin-Code", true, true, true)
                };
                // FirmwarePDF requires Val(SelectedFirmware) > 0.
                if (FirmwarePDF(SelectedFirmware)) supportedList.Add(new InternalBarcode("PDF417", true, true, true));
                return supportedList.ToArray();
            }
            set { base.SupportedBarcodes = value; }
        }

        public override int InternalFontsCount
        {
            get { return 1; }
        }

        public override List<string> GraphicalBarcodes
        {
            get
            {
                // The getter replaces _graphicalBarcodes with these two "name,number" entries on
                // every read, so a list set through the setter is overwritten by the next read.
                int databar14 = 139;
                int databarExp = 134;
                _graphicalBarcodes = new List<string>() { "Databar," + databar14, "Databar," + databarExp };
                return _graphicalBarcodes;
            }
            set { _graphicalBarcodes = value; }
        }

        public override Size MaxFormatSize
        {
            get
            {
                // Refreshes MaxWMm, which also rebuilds FormatSizeExt, then truncates both
                // dimensions. For example, a width of 56.7 gives 56.
                MaxWMm = PrintHeadWidth;
                return new Size((int)MaxWMm, (int)MaxHMm);
            }
        }

        public override Size FormatSize
        {
            get
            {
                // The height is one head's MaximumHeightPerPrinthead, not multiplied by the head
                // count. Only FormatSizeExt holds the multiplied total.
                MaxWMm = PrintHeadWidth;
                return new Size((int)MaxWMm, MaximumHeightPerPrinthead);
            }
            set { base.FormatSize = value; }
        }

        public override int MaximumHeightPerPrinthead
        {
            get { return (int)MaxHMm; }
        }

        public override int PrintHeads
        {
            get
            {
                // Takes the first VisualPrintheads entry of the in-document properties.
                // Convert.ToInt32 throws on a non-numeric value, and there is no catch here.
                foreach (strucAdvancedLabelProperties properties in Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
                {
                    if (properties.Key != PropertyKeys.VisualPrintheads.ToString()) continue;
                    _printheads = Convert.ToInt32(properties.Value);
                    break;
                }
                return _printheads;
            }
        }
        #region PrintHeadWidth / PrintHeadHeight

        public override double PrintHeadWidth
        {
            get
            {
                // Starts from the wider default on every read and switches to ROHM_MAX_WIDTH only
                // when RohmPrinthead is positive. Reading this property also writes MaxWMm and
                // rebuilds FormatSizeExt.
                MaxWMm = KDE_MAX_WIDTH;
                foreach (strucAdvancedLabelProperties properties in Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
                {
                    if (properties.Key != PropertyKeys.RohmPrinthead.ToString()) continue;
                    if (Convert.ToInt32(properties.Value) <= 0) break;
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
                // Both accessors rebuild FormatSizeExt, so the format list follows the current
                // head count and height. The setter stores the new height first.
                FillFormatSizeExt();
                return MaxHMm;
            }
            set
            {
                MaxHMm = value;
                FillFormatSizeExt();
            }
        }
        #endregion

        /// <summary>
        /// MLi - Library Instanz
        /// </summary>
        public APCAPI Api
        {
            get
            {
                // Created on first use. DestroyConnection clears _api, so the next access builds a
                // new, unopened instance.
                return _api ?? (_api = new APCAPI(false));
            }
        }

        public bool IsSerialConnected
        {
            get
            {
                return Api.ConnectionString.ToUpper().StartsWith("rs232://COM".ToUpper(), StringComparison.Ordinal);
            }
        }

        protected override int LabelNameMaxLength
        {
            get
            {
                return APCAPI.LABEL_NAME_MAXLEN;
            }
        }

        public override string CurrentFormat
        {
            get
            {
                // Removes a trailing ".mli" or ".raw" of any case; both are four characters, so
                // cutting four is exact. The suffix for the current send mode is then appended.
                // For example, "Box.mli" becomes "Box.raw" when raw bitmap sending is on.
                string formatname = base.CurrentFormat;
                if (formatname.ToLower().EndsWith(".mli") || formatname.ToLower().EndsWith(SUFFIX_RAW))
                {
                    formatname = formatname.Substring(0, formatname.Length - 4);
                }
                if (SendAsRawBitmap) return formatname + SUFFIX_RAW;
                else return formatname + SUFFIX;
            }
            set
            {
                // Title-cases in the current culture. For example, "MY LABEL.MLI" is stored as "My
                // Label.Mli", and the getter strips ".Mli" because it compares lowercased.
                string valueToSet = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
                base.CurrentFormat = valueToSet;
            }
        }

        public override string Suffix
        {
            get
            {
                // Chosen per read from SendAsRawBitmap, so it changes as soon as the in-document
                // setting does.
                if (SendAsRawBitmap) return SUFFIX_RAW;
                else return SUFFIX;
            }
        }

        internal override PrinterProtocol Protocol
        {
            get
            {
                return PrinterProtocol.APC;
            }
        }



        public override DateEncoder DateEncoder
        {
            get
            {
                // Created lazily. The setter casts to NWDateEncoder, so assigning any other
                // DateEncoder type throws InvalidCastException.
                return _oDateEncoder ?? (_oDateEncoder = new NWDateEncoder(this));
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
                // Api never returns null because its getter creates the instance. Each read is a
                // full ECHO round trip with a 4000 ms timeout, and any exception or a reply other
                // than "#" counts as not connected.
                if (Api != null)
                {
                    try
                    {
                        var echoMessage = Api.Commands.ECHO("#", 0, 4000);
                        return echoMessage.PlainText == "#";
                    }
                    catch (Exception)
                    {
                        //eat it.
                    }
                }
                return false;
            }
        }

        public override List<strucAdvancedLabelProperties> AdvancedLabelProperties
        {
            get
            {
                // Offers defaults only: VisualPrintheads 1–12 (1), VisualPrintheadHeight 10–140 mm
                // (90), RohmPrinthead 0/1 (1), RIBBON_USE (1), SEND_SINGLE_GFX (0) and
                // FORMAT_STORE_PERSISTENT (1). The driver's getters read
                // AdvancedLabelProperties_InDoc instead.
                if (_advancedLabelPropertieses.Count == 0)
                {
                    strucAdvancedLabelProperties prop =
                        new strucAdvancedLabelProperties
                        {
                            Key = PropertyKeys.VisualPrintheads.ToString(),
                            Name = PropertyKeys.VisualPrintheads.ToString(),
                            Mask = "99",
                            Min = 1,
                            Max = 12,
                            Value = "1",
                            ToolTipText = ""
                        };
                    _advancedLabelPropertieses.Add(prop);
                    // The same prop variable is changed in place and added again, so each field
                    // that differs from the previous entry is set before each Add.
                    prop.Key = PropertyKeys.VisualPrintheadHeight.ToString();
                    prop.Mask = "999";
                    prop.Min = 10;
                    prop.Max = MAX_H_MM_MAX;
                    prop.Name = GetString("VisualPrintheadHeight", CultureInfo.CurrentUICulture);
                    prop.Value = MAX_H_MM_INITIAL.ToString();
                    prop.ToolTipText = "mm";
                    _advancedLabelPropertieses.Add(prop);
                    prop.Key = PropertyKeys.RohmPrinthead.ToString();
                    prop.Mask = "9";
                    prop.Min = 0;
                    prop.Max = 1;
                    prop.Name = GetString("Rohm", CultureInfo.CurrentUICulture);
                    prop.Value = "1";
                    prop.ToolTipText = "";
                    _advancedLabelPropertieses.Add(prop);
                    prop.Key = PropertyKeys.RIBBON_USE.ToString();
                    prop.Name = GetString("RIBBON_USE", CultureInfo.CurrentUICulture);
                    prop.Mask = "9";
                    prop.Min = 0;
                    prop.Max = 1;
                    prop.Value = "1";
                    prop.ToolTipText = "";
                    _advancedLabelPropertieses.Add(prop);
                    prop.Key = PropertyKeys.SEND_SINGLE_GFX.ToString();
                    prop.Name = GetString("SEND_SINGLE_GFX", CultureInfo.CurrentUICulture);
                    prop.Mask = "9";
                    prop.Min = 0;
                    prop.Max = 1;
                    prop.Value = "0";
                    prop.ToolTipText = "";
                    _advancedLabelPropertieses.Add(prop);
                    prop.Key = PropertyKeys.FORMAT_STORE_PERSISTENT.ToString();
                    prop.Name = GetString("FORMAT_STORE_PERSISTENT", CultureInfo.CurrentUICulture);
                    prop.Mask = "9";
                    prop.Min = 0;
                    prop.Max = 1;
                    prop.Value = "1";
                    prop.ToolTipText = "";
                    _advancedLabelPropertieses.Add(prop);
                }
                return _advancedLabelPropertieses;
            }
            set { _advancedLabelPropertieses = value; }
        }

        public override string Filter
        {
            get
            {
                // Builds a file-dialog filter. With the ".mli" suffix it yields ".mli
                // (*.mli)|*.mli".
                return "@ (*@)|*@".Replace("@", Suffix);
            }
        }

        public override List<string> Formats
        {
            get
            {
                List<string> oFormats = new List<string>();
                try
                {
                    // Asks for the LABELS storage listing with a 2000 ms timeout and removes line
                    // breaks so that only commas separate names.
                    string formatString = ((ResponseMessage)Api.Commands.FILE_STORAGE_LIST("*", "LABELS", APCAPI.FILEMODE.LIST, 0, 2000)).PlainText.Replace(Environment.NewLine, "");
                    if (formatString.Length > 0)
                    {
                        // Keeps names ending in ".mli" or ".raw", compared trimmed and lowercased.
                        // The kept entries themselves are not trimmed. On failure, whatever was
                        // collected is returned, usually an empty list.
                        oFormats.AddRange(formatString.Split(",".ToCharArray()[0]).Where(formatName =>
                            formatName.Trim().ToLower().EndsWith(".mli") || formatName.Trim().ToLower().EndsWith(SUFFIX_RAW)));
                    }

                }
                catch (Exception e)
                {
                    Logger.Log(e, "", this);
                    RaiseMessage(e.Message);
                }
                return oFormats;
            }
        }

        public override bool SendAsRawBitmap
        {
            get
            {
                foreach (var property in Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
                {
                    // True as soon as any SEND_RAW_BITMAP entry holds a nonzero number. A
                    // non-numeric value throws from Convert.ToInt32.
                    if (property.Key == PropertyKeys.SEND_RAW_BITMAP.ToString() && Convert.ToInt32(property.Value) != 0) return true;
                }
                return false;
            }
        }

        public string ActivePrintHeads
        {
            get
            {
                try
                {
                    var configValue = Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.TPH_USERMASK, 0, 2000);
                    var bytesArray = configValue.GetData().ToArray();
                    // Turns the mask bytes into one character per byte, "1" for nonzero. For
                    // example, bytes {1,0,3} give "101". The fallback on error is "0".
                    return bytesArray.Aggregate("", (current, @byte) => current + (@byte > 0 ? "1" : "0"));
                }
                catch (Exception e)
                {
                    Logger.Log(e, "", this);
                }
                return 0.ToString();
            }
        }

        public override bool FileNameUpperCase
        {
            get { return false; }
        }

        private bool FontsEnabled
        {
            get
            {
                try
                {
                    // Reads _api directly, so before Api has been used the NullReferenceException
                    // is caught and the result is false. The part before the first '-' must parse
                    // as an invariant decimal above 0.33; 0.34 passes and 0.33 does not. Every
                    // read queries the printer.
                    return Convert.ToDecimal(_api.Methods.GET_VERSION_INFORMATION(true).Split(new[]
                    {
                        '-'
                    })[0], CultureInfo.InvariantCulture) > 0.33m;
                }
                catch (Exception)
                {
                }

                return false;
            }
        }

        #endregion

        #region Methods

        #region protected

        private void SetFirmwareList()
        {
            // Clears the list first, so calling this again does not duplicate entries.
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
        /// if this Settings is true, all formats will be send to the printers flashmemory
        /// otherwise it will only be loaded to printers ram and disappear after restarting 
        /// the printer.
        /// </summary>
        /// <returns></returns>
        private bool Store_Formats_Persistent()
        {
            // There is no break, so the last FORMAT_STORE_PERSISTENT entry wins. When none is
            // present the result is false, which is not the same as the offered default of "1".
            List<strucAdvancedLabelProperties> properties = Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc;
            int value = 0;
            foreach (var property in properties)
            {
                if (property.Key == PropertyKeys.FORMAT_STORE_PERSISTENT.ToString()) value = Convert.ToInt32(property.Value);
            }
            return value != 0;
        }

        private void FillFormatSizeExt()
        {
            // The first entry is width × (per-head height × heads). For example, 140 mm with 2
            // heads gives {56,280}, and because 280 ≠ 180 a second entry {56,180} is added. With
            // 90 mm only one entry exists.
            FormatSizeExt = new List<Size>() { new Size((int)MaxWMm, (int)(MaxHMm * PrintHeads)) };
            if (FormatSizeExt[0].Height != MAX_H_MM_INITIAL * PrintHeads)
                FormatSizeExt.Add(new Size((int)MaxWMm, MAX_H_MM_INITIAL * PrintHeads));
        }

        public override string SetPrinterDateTime(string sValue)
        {
            try
            {
                // Sends the text bytes unchanged, so the caller must already supply the
                // DATE_FORMAT layout. The method returns an empty string whether or not the write
                // worked.
                Api.Commands.CONFIG_SET(APCAPI.CONFIGKEY.DATETIME_UTC, Encoding.ASCII.GetBytes(sValue), 0, 2000);
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return string.Empty;
        }

        public override string GetString(string key, CultureInfo culture)
        {
            return APCAPI.GetString(key, culture);
        }

        public override string RequestStatus()
        {
            try
            {
                // When the print info carries an error id, the reply is "command - id - text".
                // Otherwise it is the loaded label name, and on an exception the base
                // implementation answers.
                APCAPI.PRINT_INFO info = Api.Methods.GET_PRINT_INFO(0, 1000);
                if (info.ERROR.ErrorId != null)
                    return info.ERROR.CommandText + " - " + info.ERROR.ErrorId + " - " + info.ERROR.ErrorText;
                return info.LABELINFO.LABEL_NAME;
            }
            catch (Exception re)
            {
                Logger.Log(re, "", this);
                RaiseMessage(re.Message);
            }
            return base.RequestStatus();
        }

        #endregion

        #region public

        public override byte CreateDocument()
        {
            // Delegates to the base overload with true.
            return CreateDocument(true);
        }

        public override bool CreateConnection(string stype, string sConString)
        {
            try
            {
                string apiConnectionString = "";
                // A "host:port" string takes the TCP branch. For the loopback host a local
                // PacketServer is started on that port first, so Open connects to it.
                string[] cs = sConString.Split(":".ToCharArray());
                if (cs.Length > 1)
                {
                    if (cs[0] == "127.0.0.1")
                    {
                        string ip = cs[0];
                        // Convert.ToInt32 throws on a non-numeric port. The outer catch logs it
                        // and no connection is opened.
                        int port = Convert.ToInt32(cs[1]);
                        DemoServer = new PacketServer(ip, port);
                        DemoServer.StartListening();
                    }
                    // The handlers are attached only on the TCP path, and again on every call.
                    // DestroyConnection detaches them once.
                    Api.OnResponseRecieved += OnResponseRecieved;
                    Api.OnNotificationRecieved += OnNotificationRecieved;

                    apiConnectionString = "tcpip://" + cs[0] + ":" + cs[1];
                }
                else if (stype == "Seriell" && sConString.ToLower().StartsWith("com"))
                {
                    string com = sConString.ToLower().Split(",".ToCharArray()[0])[0].Replace("com", "");
                    apiConnectionString = "rs232://COM" + com + ":115200,8,N,1,None";
                }

                // An empty string means neither form matched, so Open is skipped and the result
                // depends on any earlier _connection.
                if (apiConnectionString.Length > 0)
                    _connection = Api.Open(apiConnectionString, "", "user", "pass");
            }
            catch (Exception se)
            {
                Logger.Log(se, "", this);
            }
            return _connection != null;
        }

        /// <summary>
        /// Empty, but attached and detached with the notification handler so that both
        /// subscriptions stay paired.
        /// </summary>
        private void OnResponseRecieved(object sender, IMessage eventdata)
        {
        }

        private void OnNotificationRecieved(object sender, IMessage eventdata)
        {
            NotificationMessage msg = eventdata as NotificationMessage;
            if (msg != null)
            {
                // Dispatches on the notification id and ignores any id not listed. Every listed
                // case reads DATA[0], so an empty DATA array throws here.
                ushort notifactionMessageId = msg.Notification.NOTIFICATION_ID;
                switch (notifactionMessageId)
                {
                    case 80:
                    case 96:
                        // Ids 80 and 96 store the first data byte as _error, which the C11 reply
                        // reports later.
                        _error = msg.Notification.DATA[0];
                        RaisePrinterRaisedError(_error.ToString());
                        break;
                    case 4096:
                        // Id 4096 raises the escape-prefixed status first, then stores the first
                        // data byte as Printcounter and raises the print release with it.
                        RaiseOnStatusRecieved(this, cEsc + "RD1");
                        Printcounter = msg.Notification.DATA[0];
                        RaiseOnPrintRelease(this, Printcounter.ToString(CultureInfo.InvariantCulture));
                        break;
                    case 128:
                        // Id 128 skips the first data byte and raises the rest as ASCII text with
                        // a trailing newline.
                        RaiseOnCharacterRecieved(this, Encoding.ASCII.GetString(msg.Notification.DATA.Skip(1).ToArray()) + Environment.NewLine);
                        break;
                }
            }
        }

        #region Events

        public event PrinterEvent OnCharacterRecieved;

        public void RaiseOnCharacterRecieved(object sender, string sStat)
        {
            // The sender argument is ignored and this instance is passed instead, as in the other
            // Raise methods.
            if (OnCharacterRecieved != null) OnCharacterRecieved(this, sStat);
        }

        #region PrintRelease

        public event PrinterEvent OnPrintRelease;

        public void RaiseOnPrintRelease(object sender, string sStat)
        {
            if (OnPrintRelease != null) OnPrintRelease(this, sStat);
        }
        #endregion

        #region Status Recieved

        public event PrinterEvent OnStatusRecieved;

        public void RaiseOnStatusRecieved(object sender, string sStat)
        {
            if (OnStatusRecieved != null) OnStatusRecieved(this, sStat);
        }
        #endregion

        #region PrinterError/PrinterRaisedError
        public event PrinterRaisedErrorEvent PrinterRaisedError;

        internal void RaisePrinterRaisedError(string sErrorId)
        {
            if (PrinterRaisedError != null) PrinterRaisedError(sErrorId);
        }
        #endregion

        #endregion

        public override bool DestroyConnection()
        {
            // Does nothing if Api was never used. Otherwise it detaches the handlers, closes the
            // device, stops the shared demo server and drops _api so the next use builds a fresh
            // instance.
            if (_api != null)
            {
                Api.OnResponseRecieved -= OnResponseRecieved;
                Api.OnNotificationRecieved -= OnNotificationRecieved;
                Api.CloseDevice(true);
                if (DemoServer != null) DemoServer.StopListening();
                _api = null;
            }
            return true;
        }
        #region Density / Speed
        public string RequestSpeed()
        {
            try
            {
                // The value comes back as two bytes with the high byte first. Swapping them before
                // ToUInt16 reads it on a little-endian machine; for example {0x00,0x3C} gives 60.
                // Fewer than two bytes throws, and the base answer is returned.
                var message = Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED, 0, 2000);
                var configValue = message.GetData();
                var value = BitConverter.ToUInt16(new[] { configValue[1], configValue[0] }, 0);
                return value.ToString();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return base.RequestSpeed();
        }

        public string SetSpeed(string sValue)
        {
            try
            {
                // ushort.Parse rejects values outside 0–65535. Reversing the little-endian bytes
                // sends the high byte first; for example "60" goes out as {0x00,0x3C}. The value
                // is read back afterwards, so the caller sees what the printer holds.
                var value = BitConverter.GetBytes(ushort.Parse(sValue)).Reverse().ToArray();
                Api.Commands.CONFIG_SET(APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED, value, 0, 2000);
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return RequestSpeed();
        }

        public string RequestDensity()
        {
            try
            {
                // Same two-byte, high-byte-first decoding as RequestSpeed.
                var message = Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.TPH_CONTRAST, 0, 2000);
                var configValue = message.GetData();
                var value = BitConverter.ToUInt16(new[] { configValue[1], configValue[0] }, 0);
                return value.ToString();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return base.RequestDensity();
        }

        public string SetDensity(string sValue)
        {
            try
            {
                // Same encoding as SetSpeed, followed by a read-back through RequestDensity.
                var value = BitConverter.GetBytes(ushort.Parse(sValue)).Reverse().ToArray();
                Api.Commands.CONFIG_SET(APCAPI.CONFIGKEY.TPH_CONTRAST.ToString(), value, 0, 2000);
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return RequestDensity();
        }
        #endregion

        public override string ToString()
        {
            return "NWIMMLIPD";
        }

        public override void DeleteFormat(string formatName)
        {
            try
            {
                // Deletes the name exactly as given; no suffix is added.
                Api.Commands.FILE_STORAGE_DELETE(formatName, 0, 2000);
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
        }

        public override byte SendDocument(ToolStripProgressBar optionalToolbar)
        {
            byte suc = 0;
            try
            {
                // No label bytes go out here; the format is uploaded later by the "<I," or "<J,"
                // branch of SendSequence through LABEL_LOAD. The result is 1 only when the ECHO
                // check succeeds.
                if (IsConnected)
                {
                    int bytesToSend = PrintFormat.Length;

                    if (optionalToolbar != null)
                    {
                        // Value is set to 0 before the range changes so it stays inside the range
                        // while Maximum shrinks. Setting Value equal to Maximum then shows the bar
                        // as full at once.
                        optionalToolbar.Value = 0;
                        optionalToolbar.Minimum = 0;
                        optionalToolbar.Maximum = bytesToSend;
                        optionalToolbar.Value = bytesToSend;
                    }
                    suc = 1;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
            }

            LastTransmissionTime = -1;
            return suc;
        }


        public byte[] RequestDeviceConfiguration(string configKey)
        {
            try
            {
                // On failure an empty array is returned, which callers cannot tell apart from an
                // empty value except through OnRaiseMessage.
                var result = Api.Commands.DEVICE_INFO_GET(configKey, 0, 2000);
                return result.GetData().ToArray();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return new byte[0];
        }

        public byte[] RequestDeviceConfigurationValueType(string configKey)
        {
            try
            {
                IMessage result = Api.Commands.DEVICE_INFO_VALUETYPE(configKey, 0, 2000);
                return result.GetData();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return new byte[0];
        }

        public List<string> RequestDeviceConfigurationKeys()
        {
            try
            {
                var myString = Encoding.ASCII.GetString(Api.Commands.DEVICE_INFO_LISTKEYS(0, 2000).GetData());
                // Splits on NUL and drops the last piece, which is the empty string after a
                // trailing NUL. For example, "A\0B\0" gives ["A","B"].
                return myString.Split("\0".ToCharArray()[0]).Reverse().Skip(1).Reverse().ToList();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return new List<string>();
        }


        public byte[] RequestConfiguration(string configKey)
        {
            try
            {
                var message = Api.Commands.CONFIG_GET(configKey, 0, 2000);
                var configValue = message.GetData();
                return configValue.ToArray();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return new byte[0];
        }

        public byte[] SetConfiguration(string configKey, byte[] value)
        {
            try
            {
                // Write then read back. The result is the printer's stored value, or an empty
                // array if the read fails.
                Api.Commands.CONFIG_SET(configKey, value, 0, 2000);
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return RequestConfiguration(configKey);
        }

        public byte[] RequestConfigurationValueType(string configKey)
        {
            if (_configurationValueTypes.ContainsKey(configKey))
            {
                return _configurationValueTypes[configKey];
            }

            try
            {
                var message = Api.Commands.CONFIG_VALUETYPE(configKey, 0, 2000);
                // The value type is cached only after a successful reply. GetData is called a
                // second time for the returned array.
                _configurationValueTypes.Add(configKey, message.GetData());
                return message.GetData();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return new byte[0];
        }




        public List<string> RequestConfigurationKeys()
        {
            // Returns the cached list itself, so a caller that modifies it changes the cache.
            if (_configurationKeys.Count > 0)
            {
                return _configurationKeys;
            }
            try
            {
                var message = Api.Commands.CONFIG_LISTKEYS(0, 2000);
                var configKeys = Encoding.ASCII.GetString(message.GetData()).Split("\0".ToCharArray()[0]);
                // Empty pieces, including the one after the final NUL, are filtered out.
                _configurationKeys = configKeys.Where(item => item.Length > 0).ToList();
                return _configurationKeys;
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return new List<string>();
        }




        public override void ShowPrinterDialog(PrinterDriver.PrinterAction action)
        {
            // The requested action is ignored; the same modal form opens every time.
            PDMLIPrintForm frmFirmware = new PDMLIPrintForm(this);
            frmFirmware.ShowDialog();
        }


        public override string GetPrinterErrors(string errorId = "")
        {
            var errorsList = new List<string>();
            // There is no try/catch, so failures from GET_PENDING_ERRORS reach the caller. The
            // errorId parameter is not used.
            var errors = Api.Methods.GET_PENDING_ERRORS();
            foreach (APCAPI.PENDING_ERRORS oError in errors)
            {
                // Pads the code to three digits; for example, code 7 shows as "[007]". The module
                // text is appended directly after the details without a separator.
                string returnString = Environment.NewLine + " - [" + oError.ERROR_CODE.ToString("000") + "] ";
                returnString += oError.ERROR_TEXT.Trim() + Environment.NewLine + " " + oError.ERROR_DETAILS.Trim();
                returnString += oError.MODULE.ToString();
                errorsList.Add(returnString);
            }

            return errorsList.Aggregate("", (current, err) => current + (err + Environment.NewLine));
        }
        public override string ResetErrors()
        {
            try
            {
                Api.Methods.RESET_ERRORS();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                RaiseMessage(e.Message);
            }
            return "";
        }


        public override byte[] SendBytes(byte[] bytes, int iTimeout)
        {
            // A UTF-8 round trip through SendSequence. The timeout is passed as iReturnLen, which
            // SendSequence does not read.
            var result = SendSequence(Encoding.UTF8.GetString(bytes), iTimeout);
            return Encoding.UTF8.GetBytes(result);
        }

        /// <summary>
        /// Last value taken from the first data byte of notification id 4096.
        /// </summary>
        internal int Printcounter;
        public override string SendSequence(string sequence, int iReturnLen)
        {
            // Replies use the "<3,…>" text layout. Unknown sequences, and any branch that throws,
            // leave the empty string.
            string sReadData = "";
            try
            {
                if (sequence == "C10")
                {
                    string sVersionNo = Api.Methods.GET_VERSION_INFORMATION(true);
                    string sPrinterID = Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.DEVICE_TYPE, 0, 2000).PlainText;
                    // The status field is fixed at 0, then come the device type text and the full
                    // version string, with a trailing comma before '>'.
                    sReadData = "<3," + 0 + "," + sPrinterID + "," + sVersionNo + ",>";
                }
                else if (sequence == "C11")
                {
                    // Maps the device status to a number: OPERATIONAL 0, BUSY 1, ERRORSTATE 3,
                    // INITIAL 4 (which also clears _error), and UNDEFINED or empty data 99. For
                    // example, BUSY with _error 5 replies "<3,1,5,0>".
                    APCAPI.DEVICE_STATUS status = APCAPI.DEVICE_STATUS.UNDEFINED;
                    int nPrinterStatus = 0;
                    // Uses _api directly, so if Api has never been used the NullReferenceException
                    // is caught and the reply is empty.
                    var message = _api.Commands.GET_DEVICE_STATUS(0, 3000);
                    if (((ResponseMessage)message).Response.DATA.Length != 0)
                        status = (APCAPI.DEVICE_STATUS)((ResponseMessage)message).Response.DATA[0];

                    if (status == APCAPI.DEVICE_STATUS.OPERATIONAL) nPrinterStatus = 0;
                    if (status == APCAPI.DEVICE_STATUS.BUSY) nPrinterStatus = 1;
                    if (status == APCAPI.DEVICE_STATUS.ERRORSTATE) nPrinterStatus = 3;
                    if (status == APCAPI.DEVICE_STATUS.INITIAL)
                    {
                        nPrinterStatus = 4;
                        _error = 0;
                    }
                    if (status == APCAPI.DEVICE_STATUS.UNDEFINED) nPrinterStatus = 99;

                    sReadData = "<3," + nPrinterStatus + "," + _error + ",0>";
                }
                else if (sequence == "C12")
                {
                    // Pumps pending UI messages and waits 200 ms before querying. If the device is
                    // operational it replies "<3,name,performed,toPerform>"; otherwise it replies
                    // "<0>".
                    Application.DoEvents();
                    Thread.Sleep(200);
                    if (Api.Methods.GET_DEVICE_STATUS() == APCAPI.DEVICE_STATUS.OPERATIONAL)
                    {
                        APCAPI.PRINT_INFO info = Api.Methods.GET_PRINT_INFO(0, 1000);
                        return "<3," + info.LABELINFO.LABEL_NAME + "," + info.LABELINFO.PRINTS_PERFORMED + "," + info.LABELINFO.PRINTS_TO_PERFORM + ">";
                    }
                    sReadData = "<0>";
                }
                else if (sequence == "C00")
                {
                    // Stops the current job, allowing up to 8000 ms for the reply.
                    Api.Commands.STOP(false, 0, 8000);
                    sReadData = "";
                }
                else if (sequence == "C20")
                {
                    Api.Commands.PRINT_TRIGGER(0, 2000);
                    sReadData = "";
                }
                else if (sequence.StartsWith("<LD,"))
                {
                    // Cuts "<LD," and the final character. For example, "<LD,Box.mli>" deletes
                    // "Box.mli".
                    string label = sequence.Substring(4, sequence.Length - 5);
                    Api.Commands.FILE_STORAGE_DELETE(label, 0, 2000);
                    sReadData = "";
                }
                else if (sequence.StartsWith("<I,"))
                {
                    // For example, "<I,Box,5>" yields label "Box" and count "5". The count must
                    // fit a UInt16, otherwise Convert throws and the reply is empty.
                    string label = sequence.Split(",".ToCharArray()[0])[1];
                    string memory = sequence.Split(",".ToCharArray()[0])[2].Replace(">", "");

                    // Outside raw mode, a name without the ".mli" ending gets it; for example,
                    // "Box" becomes "Box.mli". In raw mode the name is used as sent.
                    if (!SendAsRawBitmap && !label.ToLower().Trim().EndsWith(SUFFIX, StringComparison.Ordinal)) label = label.Trim() + SUFFIX;

                    APCAPI.LABELINFO oLabelinfo = new APCAPI.LABELINFO { LABEL_NAME = label, PRINTS_TO_PERFORM = Convert.ToUInt16(memory) };
                    bool saved = true;
                    if (Store_Formats_Persistent())
                    {
                        // When the exact name exists, the given, upper-case and lower-case forms
                        // are all deleted before storing, so no case variant of the old file is
                        // left beside the new one.
                        if (Api.Methods.FILE_STORAGE_EXISTS(oLabelinfo.LABEL_NAME))
                        {
                            Api.Methods.FILE_STORAGE_DELETE(oLabelinfo.LABEL_NAME);
                            Api.Methods.FILE_STORAGE_DELETE(oLabelinfo.LABEL_NAME.ToUpper());
                            Api.Methods.FILE_STORAGE_DELETE(oLabelinfo.LABEL_NAME.ToLower());
                        }
                        saved = Api.Methods.FILE_STORAGE_PUT(oLabelinfo.LABEL_NAME, PrintFormat);
                    }
                    // Loading into the running job happens whether or not the file was stored,
                    // with a 30 s timeout. Success needs both a successful store (or no store) and
                    // an empty error id.
                    IMessage message = Api.Commands.LABEL_LOAD(oLabelinfo, Quavedex.APCAPI.APCAPI.LABELCONTENTTYPE.MLI, PrintFormat, 0, 30000);
                    if (saved && string.IsNullOrEmpty(message.Error.ErrorId))
                    {
                        // Waits 2 s and then replies with the label the printer reports as loaded.
                        // ReadyToPrint compares this reply to the format name.
                        Thread.Sleep(2000);
                        sReadData = Api.Methods.GET_PRINT_INFO(0, 1000).LABELINFO.LABEL_NAME;
                    }
                    else
                    {
                        sReadData = message.Error.ErrorId + " " + message.Error.ErrorText;
                    }
                }
                else if (sequence.StartsWith("<J,"))
                {
                    // Same as the "<I," branch, except that no suffix is added and existing files
                    // are not deleted before FILE_STORAGE_PUT.
                    string label = sequence.Split(",".ToCharArray()[0])[1];
                    string memory = sequence.Split(",".ToCharArray()[0])[2].Replace(">", "");

                    bool saved = true;
                    if (Store_Formats_Persistent())
                    {
                        saved = Api.Methods.FILE_STORAGE_PUT(label, PrintFormat);
                    }

                    APCAPI.LABELINFO oLabelinfo = new APCAPI.LABELINFO { LABEL_NAME = label, PRINTS_TO_PERFORM = Convert.ToUInt16(memory) };
                    IMessage message = Api.Commands.LABEL_LOAD(oLabelinfo, Quavedex.APCAPI.APCAPI.LABELCONTENTTYPE.MLI, PrintFormat, 0, 30000);
                    if (saved && string.IsNullOrEmpty(message.Error.ErrorId))
                    {
                        Thread.Sleep(2000);
                        sReadData = Api.Methods.GET_PRINT_INFO(0, 1000).LABELINFO.LABEL_NAME;
                    }
                    else
                    {
                        sReadData = message.Error.ErrorId + " " + message.Error.ErrorText;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
            }

            return sReadData;
        }



        #region APC
        public override bool ReadyToPrint()
        {
            // The ECHO check runs only when a format name is set. The current job is stopped
            // first, with a 1 s pause before the upload.
            if (CurrentFormat != null && IsConnected)
            {
                SendSequence("C00", 0);

                Thread.Sleep(1000);
                string fmtname = CurrentFormat;
                // Uploads and loads the current format with LastQuantity. A non-empty reply that
                // differs from the name (ignoring case) is shown as a download failure; an empty
                // reply, from a caught exception, shows nothing. The method returns false in every
                // case.
                string sReturn = SendSequence(CreateSequence("I," + fmtname + "," + LastQuantity), 0);
                if (!string.IsNullOrEmpty(sReturn) && sReturn.ToUpper() != fmtname.ToUpper()) MessageBox.Show(LorbeLiaRes.txtDownloadFailed + Environment.NewLine + sReturn);
            }
            return false;
        }

        public override string RequestPrinterDateTime()
        {
            try
            {
                var message = Api.Commands.CONFIG_GET(APCAPI.CONFIGKEY.DATETIME_UTC, 0, 2000);
                // Only the first fourteen characters are parsed, so any trailing text from the
                // printer is ignored. On failure the result is DateTime.MinValue formatted as
                // "00010101000000".
                var date = DateTime.ParseExact(message.PlainText.Substring(0, DATE_FORMAT.Length), DATE_FORMAT, null);
                return date.ToString(DATE_FORMAT);
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
            }
            return DateTime.MinValue.ToString(DATE_FORMAT);
        }

        internal DateTime SetPrinterDateTime(DateTime date)
        {
            try
            {
                // Formats with the invariant culture, then parses the read-back value. If the read
                // fails, the fallback string parses to DateTime.MinValue.
                Api.Commands.CONFIG_SET(APCAPI.CONFIGKEY.DATETIME_UTC, Encoding.ASCII.GetBytes(date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture)), 0, 2000);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return DateTime.ParseExact(RequestPrinterDateTime(), DATE_FORMAT, null);
        }

        public override Bitmap RequestPostViewImage(ProgressBar optionalProgressBar, int head)
        {
            try
            {
                // The MemoryStream is not disposed, because Image.FromStream needs its stream to
                // stay open for the image's lifetime. The progress bar argument is not used, and
                // the fallback is the noImage resource.
                return (Bitmap)Image.FromStream(new MemoryStream(Api.Methods.LABEL_POSTVIEW((byte)head, APCAPI.IMAGEFORMAT.IMAGE_BMP, false)));
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return Resources.noImage;
        }

        private List<string> InternalFontNames_printer()
        {
            // Parallel to InternalFontNames_adesign by index; the positions must stay aligned,
            // because InternalFontNames pairs them by position.
            return new List<string>() { "Arial Unicode Ms.ttf", "Ocr B Std.ttf", "Newsgoth Cn Bt.ttf", "Swiss 721 Bt Bold.ttf", "Swiss 721 Bt.ttf" };
        }
        private List<string> InternalFontNames_adesign()
        {
            return new List<string>() { "Arial", "OcrB", "News Gothic Bold", "Swiss Bold", "Swiss Roman" };
        }

        public override Dictionary<string, string> InternalFontNames()
        {
            Dictionary<string, string> fontNamesDict = new Dictionary<string, string>();
            int nr = 0;
            // Pairs entries by position; for example, "Ocr B Std.ttf" maps to "OcrB". The length
            // check skips printer names that have no partner. Both helpers build a new list on
            // each call.
            foreach (string printer in InternalFontNames_printer())
            {
                if (InternalFontNames_adesign().ToArray().Length > nr)
                    fontNamesDict.Add(printer, InternalFontNames_adesign().ToArray()[nr]);
                nr++;
            }
            return fontNamesDict;
        }

        public override bool SendFont(int fontNr, string fontPath)
        {
            Progressbar form = new Progressbar();
            try
            {
                // An empty or missing path returns false before the progress form is shown.
                if (fontPath == "" || !File.Exists(fontPath)) return false;

                Cursor.Current = Cursors.WaitCursor;
                byte[] fontBytes = File.ReadAllBytes(fontPath);

                System.Drawing.Text.PrivateFontCollection fcoll = new System.Drawing.Text.PrivateFontCollection();
                fcoll.AddFontFile(fontPath);

                form.lblStatus.Text = NWPrinterDriver.PrinterStatus.Busy.ToString();
                form.progressBar1.Value = 0;
                form.Show();
                form.Refresh();

                // The first family name of the font file becomes the printer-side name, and the
                // upload goes to the next free slot.
                string name = fcoll.Families[0].Name;
                fcoll.Dispose();
                int bytecount = 0;
                Api.UpdateFont(fontBytes, ref bytecount, fontBytes.Length, name, APCAPI.FontSlotSF.SF_NEXT);
            }
            catch (Exception ee)
            {
                // Any failure closes the form, restores the cursor and reports false; the
                // exception is only logged.
                form.Close();
                Cursor.Current = Cursors.Default;
                Logger.Log(ee, "", this);
                return false;
            }
            form.Close();
            Cursor.Current = Cursors.Default;
            return true;
        }

        public override string[] RequestYL()
        {
            try
            {
                // Lists the printer's fonts only when FontsEnabled passes; otherwise, and on
                // error, the result is an empty array.
                if (FontsEnabled) return Api.Methods.LIST_FONTS();
            }
            catch (Exception ee)
            {
                Logger.Log(ee, "", this);
            }
            return new string[0];
        }

        public override string[] RequestYD()
        {
            try
            {
                if (FontsEnabled)
                {
                    // Deletes every listed font whose name does not exactly match one of the five
                    // built-in file names; the match is case-sensitive. The built-in list is
                    // returned whatever the outcome.
                    foreach (string font in Api.Methods.LIST_FONTS())
                    {
                        if (!InternalFontNames_printer().Contains(font)) Api.Methods.FONT_STORAGE_DELETE(font);
                    }
                }
            }
            catch (Exception ee)
            {
                Logger.Log(ee, "", this);
            }
            return InternalFontNames_printer().ToArray();
        }

        public override InternalFont[] SupportedFonts
        {
            get
            {
                // _intFonts is only ever cleared, so each read runs CreateInternalFonts, including
                // its RequestInstalledFonts query.
                return _intFonts ?? CreateInternalFonts();
            }
        }

        public override InternalFont[] ReloadSupportedFonts()
        {
            // Clears both caches so that the next SupportedFonts read rebuilds from the printer.
            _internalFonts = null;
            _intFonts = null;
            return SupportedFonts;
        }

        private InternalFont[] CreateInternalFonts()
        {
            RequestInstalledFonts(Settings.SettingsProxy.GetInst().PrinterName);

            // The array holds at least five entries. Slots 0–4 are always the five built-in fonts,
            // and installed fonts fill the slots from index 5 onward.
            int numInstFonts = _installedFonts.Count;
            if (numInstFonts < 5)
                numInstFonts = 5;
            _internalFonts = new InternalFont[numInstFonts];

            _internalFonts[0] = new InternalFont(false, "Arial", (float)0.00, (float)0.0, (float)0.90, false, false, false, (float)10.0, " 0", true, "00");
            _internalFonts[1] = new InternalFont(false, "OCRb", (float)0.00, (float)0.0, FontScaleFactor + (float)0.02, false, false, true, (float)10.0, "00");
            _internalFonts[2] = new InternalFont(false, "News Gothic Bold", (float)0.00, (float)0.0, DefaultFontScale, false, false, false, (float)10.0, " 3", true, "00");
            _internalFonts[3] = new InternalFont(false, "Swiss Bold", (float)0.00, (float)0.0, DefaultFontScale, false, false, false, (float)10.0, " 2", true, "00");
            _internalFonts[4] = new InternalFont(true, "Swiss Roman", (float)0.00, (float)0.0, DefaultFontScale, false, false, false, (float)10.0, " 1", true, "00");

            int count = 0;
            if (_installedFonts.Count > 0)
            {
                foreach (InstalledFontObj instFont in _installedFonts)
                {
                    try
                    {
                        // The first five installed fonts are skipped because their slots hold the
                        // built-ins. For example, with 7 installed fonts, slots 5 and 6 come from
                        // installed fonts 5 and 6. A font that throws leaves its slot null.
                        if (count > 4)
                        {
                            string fontname = instFont.Fontname;
                            if (fontname.EndsWith(".ttf", StringComparison.Ordinal)) fontname = fontname.Replace(".ttf", "");
                            _internalFonts[count] = new InternalFont(false, fontname, (float)0.00, (float)0.0, FontScaleFactor, false, false, false, (float)10.0, instFont.Nr, true, "00");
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
                    // Takes the text before the first newline of the configured font name. When
                    // fonts are disabled or the read fails, the result is "".
                    var systemfont = Encoding.ASCII.GetString(Api.Methods.CONFIG_GET(APCAPI.CONFIGKEY.FORMAT_FONTNAME)).Split("\n"[0])[0].Replace("\n", "");
                    return systemfont;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
                return "";
            }
        }


        public override bool ActivateFont(string fontName)
        {
            // ".ttf" is added when missing. The match against the listed fonts ignores case, and
            // the result is true only when a match loads with no error id.
            if (!fontName.ToLower().EndsWith(".ttf")) fontName = fontName + ".ttf";
            try
            {
                if (FontsEnabled)
                {
                    foreach (string font in Api.Methods.LIST_FONTS())
                    {
                        if (font.ToLower() == fontName.ToLower())
                        {
                            return string.IsNullOrEmpty(Api.Methods.FONT_LOAD_VOLATILE(font).ErrorId);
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
        #region Create Printer Array

        protected override byte[] Finalize(byte[] labelContentBytes, List<DataSourceProxy> sourceList)
        {
            int yOffset = 0;
            // Scaled and auto-cropped up front; yOffset receives the crop's vertical offset. Only
            // the single-region raw branch uses this result.
            Image croppedImage = NWImageEncoder.AutoCrop((Bitmap)NWImageEncoder.ScaleImage(RawBitmap, MAX_W, MAX_H), ref yOffset);
            List<strucAdvancedLabelProperties> properties = Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc;
            int sendSingleGfx = 0;
            // The last SEND_SINGLE_GFX entry wins. When it is absent or 0, the element-based
            // format is produced instead of bitmaps.
            foreach (var property in properties)
            {
                if (property.Key == PropertyKeys.SEND_SINGLE_GFX.ToString()) sendSingleGfx = Convert.ToInt32(property.Value);
            }
            if (sendSingleGfx == 0)
            {
                return GetMLiElements(labelContentBytes, sourceList);
            }

            var buffer = new List<byte>();
            try
            {
                if (RawRegionBitmaps.Count > 1)
                {
                    // One GFX line per region bitmap. head counts every region, including empty
                    // ones, so the number written stays equal to the region's index.
                    int head = 0;
                    int maxHeight = 0;
                    foreach (Image regionBitmap in RawRegionBitmaps)
                    {
                        yOffset = 0;
                        Image regionImage = NWImageEncoder.AutoCrop((Bitmap)NWImageEncoder.ScaleImage(regionBitmap, MAX_W, MAX_H), ref yOffset);
                        if (regionImage != null && regionImage.Height > 0)
                        {
                            // The header needs the tallest cropped region, which is known only
                            // after all regions are processed. That is why the graphic lines are
                            // collected first and the header is inserted in front of them.
                            if (regionImage.Height > maxHeight) maxHeight = regionImage.Height;
                            string imageData = Convert.ToBase64String(GetRawBitmapData(regionImage), Base64FormattingOptions.None);
                            // Fields: head, x 0, y from the crop offset, cropped height, MAX_W as
                            // the width, 0, and the base64 bitmap.
                            string command = "GFX " + head + " 0 " + yOffset + " " + regionImage.Height + " " + MAX_W + " 0 " + imageData + Environment.NewLine;
                            buffer.AddRange(Encoding.UTF8.GetBytes(command));
                            Application.DoEvents();
                        }
                        head++;
                    }
                    byte[] graphicCommands = buffer.ToArray();
                    buffer.Clear();
                    buffer.AddRange(Encoding.UTF8.GetBytes(GetNewFormatHeader(maxHeight, 0)));
                    buffer.AddRange(graphicCommands);
                }
                else
                {
                    // A single region uses "*" as the head, the same marker FillPrintHead writes
                    // when there is at most one region. An exception leaves whatever was already
                    // written in the buffer.
                    buffer.AddRange(Encoding.UTF8.GetBytes(GetNewFormatHeader(croppedImage.Height, 0)));
                    string imageData = Convert.ToBase64String(GetRawBitmapData(croppedImage), Base64FormattingOptions.None);
                    string command = "GFX * 0 " + yOffset + " " + croppedImage.Height + " " + MAX_W + " 0 " + imageData + Environment.NewLine;
                    buffer.AddRange(Encoding.UTF8.GetBytes(command));
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return buffer.ToArray();
        }

        protected string GetNewFormatHeader(int partialHeight, int addYOffset)
        {
            int speed = 0;
            int ribbonUse = 0;
            List<strucAdvancedLabelProperties> properties = Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc;
            foreach (var property in properties)
            {
                // Speed and RIBBON_USE start from the in-document properties. The last entry of
                // each key wins.
                if (property.Key == PropertyKeys.IM_FORWARD_HEAD_SPEED.ToString()) speed = Convert.ToInt32(property.Value);
                if (property.Key == PropertyKeys.RIBBON_USE.ToString()) ribbonUse = Convert.ToInt32(property.Value);
            }

            Version version = Assembly.GetEntryAssembly().GetName().Version;
            // The header number is Val of the firmware, padded to two digits; for example, a Val
            // of 1 gives "MLi01".
            string header = "MLi" + Val(SelectedFirmware).ToString("00") + Environment.NewLine;
            header += "# " + Environment.NewLine;
            header += "# Label name: " + CurrentFormat + Environment.NewLine;
            header += "# Renderer: a:design2 Version " + version.Major + "." + version.Minor + "." + version.Build + " Build " + version.Revision + Environment.NewLine;
            header += "# generated " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + Environment.NewLine;
            header += "# " + Environment.NewLine;
            // The speed SET line is written only when printer settings are saved in the document.
            // A nonempty, nonzero Speed_InDoc replaces the property value and is clamped to 50–70,
            // while a property value is used without clamping.
            if (Settings.SettingsProxy.GetInst().SavePrinterSettingsInDoc)
            {
                if (Settings.SettingsProxy.GetInst().Speed_InDoc != "" && Settings.SettingsProxy.GetInst().Speed_InDoc != "0")
                {
                    speed = Val(Settings.SettingsProxy.GetInst().Speed_InDoc);
                    speed = CheckMaxValue(speed, PropertyKeys.IM_FORWARD_HEAD_SPEED);
                }
                if (speed > 0)
                    header += "SET " + PropertyKeys.IM_FORWARD_HEAD_SPEED + "=" + speed + Environment.NewLine;
            }
            // Any value other than 0 or 1 becomes 1; for example, 5 becomes 1. This line is always
            // written.
            if (ribbonUse != 0 && ribbonUse != 1) ribbonUse = 1;
            header += "SET " + PropertyKeys.RIBBON_USE + "=" + ribbonUse + Environment.NewLine;
            header += "# " + Environment.NewLine;
            return header;
        }

        private int CheckMaxValue(int value, PropertyKeys propertyKey)
        {
            // Clamps speed to 50–70 and contrast to 0–100; other keys pass through unchanged. For
            // example, a speed of 80 becomes 70 and 30 becomes 50.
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

        private byte[] GetMLiElements(byte[] labelContentBytes, List<DataSourceProxy> sourceList)
        {
            var buffer = new List<byte>();
            Label label = new Label();
            label.Load(labelContentBytes);
            int formatHeight = 0;
            // Reset per format so that GetSymbols declares only the variables met while converting
            // this label's elements.
            _usedSymbols = new Dictionary<BaseMessageSymbol, string>();
            foreach (BasePrintableElement element in label.GetPrintableElements())
            {
                // Each element has its own catch, so an unsupported orientation or barcode type
                // skips only that element, after a message box, and the loop continues.
                try
                {
                    if (element.GetType() == typeof(PrintableBarcode))
                    {
                        int head = 0;
                        PrintableBarcode barcode = (PrintableBarcode)element;
                        // Placeholders are replaced in stages. Type-specific cases fill @OPTION_*
                        // and @MODULE_SIZE first, and the generic replacements further down only
                        // fill what those cases left.
                        string command = "BARCODE @HEAD @X @Y @BARCODETYPE @ORIENTATION @MODULE_SIZE @HEIGHT @OPTION_0 @OPTION_1 @OPTION_2 @REVERSE @INPUTMODE @TXT_ORIENTATION @TXT_SIZE_PT @WHITESPACE \"@CONTENT\"" + Environment.NewLine;
                        string content = GetBarcodeContent(barcode, label);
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

                        bool isGs1 = false;
                        // GS1 handling runs for the expanded and stacked DataBar types, or when
                        // the content contains c29. c29 is stripped first.
                        if (IsDatabarExp(barcode.BarcodeType) || content.Contains(c29.ToString(CultureInfo.InvariantCulture)))
                        {
                            content = content.Replace(c29.ToString(), "");
                            string zintContent = content;
                            if (barcode.BarcodeType == BarcodeTypes.Gs1DatabarStacked || barcode.BarcodeType == BarcodeTypes.Gs1DatabarStackedOmni)
                            {
                                content = "[01]" + content;
                            }
                            else
                            {
                                if (!content.Contains("{"))
                                    zintContent = ConvertToZintGs1("{FNC1}" + content, true, false, '\u0086').Replace("\r", "");
                                if (IsDatabar(barcode.BarcodeType) && content.Contains("[") && !content.StartsWith("["))
                                    content = "[01]" + content;
                            }
                            // A two-digit prefix with a positive Val followed by "{" is rewritten
                            // into bracket form. For example, "10{ABC}" becomes "[10]{ABC}[", and
                            // the trailing "[" is then removed, giving "[10]{ABC}".
                            isGs1 = content.Length > 3 && content.Substring(2, 1) == "{" && Val(content.Substring(0, 2)) > 0;
                            if (isGs1)
                            {
                                content = "[" + content.Replace("{", "]{");
                                content = content.Replace("}", "}[");
                                if (content.EndsWith("]")) content = content.Substring(0, content.Length - 1);
                                if (content.EndsWith("[")) content = content.Substring(0, content.Length - 1);
                            }
                            // Content that already starts with a bracketed two-character prefix
                            // such as "[01]" is also treated as GS1.
                            if (content.Length > 0 && content.Substring(0, 1) == "[" && content.Length > 3 && content.Substring(3, 1) == "]")
                                isGs1 = true;
                            // Falls back to the converted copy when only that copy has the
                            // bracketed form.
                            if (!isGs1 && zintContent.Length > 0 && zintContent.Substring(0, 1) == "[" && zintContent.Length > 3 && zintContent.Substring(3, 1) == "]")
                            {
                                isGs1 = true;
                                content = zintContent;
                            }
                        }
                        // The non-expanded DataBar types (plain, truncated, limited) without a
                        // leading "[" get "[01]" and GS1 mode. For example, "1234567890123"
                        // becomes "[01]1234567890123".
                        if (IsDatabar(barcode.BarcodeType) && !IsDatabarExp(barcode.BarcodeType) && !content.StartsWith("["))
                        {
                            content = "[01]" + content;
                            isGs1 = true;
                        }
                        if (barcode.Message != null && barcode.Message.Contains("[") && barcode.Message.Contains("]"))
                            isGs1 = true;

                        // The factor sets the human-readable text size as NarrowBar × factor / 2,
                        // truncated. With NarrowBar 3, factor 4 gives 6 and the default 5 gives 7.
                        float textFactor = 5f;
                        switch (barcode.BarcodeType)
                        {
                            case BarcodeTypes.Ean8:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.EAN8).ToString());
                                break;
                            case BarcodeTypes.UpcA:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.UPCA).ToString());
                                textFactor = 4f;
                                break;
                            case BarcodeTypes.UpcE:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.UPCE).ToString());
                                textFactor = 4f;
                                break;
                            case BarcodeTypes.Code93:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.CODE93).ToString());
                                break;
                            case BarcodeTypes.Code39:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.CODE39).ToString());
                                break;
                            case BarcodeTypes.Interleaved2Of5:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.CODE2_5).ToString());
                                break;
                            case BarcodeTypes.Itf14:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.ITF14).ToString());
                                break;
                            case BarcodeTypes.Ean13:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.EAN13).ToString());
                                break;
                            case BarcodeTypes.QrCode:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.QR_CODE).ToString());
                                // For QR and Hanxin the options and module size are filled here,
                                // so the generic replacements below find no placeholder left for
                                // them.
                                command = command.Replace("@OPTION_0", "0");
                                command = command.Replace("@OPTION_1", barcode.NumberOfHumanReadable.ToString());
                                command = command.Replace("@OPTION_2", barcode.RatioBetweenBars.ToString());
                                command = command.Replace("@MODULE_SIZE", barcode.NarrowBar.ToString());
                                break;
                            case BarcodeTypes.Hanxin:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.HANXIN).ToString());
                                command = command.Replace("@OPTION_0", "0");
                                command = command.Replace("@OPTION_1", barcode.NumberOfHumanReadable.ToString());
                                command = command.Replace("@OPTION_2", barcode.RatioBetweenBars.ToString());
                                command = command.Replace("@MODULE_SIZE", barcode.NarrowBar.ToString());
                                break;
                            case BarcodeTypes.DataMatrix:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.DATAMATRIX).ToString());
                                // DataMatrix fills its options here; its module size is still set
                                // by the generic replacement below.
                                command = command.Replace("@OPTION_0", "0");
                                command = command.Replace("@OPTION_1", "0");
                                command = command.Replace("@OPTION_2", barcode.RatioBetweenBars.ToString());
                                break;
                            case BarcodeTypes.Code128:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.CODE128).ToString());
                                textFactor = 4f;
                                break;
                            case BarcodeTypes.Ean128:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.EAN128).ToString());
                                textFactor = 4f;
                                break;
                            case BarcodeTypes.Isbn:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.ISBN).ToString());
                                break;
                            case BarcodeTypes.Gs1Databar:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.RSS14).ToString());
                                textFactor = 4f;
                                break;
                            case BarcodeTypes.Gs1DatabarTruncated:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.RSS14).ToString());
                                textFactor = 4f;
                                break;
                            case BarcodeTypes.Gs1DatabarLimited:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.RSS_LTD).ToString());
                                textFactor = 4f;
                                break;
                            case BarcodeTypes.Gs1DatabarStacked:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.RSS14STACK).ToString());
                                break;
                            case BarcodeTypes.Gs1DatabarStackedOmni:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.RSS14STACK_OMNI).ToString());
                                // The element's own position is shifted before X and Y are
                                // computed. At 0° and 180° Y moves by half the height (integer
                                // division: 15 gives 7); at 90° and 270° X moves by NarrowBar ×
                                // 20.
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
                            case BarcodeTypes.Gs1DatabarExpanded:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.RSS_EXP).ToString());
                                break;
                            case BarcodeTypes.Gs1DatabarExpandedStacked:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.RSS_EXPSTACK).ToString());
                                break;
                            case BarcodeTypes.Pdf417:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.PDF417).ToString());
                                break;
                            case BarcodeTypes.Pdf417Hibc:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.PDF417HIBC).ToString());
                                break;
                            case BarcodeTypes.MicroPdf417Hibc:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.PDF417HIBCMICRO).ToString());
                                break;
                            case BarcodeTypes.MicroPdf417:
                                command = command.Replace("@BARCODETYPE", ((int)MLI_BARCODE_TYPE.PDF417MICRO).ToString());
                                break;
                            // Types not listed throw, and the per-element catch skips them.
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        // Two units are subtracted before scaling, and negatives clamp to 0. For
                        // example, X 102 becomes 100 and is written as 121.
                        command = command.Replace("@X", GetXHead(barcode.XPosition - 2).ToString());
                        command = command.Replace("@MODULE_SIZE", barcode.NarrowBar.ToString());
                        int textSize = (int)(barcode.NarrowBar * textFactor / 2f);
                        // Limited DataBar with human-readable text adds room for it. For example,
                        // height 10, NarrowBar 2 and factor 4 give textSize 4 and height 10 + 4 ×
                        // 2 = 18. The plain replacement on the next line then finds nothing to
                        // replace.
                        if (barcode.HumanReadable == Readable.On && barcode.BarcodeType == BarcodeTypes.Gs1DatabarLimited)
                        {
                            int height = barcode.BarcodeHeightInMillimeters + textSize * barcode.NarrowBar;
                            command = command.Replace("@HEIGHT", height.ToString());
                        }
                        command = command.Replace("@HEIGHT", barcode.BarcodeHeightInMillimeters.ToString());
                        command = command.Replace("@OPTION_0", barcode.RatioBetweenBars.ToString());
                        // Defaults to RatioBetweenBars × 5, truncated; for example, 3 gives 15. A
                        // nonzero Whitespace overrides it, and QR and DataMatrix use 2 × NarrowBar
                        // with no text. The value is written only for inverse barcodes; otherwise
                        // it is 0.
                        int whitespace = (int)(barcode.RatioBetweenBars * 5d);
                        if (barcode.Whitespace != 0) whitespace = barcode.Whitespace;
                        if (barcode.BarcodeType == BarcodeTypes.QrCode || barcode.BarcodeType == BarcodeTypes.DataMatrix)
                        {
                            textSize = 0;
                            whitespace = barcode.NarrowBar * 2;
                        }
                        command = command.Replace("@WHITESPACE", barcode.Attribute == CharacterAttribute.Inverse ? whitespace.ToString() : "0");
                        command = command.Replace("@OPTION_1", "0");
                        command = command.Replace("@OPTION_2", "0");
                        command = command.Replace("@REVERSE", barcode.Attribute == CharacterAttribute.Inverse ? "1" : "0");
                        command = command.Replace("@TXT_SIZE_PT", textSize.ToString());
                        // The text orientation field is 1 only when human-readable text is on.
                        command = command.Replace("@TXT_ORIENTATION", barcode.HumanReadable == Readable.On ? "1" : "0");
                        if (isGs1)
                        {
                            // GS1 content uses input mode 2 and goes through ConvertToZintGs1.
                            // Other content uses mode 1 and is sent as is. Carriage returns are
                            // removed in both cases.
                            command = command.Replace("@INPUTMODE", "2");
                            command = command.Replace("@CONTENT", ConvertToZintGs1(content, true, false, '\u0086').Replace("\r", ""));
                        }
                        else
                        {
                            command = command.Replace("@INPUTMODE", "1");
                            command = command.Replace("@CONTENT", content.Replace("\r", ""));
                        }
                        // The head is resolved first because Y must be made relative to that
                        // head's region.
                        command = FillPrintHead(command, barcode, ref head);
                        int yHead = GetYHead(head, barcode.YPosition);
                        command = command.Replace("@Y", yHead.ToString());
                        buffer.AddRange(Encoding.UTF8.GetBytes(command));
                    }
                    else if (element.GetType() == typeof(PrintableText))
                    {
                        int head = 0;
                        PrintableText text = (PrintableText)element;
                        string command = "TXT @HEAD @X @Y @SIZE_PT @WIDTH_PCT @ORIENTATION \"@CONTENT\"" + Environment.NewLine;
                        string content = GetTextContent(text);
                        command = command.Replace("@X", GetXHead(text.XPosition - 2).ToString());
                        command = command.Replace("@SIZE_PT", text.CharHeight.ToString());
                        int yCorrection = 0;
                        // Inverse text adds 4 to the orientation code; for example, inverse at 90°
                        // writes 5.
                        int orientationOffset = text.CharAttribute == CharacterAttribute.Inverse ? 4 : 0;
                        switch (text.PrintDirection)
                        {
                            case PrintDirections.Degree0:
                                command = command.Replace("@ORIENTATION", (0 + orientationOffset).ToString());
                                break;
                            case PrintDirections.Degree90:
                                command = command.Replace("@ORIENTATION", (1 + orientationOffset).ToString());
                                // Y is YPosition − CharHeight × 0.2333 plus a correction of one
                                // such amount at 90° and two at 270°. For example, CharHeight 30
                                // and Y 200 give 194 at 0°, 200 at 90° and 207 at 270°, before
                                // scaling.
                                yCorrection = (int)(text.CharHeight * 0.2333f);
                                break;
                            case PrintDirections.Degree180:
                                command = command.Replace("@ORIENTATION", (2 + orientationOffset).ToString());
                                break;
                            case PrintDirections.Degree270:
                                command = command.Replace("@ORIENTATION", (3 + orientationOffset).ToString());
                                yCorrection = (int)(text.CharHeight * 0.2333f * 2f);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        command = command.Replace("@WIDTH_PCT", text.PercentWidthF.ToString());
                        command = command.Replace("@CONTENT", content);
                        command = FillPrintHead(command, text, ref head);
                        int y = text.YPosition - (int)(text.CharHeight * 0.2333f) + yCorrection;
                        int yHead = GetYHead(head, y);
                        command = command.Replace("@Y", yHead.ToString());
                        buffer.AddRange(Encoding.UTF8.GetBytes(command));
                    }
                    else if (element.GetType() == typeof(PrintableGraphic))
                    {
                        int head = 0;
                        PrintableGraphic graphic = (PrintableGraphic)element;
                        if (graphic.ContentInByteOfThePicture != null)
                        {
                            // The picture bytes are UTF-8 text "height,width,base64". Base64
                            // contains no commas, so three fields result. Elements without picture
                            // bytes are skipped.
                            string[] pictureData = Encoding.UTF8.GetString(graphic.ContentInByteOfThePicture).Split(',');
                            string command = "GFX @HEAD @X @Y @HEIGHT @WIDTH @TRANSPARENT @BASE64MONO1PPIMAGEDATA" + Environment.NewLine;
                            // Graphics are offset by 7 units in X and 4 in Y before scaling,
                            // unlike text and barcodes, which use 2 in X.
                            command = command.Replace("@X", GetXHead(graphic.XPosition - 7).ToString());
                            command = command.Replace("@HEIGHT", pictureData[0]);
                            command = command.Replace("@WIDTH", pictureData[1]);
                            command = command.Replace("@TRANSPARENT", "1");
                            command = command.Replace("@BASE64MONO1PPIMAGEDATA", pictureData[2]);
                            command = FillPrintHead(command, graphic, ref head);
                            int yHead = GetYHead(head, graphic.YPosition - 4);
                            command = command.Replace("@Y", yHead.ToString());
                            buffer.AddRange(Encoding.UTF8.GetBytes(command));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                    MessageBox.Show("Error: " + ex.Message);
                }
            }

            byte[] elements = buffer.ToArray();
            buffer.Clear();
            int yOffset = 0;
            Image scaledImage = NWImageEncoder.ScaleImage(RawBitmap, MAX_W, MAX_H);
            if (scaledImage != null)
            {
                try
                {
                    // The header height is the cropped height of the whole scaled label. It stays
                    // 0 if scaling returns null or cropping throws.
                    formatHeight = NWImageEncoder.AutoCrop((Bitmap)scaledImage, ref yOffset).Height;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
            }
            // Output order: header, separator, VAR_* declarations, separator, element lines. The
            // declarations must come after conversion because conversion is what fills
            // _usedSymbols.
            buffer.AddRange(Encoding.UTF8.GetBytes(GetNewFormatHeader(formatHeight, 0)));
            buffer.AddRange(Encoding.UTF8.GetBytes("# " + Environment.NewLine));
            buffer.AddRange(GetSymbols(sourceList));
            buffer.AddRange(Encoding.UTF8.GetBytes("# " + Environment.NewLine));
            buffer.AddRange(elements);
            return buffer.ToArray();
        }


        /// <summary>
        /// The numbers written into BARCODE lines are these members' declaration positions,
        /// starting at 0. Inserting or reordering members changes the codes sent.
        /// </summary>
        private enum MLI_BARCODE_TYPE
        {
            QR_CODE,
            DATAMATRIX,
            RSS14,
            RSS_EXP,
            RSS_LTD,
            RSS14STACK,
            RSS14STACK_OMNI,
            RSS_EXPSTACK,
            CODE128,
            EAN128,
            EAN14,
            EAN18,
            NVE18,
            EAN13,
            SSCC18,
            EAN8,
            ISBN,
            UPCA,
            UPCE,
            ITF14,
            CODE11,
            CODE39,
            CODE93,
            CODE2_5,
            HANXIN,
            PDF417,
            PDF417TRUNC,
            PDF417HIBC,
            PDF417HIBCMICRO,
            PDF417MICRO
        }

        /// <summary>
        /// Covers all seven DataBar variants. IsDatabarExp covers only the expanded and stacked
        /// ones.
        /// </summary>
        private bool IsDatabar(BarcodeTypes barcodeType)
        {
            switch (barcodeType)
            {
                case BarcodeTypes.Gs1Databar:
                case BarcodeTypes.Gs1DatabarTruncated:
                case BarcodeTypes.Gs1DatabarExpanded:
                case BarcodeTypes.Gs1DatabarLimited:
                case BarcodeTypes.Gs1DatabarExpandedStacked:
                case BarcodeTypes.Gs1DatabarStacked:
                case BarcodeTypes.Gs1DatabarStackedOmni:
                    return true;
            }
            return false;
        }

        private bool IsDatabarExp(BarcodeTypes barcodeType)
        {
            switch (barcodeType)
            {
                case BarcodeTypes.Gs1DatabarExpanded:
                case BarcodeTypes.Gs1DatabarExpandedStacked:
                case BarcodeTypes.Gs1DatabarStacked:
                case BarcodeTypes.Gs1DatabarStackedOmni:
                    return true;
            }
            return false;
        }

        private string FillPrintHead(string textTemplate, BasePrintableElement element, ref int head)
        {
            // Writes "*" when no head applies and there is at most one region; otherwise it writes
            // the zero-based head plus one. For example, with 900-unit regions, Y 1850 gives head
            // 1, written as "2".
            string formatedHeadNumber = "*";
            head = GetPrintHeadFromElement(element);
            if (head < 0 && RawRegionBitmaps.Count <= 1) formatedHeadNumber = "*";
            else formatedHeadNumber = (head+1).ToString();
            textTemplate = textTemplate.Replace("@HEAD", formatedHeadNumber);
            return textTemplate;
        }

        private int GetPrintHeadFromElement(BasePrintableElement elem)
        {
            var yOriginal = elem.YPosition;
            int rawRegionHeight = RawRegionHeight();
            if (RawRegionBitmaps.Count > 1)
                return yOriginal / rawRegionHeight - 1;
            return -1;
        }

        private int GetXHead(int xPosition)
        {
            // Negative positions are clamped to 0 before scaling.
            if (xPosition < 0) return 0; 
            return Scale(xPosition);
        }

        private int RawRegionHeight()
        {
            int maxHeightPerPrinthead = MaximumHeightPerPrinthead;
            foreach (var property in Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
            {
                if (property.Key == PropertyKeys.VisualPrintheadHeight.ToString())
                {
                    // The VisualPrintheadHeight millimetres times 10 give the region height in
                    // element units; for example, 90 mm gives 900. Without the property, the
                    // current per-head maximum is used.
                    maxHeightPerPrinthead = Convert.ToInt32(property.Value);
                    break;
                }
            }
            return maxHeightPerPrinthead * 10;
        }


        private int GetYHead(int head, int y)
        {
            if (head < 0) return Scale(y);
            // For a head, Y is made relative to that head's region. For example, head 1, Y 1850
            // and region 900 give 1850 − 1800 = 50, written as 60.
            return Scale(y - (head + 1) * RawRegionHeight());
        }

        private int Scale(int i)
        {
            // Multiplies by 1.21 and truncates; for example, 100 becomes 121 and 3 stays 3.
            return (int)(i * 1.21f);
        }


        private DateTimeSource GetDataSource(List<string> datePrintingOptions, List<DataSourceProxy> dataSourceProxies)
        {
            // Returns the first DateTimeSource whose Value contains every option string. An empty
            // option list matches the first DateTimeSource, and no match gives null.
            foreach (var proxy in dataSourceProxies)
            {
                if (proxy.GetType() == typeof(DateTimeSource))
                {
                    bool areEqual = true;
                    foreach (var option in datePrintingOptions)
                    {
                        if (!proxy.Value.Contains(option))
                        {
                            areEqual = false;
                            break;
                        }
                    }
                    if (areEqual) return (DateTimeSource)proxy;
                }
            }
            return null;
        }

        private IEnumerable<byte> GetSymbols(List<DataSourceProxy> dataSourceProxies)
        {
            var buffer = new List<byte>();
            foreach (var proxy in dataSourceProxies)
            {
                // Free variables from VarXProxy sources are written first, with "{/c}" turned back
                // into commas.
                if (proxy.GetType() == typeof(VarXProxy))
                {
                    var command = "VAR_FREE \"@NAME\" \"@CONTENT\"" + Environment.NewLine;
                    command = command.Replace("@NAME", proxy.Name);
                    command = command.Replace("@CONTENT", UnEscape(proxy.Value));
                    buffer.AddRange(Encoding.UTF8.GetBytes(command));
                }
            }
            // Firmware with Val ≥ 1 gets the longer VAR_DATE and VAR_CAL forms that include minute
            // and hour offsets. The shorter forms have no such placeholders, so those replacements
            // do nothing there.
            bool isProgrammable = Val(SelectedFirmware) >= 1;
            foreach (var symbol in _usedSymbols)
            {
                #region alphaNumeric
                var mli = symbol.Key as MessageSymbolDefinitionAlphaNumeric;
                if (mli != null)
                {
                    var varDef = (DefinitionAlphaNumeric)mli.DefinitionElementReference;
                    var command = "VAR_TEXT \"@NAME\" \"@CONTENT\"" + Environment.NewLine;
                    command = command.Replace("@NAME", varDef.Title);
                    command = command.Replace("@CONTENT", UnEscape(varDef.VariableContent));
                    // A VAR_TEXT line is skipped when an identical VAR_FREE line, with the same
                    // name and content, is already in the buffer.
                    if (!Encoding.UTF8.GetString(buffer.ToArray()).Contains(command.Replace("VAR_TEXT", "VAR_FREE")))
                        buffer.AddRange(Encoding.UTF8.GetBytes(command));
                }
                #endregion
                #region oneDayBatch
                var day = symbol.Key as MessageSymbolDefinitionOneDayBatch;
                if (day != null)
                {
                    var varDef = (DefinitionOneDayBatch)day.DefinitionElementReference;
                    int counter = 1;
                    if (varDef.PrintingOptions != null)
                    {
                        DateTimeSource datetimeSource = GetDataSource(varDef.PrintingOptions, dataSourceProxies);
                        foreach (var dateOption in varDef.PrintingOptions)
                        {
                            var command = "VAR_DATE \"@NAME\" @TYPE @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS" + Environment.NewLine;
                            if (isProgrammable)
                                command = "VAR_DATE \"@NAME\" @TYPE @OFFSET_MINUTES @OFFSET_HOURS @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS" + Environment.NewLine;

                            // Names follow DATE{element}_{option}, matching the "{DATEn_k}"
                            // placeholders GetMLiContent puts into text and barcodes.
                            var varName = "DATE" + varDef.ElementNumber + "_" + counter;
                            command = command.Replace("@NAME", varName);
                            command = command.Replace("@TYPE", GetDateType(dateOption).ToString());
                            if (datetimeSource != null && datetimeSource.SpecialOffset != null)
                            {
                                // SpecialOffset is read as "minutes;hours;days;months;years"; for
                                // example, "0;2;1;0;0" adds 2 hours and 1 day. Without a matching
                                // source, minutes are 0 and the definition's own offsets are used.
                                string[] dateOffset = Split(datetimeSource.SpecialOffset, ";");
                                if (dateOffset.Length >= 1)
                                    command = command.Replace("@OFFSET_MINUTES", dateOffset[0]);
                                if (dateOffset.Length >= 2)
                                    command = command.Replace("@OFFSET_HOURS", dateOffset[1]);
                                if (dateOffset.Length >= 3)
                                    command = command.Replace("@OFFSET_DAYS", dateOffset[2]);
                                if (dateOffset.Length >= 4)
                                    command = command.Replace("@OFFSET_MONTHS", dateOffset[3]);
                                if (dateOffset.Length >= 5)
                                    command = command.Replace("@OFFSET_YEARS", dateOffset[4]);
                            }
                            else
                            {
                                command = command.Replace("@OFFSET_MINUTES", "0");
                                command = command.Replace("@OFFSET_HOURS", varDef.AddHours.ToString());
                                command = command.Replace("@OFFSET_DAYS", varDef.AddDays.ToString());
                                command = command.Replace("@OFFSET_MONTHS", varDef.AddMonths.ToString());
                                command = command.Replace("@OFFSET_YEARS", varDef.AddYear.ToString());
                            }
                            buffer.AddRange(Encoding.UTF8.GetBytes(command));

                            counter++;
                        }
                    }
                }
                #endregion
                #region time
                var time = symbol.Key as MessageSymbolDefinitionTime;
                if (time != null)
                {
                    var varDef = (DefinitionTime)time.DefinitionElementReference;
                    int counter = 1;
                    foreach (var timeOption in varDef.getAttributes())
                    {
                        var command = "VAR_DATE \"@NAME\" @TYPE @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS" + Environment.NewLine;
                        if (isProgrammable)
                            command = "VAR_DATE \"@NAME\" @TYPE @OFFSET_MINUTES @OFFSET_HOURS @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS" + Environment.NewLine;

                        string varName = "TIME" + varDef.ElementNumber + "_" + counter;
                        command = command.Replace("@NAME", varName);

                        command = command.Replace("@TYPE", GetDateType(timeOption).ToString());
                        // The matching source is looked up again for every option. Without one,
                        // all offsets are 0.
                        DateTimeSource datetimeSource = GetDataSource(varDef.getAttributes(), dataSourceProxies);
                        if (datetimeSource != null)
                        {
                            string[] dateOffset = Split(datetimeSource.SpecialOffset, ";");
                            if (dateOffset.Length >= 1)
                                command = command.Replace("@OFFSET_MINUTES", dateOffset[0]);
                            if (dateOffset.Length >= 2)
                                command = command.Replace("@OFFSET_HOURS", dateOffset[1]);
                            if (dateOffset.Length >= 3)
                                command = command.Replace("@OFFSET_DAYS", dateOffset[2]);
                            if (dateOffset.Length >= 4)
                                command = command.Replace("@OFFSET_MONTHS", dateOffset[3]);
                            if (dateOffset.Length >= 5)
                                command = command.Replace("@OFFSET_YEARS", dateOffset[4]);
                        }
                        else
                        {
                            command = command.Replace("@OFFSET_DAYS", "0");
                            command = command.Replace("@OFFSET_MONTHS", "0");
                            command = command.Replace("@OFFSET_YEARS", "0");
                            command = command.Replace("@OFFSET_HOURS", "0");
                            command = command.Replace("@OFFSET_MINUTES", "0");
                        }
                        buffer.AddRange(Encoding.UTF8.GetBytes(command));

                        counter++;
                    }
                }
                #endregion
                #region variableDateCalendar
                var varDateCal = symbol.Key as MessageSymbolDefinitionVariableDateCalendar;
                if (varDateCal != null)
                {
                    var varDef = (DefinitionVariableDateCalendar)varDateCal.DefinitionElementReference;
                    int counter = 1;
                    foreach (var dateOption in varDef.PrintingOptions)
                    {
                        // The default substitution table comes from GetDateTable and can be
                        // replaced by a matching SUBSTI_* property below.
                        string customTable = GetDateTable(varDef);
                        var command = "VAR_CAL \"@NAME\" @TYPE @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS \"@TABLE\"" + Environment.NewLine;
                        if (isProgrammable)
                            command = "VAR_CAL \"@NAME\" @TYPE @OFFSET_MINUTES @OFFSET_HOURS @OFFSET_DAYS @OFFSET_MONTHS @OFFSET_YEARS \"@TABLE\"" + Environment.NewLine;

                        // There is no underscore here. GetTextContent rewrites "{DATECALn_k}" to
                        // "{DATECALnk}" so the names match; for example, element 3, option 1
                        // becomes "DATECAL31".
                        string varName = "DATECAL" + varDef.ElementNumber + counter;
                        char separator = Convert.ToChar(3);
                        foreach (ViewableSource printableObj in DocumentFactory.GetInstance().PrintableObjectList)
                        {
                            try
                            {
                                if (printableObj.DataSource != null)
                                {
                                    // The cast throws for sources that are not date sources, and
                                    // the empty catch skips them. Because Replace consumes a
                                    // placeholder, the first source that fills an offset wins.
                                    DateTimeSource dts = (DateTimeSource)printableObj.DataSource;
                                    if (dts != null)
                                    {
                                        string[] dateOffset = Split(dts.SpecialOffset, ";");
                                        if (dateOffset.Length >= 1)
                                            command = command.Replace("@OFFSET_MINUTES", dateOffset[0]);
                                        if (dateOffset.Length >= 2)
                                            command = command.Replace("@OFFSET_HOURS", dateOffset[1]);
                                        if (dateOffset.Length >= 3)
                                            command = command.Replace("@OFFSET_DAYS", dateOffset[2]);
                                        if (dateOffset.Length >= 4)
                                            command = command.Replace("@OFFSET_MONTHS", dateOffset[3]);
                                        if (dateOffset.Length >= 5)
                                            command = command.Replace("@OFFSET_YEARS", dateOffset[4]);
                                    }
                                    if (dts.DateProperties != null)
                                    {
                                        foreach (var property in dts.DateProperties)
                                        {
                                            var name = property.PropertyName;
                                            var value = property.PropertyValue;
                                            if (printableObj.DataSource.Value.Contains("X:1") && name == "SUBSTI_dayCode")
                                            {
                                                customTable = value;
                                            }
                                            else if (printableObj.DataSource.Value.Contains("X:2") && name == "SUBSTI_weekDayCode")
                                            {
                                                customTable = value;
                                            }
                                            else if (printableObj.DataSource.Value.Contains("X:3") && name == "SUBSTI_monthCode")
                                            {
                                                customTable = value;
                                            }
                                            else if (printableObj.DataSource.Value.Contains("X:4") && name == "SUBSTI_yearCode")
                                            {
                                                customTable = value;
                                            }
                                            else if (printableObj.DataSource.Value.Contains("X:5") && name == "SUBSTI_hourCode")
                                            {
                                                customTable = value;
                                            }
                                            else if (name == "OFFSET_1")
                                            {
                                                int add = Convert.ToInt32(value);
                                                command = command.Replace("@OFFSET_DAYS", add.ToString());
                                            }
                                            else if (name == "OFFSET_2")
                                            {
                                                // OFFSET_2 counts weeks and becomes days; for
                                                // example, 2 becomes 14. OFFSET_1 is days, 3 months,
                                                // 4 years, 5 minutes and 6 hours.
                                                int add = Convert.ToInt32(value) * 7;
                                                command = command.Replace("@OFFSET_DAYS", add.ToString());
                                            }
                                            else if (name == "OFFSET_3")
                                            {
                                                int add = Convert.ToInt32(value);
                                                command = command.Replace("@OFFSET_MONTHS", add.ToString());
                                            }
                                            else if (name == "OFFSET_4")
                                            {
                                                int add = Convert.ToInt32(value);
                                                command = command.Replace("@OFFSET_YEARS", add.ToString());
                                            }
                                            else if (name == "OFFSET_5")
                                            {
                                                int add = Convert.ToInt32(value);
                                                command = command.Replace("@OFFSET_MINUTES", add.ToString());
                                            }
                                            else if (name == "OFFSET_6")
                                            {
                                                int add = Convert.ToInt32(value);
                                                command = command.Replace("@OFFSET_HOURS", add.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                //NOT A DATETIME SOURCE IS CORRECT IN X2 TABLE
                            }
                        }

                        command = command.Replace("@NAME", varName);
                        command = command.Replace("@TYPE", GetDateType(dateOption).ToString());
                        // Escape doubles existing backslashes first, so the backslashes that
                        // replace the character-code-3 separators stay single.
                        command = command.Replace("@TABLE", Escape(customTable).Replace(separator, '\\'));
                        buffer.AddRange(Encoding.UTF8.GetBytes(command));
                        counter++;
                    }

                }
                #endregion
                #region counter
                var counterSymbol = symbol.Key as MessageSymbolDefinitionCounter;
                if (counterSymbol != null)
                {
                    var varDef = (DefinitionCounter)counterSymbol.DefinitionElementReference;
                    var command = "VAR_COUNTER \"@NAME\" @TYPE @START @END @STEP @INITIALVALUE @REPEATS @PADLENGTH" + Environment.NewLine;

                    var repeats = "";
                    // The counter's end is all nines with NumberOfDigits digits, and the pad
                    // length equals that count. For example, 4 digits give end 9999 and pad 4. The
                    // start and the initial value both take InitialValue.
                    for (int i = 0; i < varDef.NumberOfDigits; i++)
                    {
                        repeats += "9";
                    }
                    var varName = "COUNTER" + varDef.ElementNumber;
                    command = command.Replace("@NAME", varName);
                    command = command.Replace("@TYPE", ((int)varDef.CounterType).ToString());
                    command = command.Replace("@START", varDef.InitialValue.ToString());
                    command = command.Replace("@END", Val(repeats).ToString());
                    command = command.Replace("@STEP", varDef.Step.ToString());
                    command = command.Replace("@INITIALVALUE", varDef.InitialValue.ToString());
                    command = command.Replace("@REPEATS", varDef.Frequency.ToString());
                    command = command.Replace("@PADLENGTH", repeats.Length.ToString());
                    buffer.AddRange(Encoding.UTF8.GetBytes(command));
                }
                #endregion
            }
            return buffer;
        }

        private string UnEscape(string variableContent)
        {
            // Turns "{/c}" back into a comma.
            variableContent = variableContent.Replace(@"{/c}", ",");
            return variableContent;
        }

        private string GetTextContent(PrintableText printableText)
        {
            // Content is escaped before placeholders are replaced, so the braces of the inserted
            // "{NAME}" references stay unescaped.
            string textConent = Escape(printableText.MessageContent);
            foreach (BaseMessageSymbol symbol in printableText.MessageSymbols)
            {
                var mli = symbol as MessageSymbolDefinitionAlphaNumeric;
                if (mli != null)
                {
                    var varDef = (DefinitionAlphaNumeric)mli.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = varDef.Title;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;
                }

                var numeric = symbol as MessageSymbolDefinitionNumeric;
                if (numeric != null)
                {
                    var varDef = (DefinitionNumeric)numeric.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = varDef.Title;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;
                }

                var day = symbol as MessageSymbolDefinitionOneDayBatch;
                if (day != null)
                {
                    var varDef = (DefinitionOneDayBatch)day.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = "DATE" + varDef.ElementNumber;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;

                }

                var varDateCal = symbol as MessageSymbolDefinitionVariableDateCalendar;
                if (varDateCal != null)
                {
                    var varDef = (DefinitionVariableDateCalendar)varDateCal.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = "DATECAL" + varDef.ElementNumber;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    // Removes the underscore after DATECAL element numbers 0–49 so the references
                    // match the VAR_CAL names GetSymbols writes.
                    for (int i = 0; i < 50; i++) textConent = textConent.Replace("{DATECAL" + i + "_", "{DATECAL" + i);
                    continue;
                }

                var time = symbol as MessageSymbolDefinitionTime;
                if (time != null)
                {
                    var varDef = (DefinitionTime)time.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = "TIME" + varDef.ElementNumber;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;
                }

                var counter = symbol as MessageSymbolDefinitionCounter;
                if (counter != null)
                {
                    var varDef = (DefinitionCounter)counter.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = "COUNTER" + varDef.ElementNumber;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;

                }

            }
            return textConent;
        }

        string GetBarcodeContent(PrintableBarcode printableText, Label label)
        {
            // Applies the same placeholder rules as GetTextContent, to barcode content.
            string textConent = Escape(printableText.MessageContent);
            foreach (BaseMessageSymbol symbol in printableText.MessageSymbols)
            {
                var mli = symbol as MessageSymbolDefinitionAlphaNumeric;
                if (mli != null)
                {
                    var varDef = (DefinitionAlphaNumeric)mli.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = varDef.Title;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;
                }

                var numeric = symbol as MessageSymbolDefinitionNumeric;
                if (numeric != null)
                {
                    var varDef = (DefinitionNumeric)numeric.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = varDef.Title;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;
                }

                var day = symbol as MessageSymbolDefinitionOneDayBatch;
                if (day != null)
                {
                    var varDef = (DefinitionOneDayBatch)day.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = "DATE" + varDef.ElementNumber;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;

                }

                var varDateCal = symbol as MessageSymbolDefinitionVariableDateCalendar;
                if (varDateCal != null)
                {
                    var varDef = (DefinitionVariableDateCalendar)varDateCal.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = "DATECAL" + varDef.ElementNumber;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    for (int i = 0; i < 50; i++) textConent = textConent.Replace("{DATECAL" + i + "_", "{DATECAL" + i);
                    continue;
                }

                var time = symbol as MessageSymbolDefinitionTime;
                if (time != null)
                {
                    var varDef = (DefinitionTime)time.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = "TIME" + varDef.ElementNumber;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;
                }

                var counter = symbol as MessageSymbolDefinitionCounter;
                if (counter != null)
                {
                    var varDef = (DefinitionCounter)counter.DefinitionElementReference;
                    var varValue = varDef.ElementCode + "," + varDef.ElementNumber;
                    var varTitle = "COUNTER" + varDef.ElementNumber;
                    textConent = GetMLiContent(textConent, symbol, varValue, varTitle);
                    continue;

                }
            }
            return textConent;
        }

        private string GetMLiContent(string content, BaseMessageSymbol symbol, string symbolValue, string symbolTitle)
        {
            // Deduplicated by the "code,number" string, so only the first symbol object with a
            // given value is recorded and later declared.
            if (!_usedSymbols.ContainsValue(symbolValue))
            {
                _usedSymbols.Add(symbol, symbolValue);
            }
            var df = symbol.DefinitionElementReference as BaseDefinitionDate;
            if (df != null)
            {
                int counter = 1;
                string mliContent = "";
                if (df.PrintingOptions != null)
                {
                    foreach (var opt in df.PrintingOptions)
                    {
                        // Date references join one "{TITLE_k}" per printing option with the
                        // definition's separator. For example, DATE5 with two options and "."
                        // gives "{DATE5_1}.{DATE5_2}".
                        if (counter > 1) mliContent += df.Separator;
                        mliContent += "{" + symbolTitle + "_" + counter + "}";
                        counter++;
                    }
                }
                content = content.Replace("[|" + symbolValue + "|]", mliContent);
            }
            var datetime = symbol.DefinitionElementReference as DefinitionTime;
            if (datetime != null)
            {
                int counter = 1;
                string mliContent = "";
                foreach (var opt in datetime.getAttributes())
                {
                    if (counter > 1) mliContent += datetime.Seperator;
                    mliContent += "{" + symbolTitle + "_" + counter + "}";
                    counter++;
                }
                content = content.Replace("[|" + symbolValue + "|]", mliContent);
            }
            var dateCal = symbol.DefinitionElementReference as DefinitionVariableDateCalendar;
            if (dateCal != null)
            {
                int counter = 1;
                string mliContent = "";
                if (dateCal.PrintingOptions != null)
                {
                    foreach (var opt in dateCal.PrintingOptions)
                    {
                        if (counter > 1) mliContent += dateCal.Seperator;
                        mliContent += "{" + symbolTitle + "_" + counter + "}";
                        counter++;
                    }
                }
                // Calendar placeholders are also matched with the ",0,1" and ",1,0" flag suffixes.
                content = content.Replace("[|" + symbolValue + "|]", mliContent);
                content = content.Replace("[|" + symbolValue + ",0,1|]", mliContent);
                content = content.Replace("[|" + symbolValue + ",1,0|]", mliContent);
            }
            if (symbol.DefinitionElementReference is DefinitionAlphaNumeric)
            {
                // Every flag combination of an alphanumeric placeholder becomes the same "{Title}"
                // reference.
                string mliContent = "{" + symbolTitle + "}";
                content = content.Replace("[|" + symbolValue + ",1,1|]", mliContent);
                content = content.Replace("[|" + symbolValue + ",1,0|]", mliContent);
                content = content.Replace("[|" + symbolValue + ",0,0|]", mliContent);
                content = content.Replace("[|" + symbolValue + ",0,1|]", mliContent);
            }
            if (symbol.DefinitionElementReference is DefinitionAlphaNumeric)
            {
                string mliContent = "{" + symbolTitle + "}";
                content = content.Replace("[|" + symbolValue + ",1,1|]", mliContent);
                content = content.Replace("[|" + symbolValue + ",1,0|]", mliContent);
                content = content.Replace("[|" + symbolValue + ",0,0|]", mliContent);
                content = content.Replace("[|" + symbolValue + ",0,1|]", mliContent);
            }
            if (symbol.DefinitionElementReference is DefinitionCounter)
            {
                // Counters become "{COUNTERn}", matching the VAR_COUNTER name.
                string mliContent = "{" + symbolTitle + "}";
                content = content.Replace("[|" + symbolValue + "|]", mliContent);
            }
            return content;
        }

        string Escape(string textContent)
        {
            // Backslashes are doubled first so that the backslashes added for quotes and braces
            // are not doubled again. For example, a"{b becomes a\"\{b.
            textContent = textContent.Replace("\\", "\\\\");
            textContent = textContent.Replace("\"", "\\\"");
            textContent = textContent.Replace("{", "\\{");
            textContent = textContent.Replace("}", "\\}");
            return textContent;
        }

        protected override byte[] GetRawBitmapData(Image rawBitmap)
        {
            Image scaledImage = NWImageEncoder.ScaleImage(rawBitmap, MAX_W, MAX_H);
            int height = scaledImage.Height;
            // Clamps the copy to MAX_H rows and always copies MAX_W columns from the scaled image.
            if (scaledImage.Height > MAX_H) height = MAX_H;
            return NWImageEncoder.ConvertImageToByteArray(NWImageEncoder.Copy((Bitmap)scaledImage, new Rectangle(0, 0, MAX_W, height))).ByteArray;
        }

        private string GetDateTable(DefinitionVariableDateCalendar definition)
        {
            foreach (string option in definition.PrintingOptions)
            {
                // Looks for a non-ghost text object with a DateTimeSource that has substitution
                // rules. Type 18 returns its SUBSTI_weekDayCode table and type 5 its
                // SUBSTI_monthCode table; the first hit wins, and otherwise the result is "".
                int dateType = GetDateType(option);
                int count = DocumentFactory.GetInstance().PrintableObjectList.Count;
                for (int i = 0; i < count; i++)
                {
                    PrintableObject printableObj = DocumentFactory.GetInstance().PrintableObjectList[i];
                    try
                    {
                        if (!printableObj.IsGhost && printableObj.ToString() == "Text")
                        {
                            TextProxy textProxy = (TextProxy)printableObj;
                            if (textProxy.DataSource is DateTimeSource)
                            {
                                DateTimeSource dateSource = (DateTimeSource)textProxy.DataSource;
                                if (dateSource.HasSubstitutionRules)
                                {
                                    if (dateType == 18 && dateSource.GetProperty("SUBSTI_weekDayCode") != null)
                                        return dateSource.GetProperty("SUBSTI_weekDayCode").PropertyValue;
                                    if (dateType == 5 && dateSource.GetProperty("SUBSTI_monthCode") != null)
                                        return dateSource.GetProperty("SUBSTI_monthCode").PropertyValue;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing object is reported in a message box and the scan continues
                        // with the next object.
                        Quavedex.APCAPI.Logger.Log(ex, "", this);
                        MessageBox.Show(LorbeLiaRes.NWPrinterDriver_CreateDocument_Error_with_ + printableObj.Name + Environment.NewLine + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            return "";
        }
        #endregion

        private int GetDateType(string dateDefinition)
        {
            // Maps date codes to the numeric types written in VAR_* lines. X:1–X:5 reuse the
            // numbers 1–5, and unknown codes give −1.
            switch (dateDefinition)
            {
                case "D:1":
                    return 0;
                case "D:2":
                    return 1;
                case "M:1":
                    return 2;
                case "M:2":
                    return 3;
                case "M:3":
                    return 4;
                case "M:4":
                    return 5;
                case "A:0":
                    return 6;
                case "A:1":
                    return 7;
                case "A:2":
                    return 8;
                case "A:4":
                    return 9;
                case "J:1":
                    return 10;
                case "J:3":
                    return 11;
                case "J:4":
                    return 12;
                case "W:1":
                    return 13;
                case "W:2":
                    return 14;
                case "L:1":
                    return 15;
                case "L:2":
                    return 16;
                case "L:3":
                    return 17;
                case "L:4":
                    return 18;
                case "H:1":
                    return 19;
                case "H:2":
                    return 20;
                case "H:3":
                    return 21;
                case "H:4":
                    return 22;
                case "MM:1":
                    return 23;
                case "MM:2":
                    return 24;
                case "S:1":
                    return 25;
                case "S:2":
                    return 26;
                case "T:1":
                    return 27;
                case "T:2":
                    return 28;
                case "X:1":
                    return 1;
                case "X:2":
                    return 2;
                case "X:3":
                    return 3;
                case "X:4":
                    return 4;
                case "X:5":
                    return 5;
                default:
                    return -1;
            }
        }

        public override bool TreatAsGraphic(object oMyGraph, string type, string subtype)
        {
            // Decides by the full runtime type name string. The listed text and barcode classes
            // are printed natively (false), and every other type is treated as a graphic.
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
                case "aDesign2.Classes.LabelObjects.MyLinie":
                    return true;
                default:
                    return true;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Member names are compared as strings with stored property keys, and
        /// IM_FORWARD_HEAD_SPEED and RIBBON_USE are written by name into SET lines, so renaming a
        /// member changes both matching and output.
        /// </summary>
        public enum PropertyKeys
        {
            PrintheadEnabled,
            VisualPrintheads,
            PrintheadsInDocument,
            RohmPrinthead,
            VisualPrintheadHeight,
            SEND_RAW_BITMAP,
            SEND_SINGLE_GFX,
            MAX_PRINTLENGTH_MM,
            FORMAT_STORE_PERSISTENT,
            IM_FORWARD_HEAD_SPEED,
            IM_RETRACT_HEAD_SPEED,
            TPH_CONTRAST,
            TPH_RESISTANCE,
            TPH_USERMASK,
            HYSTERESISBEHAVIOR,
            TPH_HYSTERESISPARAMETER_A,
            TPH_HYSTERESISPARAMETER_B,
            TPH_HYSTERESISPARAMETER_C,
            TPH_TEMPERATURE_HIGH,
            TPH_TEMPERATURE_LOW,
            TPH_PRINTTIMEOUT,
            DATETIME_UTC,
            TIMEZONE_OFFSET,
            RIBBON_USE,
            RIBBON_SPOOL_DISTANCE_FULL,
            RIBBON_SPOOL_DISTANCE_PARTIAL,
            RIBBON_SPOOL_NUM_PARTIALS,
            RIBBON_SPOOL_SPEED_FULL,
            RIBBON_SPOOL_SPEED_PARTIAL,
            PRINT_LENGTH,
            AUTO_INIT,
            AUTO_READY,
            AUTO_START,
            AUTO_PRINT,
            AUTO_LENGTH,
            DELAY_AUTO_PRINT,
            DELAY_CARRIAGE_MOVE_PRINT,
            DELAY_STAGGERED_PRINTHEAD_ACTIVATION,
            DELAY_EXTERNAL_PRINT_SIGNAL,
            DELAY_CARRIAGE_MOVE_RETURN,
            DELAY_RIBBON_SPOOL_PARTIAL,
            DELAY_RIBBON_SPOOL_FULL,
            FORMAT_OFFSET_X,
            FORMAT_OFFSET_Y,
            TPH_FORMAT_OFFSET_X,
            TPH_FORMAT_OFFSET_Y,
            NETWORK_MAC_ID,
            NETWORK_IP,
            NETWORK_SUBNET_MASK,
            NETWORK_GATEWAY,
            NETWORK_PORT,
            NETWORK_DHCP_ENABLED,
            BAUDRATE,
            MACHINE_PRINTS,
            LOCALE,
            NOTIFICATION_PRINTED,
            RIBBON_SPOOL_DISTANCE_CLEAR,
            ACCELERATION_OFFSET,
            SLOW_DOWN_OFFSET,
            TPH_ASSEMBLY_DISTANCE,
            AUTO_RIBBON_PARAMETERS,
            FORMAT_FONTNAME,
            RIBBON_WARNING_LENGTH,
            RIBBON_TOTAL_LENGTH,
            RIBBON_WARNING_ENABLED,
            RIBBON_SPOOL_SPEED_CLEAR
        }
    }
}
