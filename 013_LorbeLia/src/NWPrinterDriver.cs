/*
 * Drives a label printer over MyConnection, with commands wrapped in StartSeq and EndSeq that read
 * and write printer settings, fonts, formats and variables. CreateDocument turns the
 * DocumentFactory's printable objects into one byte format held in PrintFormat, which SendDocument
 * transmits or SaveDocumentToFile writes to disk. CreateDocument gets the header from
 * GetFormatHeader, which also sets the position offsets, and then appends one record per object,
 * built by GetTextSequence, NWBcEncoder, NWImageEncoder and the data-source helpers. Those helpers
 * share per-document numbering tables that InitializeDatasourcesTable resets and
 * GetDataSourceNumber fills. IsUnicodePrinter, derived from EndSeq being '>', switches encoding,
 * tag case and header layout, so it is recomputed before any format is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Tortalin.Common.Logging;
using LorbeLia.HelpWrappers;
using LorbeLia.LorbeLiaResources;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;
using PrinterDriverDLL.Encoders;

namespace LorbeLia
{
    /// <summary>
    /// Most request methods follow one pattern: CreateSequence wraps a command code, and
    /// SendSequence writes it and reads a reply. A reply length of -1 means read until EndSeq, and
    /// 0 means send only. Setter methods prepend sK to every array element, so element 0 of a
    /// cached reply array is sent back as the first argument.
    /// </summary>
    public class NWPrinterDriver : PrinterDriver
    {
        internal static char ESC = Convert.ToChar(27);
        internal static char c29 = Convert.ToChar(29);
        internal static char cTER = Convert.ToChar(11);
        /// <summary>
        /// sRET is a bare carriage return. It ends every object record, and GetDataSourceString,
        /// GetTextExpression and the formula barcode path split on it to separate a tag from its
        /// definition.
        /// </summary>
        internal static string sRET = "\r";
        internal static char cFF = Convert.ToChar(255);
        /// <summary>
        /// cSTX brackets an RSField reference on both sides, as in STX + "1,8" + STX for position 0
        /// and length 8, in both GetTextExpression and GetDataSourceSequenceString.
        /// </summary>
        internal static char cSTX = Convert.ToChar(2);
        /// <summary>
        /// sK is the field separator. Set methods aggregate arrays with it, so "PSI" plus {"a","b"}
        /// becomes "PSI,a,b".
        /// </summary>
        internal static string sK = ",";
        internal static Hashtable HtVar = new Hashtable();
        internal static char cZero = Convert.ToChar("0");

        #region Datasources

        /// <summary>
        /// Per-document numbering tables that map a data-source name to a 1-based number.
        /// GetDataSourceNumber fills them lazily, and InitializeDatasourcesTable replaces them at
        /// the start of every CreateDocument. They are null until the first CreateDocument runs.
        /// </summary>
        public Dictionary<string, int> Datasources_AuditCode;
        public Dictionary<string, int> Datasources_CommonVariable;
        public Dictionary<string, int> Datasources_Counter;
        public Dictionary<string, int> Datasources_DateTime;
        public Dictionary<string, int> Datasources_Formulas;
        public Dictionary<string, int> Datasources_RSField;
        public Dictionary<string, int> Datasources_ShiftCode;
        public Dictionary<string, int> Datasources_Text;
        public Dictionary<string, int> Datasources_Variables;

        /// <summary>
        /// Indicates whether a unicode printer is attached or a normal printer.
        /// </summary>
        internal bool IsUnicodePrinter;

        /// <summary>
        /// Distinct data-source definition strings collected by GetDataSourceSequence during one
        /// CreateDocument. The list is cleared when CreateDocument starts and is passed by ref to
        /// NWBcEncoder, so barcode encoding can add to or read the same set.
        /// </summary>
        private List<string> _datasources = new List<string>();

        #endregion

        #region Printersettings
        /// <summary>
        /// Rebuilt on each read of SupportedFonts. GetFormatHeader matches it against
        /// _installedFonts when it builds the unicode header, so it reflects the most recent
        /// SupportedFonts read.
        /// </summary>
        protected InternalFont[] _internalFonts;
        /// <summary>
        /// Created on first access by the DateEncoder getter and shared by every date/time sequence
        /// built afterwards.
        /// </summary>
        protected NWDateEncoder _oDateEncoder;
        /// <summary>
        /// Last list parsed by Formats. It is returned unchanged when the printer reply is empty or
        /// parsing throws.
        /// </summary>
        private List<string> _formats = new List<string>();

        /// <summary>
        /// Loaded from PrinterConfig only while empty (see RequestInstalledFonts). Emptying it, as
        /// the SupportedFonts setter does, forces the next read to reload from the config.
        /// </summary>
        protected List<InstalledFontObj> _installedFonts = new List<InstalledFontObj>();

        /// <summary>
        /// Raw reply arrays cached by ReadPrinterProperties and edited in place by
        /// SavePrinterProperties. SavePrinterProperties depends on ReadPrinterProperties having
        /// filled aLMR, aDT, aPGO and aPTO first.
        /// </summary>
        internal string[] aATO;
        internal string[] aDT;
        internal string[] aLMR;
        internal string[] aPGO;
        internal string[] aPTO;
        /// <summary>
        /// Copy of CreateDocument's argument. Escape and the Databar branch of the formula barcode
        /// path read this field rather than a parameter, so it keeps the value of the last
        /// CreateDocument call.
        /// </summary>
        private bool _addPrintHead;

        /// <summary>
        /// Scratch holder for the last command built by a Set or Request method. Each call
        /// overwrites it before sending.
        /// </summary>
        private string _sSequence = "";
        /// <summary>
        /// Offsets from the advanced label properties, stored by GetFormatHeader. CreateDocument
        /// and GetTextPointForNwPrinter add _xOffset and _yOffset and then scale by 10, so
        /// GetFormatHeader must run before any object is positioned.
        /// </summary>
        private int _yOffset = 0;
        private int _xOffset = 0;
        /// <summary>
        /// Already multiplied by 10 when GetFormatHeader stores it. It is set only when the
        /// YOffsetEnd property is positive.
        /// </summary>
        private int _yOffsetEnd = 0;
        internal List<string> _graphicalBarcodes;

        /// <summary>
        /// File extension used by Filter and both SaveDocumentToFile overloads. Subclasses may
        /// override it.
        /// </summary>
        public virtual string Suffix { get; } = ".imp";

        public enum BarcodeTypes
        {
            EAN8,
            EAN13,
            Interleaved25,
            CODE39,


            CODE93,
            CODE128,
            EAN128,
            ISBN,


            DUN14,
            UPC_A,
            RSS14,
            RSS14_Truncated,
            RSS14_Limited,
            RSS14_Stacked,
            RSS14_StOmnid,
            GS1_128,
        }

        /// <summary>
        /// Modes for AddBytes. AddEndSequence appends EndSeq and then byte 13, AddNewLine appends
        /// only byte 13, and Normal appends nothing.
        /// </summary>
        public enum DataArray
        {
            AddEndSequence = 1,
            AddNewLine = 2,
            Normal = 3,
        }

        public enum FontTypes
        {
            OCR_B,
            Gill_Bold,
            Helvetica,
            Century_Gothic,
            Arial_Bold,
            Arial,
        }

        /// <summary>
        /// Three colour bytes in blue, green, red order.
        /// </summary>
        private struct PixelData
        {
            public byte Blue;
            public byte Green;
            public byte Red;
        }

        /// <summary>
        /// Passed to NWImageEncoder. The Protocol property yields LTU for unicode printers and LTI
        /// otherwise; APC is never chosen by this class.
        /// </summary>
        public enum PrinterProtocol
        {
            LTI = 0,
            LTU = 1,
            APC = 2,
        }

        /// <summary>
        /// The ToString() names of these members are the Key strings of the advanced label
        /// properties, and GetFormatHeader matches on those strings. Renaming a member therefore
        /// breaks settings already stored under the old name.
        /// </summary>
        public enum PropertyKeys
        {
            XOffset,
            YOffset,
            RibbonAdvance,
            RibbonRewind,
            SaveVariableFields,
            YOffsetEnd,
        }

        /// <summary>
        /// HardwarePrinterStatus casts the number in field 1 of the C11 reply straight to this
        /// enum. A number with no member still converts, and its ToString() is then the bare
        /// number.
        /// </summary>
        public enum PrinterStatus
        {
            OnlineFree = 0,
            Initializing = 1,
            Processing = 2,
            OnPrintCycle = 3,


            ReadyToPrint = 4,
            WaitingUpdate = 5,
            CheckingFonts = 6,
            DownloadingFonts = 7,


            WaitingRSFields = 8,
            DeletingFonts = 9,
            HardwareTest = 99,
            None = 100,
            Busy = 101,
        }

        #endregion

        #region Class stuff

        /// <summary>
        /// Delimiters added by CreateSequence and stripped from replies. The constructor sets '{'
        /// and '}', and an EndSeq of '&gt;' is what marks a unicode printer.
        /// </summary>
        internal char StartSeq { get; set; }

        internal char EndSeq { get; set; }

        /// <summary>
        /// Computed from the current IsUnicodePrinter value on each read, so it is only accurate
        /// after that flag has been refreshed.
        /// </summary>
        internal virtual PrinterProtocol Protocol
        {
            get { return IsUnicodePrinter ? PrinterProtocol.LTU : PrinterProtocol.LTI; }
        }

        private List<strucAdvancedLabelProperties> _advancedLabelPropertieses = new List<strucAdvancedLabelProperties>();

        /// <summary>
        /// Defaults for this printer family. IsUnicodePrinter has not been computed yet at this
        /// point, so DefaultMinimumLinewidth takes the non-unicode value 3.
        /// </summary>
        public NWPrinterDriver()
        {
            CurrentDriver = this;
            StartSeq = '{';
            EndSeq = '}';
            CreateGraphics = true;
            WithFormatI = true;
            PrintGraphics = new List<byte[]>();
            Password = "31771";
            MasterPassword = "35251";
            DefaultPort = "30001";
            SupportAllDatamatrixModulSizes = false;
            SupportedDatamatrixModulSizes = "4,8,12,16";
            DefaultMinimumLinewidth = !IsUnicodePrinter ? 3 : 1;
            SupportAllQRCodeModulSizes = false;
            SupportedQRCodeModulSizes = "1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16";
            SupportedWithPercent = "55,70,85,100,115,130,145,160";
            SupportPreviewImage = true;
        }

        /// <summary>
        /// Editable printer settings. InitializeProperties sets the ints to -1 and the dates to
        /// MinValue, ReadPrinterProperties overwrites the fields the printer reports, and
        /// SavePrinterProperties writes them back into the cached reply arrays.
        /// </summary>
        public struct strucProperties
        {
            public int BackwardSpeed;
            public DateTime Date;
            public int DelayBetweenPrintheads;
            public int Density;
            public int EValve;
            public int EValveOff;
            public int CycleEndDelay;
            public int ExtSignal;


            public int HeadReturnDelay;
            public int Language;
            public int LateralAdvance;
            public int MechanicalLength;
            public int Mirror;
            public int Motors;
            public int PrintCycle;
            public int PrintDelay;
            public int PrintSep;
            public int PrintSpeed;
            public int Resistance;
            public int RibbonSpeed;


            public int SideSteps;
            public bool Target;
            public DateTime Time;
            public bool UseRibbon;
        }


        public override bool SupportsTextAlignment
        {
            get { return false; }
        }

        /// <summary>
        /// Evaluated left to right with short-circuit, so the C10 round trip in GetResponse runs
        /// only when a stream exists. Each read of this property sends a command to the printer.
        /// </summary>
        public override bool IsConnected
        {
            get
            {
                return base.IsConnected && PrinterCon != null && PrinterCon.ConStream != null && GetResponse() && PrinterCon.IsConnected;
            }
        }

        /// <summary>
        /// True when the C10 reply splits on commas into more than one field. An empty reply splits
        /// into a single empty field and counts as no response.
        /// </summary>
        private bool GetResponse()
        {
            return RequestC10().Length > 1;
        }

        /// <summary>
        /// The setter casts, so assigning any DateEncoder that is not an NWDateEncoder throws
        /// InvalidCastException.
        /// </summary>
        public override PrinterDriverDLL.Encoders.DateEncoder DateEncoder
        {
            get
            {
                return _oDateEncoder ?? (_oDateEncoder = new NWDateEncoder(this));
            }

            set
            {
                _oDateEncoder = (NWDateEncoder)value;
            }
        }

        /// <summary>
        /// Created by CreateConnection and set to null by DestroyConnection. Most senders check it
        /// for null, but SendRsField, SendRawData and DestroyConnection use it directly.
        /// </summary>
        public MyConnection PrinterCon { get; set; }

        /// <summary>
        /// When true, CreateDocument embeds image data in the format. When false, image blocks are
        /// collected in PrintGraphics instead, while the G records that place them are still
        /// written.
        /// </summary>
        public bool CreateGraphics { get; set; }

        public List<byte[]> PrintGraphics { get; set; }

        public bool WithFormatI { get; set; }

        public override float FontScaleFactor => 0.89f;

        /// <summary>
        /// Builds four built-in fonts at indices 0 to 3, followed by one entry per installed font.
        /// For example, two installed fonts give an array of length 6 with the installed ones at 4
        /// and 5. If an installed font's constructor throws, its slot stays null and the index
        /// still advances.
        /// </summary>
        public override InternalFont[] SupportedFonts
        {
            get
            {
                RequestInstalledFonts(SettingsProxy.GetInst().PrinterName);
                _internalFonts = new InternalFont[4 + _installedFonts.Count];
                // Font numbers carry a leading space, as in " 3". GetTextSequence trims FontNr
                // before writing it into a text record.
                _internalFonts[3] = new InternalFont(false, "Special (fast)", 0, 0, FontScaleFactor, false, false, false, 10, " 3", false, "7,10,14,16,22,28");
                _internalFonts[2] = new InternalFont(true, "Swiss Roman", 0, 0, FontScaleFactor, false, false, false, 10, " 2", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");
                _internalFonts[1] = new InternalFont(false, "Swiss Bold", 0, 0, FontScaleFactor, false, false, false, 10, " 1", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48");
                _internalFonts[0] = new InternalFont(false, "News Gothic Bold", 0, 0, FontScaleFactor, false, false, false, 10, " 0", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");

                if (_installedFonts.Count > 0)
                {
                    int iCount = 4;
                    foreach (InstalledFontObj iFont in _installedFonts)
                    {
                        try
                        {
                            // Installed fonts use their own Nr as the printer font id.
                            _internalFonts[iCount] = new InternalFont(false, iFont.Fontname, 0, 0, FontScaleFactor, false, false, false, 10, iFont.Nr);
                        }
                        catch (Exception exception)
                        {
                            Logger.Log(exception, "", this);
                        }

                        iCount++;
                    }
                }

                return _internalFonts;
            }
            // The font dialog sets it after saving: the installed fonts are read from the config again.
            set => _installedFonts = new List<InstalledFontObj>();
        }

        /// <summary>
        /// The getter loads fonts only when the cache is empty. The setter writes the new list
        /// straight to the printer's PrinterConfig file.
        /// </summary>
        public List<InstalledFontObj> InstalledFonts
        {
            get
            {
                RequestInstalledFonts(SettingsProxy.GetInst().PrinterName);
                return _installedFonts;
            }
            set
            {
                _installedFonts = value;
                SetInstalledFonts(SettingsProxy.GetInst().PrinterName);
            }
        }

        /// <summary>
        /// Rebuilt on every read as four "Databar,&lt;number&gt;" entries with fixed numbers, so a
        /// list assigned through the setter is replaced by the next get.
        /// </summary>
        public override List<string> GraphicalBarcodes
        {
            get
            {
                int firstDatabarId = 31;
                int firstDatabarTruncatedId = 81;
                int firstDatabarLimitedId = 139;
                int firstDatabarStackedId = 134;
                _graphicalBarcodes = new List<string>();
                _graphicalBarcodes.Add("Databar," + firstDatabarId);
                _graphicalBarcodes.Add("Databar," + firstDatabarTruncatedId);
                _graphicalBarcodes.Add("Databar," + firstDatabarLimitedId);
                _graphicalBarcodes.Add("Databar," + firstDatabarStackedId);
                return _graphicalBarcodes;
            }

            set { _graphicalBarcodes = value; }
        }

        /// <summary>
        /// Returns a fixed list of nine barcode types. The setter forwards to the base class, but
        /// this getter never reads that value back.
        /// </summary>
        public override InternalBarcode[] SupportedBarcodes
        {
            get
            {
                return new List<InternalBarcode>
                           {
                               new InternalBarcode("EAN-8", true, false, true),
                               new InternalBarcode("EAN-13", true, false, true),
                               new InternalBarcode("Code 39", true, true, true),
                               new InternalBarcode("Code 128", true, true, true),
                               new InternalBarcode("Code 2/5 Interleaved", true, true, true),
                               new InternalBarcode("UPC A", true, true, true),
                               new InternalBarcode("ITF-14", true, true, true),
                               new InternalBarcode("DataMatrix", true, true, true),
                               new InternalBarcode("EAN-128", true, true, true)
                           }.ToArray();
            }

            set { base.SupportedBarcodes = value; }
        }

        /// <summary>
        /// {FNC1} is also the prefix the formula barcode path adds to EAN-128 data.
        /// </summary>
        public override List<string> SupportedConstants
        {
            get
            {
                return new List<string>() {"{FNC1}"}
                    ;
            }
        }

        /// <summary>
        /// Only "&amp;" is offered, although IsOperator also accepts + - * / when parsing formulas.
        /// </summary>
        public override List<string> SupportedOperators
        {
            get
            {
                return new List<string> {"&"};
            }
        }

        /// <summary>
        /// Sends FL, or LL for unicode printers, and parses the reply, which SendSequence has
        /// already stripped of delimiters. For unicode, each non-empty comma field after the first
        /// is a format name, so "LL,A,B" gives A and B. Otherwise only field 1 is used, split on
        /// carriage returns, so "FL,A\rB\r" gives A and B.
        /// </summary>
        public override List<string> Formats
        {
            get
            {
                try
                {
                    // Must be refreshed here because both the command letter and the parsing rule
                    // depend on it.
                    IsUnicodePrinter = EndSeq == '>';
                    string sSend = CreateSequence("FL");
                    // IsConnected itself costs a C10 round trip. When it fails, a new empty list
                    // is returned and _formats is left untouched.
                    if (!IsConnected)
                    {
                        return new List<string>();
                    }
                    if (IsUnicodePrinter)
                    {
                        sSend = CreateSequence("LL");
                    }
                    string formatStr = SendSequence(sSend, -1);
                    if (!String.IsNullOrEmpty(formatStr))
                    {
                        _formats = new List<string>();
                        string[] aFormats;
                        aFormats = formatStr.Replace(StartSeq.ToString(), "").Replace(EndSeq.ToString(), "").Split(",".ToCharArray()[0]);
                        if (aFormats.Length > 1)
                        {
                            if (IsUnicodePrinter)
                            {
                                int i = 0;
                                foreach (string format in aFormats)
                                {
                                    if (format.Length > 0)
                                        if (i > 0)
                                            _formats.Add(format);
                                    i++;
                                }
                            }
                            else
                            {
                                foreach (string format in aFormats[1].Split(sRET.ToCharArray()[0]))
                                {
                                    if (format.Length > 0)
                                        _formats.Add(format);
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.Log(exception, "", this);
                }

                return _formats;
            }
        }

        /// <summary>
        /// Field 0 of the PAO reply is dropped and the remaining fields are returned. The setter
        /// discards its value.
        /// </summary>
        public override List<string> AuditCode
        {
            get
            {
                List<string> auditcode = new List<string>();
                var aResult = RequestAuditCode();
                for (int i = 1; i < aResult.Length; i++)
                {
                    auditcode.Add(aResult[i]);
                }

                return auditcode;
            }

            set { }
        }

        /// <summary>
        /// SendStop blocks for 1.5 s. After it, the getter issues one VO request for each variable
        /// from 1 to 5, so the list always has five entries, some possibly empty.
        /// </summary>
        public override List<string> GlobalVariables
        {
            get
            {
                SendStop();
                List<string> ret = new List<string>();
                for (int nr = 1; nr < 6; nr++)
                {
                    ret.Add(RequestVO(nr));
                }

                return ret;
            }
            set
            {
                // Writes from variable 1, so value[0] goes to variable 1, matching the getter.
                for (int nr = 0; nr < value.Count; nr++)
                {
                    SetVO(nr + 1, value[nr]);
                }
            }
        }

        /// <summary>
        /// An empty C11 reply, or one with only a single field, gives None. Otherwise field 1 is
        /// converted by the base Val helper and cast to the enum.
        /// </summary>
        public PrinterStatus HardwarePrinterStatus
        {
            get
            {
                var aStatus = RequestC11();
                if (aStatus.Length == 1 && aStatus[0] == "")
                {
                    return PrinterStatus.None;
                }
                if (aStatus.Length > 1)
                {
                    return (PrinterStatus)Val(aStatus[1]);
                }

                return PrinterStatus.None;
            }
        }

        /// <summary>
        /// Reads C11 twice, 200 ms apart, and keeps the second reply. With at least four fields,
        /// the first character of field 2 minus '0' gives a digit padded to two places, so "5"
        /// becomes "05". An empty field 2 gives "99". Fewer fields give the localized error
        /// message. An exception is logged, and "" is returned if no status was set yet.
        /// </summary>
        public override string ErrorStatus
        {
            get
            {
                string strStatus = "";
                try
                {
                    string[] arStatus = RequestC11();
                    Thread.Sleep(200);
                    arStatus = RequestC11();
                    if (arStatus != null && arStatus.Length >= 4)
                    {
                        int busyStatus;
                        if (arStatus[2].Length != 0)
                        {
                            busyStatus = arStatus[2].ToCharArray()[0] - '0';
                        }
                        else
                        {
                            busyStatus = 99;
                        }

                        strStatus = busyStatus.ToString(CultureInfo.InvariantCulture).PadLeft(2, "0".ToCharArray()[0]) ;
                    }

                    if (strStatus == "")
                    {
                        strStatus = LorbeLiaRes.MsgErrorPrinterStatusRead;
                    }
                }
                catch (Exception exception)
                {
                    Logger.Log(exception, "", this);
                }

                return strStatus;
            }
        }

        /// <summary>
        /// Command codes used by SendFont and DeleteFonts. They are virtual so a subclass can
        /// change them.
        /// </summary>
        protected virtual string CLILoadFont => "YI";

        protected virtual string CLIDeleteFont => "YD";

        /// <summary>
        /// Closes and reopens the connection with its stored type and connection string, up to 22
        /// attempts one second apart, which is about 22 s in the worst case. With PrinterCon null
        /// nothing is opened and the loop only waits. The wait cursor stays on for the whole time.
        /// </summary>
        public bool Reconnect(bool wait = false)
        {
            Cursor.Current = Cursors.WaitCursor;
            bool isConnected = false;

            int iCnt = 0;
            while (true)
            {
                if (PrinterCon != null)
                {
                    string sConString = PrinterCon.ConnectionString;
                    string sConnectionType = PrinterCon.ConnectionType;
                    PrinterCon.CloseConnection();
                    PrinterCon.OpenConnection(sConnectionType, sConString, true);
                    isConnected = PrinterCon.IsConnected;
                }

                if (isConnected)
                {
                    break;
                }

                Thread.Sleep(1000);
                if (iCnt > 20)
                    break;
                iCnt++;
            }

            Cursor.Current = Cursors.Default;
            return isConnected;
        }

        /// <summary>
        /// Only "OCR B Std" is remapped; any other name is returned unchanged.
        /// </summary>
        public override string ConvertFontName(string sFontName)
        {
            if (sFontName == "OCR B Std")
            {
                sFontName = "News Gothic Bold";
            }

            return sFontName;
        }

        /// <summary>
        /// Sends FD,&lt;name&gt;, or LD,&lt;name&gt; for unicode printers, and does not read a
        /// reply.
        /// </summary>
        public virtual void DeleteFormat(string formatName)
        {
            string sF = "F";
            if (IsUnicodePrinter)
            {
                sF = "L";
            }

            string sCreateSequence = CreateSequence(sF + "D," + formatName);
            SendSequence(sCreateSequence, 0);
        }


        public override void ShowFontInstallerDialog(Form form)
        {
            Cursor.Current = Cursors.WaitCursor;
            NWFontInstaller oFontInstaller = new NWFontInstaller(this);
            oFontInstaller.BringToFront();
            oFontInstaller.TopMost = true;
            Cursor.Current = Cursors.Default;
            oFontInstaller.ShowDialog(form);
        }

        /// <summary>
        /// Loads from PrinterConfig only while the cache is empty. oPrinterConfig's printer name
        /// takes precedence over the argument. If the config holds no fonts, the file is read again
        /// on every call.
        /// </summary>
        public void RequestInstalledFonts(string printerName)
        {
            try
            {
                if (_installedFonts.Count == 0)
                {
                    PrinterConfig config = oPrinterConfig != null ?
                        new PrinterConfig(oPrinterConfig.PrinterName) : new PrinterConfig(printerName);
                    config.LoadPrinterConfig();
                    _installedFonts = config.InstalledFonts;
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
            }
        }

        /// <summary>
        /// Overwrites the stored font list of the named printer with the current cache. Failures
        /// are only logged.
        /// </summary>
        public void SetInstalledFonts(string printerName)
        {
            try
            {
                PrinterConfig config = new PrinterConfig(printerName);
                config.InstalledFonts = _installedFonts;
                config.SavePrinterConfig();
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
            }
        }


        public override string RequestStatus()
        {
            return this.HardwarePrinterStatus.ToString();
        }

        /// <summary>
        /// Sends C12 twice and uses the second reply. Exactly four comma fields are required, and
        /// field 1 is the format name. Any other count returns the literal "NoFormat!".
        /// </summary>
        public override string FormatName
        {
            get
            {
                string[] arStatus = RequestC12();
                arStatus = RequestC12();
                if (arStatus.Length == 4)
                {
                    return arStatus[1];
                }
                else
                {
                    return "NoFormat!";
                }
            }
        }


        /// <summary>
        /// This and the following Request and Set overrides return an empty string without
        /// contacting the printer. Settings of this kind are handled through strucProperties,
        /// ReadPrinterProperties and SavePrinterProperties.
        /// </summary>
        public override string RequestSpeed()
        {
            return "";
        }

        public override string SetSpeed(string sValue)
        {
            return "";
        }

        public override string RequestDensity()
        {
            return "";
        }

        public override string SetDensity(string sValue)
        {
            return "";
        }

        public override string RequestResistance()
        {
            return "";
        }

        public override string SetResistance(string sValue)
        {
            return "";
        }

        public override string RequestRibbonLength()
        {
            return "";
        }

        public override string SetRibbonLength(string sValue)
        {
            return "";
        }

        public override string RequestWarningRibbonLength()
        {
            return "";
        }

        public override string SetWarningRibbonLength(string sValue)
        {
            return "";
        }

        public override string RequestQuantity()
        {
            return "";
        }

        public override string SetQuantity(string sValue)
        {
            return "";
        }

        public override string RequestPrinterDateTime()
        {
            return "";
        }

        public override string SetPrinterDateTime(string sValue)
        {
            return "";
        }

        #endregion

        #region Public Methods

        #region Standard Requests

        /// <summary>
        /// For example, SetVO(2, "X") sends {VI,2,X} and reads no reply, so the result is the empty
        /// string or a failure marker.
        /// </summary>
        public virtual string SetVO(int nr, string value)
        {
            _sSequence = CreateSequence("VI," + nr + "," + value);
            return SendSequence(_sSequence, 0);
        }

        /// <summary>
        /// Reads until EndSeq and returns the reply with all delimiter characters removed, without
        /// splitting it.
        /// </summary>
        public virtual string RequestVO(int nr)
        {
            _sSequence = CreateSequence("VO," + nr);
            return SendSequence(_sSequence, -1);
        }

        /// <summary>
        /// Reply fields split on commas. Every request of this shape returns the command echo, if
        /// the printer sends one, at index 0.
        /// </summary>
        public virtual string[] RequestVL()
        {
            _sSequence = CreateSequence("VL");
            return SendSequence(_sSequence, -1).Split(",".ToCharArray());
        }

        public virtual string[] RequestSevenDayBatch()
        {
            _sSequence = CreateSequence("P7O");
            return SendSequence(_sSequence, -1).Split(",".ToCharArray());
        }

        public virtual string[] RequestFreeMemory()
        {
            _sSequence = CreateSequence("?M");

            return SendSequence(_sSequence, -1).Split(",".ToCharArray());
        }

        #region SevenDayBatch

        /// <summary>
        /// Each element is prefixed with sK, so {"1","2"} sends {P7I,1,2}. An empty array sends
        /// {P7I} with no arguments.
        /// </summary>
        public virtual string SetSevenDayBatch(string[] aSevenDayBatch)
        {
            string s = aSevenDayBatch.Aggregate("", (current, t) => current + (sK + t));

            _sSequence = CreateSequence("P7I" + s);
            return SendSequence(_sSequence, 0);
        }

        #endregion

        /// <summary>
        /// Comma fields 0 to 6 of the JO reply go to Day and every later field goes to Month. A
        /// short reply leaves Month empty.
        /// </summary>
        public override DateTable RequestDateTable(int tableNr)
        {
            _sSequence = CreateSequence("JO," + tableNr);
            var responseString = SendSequence(_sSequence, -1);
            string[] aDateTab = responseString.Split(",".ToCharArray());
            DateTable dtReturn = new DateTable
            {
                Day = new List<string>(),
                Month = new List<string>()
            };
            for (int i = 0; i < aDateTab.Length; i++)
                if(i < 7) dtReturn.Day.Add(aDateTab[i]);
                else
                {
                    dtReturn.Month.Add(aDateTab[i]);
                }
            return dtReturn;
        }

        /// <summary>
        /// Day entries and then Month entries are each prefixed with a comma, so the command reads
        /// JI,&lt;nr&gt;,d1,...,m1,...
        /// </summary>
        public virtual string SetDateTable(int nr, DateTable dateTable)
        {
            string dt = dateTable.Day.Aggregate("", (current, t) => current + (sK + t));
            dt += dateTable.Month.Aggregate("", (current, t) => current + (sK + t));
                
            _sSequence = CreateSequence("JI," + nr + dt);
            return SendSequence(_sSequence, 0);
        }

        /// <summary>
        /// Used by the AuditCode property, which drops field 0 of this array.
        /// </summary>
        public virtual string[] RequestAuditCode()
        {
            _sSequence = CreateSequence("PAO");
            return SendSequence(_sSequence, -1).Split(",".ToCharArray());
        }

        public virtual string SetAuditCode(string[] aAuditCode)
        {
            string s = aAuditCode.Aggregate("", (current, t) => current + (sK + t));

            _sSequence = CreateSequence("PAI" + s);
            return SendSequence(_sSequence, 0);
        }

        public virtual string[] RequestTimeOffset()
        {
            _sSequence = CreateSequence("POO");
            return SendSequence(_sSequence, -1).Split(",".ToCharArray());
        }

        public virtual string SetTimeOffset(string[] aTimeOffset)
        {
            string s = aTimeOffset.Aggregate("", (current, t) => current + (sK + t));

            _sSequence = CreateSequence("POI" + s);
            return SendSequence(_sSequence, 0);
        }

        /// <summary>
        /// The Request methods in this group strip delimiters a second time after SendSequence. The
        /// arrays they return feed ReadPrinterProperties and are later edited by
        /// SavePrinterProperties.
        /// </summary>
        public virtual string[] RequestLMR()
        {
            var sSequence = CreateSequence("PSO");
            return SendSequence(sSequence, -1).Replace(StartSeq.ToString(), "").Replace(EndSeq.ToString(), "").Split(",".ToCharArray());
        }

        public virtual string SetLMR(string[] aLMR)
        {
            string s = aLMR.Aggregate("", (current, t) => current + (sK + t));

            _sSequence = CreateSequence("PSI" + s);
            return SendSequence(_sSequence, 0);
        }

        /// <summary>
        /// The SetDefault methods send the group's "*" command and do not read a reply.
        /// </summary>
        public virtual void SetDefaultPS()
        {
            _sSequence = CreateSequence("PS*");
            SendSequence(_sSequence, 0);
        }

        public virtual string[] RequestNWPrinterDateTime()
        {
            var sSequence = CreateSequence("PFO");
            return SendSequence(sSequence, -1).Replace(StartSeq.ToString(), "").Replace(EndSeq.ToString(), "").Split(",".ToCharArray());
        }

        public virtual string SetNWPrinterDateTime(string[] aDT)
        {
            string s = aDT.Aggregate("", (current, t) => current + (sK + t));

            _sSequence = CreateSequence("PFI" + s);
            return SendSequence(_sSequence, 0);
        }

        public virtual string[] RequestPTO()
        {
            var sSequence = CreateSequence("PTO");
            return SendSequence(sSequence, -1).Replace(StartSeq.ToString(), "").Replace(EndSeq.ToString(), "").Split(",".ToCharArray());
        }

        public virtual string[] RequestPGO()
        {
            var sSequence = CreateSequence("PGO");
            return SendSequence(sSequence, -1).Replace(StartSeq.ToString(), "").Replace(EndSeq.ToString(), "").Split(",".ToCharArray());
        }

        public virtual string SetPGI(string[] aPGO)
        {
            string s = aPGO.Aggregate("", (current, t) => current + (sK + t));

            _sSequence = CreateSequence("PGI" + s);
            return SendSequence(_sSequence, 0);
        }

        public virtual void SetDefaultPG()
        {
            _sSequence = CreateSequence("PG*");
            SendSequence(_sSequence, 0);
        }

        public virtual string SetPTI(string[] aPTO)
        {
            string s = aPTO.Aggregate("", (current, t) => current + (sK + t));

            _sSequence = CreateSequence("PTI" + s);
            return SendSequence(_sSequence, 0);
        }

        public virtual void SetDefaultPT()
        {
            _sSequence = CreateSequence("PT*");
            SendSequence(_sSequence, 0);
        }

        public virtual string[] RequestATO()
        {
            var sSequence = CreateSequence("ATO");
            return SendSequence(sSequence, -1).Replace(StartSeq.ToString(), "").Replace(EndSeq.ToString(), "").Split(",".ToCharArray());
        }

        public virtual string SetATI(string[] aATI)
        {
            string s = aATI.Aggregate("", (current, t) => current + (sK + t));

            _sSequence = CreateSequence("ATI" + s);
            return SendSequence(_sSequence, 0);
        }

        public virtual void SetDefaultAT()
        {
            _sSequence = CreateSequence("AT*");
            SendSequence(_sSequence, 0);
        }

        public virtual void SetDefaultPO()
        {
            _sSequence = CreateSequence("PO*");
            SendSequence(_sSequence, 0);
        }


        public virtual void SetDefaultP7()
        {
            _sSequence = CreateSequence("P7*");
            SendSequence(_sSequence, 0);
        }

        public virtual void SetDefaultPA()
        {
            _sSequence = CreateSequence("PA*");
            SendSequence(_sSequence, 0);
        }


        /// <summary>
        /// Sent without StartSeq and EndSeq, like the other C commands. The 1.5 s sleep afterwards
        /// is paid by every caller, including GlobalVariables, RequestYL, RequestYD, SendFont,
        /// DeleteFonts, ReadPrinterProperties and a live CreateDocument.
        /// </summary>
        public override void SendStop()
        {
            _sSequence = "C00";
            SendSequence(_sSequence, 0);
            Thread.Sleep(1500);
        }

        /// <summary>
        /// These three send fixed command strings and ignore any reply.
        /// </summary>
        public virtual void SendM()
        {
            _sSequence = CreateSequence("M, 4735300");
            SendSequence(_sSequence, 0);
        }

        public virtual void SendMQ()
        {
            _sSequence = CreateSequence("MQ, 4735300");
            SendSequence(_sSequence, 0);
        }

        public virtual void SendME()
        {
            _sSequence = CreateSequence("ME, 4735300");
            SendSequence(_sSequence, 0);
        }

        /// <summary>
        /// The raw C10 command is not wrapped by CreateSequence. Its reply is split on commas and
        /// used by GetResponse.
        /// </summary>
        public virtual string[] RequestC10()
        {
            return SendSequence("C10", -1).Split(",".ToCharArray());
        }

        /// <summary>
        /// Stops the printer first and then wraps YL by hand, which is the same result
        /// CreateSequence would give.
        /// </summary>
        public virtual string[] RequestYL()
        {
            SendStop();
            return this.SendSequence(StartSeq + "YL" + EndSeq, -1).Split(",".ToCharArray());
        }

        /// <summary>
        /// Shows a progress window, sends YD after a stop, and then blocks in ShowWait until the
        /// printer status leaves DeletingFonts.
        /// </summary>
        public virtual string[] RequestYD()
        {
            var pg = new Progressbar();
            pg.lblStatus.Text = PrinterStatus.Busy.ToString();
            pg.progressBar1.Value = 0;
            pg.Show();
            pg.Refresh();
            Application.DoEvents();
            SendStop();
            var arReturn = SendSequence(StartSeq + "YD" + EndSeq, -1).Split(",".ToCharArray());
            ShowWait(pg, PrinterStatus.DeletingFonts);
            return arReturn;
        }

        /// <summary>
        /// Waits 2.5 s, then calls Reconnect up to seven times with 1 s between calls, then waits
        /// another 2.5 s. Since each Reconnect can take about 22 s, a dead link can block the
        /// caller for minutes.
        /// </summary>
        private void ReconnectWait()
        {
            Thread.Sleep(2500);
            int iCnt = 0;
            while (!Reconnect())
            {
                Thread.Sleep(1000);
                if (iCnt > 5)
                    break;
                iCnt++;
            }

            Thread.Sleep(2500);
        }

        /// <summary>
        /// Polls HardwarePrinterStatus every 500 ms while it equals pgStatus, and returns only once
        /// it differs. An empty reply counts as None and also ends the wait. The progress bar
        /// cycles from 0 to 99 as an activity indicator, and the form is closed when the wait ends.
        /// </summary>
        internal void ShowWait(Progressbar pg, PrinterStatus pgStatus)
        {
            bool wait = true;
            int waitCount = 0;
            while (wait)
            {
                pg.progressBar1.Value = waitCount;
                pg.progressBar1.Refresh();
                pg.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                PrinterStatus iStatus = this.HardwarePrinterStatus;
                pg.lblStatus.Text = iStatus.ToString();
                if (iStatus != pgStatus)
                {
                    wait = false;
                }
                else
                {
                    Thread.Sleep(500);
                }
                waitCount++;
                if (waitCount == 100)
                    waitCount = 0;
            }

            pg.Close();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Uploads a font file as "&lt;" + CLILoadFont + ",family,basename,length," + file bytes +
        /// "&gt;". This uses literal angle brackets whatever StartSeq is. For example, a 20000-byte
        /// abc.ttf with family Abc starts "&lt;YI,Abc,abc,20000,". The method returns false for a
        /// missing file, a failed write or any exception, and true after the check wait and a
        /// reconnect.
        /// </summary>
        public virtual bool SendFont(int fontNr, string fontPath)
        {
            Progressbar pg = new Progressbar();

            try
            {
                // Returns before stopping the printer, and the progress window has not been shown
                // yet.
                if (fontPath == "" || !File.Exists(fontPath))
                {
                    return false;
                }
                this.SendStop();

                Cursor.Current = Cursors.WaitCursor;
                byte[] data = File.ReadAllBytes(fontPath);
                // The font collection is used only to read the family name. A file that is not a
                // font makes Families[0] throw, which the catch turns into false.
                PrivateFontCollection pfc = new PrivateFontCollection();
                pfc.AddFontFile(fontPath);
                pg.lblStatus.Text = NWPrinterDriver.PrinterStatus.Busy.ToString();
                pg.progressBar1.Value = 0;
                pg.Show();
                pg.Refresh();

                string sFontName = pfc.Families[0].Name;
                pfc.Dispose();

                var s = "<" + CLILoadFont + "," + sFontName + "," + Path.GetFileNameWithoutExtension(fontPath) + "," + data.Length + ",";

                List<byte> dataToSend = new List<byte>();
                dataToSend.AddRange(Encoding.UTF8.GetBytes(s));
                dataToSend.AddRange(data);
                dataToSend.AddRange(Encoding.UTF8.GetBytes(">"));
                int i = 0;
                int j = 0;
                foreach (byte bData in dataToSend)
                {
                    // Bytes go out one per SendRawData call, and each call sleeps 2 ms per byte. A
                    // 20000-byte payload therefore takes at least 40 s.
                    if (!SendRawData(new[]{bData}, false))
                    {
                        pg.Close();
                        Cursor.Current = Cursors.Default;
                        return false;
                    }

                    i++;
                    j++;
                    // The progress bar updates every 1024 bytes. With 4096 bytes in total, the
                    // update at i = 1024 shows 100/4096*1024 = 25.
                    if (j > 1023)
                    {
                        double prgr = (100.0 / dataToSend.Count) * i;
                        pg.progressBar1.Value = (int) prgr;
                        pg.progressBar1.Refresh();
                        pg.Refresh();
                        PrinterCon.ConStream.Flush();
                        j = 0;
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                    }
                }

                PrinterCon.ConStream.Flush();
                // Blocks until the printer leaves CheckingFonts.
                ShowWait(pg, NWPrinterDriver.PrinterStatus.CheckingFonts);
            }
            catch (Exception exception)
            {
                pg.Close();
                Cursor.Current = Cursors.Default;
                Logger.Log(exception, "", this);
                return false;
            }

            // Reopens the link after the upload, which can take up to about 22 s.
            Reconnect(true);
            Cursor.Current = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Sends the delete command after a stop and returns true when any comma field of the reply
        /// is exactly "Y".
        /// </summary>
        public bool DeleteFonts()
        {
            this.SendStop();
            return this.SendSequence(StartSeq + CLIDeleteFont + EndSeq, -1).Split(",".ToCharArray()).Contains("Y");
        }

        /// <summary>
        /// Raw C11 status query. HardwarePrinterStatus and ErrorStatus read fields 1 and 2 of the
        /// result.
        /// </summary>
        public string[] RequestC11()
        {
            return this.SendSequence("C11", -1).Split(",".ToCharArray());
        }

        #endregion Mixed Requests

        /// <summary>
        /// Raw C12 query. FormatName expects exactly four fields.
        /// </summary>
        public string[] RequestC12()
        {
            return this.SendSequence("C12", -1).Split(",".ToCharArray());
        }

        public override bool CreateConnection(string sType, string sConString)
        {
            PrinterCon = new MyConnection();
            // A new link clears an offline flag that was written to IsConnected.
            IsConnected = true;
            // A new MyConnection replaces any earlier one without closing it first.
            return PrinterCon.OpenConnection(sType, sConString, true);
        }

        public override bool DestroyConnection()
        {
            // PrinterCon must be non-null here. It is cleared afterwards, so the IsConnected and
            // send checks fail until CreateConnection runs again.
            bool val = PrinterCon.CloseConnection();
            PrinterCon = null;
            return val;
        }

        /// <summary>
        /// For example, "VO,3" becomes "{VO,3}" with the constructor's delimiters.
        /// </summary>
        public override string CreateSequence(string sequence)
        {
            try
            {
                sequence = StartSeq + sequence + EndSeq;
                return sequence;
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                return "";
            }
        }

        /// <summary>
        /// Decodes the bytes as UTF-8, re-encodes them through SendSequenceBytes with a reply
        /// length of 0 (send only), and returns the empty array that results. iTimeout is not used.
        /// </summary>
        public override byte[] SendBytes(byte[] bytes, int iTimeout)
        {
            return SendSequenceBytes(Encoding.UTF8.GetString(bytes), 0);
        }

        /// <summary>
        /// Writes the encoded command, then reads the reply. A non-negative iReturnLen reads
        /// exactly that many single bytes, and 0 reads nothing. -1 reads byte by byte until the
        /// text ends with EndSeq or the connection drops. A write or read exception triggers
        /// ReconnectWait and a retry, up to three attempts in all. The loop repeats only through
        /// continue; every other path returns.
        /// </summary>
        public override string SendSequence(string sequence, int iReturnLen)
        {
            int retries = 3;
            while (true)
            {
                // Every outgoing command is logged, with "NWPrinterDriver" as the type.
                Tortalin.Common.Logging.Logger.LogInfo(": " + sequence, new Dictionary<string, object>()
                {
                    { "type", this.ToString() },
                    { "topic", null }
                });
                int iCnt = 0;
                string sReturn = "";
                byte[] wBuffer = StringToByteArray(sequence);
                try
                {
                    byte[] ary = new byte[1];
                    // With no open stream nothing is sent, and the method returns "".
                    if (this.PrinterCon != null && this.PrinterCon.ConStream != null && this.PrinterCon.IsConnected)
                    {
                        try
                        {
                            this.PrinterCon.ConStream.Write(wBuffer, 0, wBuffer.Length);
                            this.PrinterCon.ConStream.Flush();
                            if (this.PrinterCon.ConStream.CanRead)
                            {
                                if (iReturnLen > -1)
                                {
                                    for (iCnt = 0; iCnt < iReturnLen; iCnt++)
                                    {
                                        this.PrinterCon.ConStream.Read(ary, 0, 1);
                                        sReturn += PrinterCon.BytesToString(ary);
                                    }
                                }
                                else do
                                    {
                                        PrinterCon.ConStream.Read(ary, 0, 1);
                                        sReturn += PrinterCon.BytesToString(ary);

                                        if (!PrinterCon.IsConnected)
                                        {
                                            break;
                                        }
                                    } while (!sReturn.EndsWith(EndSeq.ToString(CultureInfo.InvariantCulture),
                                        StringComparison.Ordinal));
                            }
                        }
                        catch (Exception)
                        {
                            // After the third failed attempt execution falls through, so the
                            // method returns whatever partial reply was read.
                            ReconnectWait();
                            retries--;
                            if (retries > 0)
                                continue;
                        }
                        // Runs after every exchange, including one that finally failed, so
                        // leftover bytes do not prefix the next reply.
                        PrinterCon.ClearConStream();
                    }
                    Tortalin.Common.Logging.Logger.LogInfo(": -> '" + sReturn + "'", new Dictionary<string, object>()
                    {
                        { "type", this.ToString() },
                        { "topic", null }
                    });

                    // Removes every StartSeq and EndSeq character, including any that occur inside
                    // the reply payload.
                    sReturn = sReturn.Replace(StartSeq.ToString(CultureInfo.InvariantCulture), "");
                    sReturn = sReturn.Replace(EndSeq.ToString(CultureInfo.InvariantCulture), "");
                }
                catch (Exception exception)
                {
                    Logger.Log(exception, "", this);
                    if (exception.GetType() == typeof(TimeoutException))
                    {
                        // A timeout yields "" if no byte was counted yet and "Timeout" otherwise.
                        // iCnt advances only in fixed-length mode.
                        sReturn = iCnt == 0 ? String.Empty : "Timeout";
                    }
                }
                return sReturn;
            }
        }

        /// <summary>
        /// Byte-level variant of SendSequence that returns the raw reply bytes with their
        /// delimiters. For -1 it polls GetReadByteCount up to ten times 50 ms apart, at most 0.5 s,
        /// then reads whole chunks until the UTF-8 text ends with EndSeq. maxRetries counts
        /// attempts the same way retries does in SendSequence.
        /// </summary>
        public byte[] SendSequenceBytes(string sequence, int iReturnLen, int maxRetries = 3)
        {
            while (true)
            {
                Tortalin.Common.Logging.Logger.LogInfo(": " + sequence, new Dictionary<string, object>()
                {
                    { "type", this.ToString() },
                    { "topic", null }
                });
                int iCnt = 0;
                List<byte> returnList = new List<byte>();
                byte[] wBuffer = StringToByteArray(sequence);
                string sReturn1 = "";
                try
                {
                    byte[] ary = new byte[1];
                    if (this.PrinterCon != null && this.PrinterCon.ConStream != null && this.PrinterCon.IsConnected)
                    {
                        try
                        {
                            this.PrinterCon.ConStream.Write(wBuffer, 0, wBuffer.Length);
                            this.PrinterCon.ConStream.Flush();
                            if (this.PrinterCon.ConStream.CanRead)
                            {
                                if (iReturnLen > -1)
                                {
                                    for (iCnt = 0; iCnt < iReturnLen; iCnt++)
                                    {
                                        this.PrinterCon.ConStream.Read(ary, 0, 1);
                                        returnList.AddRange(ary);
                                        sReturn1 += PrinterCon.BytesToString(ary);
                                    }
                                }
                                else
                                {
                                    Stopwatch sw = new Stopwatch();
                                    int bytesAvailable = 0;
                                    for (int i = 0; i < 10; i++)
                                    {
                                        bytesAvailable = this.PrinterCon.GetReadByteCount();
                                        if (bytesAvailable > 0)
                                            break;
                                        Thread.Sleep(50);
                                    }
                                    // The stopwatch is only reset between chunks. The loop in
                                    // practice ends as soon as a poll finds no bytes waiting, even
                                    // if the reply is not complete yet.
                                    while (sw.ElapsedMilliseconds < 10000 && bytesAvailable > 0)
                                    {
                                        byte[] byteData = new byte[bytesAvailable];
                                        this.PrinterCon.ConStream.Read(byteData, 0, bytesAvailable);
                                        sw.Stop();
                                        returnList.AddRange(byteData);
                                        sReturn1 = Encoding.UTF8.GetString(returnList.ToArray());
                                        if (sReturn1.EndsWith(EndSeq.ToString(CultureInfo.InvariantCulture)))
                                            break;
                                        sw.Reset();
                                        sw.Start();
                                        bytesAvailable = this.PrinterCon.GetReadByteCount();
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            ReconnectWait();
                            maxRetries--;
                            if (maxRetries > 0)
                                continue;
                        }
                        PrinterCon.ClearConStream();
                    }
                    Tortalin.Common.Logging.Logger.LogInfo(": -> '" + sReturn1 + "'", new Dictionary<string, object>()
                    {
                        { "type", this.ToString() },
                        { "topic", null }
                    });
                }
                catch (Exception exception)
                {
                    Logger.Log(exception, "", this);
                    if (exception.GetType() == typeof(TimeoutException))
                    {
                        sReturn1 = iCnt == 0 ? String.Empty : "Timeout";
                    }
                }
                // sReturn1 is only logged. The caller receives the raw bytes.
                return returnList.ToArray();
            }
        }

        /// <summary>
        /// PrintToFile is forced on so CreateDocument does not send a stop to the printer, and the
        /// caller's setting is restored afterwards. The built format is returned as Base64.
        /// </summary>
        public override string GetBase64Document()
        {
            bool origToPrintOutFile = DocumentFactory.GetInstance().PrintToFile;
            DocumentFactory.GetInstance().PrintToFile = true;
            CreateDocument();
            DocumentFactory.GetInstance().PrintToFile = origToPrintOutFile;
            return Convert.ToBase64String(PrintFormat, Base64FormattingOptions.None);
        }

        /// <summary>
        /// The main point of this class. It generates the format sequence
        /// </summary>
        /// <returns>Returns 0 on error, 1 on success</returns>
        public override byte CreateDocument() => CreateDocument(false);
        /// <summary>
        /// Builds PrintFormat in a fixed order. The header comes first; then, with the first
        /// object, definitions of AlwaysPrint data sources; then one record per object; for
        /// non-unicode printers, the image blocks are moved ahead of everything; then a closing
        /// EndSeq. Each object is wrapped in its own try/catch, so one bad object shows a message
        /// and the rest are still built.
        /// </summary>
        public byte CreateDocument(bool addPrintHead)
        {
            // Stored in a field because Escape and the Databar branch below read it instead of a
            // parameter.
            _addPrintHead = addPrintHead;
            try
            {
                _datasources.Clear();
                byte[] aStart = null;
                byte[] allGraphicalBytes = null;
                byte[] imageBytes = null;
                byte[] aRepository = null;
                // Refreshed before anything picks an encoding, tag case or header type for this
                // document.
                IsUnicodePrinter = EndSeq == '>';
                PrintableObject oPrintObj;
                NWImageEncoder oImageDLL = new NWImageEncoder();
                // A stop is sent only when building for the live printer. Checking IsConnected
                // already costs a C10 round trip.
                if (!DocumentFactory.GetInstance().PrintToFile && IsConnected)
                {
                    SendStop();
                }

                // Resets the numbering so that each document numbers its data sources from 1
                // again.
                InitializeDatasourcesTable();

                List<string> formulaFields = new List<string>();

                string sName = DocumentFactory.GetInstance().DocumentName;

                // With the default LabelNameMaxLength of 17, the format name is shaped by
                // MakeXChars to 13 characters and trimmed.
                CurrentFormat = MakeXChars(sName, LabelNameMaxLength - 4).Trim();

                // Must run before the object loop, because it also stores _xOffset, _yOffset and
                // _yOffsetEnd, which every position below uses.
                string sHeader = GetFormatHeader();
                // Stays 0 in this method, so object Y positions are only offset, never shifted by
                // a difference.
                float iDiff = 0;
                int countObjects = DocumentFactory.GetInstance().PrintableObjectList.Count;


                byte[] bStart = StringToByteArray(sHeader);
             
                allGraphicalBytes = null;
                
                // PrintFormat starts with the header bytes, and every later piece is appended to
                // it.
                PrintFormat = bStart;
                bStart = null;

                countObjects = DocumentFactory.GetInstance().PrintableObjectList.Count;
                if (_yOffsetEnd > 0)
                {
                    oPrintObj = new ImageProxy() { ProxyBitmap = new Bitmap(1, 1) };
                    oPrintObj.X = 0;
                    oPrintObj.Y = _yOffsetEnd;
                    oPrintObj.Width = 1;
                    oPrintObj.Height = 1;
                    oPrintObj.IsGraphic = true;
                }

                // Objects are emitted in list order. The index i is also passed to the image
                // encoder and Make8CharsName, and ghost objects still use up an index.
                for (int i = 0; i < countObjects; i++)
                {
                    oPrintObj = DocumentFactory.GetInstance().PrintableObjectList[i];

                    try
                    {
                        string sSequence = "";
                        // Runs only with the first object. With an empty object list, no
                        // AlwaysPrint definitions are emitted.
                        if (i == 0)
                        {
                            foreach (
                                DataSourceProxy dataSource in DocumentFactory.GetInstance().DataSourceList.SourceList)
                            {
                                if (dataSource.AlwaysPrint)
                                {
                                    // With definitionOnly, the reference part before the first CR
                                    // is dropped. A non-unicode VariableText numbered 1 turns
                                    // "[|a,1,0,1|]\rA,1,P,V\r\r" into "A,1,P,V\r\r".
                                    aRepository = StringToByteArray(NWCommon.ReplaceSpecialChars(GetDataSourceString(dataSource, sSequence, "", formulaFields, true), addPrintHead));
                                    PrintFormat = this.AddBytes(PrintFormat, aRepository, NWPrinterDriver.DataArray.Normal);
                                }
                            }

                            aRepository = null;
                        }

                        if (!oPrintObj.IsGhost)
                        {
                            // Positions are the object's coordinates plus the header offsets,
                            // times 10, and are written as four digits. X = 12.5 with _xOffset 3
                            // gives 155, written as "0155".
                            float x = (oPrintObj.X + _xOffset) * 10;
                            float y = (oPrintObj.Y - iDiff + _yOffset) * 10;
                            float width = oPrintObj.Width * 10;
                            float height = oPrintObj.Height * 10;
                            float penWidth = oPrintObj.PenWidth * 10;

                            // Dispatches on the object's ToString() name, so a renamed object type
                            // falls through and produces no record.
                            switch (oPrintObj.ToString())
                            {
                                case "Text":
                                    TextProxy oText = (TextProxy)oPrintObj;
                                    aRepository = new byte[0];
                                    // A single-line text with a data source produces a T record
                                    // whose text is left empty, followed by the source's tag and
                                    // definition from GetDataSourceString. Multi-line text prints
                                    // its literal lines, and the data source is not emitted.
                                    if (oText.DataSourceName != "" && oText.DataSource != null)
                                    {
                                        string sText = GetTextSequence(oPrintObj, iDiff, false, addPrintHead);
                                        if (oText.GetRealLines().Length > 1)
                                        {
                                            sText = GetTextSequence(oPrintObj, iDiff, true, addPrintHead) + sRET;
                                            sSequence += sText;
                                        }
                                        else
                                        {
                                            sSequence = GetDataSourceString(oText.DataSource, sSequence,
                                                sText, formulaFields);
                                        }
                                    }
                                    else
                                    {
                                        sSequence += GetTextSequence(oPrintObj, iDiff, true, addPrintHead) + sRET;
                                    }

                                    // NWCommon.ReplaceSpecialChars runs before encoding, and gets
                                    // the print-head flag.
                                    aRepository = StringToByteArray(NWCommon.ReplaceSpecialChars(sSequence, addPrintHead));
                                    aStart = this.AddBytes(aStart, aRepository, NWPrinterDriver.DataArray.Normal);
                                    break;
                                case "Line":
                                    // Graphic or dashed lines are rendered to a bitmap.
                                    // Non-unicode printers collect the image block, closed with
                                    // EndSeq and CR, in allGraphicalBytes and place it by name in
                                    // a G record. Unicode printers write the G prefix and the
                                    // image data inline, straight into PrintFormat.
                                    if (oPrintObj.IsGraphic || oPrintObj.DStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                                    {
                                        imageBytes = ConvertToImageArray(oPrintObj, i);
                                        if (!IsUnicodePrinter)
                                            allGraphicalBytes = this.AddBytes(allGraphicalBytes, imageBytes, NWPrinterDriver.DataArray.AddEndSequence);
                                        aStart = null;
                                        if (IsUnicodePrinter)
                                        {
                                            sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK;
                                            PrintFormat = this.AddBytes(PrintFormat, this.StringToByteArray(sSequence), NWPrinterDriver.DataArray.Normal);
                                            PrintFormat = this.AddBytes(PrintFormat, imageBytes, NWPrinterDriver.DataArray.AddNewLine);
                                            allGraphicalBytes = null;
                                        }
                                        else
                                        {
                                            sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK + this.Make8CharsName(DocumentFactory.GetInstance().DocumentName, i) + sRET;
                                            aRepository = this.StringToByteArray(sSequence);
                                            aStart = aRepository;
                                        }
                                        break;
                                    }
                                    // A wider-than-tall line is horizontal, direction 1, with its
                                    // width as length. Otherwise it is vertical, direction 2, with
                                    // its height as length and x shifted right by the pen width. A
                                    // 50 x 0.3 line with pen 0.3 writes pen "003" and length
                                    // "0500".
                                    if (width > height)
                                    {
                                        sSequence = "L" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK + penWidth.ToString("000") + sK + width.ToString("0000") + sK + "0000" + sK + "1" + sRET;
                                    }
                                    else
                                    {
                                        x += penWidth;
                                        sSequence = "L" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "2" + sK + penWidth.ToString("000") + sK + height.ToString("0000") + sK + "0000" + sK + "1" + sRET;
                                    }
                                    aRepository = StringToByteArray(sSequence);
                                    aStart = aRepository;
                                    break;
                                // Objects without a bitmap are skipped. The image block goes to
                                // allGraphicalBytes (non-unicode with CreateGraphics) or to
                                // PrintGraphics (without CreateGraphics). The G record position is
                                // shifted by a fixed 7 and 4 scaled units.
                                case "Image":
                                    ImageProxy oImage = (ImageProxy)oPrintObj;
                                    if (oImage.ProxyBitmap == null)
                                    {
                                        break;
                                    }

                                    if (CreateGraphics)
                                    {
                                        imageBytes = oImageDLL.CreateImageSequence(oImage.Name, oImage.ProxyBitmap, i, Protocol);
                                        if (imageBytes != null && !IsUnicodePrinter)
                                            allGraphicalBytes = this.AddBytes(allGraphicalBytes, imageBytes, NWPrinterDriver.DataArray.AddEndSequence);
                                    }
                                    else
                                    {
                                        imageBytes = oImageDLL.CreateImageSequence(oImage.Name, oImage.ProxyBitmap, i, Protocol);
                                        if (imageBytes != null)
                                            PrintGraphics.Add(imageBytes);
                                    }

                                    aStart = null;
                                    float diffX = 7;
                                    float diffY = 4;

                                    if (IsUnicodePrinter)
                                    {
                                        sSequence = "G" + sK + (x + diffX).ToString("0000") + sK + (y + diffY).ToString("0000") + sK + "1" + sK;
                                        PrintFormat = AddBytes(PrintFormat, StringToByteArray(sSequence), DataArray.Normal);
                                        PrintFormat = AddBytes(PrintFormat, imageBytes, DataArray.AddNewLine);
                                        allGraphicalBytes = null;
                                        break;
                                    }
                                    sSequence = "G" + sK + (x + diffX).ToString("0000") + sK + (y + diffY).ToString("0000") + sK + "1" + sK + Make8CharsName(DocumentFactory.GetInstance().DocumentName, i) + sRET;
                                    aRepository = StringToByteArray(sSequence);
                                    aStart = aRepository;
                                    break;
                                // The checks run in order: counter, then the specific data-source
                                // types, then variable, then formula, then plain data. For the
                                // specific types, GetDataSourceNumber is called first, so the
                                // source's number is registered before NWBcEncoder reads the
                                // tables.
                                case "Barcode":
                                    BarcodeProxy oBarcode = (BarcodeProxy)oPrintObj;

                                    NWBcEncoder oBCDLL = new NWBcEncoder(this);
                                    if (oBarcode.IsCounter && oBarcode.DataSource != null)
                                    {
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                    }
                                    else if (oBarcode.DataSource is Auditcode)
                                    {
                                        GetDataSourceNumber(oBarcode.DataSource);
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                    }
                                    else if (oBarcode.DataSource is CommonVariable)
                                    {
                                        GetDataSourceNumber(oBarcode.DataSource);
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                    }
                                    else if (oBarcode.DataSource is ShiftCode)
                                    {
                                        GetDataSourceNumber(oBarcode.DataSource);
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                    }
                                    else if (oBarcode.DataSource is RSField)
                                    {
                                        GetDataSourceNumber(oBarcode.DataSource);
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                    }
                                    else if (oBarcode.DataSource is DateTimeSource)
                                    {
                                        GetDataSourceNumber(oBarcode.DataSource);
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                    }
                                    else if (oBarcode.DataSource is VarXProxy)
                                    {
                                        GetDataSourceNumber(oBarcode.DataSource);
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                    }
                                    else if (oBarcode.IsVariable && oBarcode.DataSource != null)
                                    {
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                    }
                                    else if (oBarcode.DataSource is Formula)
                                    {
                                        // Formula barcodes combine the encoder's record, cut at
                                        // its first ';', with the formula output.
                                        // GetFormulaExpression returns exactly one '"' when it
                                        // succeeds, so the split gives the expression in part 0
                                        // and its definition lines in part 1. Its empty result on
                                        // failure is skipped by the length check.
                                        string sFirst = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, this, IsUnicodePrinter, ref _datasources, addPrintHead);
                                        sFirst = sFirst.Split(';')[0] + ";" + sRET;
                                        string sText = GetDataSourceSequence(oBarcode.DataSource, sSequence, null);
                                        if (sText.Length > 0)
                                        {
                                            string[] sParts = (sText + sRET).Split("\"".ToCharArray());
                                            string sEnd = "";
                                            // Definition lines that start with a "[|" tag are
                                            // dropped, and the rest are kept, each ending in CR.
                                            foreach (string s in sParts[1].Split(sRET.ToCharArray()))
                                            {
                                                if ((s != "") && (!s.StartsWith("[|")))
                                                {
                                                    sEnd += s + sRET;
                                                }
                                            }

                                            string sText2 = sParts[0];
                                            // EAN-128 data always starts with {FNC1}. The prefix
                                            // is added to both the data and the definitions when
                                            // it is missing.
                                            if (oBarcode.BarcodeSubType == "EAN-128")
                                            {
                                                if (!sText2.StartsWith("{FNC1}"))
                                                {
                                                    sEnd = "{FNC1}" + sEnd;
                                                    sText2 = "{FNC1}" + sText2;
                                                }
                                            }

                                            // A fixed value, meaning no tag and no {FNC1} prefix,
                                            // is replaced by the barcode's value without checksum.
                                            // Databar instead uses its GS1 form unless the
                                            // print-head flag is set.
                                            if (!oBarcode.IsGraphic && !sText2.StartsWith("[|", StringComparison.Ordinal) && !sText2.StartsWith("{FNC1}", StringComparison.Ordinal))
                                            {
                                                switch (oBarcode.BarcodeSubType)
                                                {
                                                    case "Code 39":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                    case "EAN-128":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                    case "Databar":
                                                        sText2 = _addPrintHead
                                                            ? oBarcode.ValueWithoutChecksum
                                                            : NWBcEncoder.Gs1Value(oBarcode);
                                                        break;
                                                    case "Code-93":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                    case "Code 2/5 Interleaved":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                    case "Code 128":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                    case "EAN-8":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                    case "EAN-13":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                    case "UPC A":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                    case "ITF-14":
                                                        sText2 = oBarcode.ValueWithoutChecksum;
                                                        break;
                                                }
                                            }

                                            // The final record is the encoder prefix, then the
                                            // data, then CR, then the definitions, after
                                            // NWBcEncoder substitutes its barcode symbols.
                                            sSequence = NWBcEncoder.ReplaceBarcodeSymbols(oBarcode,
                                                sFirst.Replace("\r", "") + sText2 + sRET + sEnd, _addPrintHead);
                                        }
                                    }
                                    else
                                    {
                                        // Barcodes without a data source use the encoder overload
                                        // with a literal-value flag.
                                        sSequence = oBCDLL.GetBarcodeSequence(oBarcode, x, y, width, height, true, this, IsUnicodePrinter, addPrintHead);
                                    }

                                    aRepository = StringToByteArray(sSequence);
                                    aStart = aRepository;
                                    break;
                                // Oblique lines are always rendered as a bitmap and placed like
                                // graphic lines.
                                case "LineOblique":
                                    imageBytes = ConvertToImageArray(oPrintObj, i);
                                    if (!IsUnicodePrinter)
                                        allGraphicalBytes = this.AddBytes(allGraphicalBytes, imageBytes, NWPrinterDriver.DataArray.AddEndSequence);
                                    aStart = null;
                                    if (IsUnicodePrinter)
                                    {
                                        sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK;
                                        PrintFormat = this.AddBytes(PrintFormat, this.StringToByteArray(sSequence), NWPrinterDriver.DataArray.Normal);
                                        PrintFormat = this.AddBytes(PrintFormat, imageBytes, NWPrinterDriver.DataArray.AddNewLine);
                                        allGraphicalBytes = null;
                                        break;
                                    }
                                    sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK + Make8CharsName(DocumentFactory.GetInstance().DocumentName, i) + sRET;
                                    aRepository = StringToByteArray(sSequence);
                                    aStart = aRepository;
                                    break;
                                // Dashed rectangles become bitmaps. A solid one is written as an L
                                // record of type 0, with y moved to the bottom edge plus the pen
                                // and x moved by the pen. Y 10, height 20 and pen 0.5 scale to y =
                                // 100 + 200 + 5 = 305.
                                case "Rectangle":
                                    if (oPrintObj.DStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                                    {
                                        imageBytes = ConvertToImageArray(oPrintObj, i);
                                        if (!IsUnicodePrinter)
                                            allGraphicalBytes = this.AddBytes(allGraphicalBytes, imageBytes, NWPrinterDriver.DataArray.AddEndSequence);
                                        aStart = null;
                                        if (IsUnicodePrinter)
                                        {
                                            sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK;
                                            PrintFormat = this.AddBytes(PrintFormat, this.StringToByteArray(sSequence), NWPrinterDriver.DataArray.Normal);
                                            PrintFormat = this.AddBytes(PrintFormat, imageBytes, NWPrinterDriver.DataArray.AddNewLine);
                                            allGraphicalBytes = null;
                                            break;
                                        }
                                        sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK + Make8CharsName(DocumentFactory.GetInstance().DocumentName, i) + sRET;
                                        aRepository = StringToByteArray(sSequence);
                                        aStart = aRepository;
                                        break;
                                    }
                                    y += height + penWidth;
                                    x += penWidth;
                                    sSequence = "L" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + 0 + sK + penWidth.ToString("000") + sK + width.ToString("0000") + sK + height.ToString("0000") + sK + "1" + sRET;

                                    aRepository = StringToByteArray(sSequence);
                                    aStart = aRepository;
                                    break;
                                // Rounded rectangles are always bitmaps, with x shifted right by
                                // the pen width in both protocol branches.
                                case "RoundRectangle":
                                    imageBytes = ConvertToImageArray(oPrintObj, i);
                                    x += penWidth;
                                    if (!IsUnicodePrinter)
                                        allGraphicalBytes = this.AddBytes(allGraphicalBytes, imageBytes, NWPrinterDriver.DataArray.AddEndSequence);
                                    aStart = null;
                                    if (IsUnicodePrinter)
                                    {
                                        sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK;
                                        PrintFormat = this.AddBytes(PrintFormat, this.StringToByteArray(sSequence), NWPrinterDriver.DataArray.Normal);
                                        PrintFormat = this.AddBytes(PrintFormat, imageBytes, NWPrinterDriver.DataArray.AddNewLine);
                                        allGraphicalBytes = null;
                                    }
                                    else
                                    {
                                        sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK + Make8CharsName(DocumentFactory.GetInstance().DocumentName, i) + sRET;
                                        aRepository = StringToByteArray(sSequence);
                                        aStart = aRepository;
                                    }
                                    break;
                                case "CircleElipse":
                                    imageBytes = ConvertToImageArray(oPrintObj, i);
                                    x += penWidth;
                                    // This branch runs only for non-unicode printers, so the
                                    // conditional always yields AddEndSequence.
                                    if (!IsUnicodePrinter)
                                        allGraphicalBytes = this.AddBytes(allGraphicalBytes, imageBytes, IsUnicodePrinter ? NWPrinterDriver.DataArray.Normal : NWPrinterDriver.DataArray.AddEndSequence);
                                    aStart = null;
                                    if (IsUnicodePrinter)
                                    {
                                        sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK;
                                        PrintFormat = this.AddBytes(PrintFormat, this.StringToByteArray(sSequence), NWPrinterDriver.DataArray.Normal);
                                        PrintFormat = this.AddBytes(PrintFormat, imageBytes, NWPrinterDriver.DataArray.AddNewLine);
                                        allGraphicalBytes = null;
                                    }
                                    else
                                    {
                                        sSequence = "G" + sK + x.ToString("0000") + sK + y.ToString("0000") + sK + "1" + sK + Make8CharsName(DocumentFactory.GetInstance().DocumentName, i) + sRET;
                                        aRepository = StringToByteArray(sSequence);
                                        aStart = aRepository;
                                    }
                                    break;
                            }
                        }
                        // Non-unicode graphics and all line, text and barcode records arrive here
                        // through aStart. Unicode graphics were already written directly and left
                        // aStart null.
                        if (aStart != null)
                        {
                            PrintFormat = this.AddBytes(PrintFormat, aStart, NWPrinterDriver.DataArray.Normal);
                        }

                        aStart = null;
                    }
                    catch (Exception exception)
                    {
                        Logger.Log(exception, "", this);
                        MessageBox.Show(string.Format(LorbeLiaRes.NWPrinterDriver_CreateDocument_Error_with_, oPrintObj.Name, exception.Message),
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk,
                            MessageBoxDefaultButton.Button1);
                    }
                }

                // For non-unicode printers, all collected image blocks are placed ahead of the
                // header, so they come before the records that name them.
                if (!IsUnicodePrinter)
                {
                    if (allGraphicalBytes != null && allGraphicalBytes.Length > 0)
                    {
                        PrintFormat = AddBytes(allGraphicalBytes, PrintFormat, DataArray.Normal);
                    }

                    string oldText = DocumentFactory.GetInstance().DocumentName.Trim();
                    string labelName = MakeXChars(oldText, 10).Trim();
                    string sPreviewPath = Path.GetTempFileName();
                    try
                    {
                        if ((PreviewImage != null) && (!IsUnicodePrinter))
                        {
                            PreviewImage.Save(sPreviewPath, System.Drawing.Imaging.ImageFormat.Bmp);
                            ZipHelper.ZipFileToByteArray(sPreviewPath, CompressionOption.Normal);
                            File.Delete(sPreviewPath);
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.Log(exception, "", this);
                    }
                    finally
                    {
                        // Path.GetTempFileName creates the file, so it is deleted in every case,
                        // whether or not a preview was written.
                        if (File.Exists(sPreviewPath))
                        {
                            File.Delete(sPreviewPath);
                        }
                    }

                    if (WithFormatI)
                    {
                        sHeader += StartSeq + ("I," + MakeXChars(DocumentFactory.GetInstance().DocumentName.Trim(), 10).Trim() + "," + base.LastQuantity + EndSeq) + sRET;
                    }
                }

                // Closes the command opened by the header's StartSeq, so the whole format ends
                // with one EndSeq.
                PrintFormat = AddBytes(PrintFormat, StringToByteArray("" + EndSeq), DataArray.Normal);

                // Unicode formats are parsed into Labelparser.Label, rebuilt and reloaded, then
                // passed through Finalize with the document's data sources. A parser failure shows
                // a message and returns 0, and PrintFormat keeps the unparsed bytes.
                if (IsUnicodePrinter)
                {
                    try
                    {
                        Labelparser.Label l = new Labelparser.Label();
                        l.Load(this.PrintFormat);
                        l.Load(l.Rebuild());
                        this.PrintFormat = this.Finalize(l.LabelContentBytes, DocumentFactory.GetInstance().DataSourceList.SourceList);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "", this);
                        MessageBox.Show(string.Format(LorbeLiaRes.MsgErrorFormat, ex.Message));
                        return 0;
                    }
                }

                return 1;
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                MessageBox.Show(
                    LorbeLiaRes.NWPrinterDriver_CreateDocument_Source + exception.Source +
                    LorbeLiaRes.NWPrinterDriver_delimiter + exception.Message + exception.StackTrace);
                return 0;
            }
        }

        /// <summary>
        /// Returns sequence plus the text, then the source's reference tag, a CR and its definition
        /// line. Tags are lower case for non-unicode printers and upper case for unicode. Types are
        /// checked with 'is', so subclasses match here, while GetDataSourceNumber compares exact
        /// types. A type with no branch adds nothing.
        /// </summary>
        private string GetDataSourceString(DataSourceProxy DataSource, string sequence, string sTextField, List<string> formulaFields, bool definitionOnly = false)
        {
            string sReturn = "";
            if (DataSource is VarXProxy)
            {
                sReturn = IsUnicodePrinter ? sTextField + "[|A," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + ",0,0|]" + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET :
                    sTextField + "[|a," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + ",0,0|]" + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET;
            }
            else if (DataSource is VariableText)
            {
                sReturn = IsUnicodePrinter ? sTextField + "[|A," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + ",0,1|]" + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET :
                    sTextField + "[|a," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + ",0,1|]" + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET;
            }
            else if (DataSource is ShiftCode)
            {
                sReturn = IsUnicodePrinter ? sTextField + "[|K," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + "|]" + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET : sTextField + "[|k," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + "|]" + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET;
            }
            else if (DataSource is CommonVariable)
            {
                // A unicode CommonVariable embeds its value in the tag, [|V,value|], and emits no
                // definition line.
                sReturn = IsUnicodePrinter ? sTextField + "[|V," + DataSource.Value.ToString(CultureInfo.InvariantCulture) + "|]" + sRET :
                    sTextField + "[|v," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + "|]" + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET;
            }
            else if (DataSource is Auditcode)
            {
                string sAuditcodeText = "";
                // An audit code prints [|y|], [|z|] or both. When neither flag is set, both are
                // printed.
                if (((Auditcode)DataSource).AuditcodeInfo.PrintFirst)
                {
                    sAuditcodeText = "[|y|]";
                }
                if (((Auditcode)DataSource).AuditcodeInfo.PrintSecond)
                {
                    sAuditcodeText += "[|z|]";
                }
                if (sAuditcodeText == "")
                {
                    sAuditcodeText = "[|y|][|z|]";
                }
                if (IsUnicodePrinter)
                {
                    sAuditcodeText = sAuditcodeText.ToUpper();
                }
                sReturn = sTextField + sAuditcodeText + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET;
            }
            else if (DataSource is RSField)
            {
                sReturn = sTextField + this.GetDataSourceSequence(DataSource, "", null, true) + sRET;
            }
            else if (DataSource is Counter)
            {
                sReturn = IsUnicodePrinter ? sTextField + DataSource.Prefix + "[|C," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + "|]" + DataSource.Suffix + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET : sTextField + DataSource.Prefix + "[|i," + this.GetDataSourceNumber(DataSource).ToString(CultureInfo.InvariantCulture) + "|]" + DataSource.Suffix + sRET + this.GetDataSourceSequence(DataSource, "", null, true) + sRET;
            }
            else if (DataSource is Formula)
            {
                // The formula output "expression"definitions" is split on the quote. Its
                // definitions are emitted only the first time they occur in this document, tracked
                // through formulaFields. Later uses emit only the text and the expression.
                string[] x = (GetDataSourceSequence(DataSource, sTextField, null) + sRET).Split("\"".ToCharArray());
                if (formulaFields.Contains(x[1]))
                    sReturn = sTextField + x[0] + sRET;
                else
                {
                    formulaFields.Add(x[1]);
                    sReturn = x[1] + sTextField + x[0] + sRET;
                }
            }
            else if (DataSource is DateTimeSource)
            {
                sReturn = sTextField + this.GetDataSourceSequence(DataSource, "", null, true) + sRET;
            }

            // Returns only what follows the first CR, meaning the definitions. Output without a CR
            // gives "".
            if (definitionOnly)
            {
                var idx = sReturn.IndexOf(sRET);
                if (idx < 0)
                    return "";
                return sReturn.Substring(idx+sRET.Length);
            }

            return sequence + sReturn;
        }

        /// <summary>
        /// CreateDocument uses 4 less for the format name, which is 13 by default. The save path
        /// checks the full length.
        /// </summary>
        protected virtual int LabelNameMaxLength => 17;

        /// <summary>
        /// Hook applied to rebuilt unicode formats. The base version returns the bytes unchanged.
        /// </summary>
        protected virtual byte[] Finalize(byte[] labelContentBytes, List<DataSourceProxy> sourceList)
        {
            return labelContentBytes;
        }

        /// <summary>
        /// Y is unchanged for a single print head, or when the document height per head equals
        /// MaximumHeightPerPrinthead. Otherwise the per-head height, MaxFormatSize.Height /
        /// PrintHeads in integer division, is raised to MaximumHeightPerPrinthead and then capped
        /// at MaxStroke. fY moves down by that height times 10 for each head before the object's
        /// own.
        /// </summary>
        protected float GetYForMultiplePrintheads(float fY, PrintableObject oPrintObj, Size documentBounds)
        {
            if (documentBounds.Height / PrintHeads == MaximumHeightPerPrinthead || PrintHeads == 1)
            {
                return fY;
            }

            int iHeight = MaxFormatSize.Height / PrintHeads;
            if (iHeight < MaximumHeightPerPrinthead)
            {
                iHeight = MaximumHeightPerPrinthead;
            }

            if (iHeight > MaxStroke)
            {
                iHeight = MaxStroke;
            }

            // For example, a per-head height of 100 puts an object on head 2 another 1000 units
            // down.
            fY += iHeight * 10 * ((int)oPrintObj.Printhead - 1);
            return fY;
        }

        /// <summary>
        /// Splits on a whole separator string and keeps empty entries.
        /// </summary>
        public static string[] Split(string s, string separator)
        {
            return s.Split(new[] {separator}, StringSplitOptions.None);
        }

        /// <summary>
        /// Called once per CreateDocument. It discards every earlier name-to-number mapping.
        /// </summary>
        private void InitializeDatasourcesTable()
        {
            Datasources_DateTime = new Dictionary<string, int>();
            Datasources_Counter = new Dictionary<string, int>();
            Datasources_Text = new Dictionary<string, int>();
            Datasources_Variables = new Dictionary<string, int>();
            Datasources_Formulas = new Dictionary<string, int>();
            Datasources_ShiftCode = new Dictionary<string, int>();
            Datasources_CommonVariable = new Dictionary<string, int>();
            Datasources_AuditCode = new Dictionary<string, int>();
            Datasources_RSField = new Dictionary<string, int>();
        }

        /// <summary>
        /// Numbers a source within its kind by exact runtime type. The first time a name is seen it
        /// gets the table's count plus one, and later calls return the same number. VariableText
        /// and VarXProxy share one table, so VariableText "A", then VarXProxy "B", then "A" again
        /// give 1, 2, 1. Other types get 0.
        /// </summary>
        public override int GetDataSourceNumber(DataSourceProxy dataSourceProxy)
        {
            if (dataSourceProxy.GetType() == typeof(ShiftCode))
            {
                if (!Datasources_ShiftCode.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_ShiftCode.Add(dataSourceProxy.Name, Datasources_ShiftCode.Count + 1);
                }

                return Datasources_ShiftCode[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof(RSField))
            {
                if (!Datasources_RSField.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_RSField.Add(dataSourceProxy.Name, Datasources_RSField.Count + 1);
                }

                return Datasources_RSField[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof(Auditcode))
            {
                if (!Datasources_AuditCode.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_AuditCode.Add(dataSourceProxy.Name, Datasources_AuditCode.Count + 1);
                }

                return Datasources_AuditCode[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof(CommonVariable))
            {
                if (!Datasources_CommonVariable.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_CommonVariable.Add(dataSourceProxy.Name, Datasources_CommonVariable.Count + 1);
                }

                return Datasources_CommonVariable[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof(Counter))
            {
                if (!Datasources_Counter.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_Counter.Add(dataSourceProxy.Name, Datasources_Counter.Count + 1);
                }

                return Datasources_Counter[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof(DateTimeSource))
            {
                if (!Datasources_DateTime.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_DateTime.Add(dataSourceProxy.Name, Datasources_DateTime.Count + 1);
                }

                return Datasources_DateTime[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof(Formula))
            {
                if (!Datasources_Formulas.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_Formulas.Add(dataSourceProxy.Name, Datasources_Formulas.Count + 1);
                }

                return Datasources_Formulas[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof(VariableText))
            {
                if (!Datasources_Variables.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_Variables.Add(dataSourceProxy.Name, Datasources_Variables.Count + 1);
                }

                return Datasources_Variables[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof (VarXProxy))
            {
                if (!Datasources_Variables.ContainsKey(dataSourceProxy.Name))
                {
                    Datasources_Variables.Add(dataSourceProxy.Name, Datasources_Variables.Count + 1);
                }

                return Datasources_Variables[dataSourceProxy.Name];
            }

            if (dataSourceProxy.GetType() == typeof(FixedText))
            {
                if (!Datasources_Text.ContainsKey(dataSourceProxy.Name))
                {
                    // The text number is derived from the text table's size.
                    Datasources_Text.Add(dataSourceProxy.Name, Datasources_Text.Count + 1);
                }

                return Datasources_Text[dataSourceProxy.Name];
            }

            return 0;
        }

        /// <summary>
        /// Counts the occurrences of c in the string.
        /// </summary>
        public static int CountChar(string input, char c)
        {
            return input.Count(t => c == t);
        }

        /// <summary>
        /// Emits one T record per non-empty line, separated by CR. j counts only emitted lines and
        /// is also the line index used for positioning. With printText false, the record ends after
        /// ';' so a data-source tag can follow. A non-unicode record looks like
        /// "T,0150,0300,1,2,2,10,100,0;Hello", with ",2" inserted after the font id.
        /// </summary>
        private string GetTextSequence(PrintableObject oPrintObj, float diff, bool printText, bool addPrintHead)
        {
            TextProxy oText = (TextProxy)oPrintObj;

            #region BlackOnWhiteColor

            string invert = "0";
            if (oPrintObj.IsInverted)
            {
                invert = "1";
            }

            #endregion

            #region BlackOnWhiteColor

            string linesSended = "";

            #endregion

            int j = 0;
            foreach (string sLine in oText.GetRealLines())
            {
                if (sLine.Length > 0)
                {
                    if (j > 0)
                    {
                        linesSended += sRET;
                    }

                    string text = "";
                    if (printText)
                    {
                        text = sLine.Replace("\r\n", "");
                        text = text.Replace(sRET, "");
                        text = text.Replace("\n", "");
                    }

                    PointF textPoint = GetTextPointForNwPrinter(oText, j, diff);
                    float realTextPositionX = textPoint.X;
                    float realTextPositionY = textPoint.Y;
                    string sFontId = oText.InternalFont.FontNr.Trim();

                    if (IsUnicodePrinter)
                    {
                        linesSended = linesSended + "T" + sK + realTextPositionX.ToString("0000") + sK + realTextPositionY.ToString("0000") + sK + GetAngleId((int)oText.Angle).Trim() + sK + sFontId + sK + oText.InternalFont.FontSize.ToString("00") + sK + oText.WidthPercent + sK + invert + ";" + ArabicMapper.GetValueRev(text.Replace("\r\n", ""));
                    }
                    else
                    {
                        linesSended = linesSended + "T" + sK + realTextPositionX.ToString("0000") + sK + realTextPositionY.ToString("0000") + sK + GetAngleId((int)oText.Angle).Trim() + sK + sFontId + ",2" + sK + oText.InternalFont.FontSize.ToString("00") + sK + oText.WidthPercent.ToString() + sK + invert + ";" + ArabicMapper.GetValueRev(text.Replace("\r\n", ""));
                    }

                    j++;
                }
            }

            return linesSended;
        }

        /// <summary>
        /// Every outgoing command passes through here. UTF-8 is used only when IsUnicodePrinter is
        /// set, so the flag must be current before encoding.
        /// </summary>
        public override byte[] StringToByteArray(string sString)
        {
            if (!IsUnicodePrinter)
            {
                return base.StringToByteArray(sString);
            }

            return Encoding.UTF8.GetBytes(sString);
        }

        public override string ByteArrayToString(byte[] bArray)
        {
            if (!IsUnicodePrinter)
            {
                return base.ByteArrayToString(bArray);
            }

            return Encoding.UTF8.GetString(bArray);
        }

        private PointF GetTextPointForNwPrinter(TextProxy oText, int iCnt, float diff)
        {
            float realTextPositionX = 0;
            float realTextPositionY = 0;
            try
            {
                float[] fLinesPositions = oText.LinePositions(0);
                List<float> lines = new List<float>();
                int k = 0;
                float diffY = 0;
                foreach (string line in oText.RealLines)
                {
                    if (fLinesPositions.Length > k)
                    {
                        lines.Add(fLinesPositions[k]);
                    }
                    if (k > 0)
                    {
                        diffY = fLinesPositions[k] - fLinesPositions[k - 1];
                    }
                    k++;
                }

                float sortY = lines.ToArray().Reverse().ToList()[iCnt];

                float diffLines = 0;
                // Extra line spacing is applied only when LineDistance differs from 100.
                if (oText.LineDistance != 100)
                {
                    diffLines = diffY * 10;
                }
                // Angles other than 0, 90, 180 and 270 leave both coordinates at 0 before the
                // offsets are added.
                switch ((int)oText.Angle)
                {
                    case 0:
                        float baseline = (oText.GetBaseLineY(0) / 100f) * 300f;
                        realTextPositionY = fLinesPositions[iCnt] * 10;
                        realTextPositionY += baseline;
                        realTextPositionX = oText.X * 10 + oText.TrimSpace.Width / 2;
                        break;

                    case 90:
                        realTextPositionY = oText.Y * 10 - oText.TrimSpace.Height / 2;
                        realTextPositionX = oText.X * 10 - diffLines;
                        baseline = (oText.GetBaseLineY(0) / 100f) * 300f;
                        realTextPositionX += (sortY - oText.Y) * 10 + (baseline + diffLines) / 2 - oText.TrimSpace.Width / 4;
                        break;

                    case 180:
                        baseline = (oText.GetBaseLineY(0) / 100f) * 300f;
                        realTextPositionY = sortY * 10 + baseline / 2 - oText.TrimSpace.Width / 4 - diffLines;
                        realTextPositionX = (oText.X + oText.Width) * 10 + oText.TrimSpace.Width;
                        break;

                    case 270:
                        baseline = (oText.GetBaseLineY(0) / 100f) * 300f;
                        realTextPositionY = (oText.Y + oText.Height) * 10 - oText.TrimSpace.Height / 2;
                        realTextPositionX = oText.X * 10;
                        if (iCnt < fLinesPositions.Count())
                        {
                            realTextPositionX += (fLinesPositions[iCnt] - oText.Y) * 10;
                        }
                        realTextPositionX += baseline - oText.TrimSpace.Height / 2;
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
            }
            // A negative Y is clamped to 0 before the offset and diff adjustments, so the offsets
            // can still move the text.
            if (realTextPositionY < 0)
                realTextPositionY = 0;
            return new PointF(realTextPositionX + _xOffset * 10, realTextPositionY - diff + _yOffset * 10);
        }

        /// <summary>
        /// Formulas return "expression"definitions" from GetFormulaExpression. Other sources return
        /// their definition line, which is also added once to _datasources for the barcode encoder.
        /// </summary>
        public override string GetDataSourceSequence(DataSourceProxy oDsp, string sField, BarcodeProxy oBarcode = null, bool bAddValue = true)
        {
            string sSend = "";
            if (oDsp.GetType() == typeof(Formula))
            {
                Formula oFormula = (Formula)oDsp;
                sSend += GetFormulaExpression(oFormula);
            }
            else
            {
                sSend += GetDataSourceSequenceString(oDsp, oBarcode, bAddValue);
                if (!_datasources.Contains(sSend))
                {
                    _datasources.Add(sSend);
                }
            }

            return sSend;
        }

        /// <summary>
        /// Walks the tokens from FormulaExecuter.SplitExpression. A token naming a data source is
        /// replaced by its tag, and the source's definition goes into the value part. Operators
        /// outside quoted text are dropped, and other tokens are kept. For Var1 &amp; "kg", where
        /// Var1 is VariableText 1, the result is [|a,1,0,1|]kg"A,1,Wt,5.
        /// </summary>
        private string GetFormulaExpression(Formula oFormula)
        {
            try
            {
                string value = "";
                string sExpression = "";

                string ret = oFormula.FormulaExpression;
                IEnumerable<string> split = oFormula.FormulaExecuter.SplitExpression(ret);

                bool isText = false;
                foreach (string s in split)
                {
                    bool fieldInUse = false;

                    bool isOperator = false;

                    string sItem = s.Trim();
                    foreach (DataSourceProxy dataSource in oFormula.DataSourceList)
                    {
                        if (dataSource != null)
                        {
                            if (sItem == dataSource.Name)
                            {
                                fieldInUse = true;
                                sExpression += GetTextExpression(dataSource, true);
                                value = value + GetTextExpression(dataSource, false, true) + sRET;
                            }
                        }
                        // The non-empty check matters: FixedText and Formula have an empty tag,
                        // and every token contains the empty string.
                        if (!fieldInUse)
                        {
                            string sConverted = GetTextExpression(dataSource, true);
                            if (sItem.Contains(sConverted) && sConverted != "")
                            {
                                fieldInUse = true;
                                sExpression += sItem;

                                value = value +
                                        GetTextExpression(dataSource, false, true) + sRET;
                            }
                        }
                    }

                    // Quote state toggles once for any token containing a quote and again for an
                    // even count of two or more. A complete literal such as "kg" therefore leaves
                    // the state outside text.
                    if (sItem.Contains("\""))
                    {
                        isText = !isText;
                    }

                    if (!fieldInUse && !isText)
                    {
                        if (IsOperator(sItem))
                        {
                            isOperator = true;
                        }
                    }

                    if (isText || (!fieldInUse && !isOperator && (sItem.Length > 0)))
                    {
                        if (sItem != "" && sItem != sExpression)
                        {
                            sExpression += sItem;
                        }
                    }


                    var iCountA = CountOccurencesOfChar(sItem, "\"".ToCharArray()[0]);
                    if ((iCountA % 2 == 0) && iCountA > 1)
                    {
                        isText = !isText;
                    }
                }

                // Backslashes in the definitions are doubled. The F\<...> escape sequences listed
                // below are then set back to a single backslash.
                sExpression = sExpression.Replace("\"", "");
                value = value.Replace("\\", "\\\\");
                value = value.Replace("F\\\\<FNC1>", "F\\<FNC1>");
                value = value.Replace("F\\\\<UNIC", "F\\<UNIC");
                value = value.Replace("F\\\\<ASC", "F\\<ASC");
                value = value.Replace("F\\\\<VT>", "F\\<VT>");
                value = value.Replace("F\\\\<ESC>", "F\\<ESC>");


                value = value.Replace("\"", "");
                value = value.Trim();
                // Quotes and every space are removed from the definitions, including spaces inside
                // prompts and values.
                value = value.Replace(" ", "");


                return sExpression + "\"" + value;
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                MessageBox.Show(exception.Message + LorbeLiaRes.NWPrinterDriver_delimiter + exception.Source);
                return "";
            }
        }

        /// <summary>
        /// Same count as CountChar; GetFormulaExpression uses it.
        /// </summary>
        private static int CountOccurencesOfChar(string instance, char c)
        {
            return instance.Count(curChar => c == curChar);
        }

        /// <summary>
        /// With bTagOnly, returns only the reference tag. Otherwise it returns the tag, a CR and
        /// the definition, ending in CR. bSequenceOnly keeps the second CR-separated segment, which
        /// is the definition line. Unhandled types give "" as a tag and "\r" in full form, which
        /// bSequenceOnly turns into "".
        /// </summary>
        public override string GetTextExpression(DataSourceProxy oProxy, bool bTagOnly, bool bSequenceOnly = false)
        {
            string text = "";
            if (bTagOnly) //just data-source-tag
            {
                if (oProxy.GetType() == typeof(VariableText))
                {
                    text = "[|a,";
                    if (IsUnicodePrinter)
                    {
                        text = "[|A,";
                    }

                    text = text + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + ",0,1|]";
                }
                else if (oProxy.GetType() == typeof(RSField))
                {
                    RSField rsField = (RSField)oProxy;
                    // RSField is referenced by position plus one and data length between two STX
                    // characters, so position 0 with length 8 gives STX1,8STX.
                    text = text + cSTX + (rsField.RSFieldInfo.Position + 1).ToString() + "," + rsField.RSFieldInfo.DataLength + cSTX;
                }
                else if (oProxy.GetType() == typeof(VarXProxy))
                {
                    text = "[|a,";
                    if (IsUnicodePrinter)
                    {
                        text = "[|A,";
                    }

                    text = text + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + ",0,0|]";
                }
                else if (oProxy.GetType() == typeof(ShiftCode))
                {
                    text = "[|k,";
                    if (IsUnicodePrinter)
                    {
                        text = "[|K,";
                    }

                    text = text + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + "|]";
                }
                else if (oProxy.GetType() == typeof(Auditcode))
                {
                    if (((Auditcode)oProxy).AuditcodeInfo.PrintFirst && ((Auditcode)oProxy).AuditcodeInfo.PrintSecond)
                        text = "[|y|][|z|]";
                    else if (((Auditcode)oProxy).AuditcodeInfo.PrintFirst)
                        text = "[|y|]";
                    else if (((Auditcode)oProxy).AuditcodeInfo.PrintSecond)
                        text = "[|z|]";

                    if (text == "")
                        text = "[|y|][|z|]";
                    if (IsUnicodePrinter)
                    {
                        text = text.ToUpper();
                    }
                }
                else if (oProxy.GetType() == typeof(CommonVariable))
                {
                    text = "[|v,";
                    if (IsUnicodePrinter)
                    {
                        text = "[|V,";
                    }

                    text = text + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + "|]";
                }
                else if (oProxy.GetType() == typeof(Counter))
                {
                    text = oProxy.Prefix;
                    if (IsUnicodePrinter)
                    {
                        text += "[|C,";
                    }
                    else
                    {
                        text += "[|i,";
                    }

                    text = text + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + "|]";
                    text += oProxy.Suffix;
                }
                else if (oProxy.GetType() == typeof(DateTimeSource))
                {
                    // Time-of-day formats use a [|w,n|] tag. Date-only formats take the first CR
                    // line of the DateEncoder sequence, after storing the source's number in it.
                    if (oProxy.Value.Contains("H:") || oProxy.Value.Contains("MM:") || oProxy.Value.Contains("S:")
                        || oProxy.Value.Contains("T:"))
                    {
                        text = "[|w," + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + "|]";
                    }
                    else
                    {
                        DateTimeSource oDateTimeSource = (DateTimeSource)oProxy;
                        oDateTimeSource.Number = this.GetDataSourceNumber(oProxy);
                        text = this.DateEncoder.GetPrinterSequence(oDateTimeSource.Value, oDateTimeSource, IsUnicodePrinter, null)
                                   .Split(new[] { '\r' })[0];
                    }

                    // Upper-cased for unicode printers. For a w tag this turns it into [|W,n|].
                    if (IsUnicodePrinter)
                    {
                        text = text.ToUpper();
                    }
                }
            }
            else // first call(includes datasource-sequence too)
            {
                if (oProxy.GetType() == typeof(VariableText))
                {
                    VariableText variableText = (VariableText)oProxy;
                    text = "[|a,";
                    if (IsUnicodePrinter)
                    {
                        text = "[|A,";
                    }

                    text = text + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + ",0,1|]" + sRET + this.GetDataSourceSequence(variableText, "", null, true);
                }
                else if (oProxy.GetType() == typeof(VarXProxy))
                {
                    VarXProxy oVarX = (VarXProxy)oProxy;
                    text = "[|a,";
                    if (IsUnicodePrinter)
                    {
                        text = "[|A,";
                    }

                    text = text + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + ",0,0|]" + sRET + this.GetDataSourceSequence(oVarX, "", null, true);
                }
                else if (oProxy.GetType() == typeof(CommonVariable))
                {
                    CommonVariable oComVar = (CommonVariable)oProxy;
                    text = "[|v,";
                    if (IsUnicodePrinter)
                    {
                        text = "[|V,";
                    }

                    text = text + this.GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + "|]" + sRET + this.GetDataSourceSequence(oComVar, "", null, true);
                }
                else if (oProxy.GetType() == typeof(Auditcode))
                {
                    Auditcode oAudit = (Auditcode)oProxy;
                    text = "";
                    if (oAudit.AuditcodeInfo.PrintFirst)
                    {
                        text = "[|y|]";
                    }
                    if (oAudit.AuditcodeInfo.PrintSecond)
                    {
                        text += "[|z|]";
                    }
                    if (text == "")
                    {
                        text = "[|y|][|z|]";
                    }
                    if (IsUnicodePrinter)
                    {
                        text = text.ToUpper();
                    }

                    text = text + sRET + this.GetDataSourceSequence(oAudit, "", null, true);
                }

                else if (oProxy.GetType() == typeof(ShiftCode))
                {
                    ShiftCode oShift = (ShiftCode)oProxy;
                    text = "[|k,";
                    if (IsUnicodePrinter)
                        text = "[|K,";
                    text = text + GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + "|]" + sRET + GetDataSourceSequence(oShift, "", null, true);
                }
                else if (oProxy.GetType() == typeof(Counter))
                {
                    Counter oCounter = (Counter)oProxy;
                    // Unlike the tag-only form, the full counter form carries no prefix or suffix.
                    text = "[|i,";
                    if (IsUnicodePrinter)
                        text = "[|C,";
                    text = text + GetDataSourceNumber(oProxy).ToString(CultureInfo.InvariantCulture) + "|]" + sRET + GetDataSourceSequence(oCounter, "", null, true);
                }
                else if (oProxy.GetType() == typeof(DateTimeSource))
                {
                    DateTimeSource oDateTimeSource = (DateTimeSource)oProxy;
                    text = GetDataSourceSequence(oDateTimeSource, "", null, true);
                }
            }
            // Full forms always end in CR, so the split below always has a second segment.
            if (!bTagOnly && !text.EndsWith(sRET, StringComparison.Ordinal))
            {
                text += sRET;
            }

            if (bSequenceOnly && text.Contains(sRET))
            {
                text = text.Split(sRET.ToCharArray()[0])[1];
            }
            return text;
        }

        /// <summary>
        /// Accepts the arithmetic operators and "&amp;". GetFormulaExpression drops these from the
        /// expression when they are outside quoted text.
        /// </summary>
        private static bool IsOperator(string s)
        {
            return s == "+" || s == "-" || s == "*" || s == "/" || s == "&";
        }

        /// <summary>
        /// Builds the definition line for one data source from its ToString() name. Values pass
        /// through Escape, so commas become {/c} only when the print-head flag is set, and "a,b"
        /// becomes "a{/c}b". An Auditcode source yields "". A CommonVariable yields "V,value" with
        /// no CR, or "" when its value is null.
        /// </summary>
        public override string GetDataSourceSequenceString(DataSourceProxy oDsp, BarcodeProxy oBarcode = null, bool bAddValue = true)
        {
            string text = "";

            switch (oDsp.ToString())
            {
                case "Variable":
                    VariableText oVariableText = (VariableText)oDsp;
                    // The prompt is cut to 13 characters.
                    text = "A" + sK + this.GetDataSourceNumber(oDsp) + sK + ArabicMapper.GetValueRev(oVariableText.Prompt).Truncate(13) + sK + Escape(ArabicMapper.GetValueRev(oDsp.Value)) + sRET;
                    break;


                case "DateTime":
                    DateTimeSource oDate = (DateTimeSource)oDsp;
                    oDate.Number = this.GetDataSourceNumber(oDsp);
                    text = this.DateEncoder.GetPrinterSequence(oDate.Value, oDate, IsUnicodePrinter, oBarcode, bAddValue);
                    // Date definitions are upper-cased for non-unicode printers, the opposite of
                    // the field tags.
                    if (!IsUnicodePrinter)
                    {
                        text = text.ToUpper();
                    }

                    break;


                case "RSField":
                    RSField oRSField = (RSField)oDsp;
                    text += cSTX + (oRSField.RSFieldInfo.Position + 1).ToString() + "," + oRSField.RSFieldInfo.DataLength + cSTX + sRET;
                    break;


                case "Counter":
                    Counter oCounter = (Counter)oDsp;
                    // The padding code is 2 for zero padding and 0 for other pad characters, and 1
                    // whenever padding is off, which overrides both. Number 1, padding "0", start
                    // 1, step 1, duration 0 and StopValue "9999" give "C,1,2,1,1,0,4\r". The last
                    // field is the stop value's digit count.
                    string padChar = "0";

                    if (oCounter.PadChar == "0")
                    {
                        padChar = "2";
                    }

                    if (!oCounter.UsePadding)
                    {
                        padChar = "1";
                    }

                    text = "C" + sK + this.GetDataSourceNumber(oDsp) + "," + padChar + "," + oCounter.StartValue + sK + oCounter.StepValue + sK + oCounter.Duration + sK + oCounter.StopValue.Length.ToString(CultureInfo.InvariantCulture) + sRET; break;


                case "Formula":
                    text = "Q" + sK + this.GetDataSourceNumber(oDsp) + sK + sRET;
                    break;

                case "Frei":
                    text = "A" + sK + this.GetDataSourceNumber(oDsp) + sK + oDsp.Name + sK + Escape(ArabicMapper.GetValueRev(oDsp.Value)) + sRET;
                    break;


                case "Auditcode":
                    break;


                case "ShiftCode":
                    ShiftCode oShiftCode = (ShiftCode)oDsp;
                    text = "K" + sK + this.GetDataSourceNumber(oDsp);
                    // Weekly shift codes scan 96 slots. A filled slot whose Days value is 1 is
                    // written with day 0. At the first empty slot, the inner loop appends every
                    // later filled slot with its unadjusted Days and runs i to 96, which ends the
                    // outer loop. Non-weekly codes give "K,n;\r".
                    if (oShiftCode.ShiftCodeInfo.Weekly)
                    {
                        for (int i = 0; i < 96; i++)
                        {
                            if (oShiftCode.ShiftCodeInfo.Date[i] != "")
                            {
                                int days = oShiftCode.ShiftCodeInfo.Days[i] - 1;
                                if (days == 0)
                                {
                                    text = text + sK + days;
                                    text = text + sK + oShiftCode.ShiftCodeInfo.Date[i];
                                    text = text + sK + oShiftCode.ShiftCodeInfo.Start[i];
                                    text = text + sK + oShiftCode.ShiftCodeInfo.End[i];
                                }
                            }
                            else
                            {
                                int index = 0;
                                for (; i < 96; i++)
                                {
                                    if (oShiftCode.ShiftCodeInfo.Date[i] != "")
                                    {
                                        index = i;
                                        text = text + sK + oShiftCode.ShiftCodeInfo.Days[index];
                                        text = text + sK + oShiftCode.ShiftCodeInfo.Date[index];
                                        text = text + sK + oShiftCode.ShiftCodeInfo.Start[index];
                                        text = text + sK + oShiftCode.ShiftCodeInfo.End[index];
                                    }
                                }
                            }
                        }
                    }

                    text = text + ";" + sRET;
                    break;


                case "CommonVariable":
                    CommonVariable oCommonVariable = (CommonVariable)oDsp;
                    if (oCommonVariable.Value != null)
                    {
                        text = "V" + sK + Escape(ArabicMapper.GetValueRev(oCommonVariable.Value.ToString(CultureInfo.InvariantCulture)));
                    }
                    break;
                default:
                    text = "A" + sK + this.GetDataSourceNumber(oDsp) + sK + oDsp.Name + sK + Escape(oDsp.Value) + sRET;
                    break;
            }

            return text;
        }

        /// <summary>
        /// Only active while the print-head flag is set. It keeps commas in values from being read
        /// as field separators.
        /// </summary>
        private string Escape(string value)
        {
            if (_addPrintHead)
            {
                value = value.Replace(",", "{/c}");
            }
            return value;
        }

        /// <summary>
        /// Renders the object to a bitmap with a fixed argument of 12 and encodes it for the
        /// current protocol, under the object's name and index.
        /// </summary>
        public byte[] ConvertToImageArray(PrintableObject obj, int imageCount)
        {
            NWImageEncoder oImageDLL = new NWImageEncoder();
            Bitmap oBitmap = obj.ObjectToBitmap(Convert.ToSingle(12));
            return oImageDLL.CreateImageSequence(obj.Name, oBitmap, imageCount, Protocol);
        }

        /// <summary>
        /// A null first array counts as empty, and addBytes must not be null. With 3 original
        /// bytes, 2 added and AddEndSequence, the result is 7 bytes: the originals, the additions,
        /// the low byte of EndSeq, then 13.
        /// </summary>
        public byte[] AddBytes(byte[] originalBytes, byte[] addBytes, NWPrinterDriver.DataArray mode)
        {
            if (originalBytes == null)
            {
                originalBytes = new byte[0];
            }

            byte[] bByte;
            int length;
            if (mode == NWPrinterDriver.DataArray.AddEndSequence)
            {
                length = originalBytes.Length + addBytes.Length + 2;
                bByte = new byte[length];
                bByte[length - 2] = (byte)EndSeq;
                bByte[length - 1] = Convert.ToByte(13);
            }
            else if (mode == NWPrinterDriver.DataArray.AddNewLine)
            {
                length = originalBytes.Length + addBytes.Length + 1;
                bByte = new byte[length];
                bByte[length - 1] = Convert.ToByte(13);
            }
            else
            {
                length = originalBytes.Length + addBytes.Length;
                bByte = new byte[length];
            }

            originalBytes.CopyTo(bByte, 0);
            addBytes.CopyTo(bByte, originalBytes.Length);
            return bByte;
        }

        /// <summary>
        /// Builds an 8-character image name from the hex hash of the text and the object index. A
        /// hash of "1A2B3C4D" with index 7 gives "1A2B3007". A short hash is space-padded to 8
        /// before being cut to 5. An index of 1000 or more is cut back to 8 characters.
        /// </summary>
        public string Make8CharsName(string oldText, int iCount)
        {
            oldText = String.Format("{0:X}", oldText.GetHashCode());
            if (oldText.Length < 8)
            {
                oldText = oldText.PadRight(8, Convert.ToChar(" "));
            }

            if (oldText.Length > 5)
            {
                oldText = oldText.Substring(0, 5);
            }

            oldText += iCount.ToString("000");
            if (oldText.Length > 8)
            {
                oldText = oldText.Substring(0, 8);
            }

            return oldText;
        }

        /// <summary>
        /// With the default suffix this is ".imp (*.imp)|*.imp".
        /// </summary>
        public virtual string Filter => "@ (*@)|*@".Replace("@", Suffix);

        /// <summary>
        /// When true, names are upper-cased and shaped by MakeXChars. When false, they are
        /// title-cased, and drive-root saves use the impprx folder.
        /// </summary>
        public virtual bool FileNameUpperCase => true;

        /// <summary>
        /// Builds the format with PrintToFile forced on and writes it to the target directory under
        /// the current format name plus the suffix. An existing file asks before overwriting unless
        /// silent is set. With SendAsRawBitmap, the raw bitmap data goes to a ".raw" file instead.
        /// </summary>
        public override byte SaveDocumentToFile(string sSavePath, string overwriteMessage, bool silent = false)
        {
            try
            {
                string suffix = Suffix;
                FileInfo file = new FileInfo(sSavePath);
                string fileName = file.Name.Replace(".ACC", "").Replace(".acc", "")
                    .Replace(suffix, "").Replace(suffix.ToUpper(), "").Replace(suffix, "").Trim();
                fileName = FileNameUpperCase ? MakeXChars(fileName.ToUpper(), LabelNameMaxLength).Trim() : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(fileName.ToLower());
                // A three-character directory name such as C:\ is a drive root. In title-case
                // mode, the impprx folder is created there if it is missing.
                if (!FileNameUpperCase && file.Directory != null && file.Directory.FullName.Length == 3)
                {
                    string priPath = file.Directory + "impprx\\";
                    if (!Directory.Exists(priPath))
                    {
                        Directory.CreateDirectory(priPath);
                    }
                }

                // Keeps CurrentFormat and DocumentName in step before building. The file name is
                // taken before CreateDocument recomputes CurrentFormat.
                if (CurrentFormat != null)
                {
                    DocumentFactory.GetInstance().DocumentName = CurrentFormat;
                }
                else
                {
                    CurrentFormat = DocumentFactory.GetInstance().DocumentName;
                }

                fileName = CurrentFormat;
                bool origToPrintOutFile = DocumentFactory.GetInstance().PrintToFile;
                DocumentFactory.GetInstance().PrintToFile = true;
                CreateDocument();
                DocumentFactory.GetInstance().PrintToFile = origToPrintOutFile;
                string sFinalSavePath = file.DirectoryName + Path.DirectorySeparatorChar + fileName.Replace(suffix, "") + suffix;
                if (File.Exists(sFinalSavePath))
                {
                    if (!silent)
                    {
                        if (MessageBox.Show(fileName + "\n" + overwriteMessage, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                        {
                            return 0;
                        }
                    }
                }

                if (SendAsRawBitmap)
                {
                    File.WriteAllBytes(sFinalSavePath.Replace(suffix, ".raw"), GetRawBitmapData(RawBitmap));
                }
                else
                {
                    File.WriteAllBytes(sFinalSavePath, PrintFormat);
                }
                SavedNativeFile = new FileInfo(sFinalSavePath);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                return 0;
            }

            // Returns 0 if writing failed; the failure is logged.
            return 1;
        }

        /// <summary>
        /// Loops until a usable name is found. Without one, a save dialog is prefilled from the
        /// document name, and cancel returns 0. In upper-case mode, a name that MakeXChars would
        /// change, ignoring case and spaces, shows a warning. A dialog name is then cleared to
        /// reopen the dialog, while a passed-in name ends the loop with 0.
        /// </summary>
        public override byte SaveDocumentToFile(string fileName = "")
        {
            string suffix = Suffix;
            bool fromDialog = false;
            do
            {
                bool hasError = false;
                try
                {
                    if (fileName == "")
                    {
                        SaveFileDialog oSaveAsDialog = new SaveFileDialog
                        {
                            AddExtension = true,
                            DefaultExt = suffix.Replace(".", ""),
                            FileName = "",
                            Filter = Filter
                        };
                        if (DocumentFactory.GetInstance().DocumentName != "")
                        {
                            if (FileNameUpperCase)
                            {
                                // This branch runs only in upper-case mode, so the dialog name is
                                // cut to 10 characters by MakeXChars.
                                oSaveAsDialog.FileName = FileNameUpperCase ? MakeXChars(DocumentFactory.GetInstance().DocumentName ?? "", 10).Trim() : (DocumentFactory.GetInstance().DocumentName ?? "").Trim();
                            }
                            else
                            {
                                oSaveAsDialog.FileName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(DocumentFactory.GetInstance().DocumentName.ToLower());
                            }
                            if (!oSaveAsDialog.FileName.ToLower().EndsWith(suffix, StringComparison.Ordinal))
                            {
                                oSaveAsDialog.FileName = oSaveAsDialog.FileName.Replace(suffix, "") + suffix;
                            }
                        }
                        if (!string.IsNullOrEmpty(SettingsProxy.GetInst().PrintFilePath) && Directory.Exists(SettingsProxy.GetInst().PrintFilePath))
                        {
                            oSaveAsDialog.InitialDirectory = SettingsProxy.GetInst().PrintFilePath;
                        }
                        if (oSaveAsDialog.ShowDialog() == DialogResult.OK && oSaveAsDialog.FileName != "")
                        {
                            fileName = oSaveAsDialog.FileName;
                            fromDialog = true;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    if (fileName != "")
                    {
                        FileInfo file = new FileInfo(fileName);
                        string sShortFileName = file.Name.Replace(suffix, "").Trim();
                        string sFinalSavePath = file.Directory + Path.DirectorySeparatorChar.ToString() + sShortFileName + suffix;
                        string labelName = sShortFileName;

                        if (FileNameUpperCase)
                        {
                            labelName = MakeXChars(sShortFileName, 17).Trim();
                            if (labelName.ToUpper() != sShortFileName.ToUpper().Replace(" ", ""))
                            {
                                MessageBox.Show(LorbeLiaRes.txt10CharFileName, Application.ProductName,
                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                MessageBoxDefaultButton.Button1);
                                hasError = true;
                                if (fromDialog)
                                {
                                    fileName = "";
                                }
                            }
                        }
                        else
                        {
                            labelName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(sShortFileName.ToLower());
                        }
                        if (!hasError)
                        {
                            if (!FileNameUpperCase && file.Directory != null && file.Directory.FullName.Length == 3)
                            {
                                string priPath = file.Directory + "impprx\\";
                                if (!Directory.Exists(priPath))
                                {
                                    Directory.CreateDirectory(priPath);
                                }

                                // Title-case saves to a drive root go into its impprx subfolder.
                                sFinalSavePath = priPath + labelName.Replace(suffix, "") + suffix;
                            }

                            DocumentFactory.GetInstance().DocumentName = labelName;
                            // Unlike the other overload, PrintToFile is not forced here, so a
                            // connected printer receives a stop while the format is built.
                            CreateDocument();
                            if (SendAsRawBitmap && RawBitmap != null)
                            {
                                File.WriteAllBytes(sFinalSavePath, GetRawBitmapData(RawBitmap));
                            }
                            else
                            {
                                File.WriteAllBytes(sFinalSavePath, PrintFormat);
                            }

                            return 1;
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.Log(exception, "", this);
                    return 0;
                }
            } while (fileName == "");
            return 0;
        }

        /// <summary>
        /// The base version returns an empty array, so raw bitmap saves write empty files unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual byte[] GetRawBitmapData(Image rawBitmap)
        {
            return new byte[0];
        }

        /// <summary>
        /// Sends C00, waits 1 s, then writes PrintFormat. A "Seriell" connection sends 512-byte
        /// chunks (1300 bytes go as 512, 512, 276), and other types send one write. It then polls
        /// up to 1.5 times the format length for a reply containing StartSeq R EndSeq. Returns 1
        /// whether or not that reply arrives. Not connected or an exception sets
        /// LastTransmissionTime to -1 and returns 0.
        /// </summary>
        public override byte SendDocument(ToolStripProgressBar optionalToolbar)
        {
            try
            {
                if (PrinterCon != null && PrinterCon.IsConnected)
                {
                    int iLen = PrintFormat.Length;

                    if (optionalToolbar != null)
                    {
                        optionalToolbar.Value = 0;
                        optionalToolbar.Minimum = 0;
                    }
                    Cursor.Current = Cursors.WaitCursor;

                    int j = 0;
                    SendSequence("C00", 0);
                    Thread.Sleep(1000);
                    // The bar's maximum covers both the upload and the polling phase. A 10000-byte
                    // format allows 15000 polls of at least 1 ms each.
                    int iMaxLen = (int)(PrintFormat.Length*1.5f);
                    if (optionalToolbar != null)
                    {
                        optionalToolbar.Maximum = iMaxLen;
                    }

                    if (PrinterCon.ConnectionType == "Seriell")
                    {
                        int defaultPacketSize = 512;
                        IEnumerable<IGrouping<int, byte>> chunks = from index in Enumerable.Range(0, PrintFormat.Length)
                            group PrintFormat[index] by index/defaultPacketSize;
                        foreach (IGrouping<int, byte> chunk in chunks)
                        {
                            byte[] data = chunk.ToArray();
                            PrinterCon.ConStream.Write(data, 0, data.Length);
                            PrinterCon.ConStream.Flush();
                            if (optionalToolbar != null)
                            {
                                optionalToolbar.Value += data.Length;
                            }
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                        }
                    }
                    else
                    {
                        PrinterCon.ConStream.Write(PrintFormat, 0, PrintFormat.Length);
                        PrinterCon.ConStream.Flush();
                    }

                    string sReturn = "";
                    for (int i = 0; i < iMaxLen; i++)
                    {
                        if (PrinterCon.ConStream.CanRead)
                        {
                            int bytesAvailable = PrinterCon.GetReadByteCount();
                            if (bytesAvailable > 0)
                            {
                                byte[] byteData = new byte[bytesAvailable];
                                PrinterCon.ConStream.Read(byteData, 0, bytesAvailable);
                                string s = Encoding.UTF8.GetString(byteData);
                                sReturn += s;
                                if (sReturn.Contains(StartSeq + "R" + EndSeq))
                                {
                                    if (optionalToolbar != null)
                                    {
                                        optionalToolbar.Value = iMaxLen;
                                    }

                                    break;
                                }
                            }
                        }
                        Thread.Sleep(1);
                        if (optionalToolbar != null)
                        {
                            optionalToolbar.Value = i;
                        }

                        j++;
                        if (j > 1000)
                        {
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            j = 0;
                        }
                    }

                    Cursor.Current = Cursors.Default;
                    return 1;
                }

                LastTransmissionTime = -1;
                Cursor.Current = Cursors.Default;
                return 0;
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                LastTransmissionTime = -1;
                return 0;
            }
        }

        /// <summary>
        /// Sends "[value]" as raw UTF-8 without delimiters. PrinterCon must not be null.
        /// </summary>
        public void SendRsField(string value)
        {
            if (PrinterCon.IsConnected)
            {
                string end = "[" + value + "]";
                this.SendRawData(Encoding.UTF8.GetBytes(end));
            }
        }

        /// <summary>
        /// Writes and flushes, then sleeps 2 ms per byte written. Returns false only when the write
        /// or flush throws.
        /// </summary>
        public bool SendRawData(byte[] bData, bool flush = true)
        {
            try
            {
                PrinterCon.ConStream.Write(bData, 0, bData.Length);
                PrinterCon.ConStream.Flush();
                Thread.Sleep(bData.Length * 2);
                return true;
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                return false;
            }
        }

        public override void ShowPrinterDialog(PrinterAction action)
        {
            using (LorbeLiaForm oPForm = new LorbeLiaForm(this) { Action = action })
            {
                oPForm.ShowDialog();
            }
        }

        /// <summary>
        /// Waits 2.5 s, stops the printer, then selects the current format with the last quantity,
        /// pausing 1 s and 3 s around it. It returns false without sending when no format is set or
        /// the printer does not answer.
        /// </summary>
        public override bool ReadyToPrint()
        {
            Thread.Sleep(2500);
            if (CurrentFormat != null && IsConnected)
            {
                SendSequence("C00", 0);
                Thread.Sleep(1000);
                SendSequence(
                    this.CreateSequence("I," + this.CurrentFormat + "," + base.LastQuantity), 0);
                Thread.Sleep(3000);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same selection as ReadyToPrint with shorter waits, followed by the C20 command, about 6
        /// s in total.
        /// </summary>
        public override bool TriggerPrint()
        {
            Thread.Sleep(2000);
            if (CurrentFormat != null && IsConnected)
            {
                SendSequence("C00", 0);
                Thread.Sleep(1000);
                SendSequence(CreateSequence("I," + CurrentFormat + "," + LastQuantity), 0);
                Thread.Sleep(2000);
                SendSequence("C20", 0);
                Thread.Sleep(1000);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Also appears as the "type" value in every SendSequence log entry.
        /// </summary>
        public override string ToString()
        {
            return "NWPrinterDriver";
        }

        /// <summary>
        /// Maps 0, 90, 180 and 270 degrees to 1 to 4. Any other angle gives 0.
        /// </summary>
        private string GetAngleId(int iAngle)
        {
            switch (iAngle)
            {
                case 0:
                    return "1";
                case 90:
                    return "2";
                case 180:
                    return "3";
                case 270:
                    return "4";
                default:
                    return "0";
            }
        }

        /// <summary>
        /// Returns "00" for every font name.
        /// </summary>
        private string GetFontId(string sFontName)
        {
            return "00";
        }

        /// <summary>
        /// Returns the tag only when the variable text equals the source's name exactly; null or
        /// another name gives "".
        /// </summary>
        public override string GetVariablePrefix(DataSourceProxy dsp, string variable)
        {
            var ret = "";
            if (dsp != null)
            {
                if (variable == dsp.Name)
                {
                    ret += GetTextExpression(dsp, true);
                }
            }
            return ret;
        }

        /// <summary>
        /// ExtSignal is not listed, so it keeps the default 0 rather than -1.
        /// </summary>
        internal strucProperties InitializeProperties()
        {
            return new strucProperties()
            {
                Density = -1,
                PrintSpeed = -1,
                BackwardSpeed = -1,
                PrintSep = -1,
                PrintCycle = -1,
                Target = false,
                PrintDelay = -1,
                EValve = -1,
                EValveOff = -1,
                CycleEndDelay = -1,
                Motors = -1,
                DelayBetweenPrintheads = -1,
                HeadReturnDelay = -1,
                RibbonSpeed = -1,
                MechanicalLength = -1,
                UseRibbon = false,
                LateralAdvance = -1,
                SideSteps = -1,
                Language = -1,
                Mirror = -1,
                Resistance = -1,
                Date = DateTime.MinValue,
                Time = DateTime.MinValue
            };
        }

        /// <summary>
        /// In advanced mode, ATO is read fresh, ribbon use, lateral advance and side steps are
        /// patched only for IM printers with at least four fields, and ATI is written back before
        /// returning. Otherwise the cached arrays from ReadPrinterProperties are edited. Each group
        /// has a field-count guard, but PGI and PTI are always sent.
        /// </summary>
        internal virtual void SavePrinterProperties(strucProperties printerProperties, bool advancedSettings = false)
        {
            if (advancedSettings)
            {
                aATO = RequestATO();
                if (IsIM())
                {
                    if (aATO.Length >= 4)
                    {
                        string end = "0";
                        if (printerProperties.UseRibbon)
                        {
                            end = "1";
                        }

                        aATO[1] = end;
                        aATO[2] = printerProperties.LateralAdvance.ToString("00");
                        aATO[3] = printerProperties.SideSteps.ToString("00");
                    }
                }
                SetATI(aATO);
                return;
            }
            if (aLMR.Length >= 4)
            {
                aLMR[1] = printerProperties.Language.ToString(CultureInfo.InvariantCulture);
                aLMR[2] = printerProperties.Mirror.ToString(CultureInfo.InvariantCulture);
                aLMR[3] = printerProperties.Resistance.ToString(CultureInfo.InvariantCulture);
                SetLMR(aLMR);
            }
            // The year keeps its last two digits, so a four-digit year becomes two digits,
            // matching the two-digit year that ReadPrinterProperties parses.
            if (aDT.Length >= 7)
            {
                var year = printerProperties.Date.Year.ToString(CultureInfo.InvariantCulture);
                aDT[1] = printerProperties.Date.Day.ToString("00");
                aDT[2] = printerProperties.Date.Month.ToString("00");
                aDT[3] = year.Substring(year.Length - 2, 2);
                aDT[4] = printerProperties.Time.Hour.ToString("00");
                aDT[5] = printerProperties.Time.Minute.ToString("00");
                aDT[6] = printerProperties.Time.Second.ToString("00");
                SetNWPrinterDateTime(aDT);
            }
            // Non-IM printers need eight PGO and six PTO fields. IM printers need five of each and
            // skip the fields beyond those.
            if (!IsIM())
            {
                if (aPGO.Length >= 8)
                {
                    aPGO[1] = printerProperties.Density.ToString(CultureInfo.InvariantCulture);
                    aPGO[2] = printerProperties.ExtSignal.ToString("00");
                    aPGO[3] = printerProperties.PrintSpeed.ToString("000");
                    aPGO[4] = printerProperties.BackwardSpeed.ToString("000");
                    aPGO[5] = printerProperties.PrintSep.ToString("0000");
                    aPGO[6] = printerProperties.PrintCycle.ToString("00");
                    if (printerProperties.Target)
                    {
                        // Index 7 holds the target flag.
                        aPGO[7] = "1";
                    }
                    else
                    {
                        aPGO[7] = "0";
                    }
                }
                if (aPTO.Length >= 6)
                {
                    aPTO[1] = printerProperties.PrintDelay.ToString("0000");
                    aPTO[2] = printerProperties.EValve.ToString("0000");
                    aPTO[3] = printerProperties.EValveOff.ToString("0000");
                    aPTO[4] = printerProperties.CycleEndDelay.ToString("0000");
                    aPTO[5] = printerProperties.Motors.ToString("0000");
                }
            }
            else
            {
                if (aPGO.Length >= 5)
                {
                    aPGO[1] = printerProperties.Density.ToString(CultureInfo.InvariantCulture);
                    aPGO[2] = printerProperties.ExtSignal.ToString("00");
                    aPGO[3] = printerProperties.PrintSpeed.ToString("000");
                    aPGO[4] = printerProperties.BackwardSpeed.ToString("000");
                }
                if (aPTO.Length >= 5)
                {
                    aPTO[1] = printerProperties.PrintDelay.ToString("0000");
                    aPTO[2] = printerProperties.EValve.ToString("0000");
                    aPTO[3] = printerProperties.EValveOff.ToString("0000");
                    aPTO[4] = printerProperties.CycleEndDelay.ToString("0000");
                }
            }
            SetPGI(aPGO);
            SetPTI(aPTO);
        }

        /// <summary>
        /// Stops the printer, then reads the LMR, date/time, PG, PT and, for IM printers, AT
        /// groups. Each group is parsed only when its reply is long enough. A non-numeric field
        /// makes Convert throw, and that exception reaches the caller.
        /// </summary>
        internal virtual strucProperties ReadPrinterProperties()
        {
            strucProperties printerProperties = InitializeProperties();
            SendStop();
            aLMR = RequestLMR();
            if (aLMR.Length >= 4)
            {
                printerProperties.Language = Convert.ToInt32(aLMR[1]);
                printerProperties.Mirror = Convert.ToInt32(aLMR[2]);
                printerProperties.Resistance = Convert.ToInt32(aLMR[3]);
            }
            aDT = RequestNWPrinterDateTime();
            if (aDT.Length >= 7)
            {
                // The date and time are rebuilt as "dd.mm.yy" and "hh:mm:ss" text and parsed with
                // the de-DE culture, so the field order is day, month, year.
                var sDate = aDT[1] + "." + aDT[2] + "." + aDT[3];
                var sTime = aDT[4] + ":" + aDT[5] + ":" + aDT[6];
                IFormatProvider provider = new CultureInfo("de-DE", true);
                printerProperties.Time = Convert.ToDateTime(sTime, provider);
                printerProperties.Date = Convert.ToDateTime(sDate, provider);
            }
            aPGO = RequestPGO();
            aPTO = RequestPTO();
            if (!IsIM())
            {
                if (aPGO.Length >= 8)
                {
                    // Density is reported as (field + 1) * 10, so a field of "4" reads as 50.
                    var iDensity = (Convert.ToInt16(aPGO[1]) + 1) * 10;
                    printerProperties.Density = Convert.ToInt32(iDensity.ToString(CultureInfo.InvariantCulture));
                    printerProperties.ExtSignal = Convert.ToInt32(aPGO[2]);
                    var iPrintSpeed = Convert.ToInt32(aPGO[3]);
                    // Speeds below 75 are raised to 75, so a field of "060" reads as 75.
                    printerProperties.PrintSpeed = (iPrintSpeed < 75) ? 75 : iPrintSpeed;
                    iPrintSpeed = Convert.ToInt32(aPGO[4]);
                    printerProperties.BackwardSpeed = (iPrintSpeed < 75) ? 75 : iPrintSpeed;
                    printerProperties.PrintSep = Convert.ToInt32(aPGO[5]);
                    printerProperties.PrintCycle = Convert.ToInt32(aPGO[6]);
                    printerProperties.Target = aPGO[7] == "1";
                }
                if (aPTO.Length >= 6)
                {
                    printerProperties.PrintDelay = Convert.ToInt32(aPTO[1]);
                    printerProperties.EValve = Convert.ToInt32(aPTO[2]);
                    printerProperties.EValveOff = Convert.ToInt32(aPTO[3]);
                    printerProperties.CycleEndDelay = Convert.ToInt32(aPTO[4]);
                    printerProperties.Motors = Convert.ToInt32(aPTO[5]);
                }
            }
            else
            {
                if (aPGO.Length >= 5)
                {
                    var iDensity = (Convert.ToInt16(aPGO[1]) + 1) * 10;
                    printerProperties.Density = Convert.ToInt32(iDensity.ToString(CultureInfo.InvariantCulture));
                    printerProperties.ExtSignal = Convert.ToInt32(aPGO[2]);
                    var iPrintSpeed = Convert.ToInt32(aPGO[3]);
                    printerProperties.PrintSpeed = (iPrintSpeed < 75) ? 75 : iPrintSpeed;
                    iPrintSpeed = Convert.ToInt32(aPGO[4]);
                    printerProperties.BackwardSpeed = (iPrintSpeed < 75) ? 75 : iPrintSpeed;
                }
                if (aPTO.Length >= 5)
                {
                    printerProperties.PrintDelay = Convert.ToInt32(aPTO[1]);
                    printerProperties.EValve = Convert.ToInt32(aPTO[2]);
                    printerProperties.EValveOff = Convert.ToInt32(aPTO[3]);
                    printerProperties.CycleEndDelay = Convert.ToInt32(aPTO[4]);
                }
            }
            aATO = RequestATO();
            if (IsIM())
            {
                if (aATO.Length >= 4)
                {
                    printerProperties.UseRibbon = Convert.ToInt32(aATO[1]) != 0;
                    printerProperties.LateralAdvance = Convert.ToInt32(aATO[2]);
                    printerProperties.SideSteps = Convert.ToInt32(aATO[3]);
                }
            }
            return printerProperties;
        }

        /// <summary>
        /// Reads the document's advanced label properties, with empty values counting as 0, and
        /// builds the format header. Without a ribbon advance, the cut length is the clipped height
        /// times 10. Non-unicode bounds Y 2, height 50 and width 80 give
        /// "{FI,NAME,0;6,52,80,0,0,500,1;\r". Unicode uses an LI header with a font list and values
        /// scaled by 10.
        /// </summary>
        protected virtual string GetFormatHeader()
        {
            string sHeader;
            var boundBox = DocumentFactory.GetInstance().OptimizedDocumentBounds;
            bool isCutMarkLength= true;
            int cutMarkLength = 0;
            int iRibbonRewind = 0;
            int xOffset = 0;
            int yOffset = 0;
            int yOffsetEnd = 0;
            int iSaveVariableFields = 0;
            foreach (strucAdvancedLabelProperties line in SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
            {
                if (line.Key == PropertyKeys.RibbonAdvance.ToString())
                {
                    cutMarkLength = Convert.ToInt32(CheckNull(line.Value));
                    isCutMarkLength = false;
                }
                if (line.Key == PropertyKeys.RibbonRewind.ToString())
                {
                    iRibbonRewind = Convert.ToInt32(CheckNull(line.Value));
                }
                if (line.Key == PropertyKeys.XOffset.ToString())
                {
                    xOffset = Convert.ToInt32(CheckNull(line.Value));
                }
                if (line.Key == PropertyKeys.YOffset.ToString())
                {
                    yOffset = Convert.ToInt32(CheckNull(line.Value));
                }
                if (line.Key == PropertyKeys.YOffsetEnd.ToString())
                {
                    yOffsetEnd = Convert.ToInt32(CheckNull(line.Value));
                }
                if (line.Key == PropertyKeys.SaveVariableFields.ToString())
                {
                    iSaveVariableFields = Convert.ToInt32(CheckNull(line.Value));
                }
            }
            if (cutMarkLength == 0)
                isCutMarkLength = true;
            int height = boundBox.Height;
            // The label height is clipped to FormatSize.Height before any length is derived from
            // it.
            if (height > FormatSize.Height)
            {
                height = FormatSize.Height;
            }
            var cutLength = cutMarkLength * 10;
            var rewindLength = iRibbonRewind * 10;
            if (isCutMarkLength)
                cutLength = height * 10;
            if (IsUnicodePrinter)
            {
                var s = cutLength.ToString(CultureInfo.InvariantCulture) + "," + rewindLength.ToString(CultureInfo.InvariantCulture);
                var aCLP = new ArrayList();
                var sCLP = "";

                // An installed font is listed when some internal font has the same printer font
                // name, at most once per name, and its file name is written without extension.
                // With no fonts the header reads "LI,NAME,0,0,;7,...".
                foreach(var ifo in _installedFonts)
                {
                    foreach(var iFont in _internalFonts)
                    {
                        if (iFont.PrinterFontName == ifo.Fontname && !aCLP.Contains(ifo.Fontname))
                        {
                            aCLP.Add(ifo.Fontname);
                            sCLP += "," + Path.GetFileNameWithoutExtension(iFont.PrinterFontName);
                        }
                    }
                }
                if (sCLP.StartsWith(",", StringComparison.Ordinal))
                {
                    sCLP = sCLP.Substring(1);
                }

                // The unicode height includes both Y offsets. YOffsetEnd 3, YOffset 0, height 50
                // and Y 2 give (3+0+50+2)*10 = 550.
                sHeader = StartSeq + ("LI" + sK + CurrentFormat + sK + "0" + sK + aCLP.Count + sK + sCLP + ";7" + sK + ((yOffsetEnd + yOffset + height + boundBox.Y) * 10).ToString(CultureInfo.InvariantCulture)
                    + sK + (boundBox.Width * 10).ToString(CultureInfo.InvariantCulture) + sK + "0" + sK + "0" + sK + s + sK + iSaveVariableFields + ";") + sRET;
            }
            else
            {
                sHeader = StartSeq + ("FI" + sK + CurrentFormat + sK + "0;6" + sK + (height + boundBox.Y).ToString(CultureInfo.InvariantCulture)
                    + sK + boundBox.Width.ToString(CultureInfo.InvariantCulture) + sK + "0" + sK + "0" + sK + cutLength.ToString(CultureInfo.InvariantCulture) + sK + "1;") + sRET;
            }

            // Stored for the object loop in CreateDocument, which scales them by 10.
            _yOffset = yOffset;
            _xOffset = xOffset;
            if (yOffsetEnd > 0)
            {
                _yOffsetEnd = (yOffsetEnd + yOffset + height + boundBox.Y)*10;
            }
            else
            {
                yOffsetEnd = 0;
            }
            return sHeader;
        }

        /// <summary>
        /// Maps null or "" to "0" so Convert.ToInt32 does not fail on unset properties.
        /// </summary>
        private string CheckNull(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return "0";
            }

            return value;
        }

        /// <summary>
        /// Built once, while the list is empty, with default entries in this order: X offset, Y
        /// offset, Y end offset, ribbon advance, ribbon rewind. The save-variable-fields switch (0
        /// or 1) is added only when the printer counts as unicode at that first read. The setter
        /// replaces the list, and an empty list is rebuilt on the next get.
        /// </summary>
        public override List<strucAdvancedLabelProperties> AdvancedLabelProperties
        {
            get
            {
                if (_advancedLabelPropertieses.Count == 0)
                {
                    strucAdvancedLabelProperties advancedProperties = new strucAdvancedLabelProperties();
                    advancedProperties.Key = PropertyKeys.XOffset.ToString();
                    advancedProperties.Name = "X-" + LorbeLiaRes.txtOffset + " (mm/10)";
                    advancedProperties.Mask = "99999";
                    advancedProperties.Min = -1060;
                    advancedProperties.Max = 1060;
                    advancedProperties.Value = "0";
                    advancedProperties.ToolTipText =
                        advancedProperties.Min.ToString(CultureInfo.InvariantCulture) + " - " +
                        advancedProperties.Max.ToString(CultureInfo.InvariantCulture);
                    _advancedLabelPropertieses.Add(advancedProperties);

                    advancedProperties.Key = PropertyKeys.YOffset.ToString();
                    advancedProperties.Name = "Y-" + LorbeLiaRes.txtOffset + " (mm/10)";
                    advancedProperties.Mask = "99999";
                    advancedProperties.Min = -1060;
                    advancedProperties.Max = 1060;
                    advancedProperties.Value = "3";
                    advancedProperties.ToolTipText =
                        advancedProperties.Min.ToString(CultureInfo.InvariantCulture) + " - " +
                        advancedProperties.Max.ToString(CultureInfo.InvariantCulture);
                    _advancedLabelPropertieses.Add(advancedProperties);

                    advancedProperties.Key = PropertyKeys.YOffsetEnd.ToString();
                    advancedProperties.Name = "Yadd-" + LorbeLiaRes.txtOffset + " (mm)";
                    advancedProperties.Mask = "999";
                    advancedProperties.Min = 0;
                    advancedProperties.Max = 300;
                    advancedProperties.Value = "3";
                    advancedProperties.ToolTipText =
                        advancedProperties.Min.ToString(CultureInfo.InvariantCulture) + " - " +
                        advancedProperties.Max.ToString(CultureInfo.InvariantCulture);
                    _advancedLabelPropertieses.Add(advancedProperties);

                    advancedProperties.Key = PropertyKeys.RibbonAdvance.ToString();
                    advancedProperties.Mask = "9999";
                    advancedProperties.Min = 0;
                    advancedProperties.Max = 9999;
                    advancedProperties.Name = LorbeLiaRes.txtRibbonAdvance;
                    advancedProperties.Value = "0";
                    advancedProperties.ToolTipText = advancedProperties.Min.ToString(CultureInfo.InvariantCulture) + " - " + advancedProperties.Max.ToString(CultureInfo.InvariantCulture);
                    _advancedLabelPropertieses.Add(advancedProperties);

                    advancedProperties.Key = PropertyKeys.RibbonRewind.ToString();
                    advancedProperties.Mask = "9999";
                    advancedProperties.Min = 0;
                    advancedProperties.Max = 9999;
                    advancedProperties.Name = LorbeLiaRes.txtRibbonRewind;
                    advancedProperties.Value = "0";
                    advancedProperties.ToolTipText = advancedProperties.Min.ToString(CultureInfo.InvariantCulture) + " - " + advancedProperties.Max.ToString(CultureInfo.InvariantCulture);
                    _advancedLabelPropertieses.Add(advancedProperties);

                    IsUnicodePrinter = EndSeq == '>';
                    if (IsUnicodePrinter)
                    {
                        advancedProperties.Key = PropertyKeys.SaveVariableFields.ToString();
                        advancedProperties.Mask = "9";
                        advancedProperties.Min = 0;
                        advancedProperties.Max = 1;
                        advancedProperties.Name = LorbeLiaRes.txtSaveVariableFields;
                        advancedProperties.Value = "0";
                        advancedProperties.ToolTipText = advancedProperties.Min.ToString(CultureInfo.InvariantCulture) + "/" + advancedProperties.Max.ToString(CultureInfo.InvariantCulture);
                        _advancedLabelPropertieses.Add(advancedProperties);
                    }
                }
                return _advancedLabelPropertieses;
            }
            set
            {
                _advancedLabelPropertieses = value;
            }
        }

        public virtual double PrintHeadWidth => 0;
        public virtual string CurrentPrinterFont => "";

        /// <summary>
        /// Sets one bit through a BitArray over the value's bytes. On a little-endian machine,
        /// SetBit(4, 0) gives 5 and bit 15 gives 0x8000. A bit number of 16 or more throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ushort SetBit(ushort b, int bitNumber)
        {
            var bytes = BitConverter.GetBytes(b);
            var a = new BitArray(bytes);
            a.Set(bitNumber, true);

            a.CopyTo(bytes, 0);
            return BitConverter.ToUInt16(bytes, 0);
        }

        public virtual Dictionary<string, string> InternalFontNames() => new Dictionary<string, string>();

        /// <summary>
        /// Clears the font array and rebuilds it. Installed fonts still come from the cache unless
        /// it is empty.
        /// </summary>
        public override InternalFont[] ReloadSupportedFonts()
        {
            _internalFonts = null;
            return SupportedFonts;
        }

        /// <summary>
        /// The base version cannot activate fonts and always returns false.
        /// </summary>
        public virtual bool ActivateFont(string fontName)
        {
            return false;
        }

        #endregion
    }
}
