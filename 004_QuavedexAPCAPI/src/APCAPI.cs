/*
 * Drives a printer over a TCP, file or serial connection. Open picks the transport, attaches its
 * data, disconnect and out-of-band events, and starts three background loops that run while
 * IsConnected is true. Callers pass a CommandMessage to Send, which queues it; SendCommandsThread
 * writes it as a framed packet, waits for the response that Parse leaves in _message, and files
 * the pair in PendingMessages, where Send polls for it. Received bytes build up in _staging, and
 * Parse cuts them into packets, updates State from notifications, joins multi-part responses and
 * queues notifications for NotificationsThread. UpdatePrinterFirmware unpacks a zip archive and
 * runs a chain of update stages; the controller stage bypasses the parser and talks to the
 * bootloader byte by byte.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Quavedex.APCAPI.APCResources;
using Quavedex.APCAPI.Connection;
using static Quavedex.APCAPI.Errors;
using Quavedex.APCAPI.Messages;
using Quavedex.APCAPI.Variables;
using Quavedex.APCAPI.Webservice;
using Ionic.Zip;
using Application = System.Windows.Forms.Application;

namespace Quavedex.APCAPI
{
    /// <summary>
    /// Driver to communicate with APC Printer
    /// </summary>
    public partial class APCAPI
    {
        #region Commandline Commands and values    

        #region ACPCommands

        /// <summary>
        /// Selects a specific Action to perform
        /// </summary>
        public enum Action : int
        {
            /// <summary>
            /// Chosen by UpdatePrinterFirmware: NONE runs every stage of UpdateFirmware in turn,
            /// starting with FSMR, while any other member runs just that one stage (PICROHM still
            /// falls through to PIC when the head is not of the NE3002 type).
            /// </summary>
            NONE = 0, FSMR = 1, VERSION = 2, CONFIGURATION = 3, FPGA = 4, FONT = 5, FONT2 = 6, PIC = 7, PICROHM = 8
        }

        /// <summary>
        /// Protocol command ids. GetCommandName maps a received id back to its member name, and
        /// MultipleResponseMessages picks out the ids whose responses arrive in several chunks.
        /// Values are grouped by area rather than sorted, so a new member needs a value of its own.
        /// </summary>
        public enum COMMANDID : int
        {
            ECHO = 0x0001,
            GET_VERSION_INFORMATION = 0x0010,
            SET_VERSION_INFORMATION = 0x0011,
            SOFT_REBOOT = 0xABBA,
            RETRIEVE_DIAGNOSTIC_LOG = 0x0020,
            GET_DEVICE_STATUS = 0x0030,
            GET_FREE_MEMORY = 0x0031,
            DEVICE_INFO_GET = 0x0032,
            DEVICE_INFO_LISTKEYS = 0x0033,
            DEVICE_INFO_VALUETYPE = 0x0034,
            GET_PRINTHEAD_STATUS = 0x0035,

            //Printer Management
            GET_PENDING_ERRORS = 0x0040,

            RESET_ERRORS = 0x0041,
            RIBBON_CLEAR = 0x0045,
            RESET_RIBBON_COUNTER = 0x0046,
            RESET_SERIALIZATION = 0x0047,
            GET_PRINT_INFO = 0x0050,



            //File Management
            FILE_STORAGE_PUT = 0x0070,

            FILE_STORAGE_DELETE = 0x0071,
            FILE_STORAGE_LIST = 0x0072,
            FILE_STORAGE_FREE = 0x0073,
            /// <summary>
            /// One of the two ids listed by MultipleResponseMessages, whose responses
            /// HandleMultipleResponses may join from several chunks.
            /// </summary>
            FILE_STORAGE_GET = 0x0074,
            LIST_LABELS = 0x0075,
            LABEL_EXISTS = 0x0076,
            LABEL_CONFIG_PUT = 0x0077,
            LABEL_CONFIG_DELETE = 0x0078,
            LABEL_CONFIG_LIST = 0x0079,
            LABEL_CONFIG_GET = 0x007A,
            PRINT_TRIGGER = 0x0080,
            STOP = 0x0090,
            LABEL_LOAD = 0x00A0,

            /// <summary>
            /// Also listed by MultipleResponseMessages as a command whose response can come in
            /// chunks.
            /// </summary>
            LABEL_POSTVIEW = 0x0202,
            //Configuration
            CONFIG_SET = 0x00B0,

            CONFIG_GET = 0x00B1,
            CONFIG_LISTKEYS = 0x00B2,
            CONFIG_VALUETYPE = 0x00B3,
            CONFIG_RESTORE_MACHINEINFO = 0x00B4,
            CONFIG_SAVE_MACHINEINFO = 0x00B5,

            //Variables
            VARIABLE_SET = 0x00C0,

            VARIABLE_GET = 0x00C1,
            VARIABLE_LISTKEYS = 0x00C2,
            VARIABLE_DELETE = 0x00C3,


            //Font Management
            FONT_STORAGE_PUT = 0x0088,

            FONT_STORAGE_DELETE = 0x0081,
            FONT_STORAGE_LIST = 0x0082,
            FONT_STORAGE_GET = 0x0084,
            LIST_FONTS = 0x0085,
            FONT_EXISTS = 0x0086,
            FONT_LOAD = 0x0087,
            FONT_UPDATE = 0x00FA,
            FONT_UPDATE_SELECTSLOT = 0x00FB,

            PIC_UPDATESTART = 0x00F0,
            PIC_UPDATEPKT = 0x00F1,
            PIC_UPDATEFINALIZE = 0x00F2,
            DIAGNOSTICS = 0x00F4,
            FPGA_UPDATE = 0x00F3,
            RESET_DEFAULTS = 0x00FF,
            RAISENOTIFICATION = 0x1000,
        }

        /// <summary>
        /// Identifies which MCU is being asked to provide error information.
        /// </summary>
        public enum MCU_IDENTIFIER : int
        {
            /// <summary>
            /// No explicit values: RoutingMCU is 0 and each following member is one more, so
            /// TPHManagementMCUs12 is 13.
            /// </summary>
            RoutingMCU,
            PrintControlMCU,
            TPHManagementMCUs1,
            TPHManagementMCUs2,
            TPHManagementMCUs3,
            TPHManagementMCUs4,
            TPHManagementMCUs5,
            TPHManagementMCUs6,
            TPHManagementMCUs7,
            TPHManagementMCUs8,
            TPHManagementMCUs9,
            TPHManagementMCUs10,
            TPHManagementMCUs11,
            TPHManagementMCUs12,
        }

        #endregion

        #region Enums and structs

        /// <summary>
        /// Configuration keys. DeviceConfigurationkeys and ConfigurationKeysNonCachable list their
        /// names as strings, and UpdatePrinterFirmware reads and writes them through
        /// Commands.CONFIG_GET and CONFIG_SET. Values run from 0 to 73 without gaps, so a new key
        /// takes the next number.
        /// </summary>
        public enum CONFIGKEY : int
        {
            IM_FORWARD_HEAD_SPEED = 0,

            IM_RETRACT_HEAD_SPEED = 1,

            TPH_CONTRAST = 2,

            TPH_RESISTANCE = 3,

            TPH_USERMASK = 4,

            HYSTERESISBEHAVIOR = 5,
            TPH_HYSTERESISPARAMETER_A = 6,
            TPH_HYSTERESISPARAMETER_B = 7,
            TPH_HYSTERESISPARAMETER_C = 8,
            TPH_TEMPERATURE_HIGH = 9,
            TPH_TEMPERATURE_LOW = 10,

            TPH_PRINTTIMEOUT = 11,

            DATETIME_UTC = 12,

            TIMEZONE_OFFSET = 13,

            RIBBON_USE = 14,

            RIBBON_SPOOL_DISTANCE_FULL = 15,

            RIBBON_SPOOL_DISTANCE_PARTIAL = 16,

            RIBBON_SPOOL_NUM_PARTIALS = 17,

            RIBBON_SPOOL_SPEED_FULL = 18,

            RIBBON_SPOOL_SPEED_PARTIAL = 19,


            PRINT_LENGTH = 20,

            AUTO_INIT = 21,

            AUTO_READY = 22,

            AUTO_START = 23,

            AUTO_PRINT = 24,

            AUTO_LENGTH = 25,

            DELAY_AUTO_PRINT = 26,

            DELAY_CARRIAGE_MOVE_PRINT = 27,

            DELAY_STAGGERED_PRINTHEAD_ACTIVATION = 28,

            DELAY_EXTERNAL_PRINT_SIGNAL = 29,

            DELAY_CARRIAGE_MOVE_RETURN = 30,

            DELAY_RIBBON_SPOOL_PARTIAL = 31,

            DELAY_RIBBON_SPOOL_FULL = 32,

            FORMAT_OFFSET_X = 33,

            FORMAT_OFFSET_Y = 34,

            TPH_FORMAT_OFFSET_X = 35,

            TPH_FORMAT_OFFSET_Y = 36,

            NETWORK_MAC_ID = 37,

            NETWORK_IP = 38,

            NETWORK_SUBNET_MASK = 39,

            NETWORK_GATEWAY = 40,

            NETWORK_PORT = 41,

            NETWORK_DHCP_ENABLED = 42,

            BAUDRATE = 43,

            MACHINE_PRINTS = 44,

            LOCALE = 45,

            NOTIFICATION_PRINTED = 46,

            RIBBON_SPOOL_DISTANCE_CLEAR = 47,

            ACCELERATION_OFFSET = 48,

            SLOW_DOWN_OFFSET = 49,

            TPH_ASSEMBLY_DISTANCE = 50,

            AUTO_RIBBON_PARAMETERS = 51,

            FORMAT_FONTNAME = 52,

            RIBBON_WARNING_LENGTH = 53,

            RIBBON_TOTAL_LENGTH = 54,

            RIBBON_WARNING_ENABLED = 55,

            RIBBON_SPOOL_SPEED_CLEAR = 56,

            TPH_APPLIED_POWER_FOR_LEVELS = 57,

            AUTO_TRIM = 58,

            LOW_BUFFER_WARNING_ELEMENTS = 59,

            DELAY_PRINTSTROKE_BREAK = 60,

            FORMAT_SPECIFIC_CONFIG = 61,
            // Keys the NW MLi model (013) and its service dialog read (user keys of the dialog).
            TPH_CURRENT_TEMPERATURE = 62,
            SERVICE_MODE_CONTRAST = 63,
            SERVICE_MODE_DELAY = 64,
            SERVICE_MODE_GAP = 65,
            SERVICE_MODE_WIDTH = 66,
            CHECK_BUFFERED_HEAD = 67,
            CHECK_BUFFERED_HEAD_MASK = 68,
            DATETIME = 69,
            DATETIME_FORMAT = 70,
            DATETIME_UTC_MODE = 71,
            NETWORK_MAC_MODE = 72,
            NETWORK_IP_MODE = 73,
        }

        public struct CONFIG_TYPE
        {
            public bool DEBUG;
            public byte[] DEFAULT_VALUE;
            public bool IDLE_ONLY;
            public bool RESTART_NEEDED;
            public string TYPE_RANGE;
            public string UNIT;
            public string NAME;
        }

        /// <summary>
        /// Selects the bootloader command letters in SendFirmware. MF sends upper-case &lt;L,..&gt;
        /// and &lt;P,..&gt; and gets the freescale image; MR sends lower-case &lt;l,..&gt; and
        /// &lt;p,..&gt; and gets the renesas image.
        /// </summary>
        public enum ControllerEnum : int
        {
            MF = 0, MR = 1
        }

        /// <summary>
        /// Device information keys. UpdateFirmware reads TPH_TYPE through Methods.DEVICE_INFO_GET
        /// to choose the PIC image, and DeviceInfokeys lists the names of all members except
        /// MEASURED_CARRIAGE_DISTANCE and TPH_TYPE.
        /// </summary>
        public enum DEVICEINFOKEY : int
        {
            TPH_UNITS = 0,

            TEMPERATURE = 1,

            TINRANGE = 2,

            MAINLOOPCNT = 3,

            HYSTERESISBEHAVIOR = 4,

            MEASURED_CARRIAGE_DISTANCE = 5,

            TPH_TYPE = 6,

            MACHINE_PRINTS_TOTAL = 7,

            CURRENT_PRESSURE = 8,

            RIBBON_USED = 9,

            TPH_CURRENT_PRINT_DURATION = 10,

            AVAILABLE_SERIALIZATION_ELEMENTS = 11
        }

        public struct DEVICE_INFO_TYPE
        {
            public bool DEBUG;
            public bool IDLE_ONLY;
            public string TYPE_RANGE;
            public string UNIT;
        }

        /// <summary>
        /// Apart from UNINITINALIZED at 0, each member is a distinct power of two from 0x0001 to
        /// 0x0040, so each state can be tested as a single bit.
        /// </summary>
        public enum DEVICE_STATUS : int
        {
            UNINITINALIZED = 0,

            INITIALIZED = 0x0001,

            IDLE = 0x0002,

            READY = 0x0004,

            PRINTING = 0x0008,

            // States the NW MLi model (013) tests for.
            NOTREADY = 0x0010,

            ERROR = 0x0020,

            UNKNOWN = 0x0040,
        }

        public struct DIAGNOSTICS
        {
            public DIAGNOSTICS_COMMAND DIAGNOSTICS_COMMAND;
            public byte[] DIAGNOSTICS_DATA;
        }

        public struct DIAGNOSTICSINFO
        {
            public ACPError ERROR;
            public byte GPIO_STATE;
        }

        public enum DIAGNOSTICS_COMMAND : int
        {
            LEAVE_DIAGNOSTICS_MODE = 0,

            ENTER_DIAGNOSTICS_MODE = 1,

            RIBBON_MOTOR_ON = 2,

            RIBBON_MOTOR_OFF = 3,

            PERFORM_CARRIAGE_ON = 4,

            PERFORM_CARRIAGE_OFF = 5,

            PRESTROKE_DOWN = 6,
            PRESTROKE_UP = 7,

            PRINTSTROKE_DOWN = 8,

            PRINTSTROKE_UP = 9,

            GPIO_IN_RIBBON_RIGHT = 10,

            GPIO_IN_RIBBON_LEFT = 11,

            GPIO_IN_MACHINE_COVER = 12,

            GPIO_IN_HOME = 13,

            GPIO_IN_CARRIAGE_END = 14,

            GPIO_OUT_ALL = 15,

            GPIO_OUT_EXTERN_ERROR = 16,

            GPIO_OUT_EXTERN_READYTOPRINT = 17,

            GPIO_OUT_EXTERN_PRINTED = 18,

            GPIO_OUT_EXTERN_WARNING = 19,

            GPIO_OUT_EXTERN_INVERTED_PRINTED = 20,

            GPIO_OUT_TPH_POWER_STBY = 21,

            GPIO_OUT_ONBOARD_LED = 22,

            SERIAL_FLASH = 23,

            FONTS_TEST = 24,

            NVRAM_TEST = 25,

            RTC_TEST = 26,

            FPGA_TEST = 27,

            PIC_TEST = 28,
        }

        public enum ERRORTYPE : int
        {
            Warning = 0,

            Error = 1,
        }

        public struct FILEINFO
        {
            public ACPError ERROR;
            public string[] FILE_NAMES;
        }

        /// <summary>
        /// Selects mode of ge file listing
        /// </summary>
        public enum FILEMODE : int
        {
            /// <summary>
            /// Values count up from 0 to 9, one per mode, so they are not independent bits: 0x01 |
            /// 0x02 gives 0x03, which is MFS_ATTR_HIDDEN_FILE.
            /// </summary>
            MFS_ATTR_ANY = 0,

            MFS_ATTR_READ_ONLY = 0x01,

            MFS_ATTR_SYSTEM_FILE = 0x02,

            MFS_ATTR_HIDDEN_FILE = 0x03,

            MFS_ATTR_DIR_NAME = 0x04,

            MFS_ATTR_VOLUME_NAME = 0x05,

            MFS_ATTR_ARCHIVE = 0x06,

            FS_DIR_MODE_UNIX = 0x07,

            FS_DIR_MODE_MSDOS = 0x08,

            FS_DIR_MODE_FILENAME = 0x09,
        }

        public enum FONTCONTENTTYPE : int
        {
            NOT_SPECIFIED = 0,

            TTF = 0x01,
        }

        public struct FONTINFO
        {
            public ACPError ERROR;
            public string FONT_NAME;
            public FONTSTOREMODE FONT_STORE_MODE;
            public FONTCONTENTTYPE FONT_TYPE;
        }

        public enum FONTSTOREMODE : int
        {
            /// <summary>
            /// Font will be loaded into RAM on demand.
            /// </summary>
            MEMORY,

            /// <summary>
            /// Font will be loaded into internal permanent memory.
            /// </summary>
            SERIALFLASH
        }
        /// <summary>
        /// Holds the parts of a firmware archive once FillFirmwareBytes has read it: one byte array
        /// per zip entry prefix and TotalBytes as the progress total. Configuration is filled by
        /// UpdatePrinterFirmware with the printer's current settings, so the CONFIGURATION stage
        /// can write them back.
        /// </summary>
        public struct FirmwareBytes
        {
            public byte[] FONT;
            public byte[] FONT2;
            public byte[] FPGA;
            public byte[] FS;
            public byte[] MR;
            public byte[] PIC;
            public byte[] PICROHM;
            public byte[] REQUIRED;
            /// <summary>
            /// Sum of every image array plus VERSION, leaving out REQUIRED; every progress report
            /// during an update uses it as the total.
            /// </summary>
            public int TotalBytes;
            public byte[] VERSION;
            public Dictionary<CONFIGKEY, byte[]> Configuration;
        }

        /// <summary>
        /// Passed to UpdateFont. NONE only stores the font file, while SLOT1 and SLOT2 also stream
        /// it with FONT_UPDATE after selecting that slot. The FONT and FONT2 update stages use
        /// SLOT1 and SLOT2.
        /// </summary>
        public enum FontSlotSF : int
        {
            NONE = 0,

            SLOT1 = 1,

            SLOT2 = 2
        }

        public enum IMAGEFORMAT : int
        {
            RAW = 0,

            PNG = 0x01,

            BMP = 0x02,
        }

        public enum LABELCONTENTTYPE : int
        {
            RAW = 0,

            MLI01 = 0x01,

            MLI01_NOVARIABLECONFIRM = 0x02,
        }

        public struct LABELINFO
        {
            public ACPError ERROR;
            public string LABEL_NAME;
            public ushort PRINTS_TO_PERFORM;
            public ushort PRINTS_PERFORMED;
        }

        /// <summary>
        /// Parse branches on NOTIFICATION, STREAM and RESPONSE; messages of any other type only
        /// reach OnPacketRecieved and the log.
        /// </summary>
        public enum MESSAGETYPES : int
        {
            NOTDEFINED = 0,

            COMMAND = 0x10,

            RESPONSE = 0x30,

            NOTIFICATION = 0x40,

            STREAM = 0x50,
        }

        public enum MODULE_ID : int
        {
            RenesasBootloader,

            RenesasUserApplication,

            FreescaleBootloader,

            FreescaleUserApplication,

            NotDefined,
        }

        /// <summary>
        /// Parse changes State only for HELLO, BOOTCOMPLETE, READY and IDLE; every other id only
        /// goes to the notification list and the subscribers. GetNotificationName turns an id back
        /// into its member name.
        /// </summary>
        public enum NOTIFICATIONID : int
        {
            NOTIFY_INIT = 0x0010,

            NOTIFY_HELLO = 0x0020,

            /// <summary>
            /// Besides setting State, this notification releases _bootCompleteWaitEvent, which
            /// UpdateFSMR waits on after writing the controller images.
            /// </summary>
            NOTIFY_BOOTCOMPLETE = 0x0025,

            NOTIFY_READY = 0x0030,

            NOTIFY_IDLE = 0x0040,

            NOTIFY_ERROR = 0x0050,

            NOTIFY_WARN = 0x0060,

            NOTIFY_INFO = 0x0070,

            NOTIFY_USERMESSAGE = 0x0080,

            NOTIFY_PRINTED = 0x1000,

            NOTIFY_PRINT_LOST = 0x1200,

            NOTIFY_NEED_VARIABLE_DATA = 0x2000,

            NOTIFY_CASECOVER_CLOSE = 0x3000,

            NOTIFY_RIBBON_OK = 0x3001,
        }

        public struct NOTIFICATION_TYPE
        {
            public short INFO_CODE;
            public byte[] INFO_DATA;
        }

        public struct PENDING_ERRORS
        {
            public ushort ERROR_CODE;
            public string ERROR_CODE_TEXT;
            public string ERROR_DETAILS;
            public string ERROR_TEXT;
            public ERRORTYPE ERROR_TYPE;
            public MODULE_ID MODULE;
        }

        public struct PRINTTRIGGER
        {
            public ACPError ERROR;
            public ushort PRINTS_PERFORMED;
            public ushort PRINTS_TO_PERFORM;
        }

        public struct PRINT_INFO
        {
            public ACPError ERROR;
            public int HEAD_NUMBER;
            public LABELINFO LABELINFO;
        }

        /// <summary>
        /// Tracks the last state notification Parse has seen. Open resets it to Undefined, and
        /// error or warning notifications leave it unchanged.
        /// </summary>
        public enum PrinterState
        {
            Undefined,
            Hello,
            BootComplete,
            Ready,
            Idle
        }

        public struct STOPRESPONSE
        {
            public ACPError ERROR;
            public ushort PRINTS_PERFORMED;
        }

        /// <summary>
        /// UpdateFirmware compares the first byte of the TPH_TYPE device info with TPH_NE3002 to
        /// decide between the PICROHM and PIC images.
        /// </summary>
        public enum TPH_TYPE : int
        {
            TPH_NONE = 0,

            TPH_KDE57 = 1,

            TPH_NE3002 = 2,
        }

        public struct VARIABLEINFO
        {
            public VARIABLE_TYPE VARIABLE_TYPE;
            public string VARIABLE_NAME;
            public byte[] VARIABLE_VALUEBYTES;
        }

        public enum VARIABLELISTMODE : int
        {
            /// <summary>
            /// Lists all known variables.
            /// </summary>
            ALLVARIABLES,

            /// <summary>
            /// Lists all global variables.
            /// </summary>
            GLOBALVARIABLES,

            /// <summary>
            /// Lists all format specific variables.
            /// </summary>
            FORMATVARIABLES,
        }

        public enum VARIABLE_TYPE : int
        {
            VARIABLE_TEXT = 1,

            VARIABLE_COUNTER = 2,

            VARIABLE_DATE = 3,

            VARIABLE_TEXT_SERIALDATA = 4,
        } 
        #endregion

        /// <summary>
        /// Chunk size in bytes for the FPGA and font streams. UpdateFPGA and UpdateFont group the
        /// image bytes by index / DefaultPacketSize, so 10000 bytes go out as 4096, 4096 and 1808.
        /// Because the field is static and writable, a change applies to every instance.
        /// </summary>
        public static int DefaultPacketSize = 4096;

        /// <summary>
        /// Cap on Commands.NOTIFICATIONS_LIST: when Parse adds the 101st entry it removes the
        /// oldest one, so the newest 100 are kept.
        /// </summary>
        public static int MAX_NOTIFICATION_LIST_SIZE = 100;

        public static int LABEL_NAME_MAXLEN = 17;
        public static int FONT_NAME_MAXLEN = 28;

        /// <summary>
        /// Used twice. SendCommandsThread writes a packet at most this many times, and Send waits
        /// its timeout times this value for the answer; with the 2000 ms default, that is 10000 ms.
        /// </summary>
        public static int CMD_RETRIES = 5;

        public static string LinuxPort { get; set; } = "ttyAMA";
        #endregion

        #region Fields
        /// <summary>
        /// Set by Parse for the duration of one call. DataReceived does not start another parse
        /// while it is set, and NotificationsThread skips its round while it is true.
        /// </summary>
        private volatile bool _isParsing;

        /// <summary>
        /// Backing fields for the helper objects exposed by the properties below; each object is
        /// created on first access and given this instance.
        /// </summary>
        private Commands _commands;

        private Configuration _configuration;

        private bool _idle;

        private Label _label;

        /// <summary>
        /// Last response handed over by Parse. SendCommandsThread clears it before sending, polls
        /// it for a ResponseMessage, and then moves it into PendingMessages. A chunked response is
        /// stored here only after HandleMultipleResponses has joined all its chunks.
        /// </summary>
        private IMessage _message;

        private Methods _methods;

        /// <summary>
        /// True while UpdateFSMR talks to the bootloader. DataReceived still queues bytes into
        /// _staging but stops calling Parse, so WaitForAck and ClearIncomingBytes can read the raw
        /// reply bytes.
        /// </summary>
        private volatile bool _parserDisabled;

        /// <summary>
        /// Payload length taken from the header Parse found. It is kept across calls, so a packet
        /// whose payload arrives in later reads can still be finished.
        /// </summary>
        private volatile int _payloadLength;

        /// <summary>
        /// Parser state pair with _waitMagic. While _waitMagic is true, Parse searches for a
        /// header; once a header is read, _waitMagic turns false and _readPayload true until the
        /// whole payload is consumed, and then both flip back. Initialize resets the pair.
        /// </summary>
        private volatile bool _readPayload;

        /// <summary>
        /// Set by HandleMultipleResponses while a chunked response is still incomplete. While it is
        /// set, Parse neither stores responses in _message nor raises OnResponseRecieved.
        /// </summary>
        private volatile bool _suppressResponse;

        private string _webservicePass;

        private string _webserviceUser;

        /// <summary>
        /// Replaced on each Open by a TCP, file or serial connection and set to null by
        /// CloseDevice; Send and Disconnected do nothing while it is null.
        /// </summary>
        public IConnection Connection;
        /// <summary>
        /// Total length announced by the chunk at position 0 of a multi-part response.
        /// </summary>
        public uint MultiplePackageLength;
        /// <summary>
        /// Collects the payload bytes (those after the 10-byte chunk header) of a multi-part
        /// response until the announced length is reached.
        /// </summary>
        private readonly List<byte> _multiplePacketsData = new List<byte>();

        /// <summary>
        /// Notifications waiting for NotificationsThread. Parse appends to it under a lock, and
        /// only when OnNotification or OnNotificationRecieved has a subscriber.
        /// </summary>
        private readonly List<IMessage> _notificationsList = new List<IMessage>();

        /// <summary>
        /// Raw received bytes in arrival order. DataReceived appends, Parse consumes whole packets,
        /// and during bootloader work WaitForAck and ClearIncomingBytes read it directly. Open
        /// replaces it, and CloseDevice and Initialize clear it.
        /// </summary>
        private volatile ConcurrentQueue<byte> _staging = new ConcurrentQueue<byte>();

        /// <summary>
        /// Starts true, so the first Parse call searches for a header.
        /// </summary>
        private volatile bool _waitMagic = true;

        public byte MaxSerializationElements = 100;

        /// <summary>
        /// ASCII ACK control code. WaitForAck accepts a bootloader step only when this byte is the
        /// first one waiting in _staging.
        /// </summary>
        private const int ACK = 0x06;

        private const int NAK = 0x15;

        /// <summary>
        /// Block size used by SendFirmware. Each block is followed by a one-byte checksum, so a
        /// full block takes 4097 bytes on the wire.
        /// </summary>
        private const int FW_BLOCKSIZE = 4096;

        private const int F = 1;

        /// <summary>
        /// Created once by Open when a webservice URL is known, and closed by CloseDevice.
        /// </summary>
        private Webservice.Webservice _webservice;


        #endregion

        #region Properties


        /// <summary>
        /// DynamicCommands object to enable Dynamic invoke read/write of any valid Config. Key
        /// </summary>
        public Commands Commands => _commands ?? (_commands = new Commands(this));

        /// <summary>
        /// DynamicCommands object to enable Dynamic invoke read/write of any valid Config. Key
        /// </summary>
        public Configuration Configuration => _configuration ?? (_configuration = new Configuration(this));

        /// <summary>
        /// DynamicCommands object to enable Dynamic invoke read/write of any valid Config. Key
        /// </summary>
        public Methods Methods => _methods ?? (_methods = new Methods(this));

        /// <summary>
        /// Created on first use, like Commands, Configuration and Methods.
        /// </summary>
        public Label Label => _label ?? (_label = new Label(this));

        public bool UseCaching { get; set; }

        /// <summary>
        /// The setter raises OnIdleChanged on every assignment, even when the value stays the same;
        /// Open, CloseDevice and Initialize all set it to true.
        /// </summary>
        public bool Idle
        {
            get { return _idle; }
            set
            {
                _idle = value;
                OnIdleChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Kept across Open calls: a later Open with an empty URL keeps the earlier value.
        /// </summary>
        public string WebserviceUrl { get; set; }

        /// <summary>
        /// Set by Open; UpdateFSMR and ResetConnection reopen the connection with this value.
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// All three background loops run while this is true; CloseDevice and a failed ping set it
        /// to false, which ends them at their next round.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Sets or gets the actual notification state of printer 
        /// </summary>
        public PrinterState State { get; private set; }

        /// <summary>
        /// The getter has side effects: it copies the application culture onto the calling thread's
        /// culture and UI culture before returning it. The setter changes the application culture
        /// and the calling thread's culture, but not those of the background loops, which copied
        /// the culture when they started.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = Application.CurrentCulture;
                return Application.CurrentCulture;
            }
            set
            {
                Application.CurrentCulture = value;

                Thread.CurrentThread.CurrentUICulture = value;
                Thread.CurrentThread.CurrentCulture = value;
            }
        }

        public bool IsDisconnecting { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Is called on log events
        /// </summary>
        public event LogEvent OnLog;

        /// <summary>
        /// Raised from NotificationsThread, not from the receiving thread. It carries the
        /// notification id, its data, and State as it is at delivery, which Parse has already
        /// updated for state notifications.
        /// </summary>
        public event PrinterNotification OnNotification;

        /// <summary>
        /// OnPacketRecieved, OnStreamRecieved, OnStreamEnd and OnResponseRecieved are raised on
        /// whichever thread runs DataReceived. OnCommandSend and OnCommandSendFinish are raised on
        /// the command loop, and OnCommandError is raised when Send stops waiting.
        /// </summary>
        public event PrinterEvent OnPacketRecieved;
        public event PrinterEvent OnNotificationRecieved;
        /// <summary>
        /// May fire from CloseDevice, Disconnected, Send and the ping loop, so handlers can see it
        /// more than once for a single loss of connection.
        /// </summary>
        public event PrinterEvent OnConnectionClosed;
        public event PrinterEvent OnStreamRecieved;
        public event PrinterEvent OnStreamEnd;
        public event PrinterEvent OnResponseRecieved;
        public event PrinterEvent OnCommandSend;
        public event PrinterEvent OnCommandSendFinish;
        public event PrinterEvent OnIdleChanged;
        public event PrinterEvent OnClosing;
        public event PrinterEvent OnCommandError;


        /// <summary>
        /// Handlers receive caption, total and progress in that order. EnterBootloader also sends
        /// the caption CYCLE_POWER with its poll count.
        /// </summary>
        public event PrinterProgress OnProgress;

        /// <summary>
        /// Reset by UpdateFSMR before it reconnects for the bootloader, and set by Parse on
        /// NOTIFY_BOOTCOMPLETE.
        /// </summary>
        private readonly ManualResetEvent _bootCompleteWaitEvent = new ManualResetEvent(false);

        /// <summary>
        /// Set by DataReceived whenever bytes arrive; WaitForAck and ClearIncomingBytes wait on it
        /// and then reset it.
        /// </summary>
        private readonly ManualResetEvent _incomingBytes = new ManualResetEvent(false);


        #endregion

        #region Public functions

        /// <summary>
        /// Initialize a new APC driver instance.
        /// </summary>
        public APCAPI(bool useCaching = false)
        {
            // Nothing is opened here; Open must be called before any command is sent.
            UseCaching = useCaching;
        }

        #region Communication handling

        /// <summary>
        /// Opens communication with printer with all required initialisation and connection check handling
        /// </summary>
        public IConnection Open(string connectionstring, string webserviceUrl = "", string webserviceUser = "user",
            string webservicePassword = "pass")
        {
            // Cleared first, so loops from an earlier session, which run only while IsConnected is
            // true, end their rounds.
            IsConnected = false;
            Thread.Sleep(100);
            State = PrinterState.Undefined;
            // Open does not close an existing connection itself; it only logs the attempt.
            if (Connection != null)
                Logger.Log("Attempt to re-open with non-null connection will most likely fail.", null);
            Logger.Log("Open: " + connectionstring, null);
            // Transport choice: a string starting with tcpip (in any case) gives TCP. A string
            // that does not start with rs232 and names an existing file gives a file connection,
            // and anything else is serial. A string starting with rs232 is therefore always
            // serial.
            if (connectionstring.ToLower(CultureInfo.InvariantCulture).StartsWith("tcpip", StringComparison.Ordinal))
                Connection = new TCPConnection();
            else if (connectionstring.ToLower(CultureInfo.InvariantCulture).StartsWith("rs232", StringComparison.Ordinal) ==
                       false && File.Exists(connectionstring))
                Connection = new FileConnection();
            else
                Connection = new SerialConnection();


            // A fresh receive queue, pending-response table and command queue, so nothing left
            // from an earlier session is parsed or answered.
            _staging = new ConcurrentQueue<byte>();
            PendingMessages = new Dictionary<CommandMessage, IMessage>();
            IMessageQueue = new ConcurrentQueue<CommandMessage>();
            ConnectionString = connectionstring;
            if (Connection.Open(connectionstring))
            {
               // Removing each handler before adding it ensures the handler is attached only once.
               Connection.OutOfBandErrorEvent -= OnOutOfBandError;
                Connection.OutOfBandErrorEvent += OnOutOfBandError;

                Connection.DataReceived -= DataReceived;
                Connection.DataReceived += DataReceived;
                Connection.Disconnected -= Disconnected;
                Connection.Disconnected += Disconnected;
                // Resets the parser flags and clears _staging before the first data is parsed.
                Initialize();
                if (webserviceUrl != "")
                    WebserviceUrl = webserviceUrl;
                // The webservice object is created only once; later Open calls keep that instance
                // and the credentials it was given.
                if (string.IsNullOrEmpty(WebserviceUrl) == false && _webservice == null)
                {
                    _webserviceUser = webserviceUser;
                    _webservicePass = webservicePassword;
                    _webservice = new Webservice.Webservice();
                    _webservice.InitWebService(this, WebserviceUrl, webserviceUser, webservicePassword);
                }
                // The background loops start only when the transport reports a live connection;
                // otherwise the connection is still returned, with IsConnected false.
                IsConnected = Connection.IsConnected;
                if (IsConnected)
                {
                    StartConnectionCheck();
                    StartCommands();
                    StartNotifications();
                }
                Idle = true;

                return Connection;
            }
            // Null means the transport failed to open; Connection still holds the unopened object.
            return null;
        }

        /// <summary>
        /// Closes Communication with printer
        /// </summary>
        public void CloseDevice(bool raiseOnClosingEvent = true)
        {
            if (_webservice != null)
                _webservice.CloseWebService();

            // OnClosing is raised before the transport closes; ResetConnection passes false to
            // suppress both closing events.
            if (raiseOnClosingEvent)
                OnClosing?.Invoke(this, null);

            // Errors while closing are logged and otherwise ignored, so the state reset below
            // always runs.
            try
            {
                Logger.Log("Close.", null);
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            // Clearing IsConnected ends the command, notification and ping loops at their next
            // round.
            IsConnected = false;
            Connection = null;

            if (raiseOnClosingEvent)
                OnConnectionClosed?.Invoke(this, null);

            Thread.Sleep(1);
            // Drops unparsed bytes and all queued or answered commands. A caller still waiting in
            // Send sees IsConnected false, raises OnConnectionClosed and gets the timeout
            // exception.
            _staging.Clear();
            PendingMessages = new Dictionary<CommandMessage, IMessage>();
            IMessageQueue = new ConcurrentQueue<CommandMessage>();
            // Nulling these lets the next Open start new command and notification loops.
            _threadCommands = null;
            _threadNotifications = null;

            Idle = true;
        }

        /// <summary>
        /// Resets the connection to the printer
        /// </summary>
        public void ResetConnection()
        {
            // Parser state is reset before closing; Open calls Initialize again after reopening.
            Initialize();
            if (Connection != null)
            {
                // Locks on the old connection object. Errors from both closing and reopening are
                // swallowed, so the caller learns of a failure only through IsConnected and
                // Connection.
                lock (Connection)
                {
                    try
                    {
                        CloseDevice(false);
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        Open(ConnectionString);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #endregion
        #region Internal Debugging options

        /// <summary>
        /// While this is empty, FileLog returns an empty name for every message.
        /// </summary>
        public static string FileLogPath = "";

        public static string CommandLogPath = "";

        /// <summary>
        /// Creates FileLogPath and a Responses subfolder inside it; any failure, such as an invalid
        /// path, is ignored.
        /// </summary>
        public static void CheckFileLogPaths()
        {
            try
            {
                if (Directory.Exists(FileLogPath) == false)
                    Directory.CreateDirectory(FileLogPath);
                if (Directory.Exists(FileLogPath + Path.DirectorySeparatorChar + "Responses") == false)
                    Directory.CreateDirectory(FileLogPath + Path.DirectorySeparatorChar + "Responses");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Command texts FileLog has already named; only the first occurrence of each text gets a
        /// file name.
        /// </summary>
        public static List<string> UsedCommands = new List<string>();

        private string FileLog(IMessage message)
        {
            string fileName = "";
            // Only CommandMessages get a name, and only when FileLogPath is set; in every other
            // case an empty name is returned.
            if (FileLogPath != "")
                if (message.GetType() == typeof(CommandMessage))
                {
                    CheckFileLogPaths();
                    // PIC_UPDATEPKT is keyed by its name alone, so only the first packet of a PIC
                    // update gets a name. Other commands add their PlainText, so each different
                    // argument text counts as new.
                    string commandText = ((CommandMessage)message).Plain() == "PIC_UPDATEPKT"? ((CommandMessage)message).Plain(): ((CommandMessage)message).Plain() + " " + ((CommandMessage)message).PlainText ;
                    if (UsedCommands.Contains(commandText) == false)
                    {
                        UsedCommands.Add(commandText);
                        // The text is cut at the first NUL and then at the first dot; for example,
                        // CONFIG_GET TPH_CONTRAST.x becomes CONFIG_GET TPH_CONTRAST under
                        // FileLogPath.
                        fileName = FileLogPath + Path.DirectorySeparatorChar + commandText.Split('\0')[0].Split('.')[0];
                    }
                }
            return fileName;
        }

        #endregion

        #region Parsing

        /// <summary>
        /// Queues the message for SendCommandsThread and, if a response is expected, polls
        /// PendingMessages every millisecond for the entry that loop adds once the message has been
        /// sent and answered or has timed out. A timeout of 0 means TIMEOUT_MS_DEFAULT.
        /// </summary>
        internal IMessage Send(CommandMessage message, int timeoutMs = 0, bool awaitingResponse = true)
        {
            message.ResponseExpected = awaitingResponse;
            if (timeoutMs == 0)
                timeoutMs = TIMEOUT_MS_DEFAULT;
            message.TimeoutMs = timeoutMs;
            IMessageQueue.Enqueue(message);
            if (awaitingResponse == false)
                return null;

            // The wait covers every resend by the command loop: with the 2000 ms default and
            // CMD_RETRIES of 5, that is 10000 ms. sw_multiple is shared with
            // HandleMultipleResponses, which can restart it and so lengthen this wait.
            sw_multiple.Restart();
            while (sw_multiple.ElapsedMilliseconds < timeoutMs * CMD_RETRIES)
            {
                try
                {
                    // A dropped connection ends the wait at once and leads to the timeout
                    // exception below.
                    if (IsConnected == false)
                    {
                        if (OnConnectionClosed != null)
                            OnConnectionClosed.Invoke(this, null);
                        break;
                    }
                    if (PendingMessages.ContainsKey(message))
                    {
                        try
                        {
                            // A copy is built from the stored response bytes and the entry is
                            // removed. If the command loop stored null because no answer came,
                            // GetBytes throws, and the caller gets a ResponseMessage around an
                            // empty RESPONSE instead of an exception.
                            ResponseMessage res = new ResponseMessage(PendingMessages[message].GetBytes());
                            PendingMessages.Remove(message);
                            return res;
                        }
                        catch (Exception)
                        {
                            PendingMessages.Remove(message);
                            return new ResponseMessage(new RESPONSE());
                        }
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(1);
            }
            OnCommandError?.Invoke(this, null);
            // Reached after the full wait or a dropped connection, once OnCommandError has been
            // raised.
            throw new APCException("No response received in " + timeoutMs.ToString() + "ms " + message.Command.PLAIN);
        }

        internal void Initialize()
        {
            // Returns the parser to searching for a header with an empty buffer, re-enables
            // parsing after a bootloader session, and clears the multi-part suppression flag.
            lock (_staging)
            {
                Idle = true;
                _parserDisabled = false;
                _incomingBytes.Reset();
                _staging.Clear();
                _readPayload = false;
                _isParsing = false;
                _waitMagic = true;
                _suppressResponse = false;
            }
        }

        /// <summary>
        /// Frames a payload as one packet: the magic byte 0x80 plus Packet.ProtocolNumber, zero
        /// flags, and the two low bytes of the payload length. On a little-endian host, a 300-byte
        /// payload gives LengthLow 0x2C and LengthHigh 0x01; only the low 16 bits of the length
        /// fit.
        /// </summary>
        internal void Send(byte[] payLoad, string fileName = "")
        {
            byte[] bytes = BitConverter.GetBytes(payLoad.Length);
            PacketData data = new PacketData
            {
                Magic = (byte)(0x80 + Packet.ProtocolNumber),
                Flags = 0,
                LengthLow = bytes[0],
                LengthHigh = bytes[1],
                Payload = payLoad
            };
            byte[] packet = new Packet(data).GetBytes();

            // Without a connection, the packet is built and then dropped.
            if (Connection != null)
                Connection.Send(packet);
        }

        /// <summary>
        /// Ignored once CloseDevice has nulled Connection, so this path raises nothing after a
        /// close.
        /// </summary>
        private void Disconnected(object sender, EventArgs e)
        {
            if (Connection == null)
                return;
            OnConnectionClosed?.Invoke(this, null);
        }


        /// <summary>
        /// Handler for the connection's data event: appends the reported bytes to _staging, signals
        /// any waiters, and then parses as many whole packets as are buffered.
        /// </summary>
        private void DataReceived(object sender, int bytesCnt)
        {
            if (Connection != null)
                try
                {
                    if (bytesCnt > 0)
                    {
                        // Reads exactly the count the connection reported into a new buffer.
                        byte[] bytes = new byte[bytesCnt];
                        // get the bytes from the connection
                        Connection.Read(ref bytes, 0);
                        if (bytes.Length >= 0)
                        {
                            foreach (byte incomingByte in bytes)
                                _staging.Enqueue(incomingByte);

                            // Signals WaitForAck and ClearIncomingBytes that new bytes are in
                            // _staging; this also happens while parsing is disabled.
                            _incomingBytes.Set();
                        }
                    }

                    // Packets that came in one read are parsed one after another.
                    while (_parserDisabled == false && _isParsing == false && Parse())
                    {
                    }
                }
                catch (Exception exception)
                {
                    // Any error while reading or parsing throws away all buffered bytes and is
                    // only logged.
                    _staging.Clear();
                    Logger.Log(exception, "", this);
                }
        }

        /// <summary>
        /// Parses the input stream for a valid packet.  
        /// A valid packet is identified by the following structure which is defined in the packet builder.
        /// The method searches for the first occurance of a packet beginning with the magic val.
        /// </summary>
        /// <returns>true if a valid message was processed</returns>
        private bool Parse()
        {
            bool retVal = false;
            _isParsing = true;
            // At least four bytes (magic, flags and two length bytes) must be buffered before a
            // header search is tried.
            bool dataAvaliable = _staging.Count >= 4;
            PacketData packetData = new PacketData();
            if (_waitMagic & dataAvaliable)
            {
                packetData = new PacketData();
                int startPos = 0;
                // Works on a snapshot of the queue. Bytes before the first magic byte are removed
                // from the real queue only once a complete 4-byte header follows that magic byte.
                List<byte> stage = _staging.ToList();
                foreach (byte curByte in stage)
                {
                    if (curByte == (0x80 + Packet.ProtocolNumber) && _waitMagic && _readPayload == false)
                    {
                        bool tooShort = stage.Count < 4;

                        if (tooShort == false)
                        {
                            packetData.Magic = (byte)(0x80 + Packet.ProtocolNumber);
                            // If the magic byte has fewer than three bytes after it, the scan
                            // continues without consuming anything, and a later read retries.
                            if (stage.Count > startPos + 3)
                            {
                                for (int i = 0; i < startPos; i++)
                                    _staging.Dequeue();
                                packetData.Flags = stage[startPos + 1];
                                packetData.LengthHigh = stage[startPos + 2];
                                packetData.LengthLow = stage[startPos + 3];
                                // Header layout is magic, flags, then the length high byte before
                                // the low byte: bytes 0x01 0x02 give 0x01 * 0x100 + 0x02 = 258
                                // payload bytes.
                                _payloadLength = packetData.LengthHigh * 0x100 + packetData.LengthLow;
                                _waitMagic = false;
                                _readPayload = true;
                                break;
                            }

                        }
                    }
                    startPos++;
                }
            }
            // Runs in the same call right after a header is found, or in a later call if the
            // payload was incomplete, because _waitMagic and _readPayload keep their values
            // between calls.
            if (_waitMagic == false && _readPayload)
            {
                List<byte> stage = _staging.ToList();
                string org = Encoding.UTF8.GetString(stage.ToArray());
                // Nothing is consumed until the header and the whole payload are buffered; with
                // 258 payload bytes, that is 262 bytes.
                if (stage.Count >= 4 + _payloadLength)
                {
                    // The header is still at the front of the queue here, hence Skip(4); the
                    // header and payload are then dequeued together.
                    packetData.Payload = _staging.ToArray().Skip(4).Take(_payloadLength).ToArray();
                    Packet packet = new Packet(packetData);

                    for (int i = 0; i < 4 + _payloadLength; i++)
                        _staging.Dequeue();

                    // A null message is dropped: its bytes are already consumed, retVal stays
                    // false, and the parser returns to searching, so DataReceived stops looping
                    // until more data arrives.
                    IMessage message = packet.Message;
                    if (message != null)
                    {
                        retVal = true;
                        // ProcessMessage runs before any event is raised, so handlers see an
                        // already processed message.
                        message.ProcessMessage();

                        OnPacketRecieved?.Invoke(this, message);

                        RaiseLogEvent(Logger.Log(message, Logger.FileLogMode.IN));

                        if (message.Messagetype == MESSAGETYPES.NOTIFICATION)
                        {
                            NOTIFICATIONID notificationid = (NOTIFICATIONID)((NotificationMessage)message).Notification.NOTIFICATION_ID;
                            switch (notificationid)
                            {
                                case NOTIFICATIONID.NOTIFY_INIT:
                                    break;

                                case NOTIFICATIONID.NOTIFY_HELLO:
                                    State = PrinterState.Hello;
                                    break;

                                case NOTIFICATIONID.NOTIFY_BOOTCOMPLETE:
                                    // Blocks the parsing thread for TIMEOUT_MS_DEFAULT (2000 ms)
                                    // before releasing UpdateFSMR and setting State; bytes that
                                    // arrive meanwhile wait in _staging.
                                    Thread.Sleep(TIMEOUT_MS_DEFAULT);
                                    _bootCompleteWaitEvent.Set();
                                    State = PrinterState.BootComplete;

                                    break;

                                case NOTIFICATIONID.NOTIFY_READY:
                                    State = PrinterState.Ready;
                                    break;

                                case NOTIFICATIONID.NOTIFY_IDLE:
                                    State = PrinterState.Idle;
                                    break;

                                case NOTIFICATIONID.NOTIFY_ERROR:
                                    break;

                                case NOTIFICATIONID.NOTIFY_WARN:
                                    break;

                                case NOTIFICATIONID.NOTIFY_INFO:
                                    break;

                                case NOTIFICATIONID.NOTIFY_USERMESSAGE:
                                    break;

                                case NOTIFICATIONID.NOTIFY_PRINTED:
                                    break;

                                case NOTIFICATIONID.NOTIFY_PRINT_LOST:
                                    break;

                                case NOTIFICATIONID.NOTIFY_NEED_VARIABLE_DATA:
                                    break;

                                case NOTIFICATIONID.NOTIFY_CASECOVER_CLOSE:
                                    break;

                                case NOTIFICATIONID.NOTIFY_RIBBON_OK:
                                    break;

                                default:
                                    break;
                            }
                            // Every notification goes into the list the Commands object exposes,
                            // trimmed to the newest MAX_NOTIFICATION_LIST_SIZE entries.
                            lock (Commands.NOTIFICATIONS_LIST)
                            {
                                Commands.NOTIFICATIONS_LIST.Add(message);
                                if (Commands.NOTIFICATIONS_LIST.Count > MAX_NOTIFICATION_LIST_SIZE)
                                    Commands.NOTIFICATIONS_LIST.RemoveAt(0);
                            }
                            // Queued for NotificationsThread only when someone listens, so the
                            // queue does not grow when there are no subscribers.
                            if (OnNotificationRecieved != null || OnNotification != null)
                            {
                                lock (_notificationsList)
                                {
                                    _notificationsList.Add(message);
                                }
                            }
                        }

                        // Stream messages always reach OnStreamRecieved, and reach OnStreamEnd
                        // only when they carry data.
                        if (OnStreamRecieved != null && message.Messagetype == MESSAGETYPES.STREAM)
                            OnStreamRecieved.Invoke(this, message);
                        if (OnStreamEnd != null && message.Messagetype == MESSAGETYPES.STREAM)
                            if (((StreamMessage)message).GetData().Length != 0)
                                OnStreamEnd.Invoke(this, message);

                        if (message.Messagetype == MESSAGETYPES.RESPONSE)
                        {
                            // May replace message with a joined multi-part response, or set
                            // _suppressResponse while chunks are still missing.
                            HandleMultipleResponses(ref message);


                            if (_suppressResponse == false)
                            {
                                // Hands the response over: SendCommandsThread polls _message for a
                                // ResponseMessage.
                                _message = message;
                                OnResponseRecieved?.Invoke(this, message);
                            }
                        }
                    }
                    // Reset only after a full packet; if the payload was short, the flags stay set
                    // so the next call resumes at the payload step.
                    _readPayload = false;
                    _waitMagic = true;
                }
            }
            _isParsing = false;

            return retVal;
        }

        #region internal message handling

        /// <summary>
        /// For responses whose message reports multiple parts, reads a 10-byte chunk header (error
        /// id, total length and position, each most significant byte first) and collects the
        /// remaining bytes until the total length is reached. It then rewrites message as one
        /// response carrying all of them. Any other response discards a partial collection.
        /// </summary>
        private void HandleMultipleResponses(ref IMessage message)
        {
            if (message.HasMultipleResponse())
            {
                _suppressResponse = true;
                ResponseMessage responseMessage = new ResponseMessage(message.GetBytes());
                byte[] data = responseMessage.GetData();
                // A chunk shorter than 10 bytes (checked in two steps) cannot hold the header, so
                // collection stops and the response is passed on unchanged.
                if (data.Length < 4)
                {
                    _suppressResponse = false;
                    _multiplePacketsData.Clear();
                    return;
                }

                if (data.Length <= 9)
                {
                    _suppressResponse = false;
                    _multiplePacketsData.Clear();
                    return;
                }
                // Bytes are reversed before BitConverter, so on a little-endian host the first
                // data byte is the most significant: bytes 2 to 5 of 0x00 0x00 0x27 0x10 give a
                // length of 10000.
                ushort errorId =
                    BitConverter.ToUInt16(new byte[] { data[1], data[0] }.ToArray(), 0);
                uint length =
                    BitConverter.ToUInt32(new byte[] { data[5], data[4], data[3], data[2] }.ToArray(), 0);
                uint position =
                    BitConverter.ToUInt32(new byte[] { data[9], data[8], data[7], data[6] }.ToArray(), 0);

                // A printer error in any chunk discards the collected bytes and passes that chunk
                // on as the response.
                if (errorId > 0)
                {
                    _suppressResponse = false;
                    _multiplePacketsData.Clear();
                    return;
                }
                // Position 0 marks the first chunk: any earlier collection is discarded and the
                // announced total is kept in MultiplePackageLength.
                if (position == 0)
                {
                    _multiplePacketsData.Clear();
                    MultiplePackageLength = length;
                    Debug.WriteLine(0.ToString() + "/" + length.ToString());
                }
                if (responseMessage.Response.COMMAND_ID != ((ResponseMessage)message).Response.COMMAND_ID)
                {
                    sw_multiple.Restart();
                    _suppressResponse = false;
                    _multiplePacketsData.Clear();
                    return;
                }

                // Only the bytes after the 10-byte header are kept. The position is not used to
                // place them, so chunks must arrive in order.
                _multiplePacketsData.AddRange(data.Skip(10));
                OnStreamRecieved?.Invoke(this, message);
                Debug.WriteLine(_multiplePacketsData.ToArray().Length.ToString() + "/" + length.ToString());


                // Still short: _suppressResponse stays true, so Parse neither stores this chunk
                // nor announces it.
                if (_multiplePacketsData.ToArray().Length < length)
                    return;
                _suppressResponse = false;

                // The rebuilt data has the same 10-byte layout: error 0, the collected length
                // (most significant byte first on a little-endian host) and position 0, followed
                // by all collected bytes. A one-chunk reader can therefore read it unchanged;
                // 10000 collected bytes give a 10010-byte DATA.
                List<byte> newData = new List<byte>();
                newData.AddRange(BitConverter.GetBytes((ushort)0));
                newData.AddRange(BitConverter.GetBytes((uint)_multiplePacketsData.ToArray().Length).Reverse());
                newData.AddRange(BitConverter.GetBytes((uint)0));
                newData.AddRange(_multiplePacketsData.ToArray());
                responseMessage.Response.DATA = newData.ToArray();

                // Through ref, Parse continues with the joined response.
                message = responseMessage;
                OnStreamEnd?.Invoke(this, message);
                _multiplePacketsData.Clear();
            }
            else
                _multiplePacketsData.Clear();
        }
        #endregion

        public event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorOccured;
        /// <summary>
        /// Logs the error state when it is an Exception (otherwise null is passed as the exception)
        /// and forwards the event unchanged.
        /// </summary>
        private void OnOutOfBandError(object sender, OutOfBandErrorEventArgs eventArgs)
        {
            Logger.Log(eventArgs.ErrorState as Exception, "Out of band error. API state invalid", this);

            OutOfBandErrorOccured?.Invoke(this, eventArgs);
        }

        #endregion

        /// <summary>
        /// A new list on every read, holding the names of all DEVICEINFOKEY members except
        /// MEASURED_CARRIAGE_DISTANCE and TPH_TYPE.
        /// </summary>
        public static List<string> DeviceInfokeys
        {
            get
            {
                List<string> retVal = new List<string>
                {
                    DEVICEINFOKEY.TPH_UNITS.ToString(),
                    DEVICEINFOKEY.TEMPERATURE.ToString(),
                    DEVICEINFOKEY.TINRANGE.ToString(),
                    DEVICEINFOKEY.MAINLOOPCNT.ToString(),
                    DEVICEINFOKEY.HYSTERESISBEHAVIOR.ToString(),
                    DEVICEINFOKEY.MACHINE_PRINTS_TOTAL.ToString(),
                    DEVICEINFOKEY.CURRENT_PRESSURE.ToString(),
                    DEVICEINFOKEY.RIBBON_USED.ToString(),
                    DEVICEINFOKEY.TPH_CURRENT_PRINT_DURATION.ToString(),
                    DEVICEINFOKEY.AVAILABLE_SERIALIZATION_ELEMENTS.ToString()
                };
                return retVal;
            }
        }

        /// <summary>
        /// A new list on every read, in an order that differs from the enum. HYSTERESISBEHAVIOR,
        /// AUTO_START, NETWORK_IP, NETWORK_SUBNET_MASK, NETWORK_GATEWAY, NETWORK_PORT and BAUDRATE
        /// are not among the names.
        /// </summary>
        public static List<string> DeviceConfigurationkeys
        {
            get
            {
                List<string> retVal = new List<string>
                {
                    CONFIGKEY.IM_FORWARD_HEAD_SPEED.ToString(),
                    CONFIGKEY.IM_RETRACT_HEAD_SPEED.ToString(),
                    CONFIGKEY.TPH_CONTRAST.ToString(),
                    CONFIGKEY.TPH_RESISTANCE.ToString(),
                    CONFIGKEY.DATETIME_UTC.ToString(),
                    CONFIGKEY.TIMEZONE_OFFSET.ToString(),
                    CONFIGKEY.NETWORK_MAC_ID.ToString(),
                    CONFIGKEY.RIBBON_USE.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_SPEED_FULL.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_SPEED_PARTIAL.ToString(),
                    CONFIGKEY.PRINT_LENGTH.ToString(),
                    CONFIGKEY.AUTO_INIT.ToString(),
                    CONFIGKEY.AUTO_READY.ToString(),
                    CONFIGKEY.AUTO_PRINT.ToString(),
                    CONFIGKEY.AUTO_LENGTH.ToString(),
                    CONFIGKEY.DELAY_AUTO_PRINT.ToString(),
                    CONFIGKEY.DELAY_CARRIAGE_MOVE_PRINT.ToString(),
                    CONFIGKEY.DELAY_STAGGERED_PRINTHEAD_ACTIVATION.ToString(),
                    CONFIGKEY.DELAY_EXTERNAL_PRINT_SIGNAL.ToString(),
                    CONFIGKEY.DELAY_CARRIAGE_MOVE_RETURN.ToString(),
                    CONFIGKEY.DELAY_RIBBON_SPOOL_PARTIAL.ToString(),
                    CONFIGKEY.DELAY_RIBBON_SPOOL_FULL.ToString(),
                    CONFIGKEY.TPH_HYSTERESISPARAMETER_A.ToString(),
                    CONFIGKEY.TPH_HYSTERESISPARAMETER_B.ToString(),
                    CONFIGKEY.TPH_HYSTERESISPARAMETER_C.ToString(),
                    CONFIGKEY.TPH_TEMPERATURE_HIGH.ToString(),
                    CONFIGKEY.TPH_TEMPERATURE_LOW.ToString(),
                    CONFIGKEY.TPH_PRINTTIMEOUT.ToString(),
                    CONFIGKEY.FORMAT_OFFSET_X.ToString(),
                    CONFIGKEY.FORMAT_OFFSET_Y.ToString(),
                    CONFIGKEY.TPH_FORMAT_OFFSET_X.ToString(),
                    CONFIGKEY.TPH_FORMAT_OFFSET_Y.ToString(),
                    CONFIGKEY.TPH_USERMASK.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_NUM_PARTIALS.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_DISTANCE_FULL.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_DISTANCE_PARTIAL.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_DISTANCE_CLEAR.ToString(),
                    CONFIGKEY.MACHINE_PRINTS.ToString(),
                    CONFIGKEY.NOTIFICATION_PRINTED.ToString(),
                    CONFIGKEY.LOCALE.ToString(),
                    CONFIGKEY.NOTIFICATION_PRINTED.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_DISTANCE_CLEAR.ToString(),
                    CONFIGKEY.ACCELERATION_OFFSET.ToString(),
                    CONFIGKEY.SLOW_DOWN_OFFSET.ToString(),
                    CONFIGKEY.TPH_ASSEMBLY_DISTANCE.ToString(),
                    CONFIGKEY.AUTO_RIBBON_PARAMETERS.ToString(),
                    CONFIGKEY.FORMAT_FONTNAME.ToString(),
                    CONFIGKEY.NETWORK_DHCP_ENABLED.ToString(),
                    CONFIGKEY.RIBBON_WARNING_LENGTH.ToString(),
                    CONFIGKEY.RIBBON_TOTAL_LENGTH.ToString(),
                    CONFIGKEY.RIBBON_WARNING_ENABLED.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_SPEED_CLEAR.ToString(),
                    CONFIGKEY.TPH_APPLIED_POWER_FOR_LEVELS.ToString(),
                    CONFIGKEY.AUTO_TRIM.ToString(),
                    CONFIGKEY.LOW_BUFFER_WARNING_ELEMENTS.ToString(),
                    CONFIGKEY.DELAY_PRINTSTROKE_BREAK.ToString(),
                    CONFIGKEY.FORMAT_SPECIFIC_CONFIG.ToString(),
                    CONFIGKEY.TPH_CURRENT_TEMPERATURE.ToString(),
                    CONFIGKEY.SERVICE_MODE_CONTRAST.ToString(),
                    CONFIGKEY.SERVICE_MODE_DELAY.ToString(),
                    CONFIGKEY.SERVICE_MODE_GAP.ToString(),
                    CONFIGKEY.SERVICE_MODE_WIDTH.ToString(),
                    CONFIGKEY.CHECK_BUFFERED_HEAD.ToString(),
                    CONFIGKEY.CHECK_BUFFERED_HEAD_MASK.ToString(),
                    CONFIGKEY.DATETIME.ToString(),
                    CONFIGKEY.DATETIME_FORMAT.ToString(),
                    CONFIGKEY.DATETIME_UTC_MODE.ToString(),
                    CONFIGKEY.NETWORK_MAC_MODE.ToString(),
                    CONFIGKEY.NETWORK_IP_MODE.ToString()
                };
                return retVal;
            }
        }

        public static List<string> ConfigurationKeysNonCachable
        {
            get
            {
                List<string> retVal = new List<string>
                {
                    CONFIGKEY.NETWORK_SUBNET_MASK.ToString(),
                    CONFIGKEY.NETWORK_GATEWAY.ToString(),
                    CONFIGKEY.NETWORK_IP.ToString(),
                    CONFIGKEY.DATETIME_UTC.ToString(),
                    CONFIGKEY.MACHINE_PRINTS.ToString(),
                    CONFIGKEY.PRINT_LENGTH.ToString(),
                    CONFIGKEY.IM_FORWARD_HEAD_SPEED.ToString(),
                    CONFIGKEY.IM_RETRACT_HEAD_SPEED.ToString(),
                    CONFIGKEY.TPH_CONTRAST.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_DISTANCE_FULL.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_DISTANCE_PARTIAL.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_NUM_PARTIALS.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_DISTANCE_PARTIAL.ToString(),
                    CONFIGKEY.FORMAT_FONTNAME.ToString(),
                    CONFIGKEY.RIBBON_USE.ToString(),
                    CONFIGKEY.LOW_BUFFER_WARNING_ELEMENTS.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_SPEED_CLEAR.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_SPEED_FULL.ToString(),
                    CONFIGKEY.RIBBON_SPOOL_SPEED_PARTIAL.ToString(),
                    CONFIGKEY.AUTO_LENGTH.ToString(),
                    CONFIGKEY.DELAY_AUTO_PRINT.ToString(),
                    CONFIGKEY.DELAY_CARRIAGE_MOVE_PRINT.ToString(),
                    CONFIGKEY.DELAY_CARRIAGE_MOVE_RETURN.ToString(),
                    CONFIGKEY.DELAY_EXTERNAL_PRINT_SIGNAL.ToString(),
                    CONFIGKEY.DELAY_PRINTSTROKE_BREAK.ToString(),
                    CONFIGKEY.DELAY_STAGGERED_PRINTHEAD_ACTIVATION.ToString(),
                    CONFIGKEY.FORMAT_OFFSET_X.ToString(),
                    CONFIGKEY.FORMAT_OFFSET_Y.ToString(),
                    CONFIGKEY.AUTO_RIBBON_PARAMETERS.ToString(),
                    CONFIGKEY.SLOW_DOWN_OFFSET.ToString(),
                    CONFIGKEY.ACCELERATION_OFFSET.ToString()

                };

                return retVal;
            }
        }

        /// <summary>
        /// Always a new, empty list.
        /// </summary>
        public static List<string> FormatConfigurationKeys
        {
            get
            {
                List<string> retVal = new List<string>();
                return retVal;
            }
        }

        #region Dynamic Events

        public delegate void LogEvent(object sender, string eventData);

        /// <summary>
        /// previousState receives State as it is when NotificationsThread delivers the
        /// notification.
        /// </summary>
        public delegate void PrinterNotification(object sender, NOTIFICATIONID id, byte[] data, PrinterState previousState);

        /// <summary>
        /// Caption first, then total, then progress; RaiseOnProgress takes progress before total
        /// and swaps the two when it invokes the event.
        /// </summary>
        public delegate void PrinterProgress(object sender, string caption, int total, int progress);

        public delegate void PrinterEvent(object sender, IMessage eventData);
        #endregion

        /// <summary>
        /// ORing with 0 leaves each of these values unchanged, so this one is 4000 ms. Send
        /// multiplies whichever timeout it gets by CMD_RETRIES.
        /// </summary>
        public const int TIMEOUT_MS_ECHO = 0 | 4000;

        /// <summary>
        /// Used by Send when a caller passes 0, and by Parse as the pause after
        /// NOTIFY_BOOTCOMPLETE.
        /// </summary>
        public const int TIMEOUT_MS_DEFAULT = 0 | 2000;

        public const int TIMEOUT_MS_STOP = 0 | 8000;

        public const int TIMEOUT_MS_LABEL_POSTVIEW = 0 | 12000;

        public const int TIMEOUT_MS_FILE_STORAGE_GET = 0 | 12000;

        public const int TIMEOUT_MS_FILE_STORAGE_PUT = 0 | 12000;

        public const int TIMEOUT_MS_LABEL_CONFIG_GET = 0 | 12000;

        public const int TIMEOUT_MS_LABEL_CONFIG_PUT = 0 | 12000;

        public const int TIMEOUT_MS_FONT_STORAGE_GET = 0 | 12000;

        public const int TIMEOUT_MS_FPGA = 0 | 0 | 40000;

        public const int TIMEOUT_MS_DIAGNOSTICS = 0 | 4000;

        public const int TIMEOUT_MS_PIC = 0 | 0 | 30000;

        public const int TIMEOUT_MS_FONT_UPDATE = 0 | 100000;

        public const int TIMEOUT_MS_LABEL_LOAD = 0 | 90000;

        public const int TIMEOUT_MS_LABEL_LOAD_INTERNAL = 0 | 30000;

        public const int TIMEOUT_MS_FONT_LOAD = 0 | 90000;

        public const int TIMEOUT_MS_FONT_LOAD_INTERNAL = 0 | 90000;

        public const int TIMEOUT_MS_FILE_STORAGE_FREE = 300000;

        public const int TIMEOUT_MS_WAIT_IDLE = 0 | 10000;

        /// <summary>
        /// Per-step ACK wait for the bootloader exchanges in SendFirmware, EraseControllerFlash and
        /// ExitBootloader.
        /// </summary>
        public const int TIMEOUT_MS_FIRMWAREUPDATE_WAIT_ACK = 10000;

        /// <summary>
        /// Parse skips the 4 header bytes with a literal 4 rather than this constant, so changing
        /// this value does not change the parser.
        /// </summary>
        public const int HEADER_LENGHT = 4;

        /// <summary>
        /// UpdatePIC uses its own literal 5 for packet tries, so changing this value alone does not
        /// change that count.
        /// </summary>
        public const int PIC_TRANSFER_RETRIES = 5;
        #endregion

        #region Firmware handling

        /// <summary>
        /// Run update of the firmware
        /// </summary>
        public bool UpdatePrinterFirmware(string firmwareFile, bool reboot = true, Action action = APCAPI.Action.NONE)
        {
            // An unreadable archive throws APCException; a missing file yields a struct whose
            // arrays are all null.
            FirmwareBytes firmware = FillFirmwareBytes(firmwareFile);
            // A direct FSMR action skips both the version check and the settings backup.
            if ((action != APCAPI.Action.FSMR))
            {
                
                // A non-empty result is the reason the update cannot proceed, such as the required
                // minimum version.
                string installed = CheckInstalledFirmware(firmware);
                if (installed != "")
                    throw new APCException("Minimum firmware version for this update: " + installed);
                if (reboot)
                {
                    // Failures of the settings backup or of the AUTO key resets are swallowed, and
                    // the update still runs.
                    try
                    {
                        // Settings are backed up only when the archive carries both controller
                        // images, which is also the condition for the FSMR and CONFIGURATION
                        // stages. Keys whose read fails are left out.
                        if (firmware.FS.Length != 0 && firmware.MR.Length != 0)
                        {
                            Dictionary<CONFIGKEY, byte[]> config = new Dictionary<CONFIGKEY, byte[]>();
                            foreach (CONFIGKEY key in Methods.CONFIG_LISTKEYS())
                            {
                                try
                                {
                                    config.Add(key, Commands.CONFIG_GET(key).GetBytes());
                                }
                                catch (Exception)
                                {
                                }
                            }
                            // Stored before the AUTO keys are zeroed, so the CONFIGURATION stage
                            // later writes back their earlier values.
                            firmware.Configuration = config;

                            // Each AUTO key the printer knows is set to a single zero byte for the
                            // duration of the update.
                            if (Commands.CheckConfigKey(CONFIGKEY.AUTO_READY.ToString()))
                                Commands.CONFIG_SET(CONFIGKEY.AUTO_READY, new byte[1]);
                            if (Commands.CheckConfigKey(CONFIGKEY.AUTO_START.ToString()))
                                Commands.CONFIG_SET(CONFIGKEY.AUTO_START, new byte[1]);
                            if (Commands.CheckConfigKey(CONFIGKEY.AUTO_PRINT.ToString()))
                                Commands.CONFIG_SET(CONFIGKEY.AUTO_PRINT, new byte[1]);
                            if (Commands.CheckConfigKey(CONFIGKEY.AUTO_INIT.ToString()))
                                Commands.CONFIG_SET(CONFIGKEY.AUTO_INIT, new byte[1]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            int progress = 0;
            // NONE runs the whole chain from FSMR; any other action runs only that stage, with
            // quit set. progress starts at 0 and each stage advances it.
            if (action != Action.NONE)
                return UpdateFirmware(firmware, ref progress, action, true);
            return UpdateFirmware(firmware, ref progress, Action.FSMR, false);
        }


        /// <summary>
        /// Returns an empty string when the update may proceed, or text explaining why not. The
        /// archive's VERSION text marks a 1024K package by its second dash-separated field, and the
        /// first field of REQUIRED is the minimum version.
        /// </summary>
        private string CheckInstalledFirmware(FirmwareBytes firmware)
        {
            try
            {
                bool is1024K = false;
                if (Encoding.UTF8.GetString(firmware.VERSION).Split('-').Length > 1)
                    is1024K = Encoding.UTF8.GetString(firmware.VERSION).Split('-')[1] == "1024K";

                string required = Encoding.UTF8.GetString(firmware.REQUIRED).Split('-')[0];
                if (string.IsNullOrEmpty(required) == false)
                {
                    // Only the last line of the printer's version text is compared, and a first
                    // field of MLI skips every check.
                    string info = Methods.GET_VERSION_INFORMATION(false);
                    string installedInfo = info.Split(new [] { Environment.NewLine }, StringSplitOptions.None).Last();
                    if (installedInfo.Split('-')[0] == "MLI")
                        return "";
                    // Package and printer must agree on 1024K: a 1024K package needs a 1024K
                    // printer, and a plain package needs a printer without it. A printer text with
                    // no dash passes both tests.
                    if (is1024K && installedInfo.Split('-').Length > 1 && installedInfo.Split('-')[1] != "1024K")
                        return "no 1024K firmware found in printer";
                    if (is1024K == false && installedInfo.Split('-').Length > 1 && installedInfo.Split('-')[1] == "1024K")
                        return "512K firmware package is required";
                    // Compared as numbers parsed with the current culture; for example, required
                    // 2.5 against installed 2.3-1024K returns 2.5 (installed: 2.3-1024K).
                    if (float.Parse(required.Split('-')[0]) > float.Parse(installedInfo.Split('-')[0]))
                        return required + " (installed: " + installedInfo + ")";
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a version that cannot be parsed, becomes a single
                // APCException.
                Logger.Log(ex, "", this);
                throw new APCException("Error getting installed versions");
            }
            return "";
        }

        /// <summary>
        /// Sorts zip entries into byte arrays by the start of their lower-cased names: required,
        /// version, re_, pic_, picr_, fpga_, fs_, font_ and font2_. Entries that match none of
        /// these are ignored, and parts the archive lacks become empty arrays.
        /// </summary>
        private FirmwareBytes FillFirmwareBytes(string firmwareFile)
        {
            FirmwareBytes retVal = new FirmwareBytes();

            if (File.Exists(firmwareFile))
            {
                MemoryStream msVersion = new MemoryStream();
                MemoryStream msRequired = new MemoryStream();
                MemoryStream msFPGA = new MemoryStream();
                MemoryStream msPIC = new MemoryStream();
                MemoryStream msPICROHM = new MemoryStream();
                MemoryStream msFS = new MemoryStream();
                MemoryStream msMR = new MemoryStream();
                MemoryStream msFONT = new MemoryStream();
                MemoryStream msFONT2 = new MemoryStream();
                if (File.Exists(firmwareFile))
                    try
                    {
                        // Any zip error is logged and reported as an invalid firmware file.
                        using (ZipFile zipFile = ZipFile.Read(firmwareFile))
                        {
                            foreach (ZipEntry entry in zipFile.Entries)
                            {
                                // The prefixes do not overlap: picr_ does not start with pic_, nor
                                // font2_ with font_, so each entry goes into at most one stream.
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("required", StringComparison.Ordinal))
                                {
                                    entry.Extract(msRequired);
                                    msRequired.Position = 0;
                                }
                                
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("version", StringComparison.Ordinal))
                                {
                                    entry.Extract(msVersion);
                                    msVersion.Position = 0;
                                }
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("re_", StringComparison.Ordinal))
                                {
                                    entry.Extract(msMR);
                                    msMR.Position = 0;
                                }
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("pic_", StringComparison.Ordinal))
                                {
                                    entry.Extract(msPIC);
                                    msPIC.Position = 0;
                                }
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("picr_", StringComparison.Ordinal))
                                {
                                    entry.Extract(msPICROHM);
                                    msPICROHM.Position = 0;
                                }
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("fpga_", StringComparison.Ordinal))
                                {
                                    entry.Extract(msFPGA);
                                    msFPGA.Position = 0;
                                }
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("fs_", StringComparison.Ordinal))
                                {
                                    entry.Extract(msFS);
                                    msFS.Position = 0;
                                }
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("font_", StringComparison.Ordinal))
                                {
                                    entry.Extract(msFONT);
                                    msFONT.Position = 0;
                                }
                                if (entry.FileName.ToLower(CultureInfo.InvariantCulture).StartsWith("font2_", StringComparison.Ordinal))
                                {
                                    entry.Extract(msFONT2);
                                    msFONT2.Position = 0;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "", this);
                        throw new APCException("Invalid FirmwareFile " + firmwareFile);
                    }
                byte[] required = new byte[msRequired.Length];
                msRequired.Read(required, 0, (int) msRequired.Length);
                byte[] version = new byte[msVersion.Length];
                msVersion.Read(version, 0, (int)msVersion.Length);
                byte[] freescaleBytes = new byte[msFS.Length];
                msFS.Read(freescaleBytes, 0, (int)msFS.Length);
                byte[] renesasBytes = new byte[msMR.Length];
                msMR.Read(renesasBytes, 0, renesasBytes.Length);
                byte[] fpgaBytes = new byte[msFPGA.Length];
                msFPGA.Read(fpgaBytes, 0, fpgaBytes.Length);
                byte[] picFirmwareBytes = new byte[msPIC.Length];
                msPIC.Read(picFirmwareBytes, 0, (int) msPIC.Length);
                byte[] picrohmFirmwareBytes = new byte[msPICROHM.Length];
                msPICROHM.Read(picrohmFirmwareBytes, 0, (int)msPICROHM.Length);
                byte[] fontBytes = new byte[msFONT.Length];
                msFONT.Read(fontBytes, 0, fontBytes.Length);
                byte[] font2Bytes = new byte[msFONT2.Length];
                msFONT2.Read(font2Bytes, 0, font2Bytes.Length);
                // REQUIRED is left out of the total because no stage sends it.
                retVal.TotalBytes = freescaleBytes.Length + renesasBytes.Length + fpgaBytes.Length + picFirmwareBytes.Length + picrohmFirmwareBytes.Length + fontBytes.Length + font2Bytes.Length + version.Length;
                retVal.FS = freescaleBytes;
                retVal.MR = renesasBytes;
                retVal.FPGA = fpgaBytes;
                retVal.PIC = picFirmwareBytes;
                retVal.PICROHM = picrohmFirmwareBytes;
                retVal.FONT = fontBytes;
                retVal.FONT2 = font2Bytes;
                retVal.VERSION = version;
                retVal.REQUIRED = required;
            }

            return retVal;
        }

        /// <summary>
        /// Runs one update stage and, unless quit is set, calls the next, combining the results:
        /// FSMR, VERSION, CONFIGURATION (only when both controller images exist), FPGA, FONT,
        /// FONT2, PICROHM, and PIC for heads other than NE3002. Stages whose data is missing from
        /// the archive are skipped.
        /// </summary>
        private bool UpdateFirmware(FirmwareBytes firmware, ref int progress, Action action = APCAPI.Action.FSMR, bool quit = false)
        {
            bool success = true;
            // Every stage except FSMR first stops printing, so in the full chain STOP is sent once
            // for each later stage.
            if (action != APCAPI.Action.FSMR)
                Commands.STOP(true);

            switch (action)
            {
                case Action.FSMR:
                    // Both controller images are needed; if either is missing, nothing is flashed
                    // and the chain moves on.
                    if (firmware.FS.Length != 0 && firmware.MR.Length != 0)
                        success = UpdateFSMR(firmware.FS, firmware.MR, ref progress, firmware.TotalBytes);
                    if (quit == false)
                        success &= UpdateFirmware(firmware, ref progress, Action.VERSION, quit);
                    break;

                case Action.VERSION:
                    if (firmware.VERSION.Length != 0)
                        success &= UpdateFirmwareString(Encoding.UTF8.GetString(firmware.VERSION), ref progress, firmware.TotalBytes);
                    // After VERSION, the chain goes to CONFIGURATION only when both controller
                    // images are present, and otherwise straight to FPGA.
                    if (quit == false)

                        success &= (firmware.FS.Length != 0 && firmware.MR.Length != 0) ? UpdateFirmware(firmware, ref progress, Action.CONFIGURATION, false) : UpdateFirmware(firmware, ref progress, Action.FPGA, false);

                    break;

                case Action.CONFIGURATION:
                    if (firmware.Configuration != null && firmware.Configuration.Count > 0)
                        success &= UpdateConfiguration(firmware.Configuration, ref progress, firmware.TotalBytes);
                    if (quit == false)
                        success &= UpdateFirmware(firmware, ref progress, Action.FPGA, false);
                    break;

                case Action.FPGA:
                    if (firmware.FPGA.Length != 0)
                    {
                        // Retry loop: progress is set back to its value from before the stage, and
                        // on failure the user is asked whether to retry; answering No ends the
                        // stage as failed. FONT, FONT2, PICROHM and PIC use the same pattern.
                        bool redo = true;
                        int pr = progress;
                        while (redo)
                        {
                            string error = "";
                            progress = pr;
                            try
                            {
                                success = UpdateFPGA(firmware.FPGA, ref progress, firmware.TotalBytes);
                                if (success == false)
                                    error = "FPGA";
                            }
                            catch (Exception ex)
                            {
                                error = ex.Message;
                                success = false;
                            }
                            if (success == false)
                            {
                                // The dialog blocks the updating thread until it is answered.
                                YesNoMessage msg =
                                    new YesNoMessage(APCRes.FirmwareUpdateError + " (" + error + ")" + Environment.NewLine + APCRes.Retry);
                                if (msg.ShowDialog() == System.Windows.Forms.DialogResult.No)
                                {
                                    redo = false;
                                    success = false;
                                }
                            }
                            else
                            {
                                redo = false;
                            }
                        }
                    }
                    if (quit == false)
                        success &= UpdateFirmware(firmware, ref progress, Action.FONT, false);
                    break;

                case Action.FONT:
                    if (firmware.FONT.Length != 0)
                    {
                        bool redo = true;
                        int pr = progress;
                        while (redo)
                        {
                            progress = pr;
                            string error = "";
                            try
                            {
                                // FONT goes to slot 1 and FONT2 to slot 2; an empty printer name
                                // makes UpdateFont take the name from the font file.
                                success = UpdateFont(firmware.FONT, ref progress, firmware.TotalBytes,"",FontSlotSF.SLOT1);
                                if (success == false)
                                    error = "FONT";
                            }
                            catch (Exception ex)
                            {
                                error = ex.Message;
                                success = false;
                            }
                            if (success == false)
                            {
                                YesNoMessage msg =
                                    new YesNoMessage(APCRes.FirmwareUpdateError + " (" + error + ")" + Environment.NewLine + APCRes.Retry);
                                if (msg.ShowDialog() == System.Windows.Forms.DialogResult.No)
                                {
                                    redo = false;
                                    success = false;
                                }
                            }
                            else
                            {
                                redo = false;
                            }
                        }
                    }
                    if (quit == false)
                        success &= UpdateFirmware(firmware, ref progress, Action.FONT2, false);
                    break;
                case Action.FONT2:
                    if (firmware.FONT2.Length != 0)
                    {
                        bool redo = true;
                        int pr = progress;
                        while (redo)
                        {
                            progress = pr;
                            string error = "";
                            try
                            {
                                success = UpdateFont(firmware.FONT2, ref progress, firmware.TotalBytes,"",FontSlotSF.SLOT2);
                                if (success == false)
                                    error = "FONT2";
                            }
                            catch (Exception ex)
                            {
                                error = ex.Message;
                                success = false;
                            }
                            if (success == false)
                            {
                                YesNoMessage msg =
                                    new YesNoMessage(APCRes.FirmwareUpdateError + " (" + error + ")" + Environment.NewLine + APCRes.Retry);
                                if (msg.ShowDialog() == System.Windows.Forms.DialogResult.No)
                                {
                                    redo = false;
                                    success = false;
                                }
                            }
                            else
                            {
                                redo = false;
                            }
                        }
                    }
                    if (quit == false)
                        success &= UpdateFirmware(firmware, ref progress, Action.PICROHM, false);
                    break;
                
                case Action.PICROHM:
                    bool isRohm = false;
                    // Reads the head type to choose the PIC image: a first byte equal to
                    // TPH_NE3002 selects PICROHM, and anything else leads to the PIC stage.
                    CheckPrinterConnection();
                    byte[] result = Methods.DEVICE_INFO_GET(DEVICEINFOKEY.TPH_TYPE);
                    if (result.Length != 0 && result[0] == (int) TPH_TYPE.TPH_NE3002)
                        isRohm = true;
                    if (firmware.PICROHM.Length != 0 & isRohm)
                    {
                        bool redo = true;
                        int pr = progress;
                        while (redo)
                        {
                            progress = pr;
                            string error = "";
                            try
                            {
                                success = UpdatePIC(firmware.PICROHM, ref progress, firmware.TotalBytes, true);
                                if (success == false)
                                    error = "PICROHM";
                            }
                            catch (Exception ex)
                            {
                                error = ex.Message;
                                success = false;
                            }

                            if (success == false)
                            {
                                YesNoMessage msg =
                                    new YesNoMessage(APCRes.FirmwareUpdateError + " (" + error + ")" + Environment.NewLine + APCRes.Retry);
                                if (msg.ShowDialog() == System.Windows.Forms.DialogResult.No)
                                {
                                    redo = false;
                                    success = false;
                                }
                            }
                            else
                            {
                                redo = false;
                            }
                        }
                    }
                    // The PIC stage follows whenever the head is not NE3002, even with quit set;
                    // with an NE3002 head the chain ends here, without the final progress report.
                    if (isRohm == false)
                        success &= UpdateFirmware(firmware, ref progress, Action.PIC, false);
                    break;
                case Action.PIC:
                    if (firmware.PIC.Length != 0)
                    {
                        bool redo = true;
                        int pr = progress;
                        while (redo)
                        {
                            progress = pr;
                            string error = "";
                            try
                            {
                                success = UpdatePIC(firmware.PIC, ref progress, firmware.TotalBytes);
                                if (success == false)
                                    error = "PIC";
                            }
                            catch (Exception ex)
                            {
                                error = ex.Message;
                                success = false;
                            }
                            if (success == false)
                            {
                                YesNoMessage msg =
                                    new YesNoMessage(APCRes.FirmwareUpdateError + " (" + error + ")" + Environment.NewLine + APCRes.Retry);
                                if (msg.ShowDialog() == System.Windows.Forms.DialogResult.No)
                                {
                                    redo = false;
                                    success = false;
                                }
                            }
                            else
                            {
                                redo = false;
                            }
                        }
                    }
                    // Last stage: progress is reported as total of total, followed by a 200 ms
                    // pause.
                    if (OnProgress != null)
                    {
                        try
                        {
                            OnProgress.Invoke(this, "", firmware.TotalBytes, firmware.TotalBytes);
                            Thread.Sleep(200);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, "", this);
                        }
                    }
                    break;

                default:
                    // Reached only for Action.NONE, because UpdatePrinterFirmware maps NONE to
                    // FSMR before calling this method.
                    throw new ArgumentOutOfRangeException("firmware action not defined");
            }
            return success;
        }

        /// <summary>
        /// Writes each saved setting with a 100 ms pause between keys. Failures of single keys are
        /// skipped, so the method returns true once the connection check passes; the progress value
        /// shown does not advance.
        /// </summary>
        private bool UpdateConfiguration(Dictionary<CONFIGKEY, byte[]> configuration, ref int progress, int totalBytes)
        {
            CheckPrinterConnection();
            try
            {
                foreach (KeyValuePair<CONFIGKEY, byte[]> config in configuration)
                {
                    try
                    {
                        RaiseOnProgress("Firmware update" + Environment.NewLine + "Settings...", progress, totalBytes);
                        Commands.CONFIG_SET((CONFIGKEY) config.Key, config.Value);
                        Thread.Sleep(100);
                    }
                    catch (Exception)
                    {
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new APCException("SendFirmware configuration failed " + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Writes the archive's version text to the printer and reads it back. Failures while
        /// writing or checking are caught inside, so only a failed connection check or an empty
        /// version stops the chain, the latter as APCException.
        /// </summary>
        private bool UpdateFirmwareString(string version, ref int progress, int total)
        {
            CheckPrinterConnection();
            try
            {
                RaiseOnProgress("Firmware update" + Environment.NewLine + "Version: " + version, progress, total);
                if (string.IsNullOrEmpty(version))
                    throw new ArgumentNullException("no version information");
                try
                {
                    if (!Methods.SET_VERSION_INFORMATION(version))
                        throw new APCException("Version update failed");
                  string fi = Methods.GET_VERSION_INFORMATION(true);
                  if (version != fi)
                        throw new APCException("Version update check failed");
                }
                catch (Exception)
                {
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new APCException("SendFirmware " + version + " failed " + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Streams the FPGA image in DefaultPacketSize chunks; each call carries the CRC of the
        /// whole image, its total length and the chunk offset, so 10000 bytes go out at offsets 0,
        /// 4096 and 8192. A null or empty image, or an error id in any reply, aborts with
        /// APCException.
        /// </summary>
        public bool UpdateFPGA(byte[] fpgaBytes, ref int progress, int totalBytes)
        {
            try
            {
                if (fpgaBytes == null)
                    throw new ArgumentNullException("FPGA bytes");
                if (fpgaBytes.Length < 1)
                    throw new ArgumentException("FPGA data buffer was empty", "fpgaBytes");

                uint expectedCheckSum = new CRC().Get(fpgaBytes);
                // GroupBy keeps the order in which keys first appear, so chunks come out in offset
                // order.
                var groups = Enumerable.Range(0, fpgaBytes.Length).GroupBy(index => index / DefaultPacketSize,
                    index => fpgaBytes[index]);
                int thisPackedSize = 0;
                foreach (var group in groups)
                {
                    RaiseOnProgress("Firmware update" + Environment.NewLine + "FPGA... ", progress, totalBytes);
                    IMessage pkt = Commands.FPGA_UPDATE(expectedCheckSum, (uint) fpgaBytes.Length, (uint) thisPackedSize,
                        group.ToArray());
                    if (string.IsNullOrEmpty(pkt.Error.ErrorId) == false)
                        throw new APCException("FPGA_UPDATE not received (" + pkt.Error.ErrorText + ")");
                    thisPackedSize += group.Count();
                    progress += group.Count();
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new APCException("Send FPGA failed " + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Copies the font into the temp folder under a short name: the file name without .ttf, and
        /// if that is longer than 10 characters, its first 10 characters plus _ and the current
        /// hour and minute, so VeryLongFontName.ttf at 14:32 becomes VeryLongFo_1432. success
        /// reports whether the copy exists; on any error it is false and fontPath is returned.
        /// </summary>
        private string Get14CharFileName(string fontPath, ref bool success)
        {
            try
            {
                success = true;
                FileInfo f = new FileInfo(fontPath);
                string time = DateTime.Now.ToString("HHmm");
                string name = f.Name;
                if (f.Name.ToLower(CultureInfo.InvariantCulture).EndsWith(".ttf"))
                    name = name.Substring(0, name.Length - 4);
                if (name.Length > 10)
                {
                    name = name.Substring(0, 10) + "_" + time;
                }

                string fileSharing = (Path.GetTempPath() + name);
                File.Copy(fontPath, fileSharing, true);
                success = File.Exists(fileSharing);
                return fileSharing;
            }
            catch (Exception)
            {
                success = false;
            }
            return fontPath;
        }


        /// <summary>
        /// Stores a font file on the printer and, for slot 1 or 2, also streams it into that slot.
        /// The bytes go to a temp file, which supplies the family name when no printer name is
        /// given, and then to a short-named copy whose name plus .ttf becomes the storage name; an
        /// existing font with that name is deleted first.
        /// </summary>
        public bool UpdateFont(byte[] fontBytes, ref int progress, int totalBytes, string fontNamePrinter = "", FontSlotSF slot = FontSlotSF.NONE)
        {
            try
            {
                if (fontBytes == null)
                    throw new ArgumentNullException("fontBytes");
                if (fontBytes.Length < 1)
                    throw new ArgumentException("fontBytes data buffer was empty", "fontBytes");

                string filename = Path.GetTempFileName();
                File.WriteAllBytes(filename, fontBytes);
                if (File.Exists(filename))
                {

                    string fontName = fontNamePrinter;
                    // With no name given, the family name of the first font in the file is used:
                    // family Foo gives the copy <temp folder>/Foo.ttf.
                    if (fontName == "")
                    {
                        System.Drawing.Text.PrivateFontCollection pfc = new System.Drawing.Text.PrivateFontCollection();
                        pfc.AddFontFile(filename);
                        FileInfo fileinfo = new FileInfo(filename);
                        fontName = fileinfo.Directory + Path.DirectorySeparatorChar.ToString() + pfc.Families[0].Name + ".ttf";
                        File.Copy(filename, fontName, true);
                    }

                    string fileSharing = fontName;
                    bool namechanged = false;
                    fileSharing = Get14CharFileName(fontName, ref namechanged);
                    // A failed copy makes the method return false before anything is sent.
                    if (namechanged == false)
                        return false;
                    if (fileSharing.ToLower(CultureInfo.InvariantCulture).EndsWith(".ttf",StringComparison.Ordinal) == false)
                        fileSharing = fileSharing + ".ttf";
                    string name = new FileInfo(fileSharing).Name;
                    if (Methods.FONT_EXISTS(name))
                        if (Methods.FONT_STORAGE_DELETE(name) == false)
                            throw new APCException("FONT_STORAGE_DELETE faild for font " + name);
                    bool suc = Methods.FONT_STORAGE_PUT(name, fontBytes);
                    // Without a slot, the result is that of FONT_STORAGE_PUT, and the stream below
                    // is skipped.
                    if (slot == APCAPI.FontSlotSF.NONE)
                        return suc;
                }
                // Slot selection is followed by a chunked FONT_UPDATE stream built like
                // UpdateFPGA's: the CRC of the whole font, the total length, and an offset for
                // each DefaultPacketSize chunk.
                IMessage pkt = Commands.FONT_UPDATE_SELECTSLOT((uint) slot);
                if (string.IsNullOrEmpty(pkt.Error.ErrorId) == false)
                    throw new APCException("FONT_UPDATE_SELECTSLOT failed (" + pkt.Error.ErrorText + ")");
                var groups = Enumerable.Range(0, fontBytes.Length).GroupBy(index => index / DefaultPacketSize,
                    index => fontBytes[index]);
                uint expectedCheckSum = new CRC().Get(fontBytes);

                int thisPackedSize = 0;
                foreach (var group in groups)
                {
                    RaiseOnProgress("Firmware update" + Environment.NewLine + "Fonts... ", progress, totalBytes);
                    IMessage pktt = Commands.FONT_UPDATE(expectedCheckSum, (uint) fontBytes.Length,
                        (uint) thisPackedSize,
                        group.ToArray());
                    if (string.IsNullOrEmpty(pktt.Error.ErrorId) == false)
                        throw new APCException("FONT_UPDATE not received (" + pktt.Error.ErrorText + ")");
                    thisPackedSize += group.Count();
                    progress += group.Count();
                }
                try
                {
                    // The temp file is removed after a 300 ms pause; a failed delete is ignored.
                    Thread.Sleep(300);
                    if (File.Exists(filename))
                        File.Delete(filename);
                }
                catch (Exception)
                {
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new APCException("SendFont failed " + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Sends a PIC image given as text lines. After PIC_UPDATESTART, the hex digits after the
        /// colon on each line go out in one PIC_UPDATEPKT, and the checksum the CRC class computes
        /// over the whole image finishes the update. Returns false when CalculateChecksum reports
        /// false, in which case no finalize command is sent.
        /// </summary>
        private bool UpdatePIC(byte[] firmware, ref int progress, int total, bool isRohm = false)
        {
            CheckPrinterConnection();
            bool success = false;
            if (firmware == null)
                throw new ArgumentNullException("picFirmwareBytes");
            if (firmware.Length < 1)
                throw new ArgumentException("firmware data buffer was empty", "picFirmwareBytes");
            IMessage pkt = Commands.PIC_UPDATESTART();
            if (string.IsNullOrEmpty(pkt.Error.ErrorId) == false)
                throw new APCException("PIC Update failed - AWAITING not received (" + pkt.Error.ErrorText + ")");
            Thread.Sleep(100);

            MemoryStream ms = new MemoryStream();
            ms.Write(firmware, 0, firmware.Length);
            ms.Position = 0;
            try
            {
                int thisPacketSize = 0;
                using (StreamReader sr = new StreamReader(ms))
                {
                    while (sr.EndOfStream == false)
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            if (line.Contains(":"))
                            {
                                // Keeps the text between the first and second colon: :0A1B2C
                                // becomes 0A1B2C and then the bytes 0x0A 0x1B 0x2C. A line without
                                // a colon aborts the update.
                                line = line.Split(":".ToCharArray()[0])[1];
                                string ver = "(KDE)";
                                if (isRohm)
                                    ver = "(Rohm)";
                                RaiseOnProgress("Firmware update" + Environment.NewLine + "Controller: PIC " + ver, thisPacketSize + progress, total);
                                byte[] bytes = StringToByteArray(line);
                                bool redo = true;
                                // Up to five tries, but only a null reply leads to another try. An
                                // error code in the reply, or an exception from the send such as a
                                // timeout, aborts the update because redo is still true.
                                for (int i = 0; i < 5; i++)
                                {
                                    try
                                    {
                                        IMessage pktt = Commands.PIC_UPDATEPKT((ushort) bytes.Length, bytes);
                                        if (pktt != null)
                                        {
                                            bool hasError = ((ResponseMessage) pktt).Response.COMMAND_ERROR != 0;
                                            if (hasError)
                                                throw new APCException(
                                                    "PIC Update failed - package RECEIVED answer missing");
                                            redo = false;
                                        }
                                        else
                                            continue;
                                        break;
                                    }
                                    catch (Exception)
                                    {
                                        if (redo)
                                            throw new APCException(
                                                "PIC Update failed - package RECEIVED answer missing");
                                        continue;
                                    }
                                }
                                // progress counts decoded bytes while thisPacketSize counts hex
                                // characters, and both feed the displayed value.
                                progress += bytes.Length;
                            }
                            else
                                throw new APCException("SendFirmware PIC failed " + Environment.NewLine +
                                                       "PIC ':' missing");
                            thisPacketSize += line.Length;
                        }
                    }
                }
                // CalculateChecksum works over the whole image; its StartAddress, Len and Crc are
                // then sent by PIC_UPDATEFINALIZE.
                CRC crc = new CRC();
                if (crc.CalculateChecksum(firmware))
                {
                    IMessage piccs = Commands.PIC_UPDATEFINALIZE(crc.StartAddress, crc.Len, crc.Crc);
                    if (string.IsNullOrEmpty(piccs.Error.ErrorId) == false)
                        throw new APCException("PIC Update failed - UPDATE_FINISHED not received (" +
                                               piccs.Error.ErrorText + ")");
                    success = true;
                }
            }
            catch (Exception ex)
            {
                throw new APCException("SendFirmware PIC failed " + Environment.NewLine + ex.Message);
            }
            return success;
        }


        /// <summary>
        /// Sends an ECHO of # and throws when no answer comes back.
        /// </summary>
        private void CheckPrinterConnection()
        {
            byte[] answer = Methods.ECHO(Encoding.ASCII.GetBytes("#"));
            if (answer == null)
                throw new APCException("No printer connection");
        }

        /// <summary>
        /// Flashes both controllers through their bootloader. The connection is closed and
        /// reopened, parsing is switched off so bootloader replies stay raw in _staging, and then
        /// the steps run in order: enter bootloader, erase, MF image, MR image, exit. After
        /// re-enabling the parser, it waits up to 50 s for NOTIFY_BOOTCOMPLETE; the result of that
        /// wait does not change the return value.
        /// </summary>
        private bool UpdateFSMR(byte[] freescaleBytes, byte[] renesasBytes, ref int progress, int total)
        {
            bool success = false;

            if (freescaleBytes == null)
                throw new ArgumentNullException("freescaleBytes");
            if (freescaleBytes.Length < 1)
                throw new ArgumentException("firmware data buffer was empty", "freescaleBytes");
            var fsSize = (uint) freescaleBytes.Length;
            if (fsSize < 1)
                throw new APCException("Freescale data size < 1");

            if (renesasBytes == null)
                throw new ArgumentNullException("renesasBytes");
            if (renesasBytes.Length < 1)
                throw new ArgumentException("firmware data buffer was empty", "renesasBytes");
            var rsSize = (uint) renesasBytes.Length;
            if (rsSize < 1)
                throw new APCException("Renesassize < 1");

            // Reset before reconnecting, so only a boot-complete notification arriving after this
            // point releases the final wait.
            _bootCompleteWaitEvent.Reset();
            string connectionstring = ConnectionString;
            // CloseDevice raises OnClosing and OnConnectionClosed during this reopen.
            lock (IMessageQueue)
            {
                CloseDevice();
                Open(connectionstring);

            }
            _parserDisabled = true;
            if (EnterBootloader())
            {
                if (EraseControllerFlash(ref progress, total))
                {
                    // The MF image is sent from offset 0x4000 (16384), so its first 16384 bytes
                    // are not sent, and SendFirmware counts programming offsets from that start.
                    success = SendFirmware(ControllerEnum.MF, freescaleBytes, 0x1000 * 4, ref progress, total);
                    if (success)
                        success = SendFirmware(ControllerEnum.MR, renesasBytes, 0, ref progress, total);
                    // ExitBootloader runs even when the MF or MR transfer failed, but not when
                    // erasing failed.
                    ExitBootloader();
                }
                Thread.Sleep(1000);
            }
            _parserDisabled = false;
            _bootCompleteWaitEvent.WaitOne(50000, false);
            return success;
        }



        /// <summary>
        /// Sends an image in FW_BLOCKSIZE blocks, starting at start. Each block takes three ACKed
        /// steps: a &lt;L,size&gt; or &lt;l,size&gt; announcement, the data plus one checksum byte,
        /// and &lt;P,offset&gt; or &lt;p,offset&gt; with the offset counted from start. A block
        /// whose step fails is retried once from its first step, and a second failure throws.
        /// </summary>
        private bool SendFirmware(ControllerEnum controller, byte[] firmwareBytes, int start, ref int progress, int total)
        {
            try
            {
                int startBase = start;
                for (int i = start; i < firmwareBytes.Length; i += FW_BLOCKSIZE)
                {
                    Debug.Write(".");
                    RaiseOnProgress("Firmware update" + Environment.NewLine + "Controller: " + controller.ToString(), i + progress, total);

                    int blockSize = FW_BLOCKSIZE;
                    // The last block is shorter: a 20000-byte MF image sent from 16384 goes out as
                    // one block of 20000 - 16384 = 3616 bytes at offset 0.
                    if (i + blockSize > firmwareBytes.Length)
                        blockSize = firmwareBytes.Length - i;

                    int counter = 0;
                    string error;
                    do
                    {
                        error = "";
                        byte[] st = Encoding.UTF8.GetBytes(string.Format(controller == ControllerEnum.MF ? "<L,{0}>" : "<l,{0}>", blockSize)); //"<l,4096>     <L,4096>"
                        Connection.Send(st);
                        if (WaitForAck(TIMEOUT_MS_FIRMWAREUPDATE_WAIT_ACK) == false) error = "Timed out waiting for packet start ACK";

                        if (error == "")
                        {
                            var packetData = new byte[blockSize + 1];
                            Array.Copy(firmwareBytes, i, packetData, 0, blockSize);
                            // The checksum is the byte sum, modulo 256, of the data alone, since
                            // the extra slot is still 0 while summing: 0xFF and 0x02 give 0x01.
                            byte checksum = 0;
                            foreach (byte b in packetData) checksum += b;
                            packetData[blockSize] = checksum;
                            Connection.Send(packetData);
                            if (WaitForAck(TIMEOUT_MS_FIRMWAREUPDATE_WAIT_ACK) == false) error = "Timed out waiting for data ACK";
                            if (error == "")
                            {
                                byte[] pr = Encoding.UTF8.GetBytes((controller == ControllerEnum.MF ? "<P," : "<p,") +(i - startBase) + ">");
                                Connection.Send(pr);
                                if (WaitForAck(TIMEOUT_MS_FIRMWAREUPDATE_WAIT_ACK) == false) error = "Timed out waiting for programming ACK";
                            }
                        }
                        counter++;
                    } while (counter < 2 && error != "");
                    if (error != "")
                        throw new APCException(error);
                }
            }
            catch (Exception ex)
            {
                throw new APCException("SendFirmware " + controller + " failed " + Environment.NewLine + ex.Message);
            }
            // progress grows by the full image length, including any bytes before start.
            progress = progress+ firmwareBytes.Length;
            return true;
        }


        /// <summary>
        /// Waits for DataReceived to signal new bytes, then succeeds only if the first byte in
        /// _staging is ACK, which it removes. Other bytes stay queued, and an ACK that arrived and
        /// was signalled before the call is found at once.
        /// </summary>
        private bool WaitForAck(int timeoutMillis)
        {
            if (_incomingBytes.WaitOne(timeoutMillis, false) == false)
                return false;
            _incomingBytes.Reset();
            if (_staging.Count > 0 && _staging.Peek() == ACK)
            {
                _staging.Dequeue();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Once bytes have been signalled within the timeout, drains all of _staging into a debug
        /// line; if none came, nothing is drained and false is returned.
        /// </summary>
        private bool ClearIncomingBytes(int timeoutMillis)
        {
            if (_incomingBytes.WaitOne(timeoutMillis, false) == false)
                return false;
            _incomingBytes.Reset();
            string b = "";
            while (_staging.Count > 0)
            {
                byte ba = _staging.Dequeue();
                b += ((char) ba).ToString();
            }
            Debug.WriteLine("Clear: " + b);
            return true;
        }

        /// <summary>
        /// Sends a fixed frame, waits, drains the replies, sends &lt;ZR&gt;, waits, sends a second
        /// fixed frame and drains again, then polls with &lt;B&gt; until the bootloader sends ACK.
        /// Returns true on the first ACK and throws after 4000 polls; it never returns false.
        /// </summary>
        private bool EnterBootloader()
        {
            Debug.WriteLine("entering bootloader...");
            const int timeoutMillis = 4000;
            byte[] msg2Bytes = {
                    0x80,
                    0x00,
                    0x00,
                    0x05,
                    0x10,
                    0x00,
                    0x90,
                    0x00,
                    0x00,
                };
            Connection.Send(msg2Bytes);
            Thread.Sleep(1500);//do not remove!
            ClearIncomingBytes(50);
            byte[] q = Encoding.UTF8.GetBytes("<ZR>");
            Connection.Send(q);
            Thread.Sleep(1000);//do not remove!
            byte[] msg3Bytes = {
                    0x80,
                    0x00,
                    0x00,
                    0x05,
                    0x10,
                    0xAB,
                    0xBA,
                    0x00,
                    0x00
                };
            Connection.Send(msg3Bytes);
            ClearIncomingBytes(50);
            byte[] xyz = Encoding.UTF8.GetBytes("<B>");
            int count = 1;
            while (true)
            {
                if (count > timeoutMillis)
                    throw new APCException("Timed out while waiting for bootloader");
                // After 40 polls (4000 / 100), each further poll reports CYCLE_POWER with the poll
                // count against 4000 as progress.
                if (count > (timeoutMillis / 100) && OnProgress != null)
                {
                    try
                    {
                        OnProgress.Invoke(this, "CYCLE_POWER", timeoutMillis, count);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "", this);
                    }
                }
                // Each poll discards stray bytes, waits 100 ms and allows 50 ms for the ACK, so
                // the 4000-poll limit is reached after roughly 400 to 600 seconds.
                _staging.Clear();
                Thread.Sleep(100);
                Connection.Send(xyz);
                if (WaitForAck(50))
                    return true;
                count++;
            }
        }

        /// <summary>
        /// Sends &lt;E&gt; and waits for ACK. A missing ACK throws; otherwise the method returns
        /// whether the ACK came within TIMEOUT_MS_FIRMWAREUPDATE_WAIT_ACK, as measured by its own
        /// stopwatch.
        /// </summary>
        private bool EraseControllerFlash(ref int progress, int total)
        {
            Debug.WriteLine("eraseControllerFlash...");

            RaiseOnProgress("Firmware update" + Environment.NewLine + "Erasing, please wait...", progress, total);

            byte[] bytes = Encoding.UTF8.GetBytes("<E>");
            Connection.Send(bytes);
            Stopwatch timer = new Stopwatch();
            timer.Start();
            if (WaitForAck(TIMEOUT_MS_FIRMWAREUPDATE_WAIT_ACK) == false)
                throw new APCException("Timed out while waiting for ERASE response");
            Debug.WriteLine("eraseControllerFlash.finished in " + timer.ElapsedMilliseconds + " ms");
            return timer.ElapsedMilliseconds < (TIMEOUT_MS_FIRMWAREUPDATE_WAIT_ACK);
        }

        /// <summary>
        /// Sends &lt;X&gt; and requires an ACK, otherwise it throws.
        /// </summary>
        private void ExitBootloader()
        {
            byte[] bytes = Encoding.UTF8.GetBytes("<X>");
            Connection.Send(bytes);
            if (WaitForAck(TIMEOUT_MS_FIRMWAREUPDATE_WAIT_ACK) == false)
                throw new APCException("Timed out while waiting for bootloader exit response");
        }
        #endregion

        #region Static
        /// <summary>
        /// Turns each pair of hex digits into a byte, so 0A1B gives 0x0A 0x1B. An odd-length string
        /// makes the last Substring throw ArgumentOutOfRangeException, and non-hex characters make
        /// Convert.ToByte throw FormatException.
        /// </summary>
        public static byte[] StringToByteArray(string hex) =>
            Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();

        #endregion

        #region Helpermethods
        /// <summary>
        /// Exceptions from handlers are logged rather than passed back to the updating code.
        /// </summary>
        public void RaiseOnProgress(string message, int progress, int total)
        {
            if (OnProgress == null)
                return;
            try
            {
                // progress comes before total in this method's parameters but after it in
                // PrinterProgress, so the two are swapped here.
                OnProgress.Invoke(this, message, total, progress);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        /// <summary>
        /// Empty log texts are not raised.
        /// </summary>
        public void RaiseLogEvent(string log)
        {
            if (log != "" && OnLog != null)
                OnLog.Invoke(this, log);
        }
        #endregion

        #region Threading

        // The loops below run while the connection is open: each gets a thread of its own
        // (LongRunning), so that they start at once however busy the thread pool is.

        private void StartCommands()
        {
            // Started only if no command loop is recorded. The thread field is set inside the
            // task, and CloseDevice nulls it for the next Open.
            if (_threadCommands == null)
            {
                Task.Factory.StartNew(() =>
                {

                    // Each loop copies the application culture, so text formatted on that thread
                    // follows it.
                    Thread.CurrentThread.CurrentCulture = Application.CurrentCulture;
                    Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
                    _threadCommands = Thread.CurrentThread;
                    SendCommandsThread();
                }, TaskCreationOptions.LongRunning);
            }
        }

        /// <summary>
        /// Shared timer: Send measures its wait with it and HandleMultipleResponses restarts it, so
        /// concurrent Send callers share one clock.
        /// </summary>
        private readonly Stopwatch sw_multiple = new Stopwatch();

        /// <summary>
        /// Answered or timed-out commands, keyed by the CommandMessage object. The command loop
        /// adds entries and Send removes them; Open and CloseDevice replace the dictionary.
        /// </summary>
        private Dictionary<CommandMessage, IMessage> PendingMessages = new Dictionary<CommandMessage, IMessage>();

        /// <summary>
        /// Commands waiting to be written. Send enqueues, and SendCommandsThread dequeues one per
        /// round under a lock on this queue.
        /// </summary>
        private ConcurrentQueue<CommandMessage> IMessageQueue = new ConcurrentQueue<CommandMessage>();

        /// <summary>
        /// Sends the MCommandMessages from the sendbuffer
        /// </summary>
        private void SendCommandsThread()
        {
            // Handles one command at a time: dequeue, send, wait up to its TimeoutMs for a
            // response, resend up to CMD_RETRIES times, then record the result for Send. The 10 ms
            // pause after each round limits idle polling.
            while (IsConnected)
            {
                try
                {
                    lock (IMessageQueue)
                    {
                        if (IMessageQueue.ToList().Count > 0)
                        {
                            CommandMessage message = IMessageQueue.Dequeue();
                            OnCommandSend?.Invoke(this, message);

                            // Cleared before the first send, so a response stored earlier is not
                            // taken as this command's answer.
                            _message = null;
                            for (int i = 0; i < CMD_RETRIES; i++)
                            {
                                Stopwatch sw = new Stopwatch();
                                sw.Start();
                                // Each try resends the whole packet, so a printer that answers
                                // slowly can receive the same command more than once.
                                Send(message.GetBytes(), FileLog(message));
                                // A command that expects no response is written once and recorded
                                // without one.
                                if (message.ResponseExpected == false)
                                {
                                    break;
                                }
                                if (_message == null)
                                {
                                    while (sw.ElapsedMilliseconds < message.TimeoutMs)
                                    {
                                        if (_message != null)
                                            if (_message.GetType() == typeof(ResponseMessage))
                                                break;
                                        Thread.Sleep(1);
                                    }
                                }
                                else
                                {
                                    break;
                                }
                                if (_message != null && _message.GetType() == typeof(ResponseMessage))
                                {
                                    break;
                                }
                            }
                            try
                            {
                                if (_message != null)
                                    message.ResponseMessage = (ResponseMessage) _message;
                                _message = null;
                                lock (PendingMessages)
                                {
                                    // Always recorded, with a null response when none arrived,
                                    // which Send turns into an empty response. Add throws for a
                                    // message that is already present, and the empty catch ignores
                                    // that.
                                    PendingMessages.Add(message, message.ResponseMessage);
                                }
                            }
                            catch (Exception)
                            {
                                
                            }
                            OnCommandSendFinish?.Invoke(this, message);
                        }
                    }
                }
                catch (Exception)
                {
                }

                Thread.Sleep(10);
            }
        }
        private void StartConnectionCheck()
        {
            // Started only when no ping loop is recorded.
            if (_threadConnectionCheck == null)
            {
                Task.Factory.StartNew(() =>
                {
                    Thread.CurrentThread.CurrentCulture = Application.CurrentCulture;
                    Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
                    _threadConnectionCheck = Thread.CurrentThread;
                    ConnectionCheckThread();
                }, TaskCreationOptions.LongRunning);
            }
        }

        private void StartNotifications()
        {
            if (_threadNotifications == null)
            {
                Task.Factory.StartNew(() =>
                {
                    Thread.CurrentThread.CurrentCulture = Application.CurrentCulture;
                    Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
                    _threadNotifications = Thread.CurrentThread;
                    NotificationsThread();
                }, TaskCreationOptions.LongRunning);
            }
        }

        private Thread _threadCommands;

        private Thread _threadNotifications;

        private Thread _threadConnectionCheck;

        /// <summary>
        /// Only TCP connections are checked. Once a second, the remote host is pinged through cPing
        /// with a 5000 ms timeout; a failed ping clears IsConnected, which ends all loops, and
        /// raises OnConnectionClosed.
        /// </summary>
        private void ConnectionCheckThread()
        {
            while (IsConnected)
            {
                if (Connection.GetType() == typeof(TCPConnection))
                {
                    string host = ((TCPConnection) Connection).RemoteAddress.ToString();
                    bool p = new cPing().Ping(host, 5000);
                    if (p == false)
                    {
                        IsConnected = false;
                        OnConnectionClosed?.Invoke(this, null);
                    }
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Every 10 ms, unless Parse is running, moves all queued notifications out under the lock
        /// and raises OnNotification and OnNotificationRecieved for each one outside it. A handler
        /// exception is swallowed, and the rest of that batch is dropped.
        /// </summary>
        private void NotificationsThread()
        {
            while (IsConnected)
            {
                try
                {
                    if (_isParsing == false)
                    {
                        List<IMessage> messageList = new List<IMessage>();
                        lock (_notificationsList)
                        {
                            foreach (var message in _notificationsList)
                                messageList.Add(message);
                            _notificationsList.Clear();
                        }
                        foreach (IMessage message in messageList)
                        {
                            OnNotification?.Invoke(this, (NOTIFICATIONID)((NotificationMessage)message).Notification.NOTIFICATION_ID,
                                ((NotificationMessage)message).Notification.DATA, State);
                            if (OnNotificationRecieved != null)
                                OnNotificationRecieved.Invoke(this, message);
                        }
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(10);
            }
        }
        #endregion

        /// <summary>
        /// Matches the signature of DataReceived: the number of bytes available to read.
        /// </summary>
        public delegate void DataReceivedEvent(object sender, int bytesCnt);
        

        /// <summary>
        /// Command ids whose responses may come in several chunks, namely LABEL_POSTVIEW and
        /// FILE_STORAGE_GET; a new list is built on each call.
        /// </summary>
        public static List<ushort> MultipleResponseMessages()
        {
            List<ushort> result = new List<ushort>();
            result.Add((int)APCAPI.COMMANDID.LABEL_POSTVIEW);

            result.Add((int)COMMANDID.FILE_STORAGE_GET);
            return result;
        }
        /// <summary>
        /// Returns the COMMANDID member name for an id, so 0x0031 gives GET_FREE_MEMORY; an unknown
        /// id gives an empty string.
        /// </summary>
        public static string GetCommandName(ushort commandId)
        {
            IEnumerable<COMMANDID> Commands = Enum.GetValues(typeof(COMMANDID)).Cast<COMMANDID>();
            if (Commands.Any(en => commandId == (int) en))
            {
                foreach (COMMANDID comid in Commands)
                    if ((int) comid == commandId)
                        return comid.ToString();
            }
            return "";
        }

        /// <summary>
        /// Works the same way for notifications: 0x0050 gives NOTIFY_ERROR, and an unknown id gives
        /// an empty string.
        /// </summary>
        public static string GetNotificationName(ushort notificationId)
        {
            IEnumerable<NOTIFICATIONID> Noty = Enum.GetValues(typeof(NOTIFICATIONID)).Cast<NOTIFICATIONID>();
            if (Noty.Any(en => notificationId == (int) en))
            {
                foreach (NOTIFICATIONID noti in Noty)
                    if ((int) noti == notificationId)
                        return noti.ToString();
            }
            return "";
        }

        /// <summary>
        /// Looks up a localized resource text. A missing entry, an exception or an empty result
        /// falls back to the key itself, so a key Foo with no resource returns Foo.
        /// </summary>
        public static string GetString(string key, CultureInfo culture)
        {
            string result = key;
            try
            {
                result = APCRes.ResourceManager.GetString(key, culture);
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(result))
                result = key;
            return result;
        }

    }
}
