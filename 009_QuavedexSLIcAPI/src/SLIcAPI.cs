/*
 * Wraps a printer connection in a command and response API with event-based notifications. Callers
 * queue a CommandMessage through Send. A background command thread serializes it in the chosen
 * protocol (RAW, JSON, XML or XMLRSA), writes it to the connection, waits for the reply and files
 * the pair in PendingMessages, where Send picks it up. Incoming bytes arrive through DataReceived
 * and collect in the shared _staging queue, and Parse cuts them into messages by trying XML, then
 * JSON, then the raw binary framing. ProcessMessage hands responses to the _message slot the
 * command thread polls, and puts notifications in a cache that a second background thread turns
 * into events. Open must run before Send because it creates the connection, resets the shared
 * queues and starts both threads, while CloseDevice clears IsConnected, which ends both thread
 * loops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Quavedex.SLIcAPI.Connection;
using Quavedex.SLIcAPI.Messages;
using Quavedex.SLIcAPI.SLIcResources;
using Quavedex.SLIcAPI.Variables;
using Quavedex.SLIcAPI.Properties;
using log4net;

namespace Quavedex.SLIcAPI
{
    /// <summary>
    /// One instance owns at most one Connection at a time, together with the receive buffer,
    /// command queue and response table tied to it; the Commands, Configuration, Methods and Label
    /// helpers are each built with a reference back to this instance.
    /// </summary>
    public class SLIcAPI
    {
        #region static

        public static string LinuxPort { get; set; } = "ttyAMA";
        #endregion

        #region Constructor
        /// <summary>
        /// static constructor
        /// </summary>
        static SLIcAPI()
        {
            NotificationsThreadPriority = ThreadPriority.AboveNormal;
            // CMD_RETRIES is both the number of write attempts per command in SendCommandsThread
            // and the multiplier on the wait in Send; with the default of 1, a command is written
            // once and Send waits exactly its timeout.
            CMD_RETRIES = 1;
            // With this on, ProcessMessage calls Log on every decoded message until a caller sets
            // it to false.
            LogFileEnabled = true;

        }

        /// <summary>
        /// ProcessMessage compares the notification list in Commands against this limit after each
        /// added notification and drops the oldest entry when the count exceeds it.
        /// </summary>
        public int MaxNotificationListSize { get; set; }


        /// <summary>
        /// Constructor of SLIcAPI class 
        /// </summary>
        public SLIcAPI()
        {
            // Going through the Passphrase setter also pushes the value to Crypt.Passphrase, which
            // is reached through the type, so creating any instance resets the passphrase seen by
            // every other instance.
            Passphrase = Resources.EncryptionKey;
            // Default cap of 20 entries for Commands.Notifications, applied in ProcessMessage.
            MaxNotificationListSize = 20;
            Cache = new System.Collections.Hashtable();
        }
        #endregion

        public System.Collections.Hashtable Cache { get; set; }
        #region Delagates
        /// <summary>
        /// General printer eventhandler
        /// </summary>
        /// <param name="eventData">the eventdata</param>
        public delegate void PrinterEvent(object sender, IMessage eventData);

        /// <summary>
        /// Printer notification event handler
        /// </summary>
        /// <param name="message">the notification message</param>
        public delegate void PrinterNotification(object sender, NotificationMessage message);

        /// <summary>
        /// Printer progress event handler
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="total"></param>
        /// <param name="progress"></param>
        public delegate void PrinterProgress(object sender, string caption, int total, int progress);

        /// <summary>
        /// Log event handler
        /// </summary>
        /// <param name="eventData"></param>
        public delegate void LogEvent(object sender, string eventData);

        #endregion

        #region Structs
        /// <summary>
        /// Struct: Optional parameters for print manipulation
        /// </summary>
        [Serializable]
        public struct PrintArea
        {
            public float Width;
            public float Length;
            public int Dots;

            /// <summary>
            /// Value equality over all three fields; any other type, including a boxed Offset or
            /// null, compares unequal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is PrintArea))
                    return false;
                PrintArea o2 = (PrintArea)obj;
                // Width and Length are floats compared with ==, so two areas are equal only when
                // both values are exactly the same.
                return o2.Width == this.Width && o2.Length == this.Length && o2.Dots == this.Dots;
            }
        }

        /// <summary>
        /// Struct: Optional parameters for positioning
        /// </summary>
        [Serializable]
        public struct Offset
        {
            public int X;
            public int Y;
            /// <summary>
            /// Equal only when both X and Y match; the type check also rejects null and other boxed
            /// types.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is Offset))
                    return false;
                Offset o2 = (Offset)obj;
                return o2.X == this.X && o2.Y == this.Y;
            }
        }

        /// <summary>
        /// Struct: Binary info 
        /// </summary>
        [Serializable]
        public struct BinaryInfo
        {
            public string Name;
            public byte[] Content;
        }

        /// <summary>
        /// Struct: Configuration type
        /// </summary>
        [Serializable]
        public struct ConfigType
        {
            public bool IdleOnly;
            public bool RestartRequired;
            public bool Debug;
            public string Name;
            public string Unit;
            public string TypeRange;
            public byte[] DefaultValue;
            public string DefaultValueString;
            public byte[] Raw;
        }

        /// <summary>
        /// Struct: CommandsStatus
        /// </summary>
        [Serializable]
        public struct DeviceInfoType
        {
            public bool IdleOnly;
            public bool RestartRequired;
            public bool Debug;
            public string Name;
            public string Unit;
            public string TypeRange;
            public byte[] Raw;
        }

        /// <summary>
        /// Struct: Error info
        /// </summary>
        [Serializable]
        public struct ErrorInfo
        {
            public Module Module;
            public Error ID;
            public string Text;

            public string Detail;
        }

        /// <summary>
        /// Struct: Init info
        /// </summary>
        [Serializable]
        public struct LabelInfo
        {
            public string LabelName;
            public int PrintsToPerform;
            public int PrintsPerformed;
            public byte[] Content;
        }

        // Struct: Pending error
        [Serializable]
        public struct PendingError
        {
            public NotificationType NorificationType;
            public Module Module;
            public string ErrorCode;
            public string Text;
            public string Detail;
            public string ErrorNumber;
        }

        /// <summary>
        /// Struct: variables 
        /// </summary>
        [Serializable]
        public struct VariableInfo
        {
            public VariableType VariableType;
            public string Name;
            public byte[] Value;
        }

        /// <summary>
        /// Struct: Warning Info
        /// </summary>
        [Serializable]
        public struct WarningInfo
        {
            public Module Module;
            public Warning ID;
            public string Text;
            public string Detail;
        }

        /// <summary>
        /// Struct: Printer stopped
        /// </summary>
        [Serializable]
        public struct StopResponse
        {
            public ErrorInfo Error;
            public int PrintsPerformed;
        }

        /// <summary>
        /// Struct: Trigger Print response
        /// </summary>
        [Serializable]
        public struct TriggerPrint
        {
            public ErrorInfo Error;
            public int PrintsPerformed;
            public int PrintsToPerform;
        }
        #endregion

        #region Enums

        /// <summary>
        /// Enum: Communication Protocol
        /// </summary>
        [Serializable]
        public enum CommunicationProtocol
        {
            /// <summary>
            /// SendCommandsThread switches NotDefined to JSON before its first write, while
            /// Send(byte[]) throws ArgumentOutOfRangeException for it, so this value is never
            /// written to the wire.
            /// </summary>
            NotDefined,
            JSON,
            RAW,
            XML,
            XMLRSA
        }

        /// <summary>
        /// Enum: Configuration Group
        /// </summary>
        public enum ConfigurationGroup
        {
            ActiveNotifications,
            AirPressure,
            Delay,
            Format,
            Log,
            Logger,
            Network,
            Offset,
            Printhead,
            PrintLength,
            Ribbon,
            RS232,
            Speed,
            Temperature,
            TemperatureRange
        }

        /// <summary>
        /// Enum: Configuration Key
        /// </summary>
        public enum ConfigurationKey
        {
            AutoPrint,
            AutoPrintLength,
            AutoStart,
            AutoTrim,
            CommunicationProtocol,
            DelayMainloop,
            DelayAutoprint,
            DelayCarriageMove,
            DelayExternalPrintSignal,
            DelayRibbonSpool,
            Density,
            Encryption,
            FormatOrientation,
            FormatSpecificConfig,
            LanguageSet,
            Locale,
            LogEnabled,
            LogFileMaxFiles,
            LogFileMaxFileSize,
            LogFileMaxMonths,
            LowBufferLimit,
            LowBufferWarning,
            NetworkDHCP,
            NetworkEnabled,
            NetworkGateway,
            NetworkIP,
            NetworkPorts,
            NetworkSubnetMask,
            OffsetX,
            OffsetY,
            PowerLevels,
            PressureMax,
            PressureMin,
            PrinterMode,
            PrintLength,
            PrintSignal,
            RaiseDebug,
            RaiseErrors,
            RaiseInfos,
            RaisePrintCycle,
            RaiseUserMessages,
            RaiseWarnings,
            Resistance,
            ReversedRegion,
            RibbonAutoSpoolLength,
            RibbonEnabled,
            RibbonSpoolSpeed,
            RibbonWarning,
            RibbonWarningLength,
            RS232Baudrate,
            RS232Enabled,
            SpeedBackward,
            SpeedForward,
            TemperatureMax,
            TemperatureMin,
            TimeServer,
            UseTimeServer
        }

        /// <summary>
        /// Enum: DeviceInfo Key
        /// </summary>
        public enum DeviceInfoKey
        {
            AvailabeSerializationElements,
            Count,
            Date,
            ID,
            LabelName,
            MACID,
            MessageName,
            MessagePrintsToPerform,
            Name,
            Pressure,
            PrintAreaX,
            PrintAreaY,
            PrinterType,
            PrintheadType,
            PrintsPerformed,
            PrintsToPerform,
            PrintsTotal,
            RibbonUsed,
            Temperature,
            Version
        }

        // Enum: Diagnostics command
        public enum Diagnostics_COMMAND
        {
            /// <summary>
            /// Each command carries an explicit code, running without gaps from 0x00 to 0x16, so
            /// the numeric value is what identifies the command.
            /// </summary>
            LEAVE_Diagnostics_MODE = 0x00,
            ENTER_Diagnostics_MODE = 0x01,
            RIBBON_MOTOR_ON = 0x02,
            RIBBON_MOTOR_OFF = 0x03,
            PERFORM_CARRIAGE_ON = 0x04,
            PERFORM_CARRIAGE_OFF = 0x05,
            PRESTROKE_DOWN = 0x06,
            PRESTROKE_UP = 0x07,
            PRINTSTROKE_DOWN = 0x08,
            PRINTSTROKE_UP = 0x09,
            GPIO_IN_RIBBON_RIGHT = 0x0A,
            GPIO_IN_RIBBON_LEFT = 0x0B,
            GPIO_IN_MACHINE_COVER = 0x0C,
            GPIO_IN_HOME = 0x0D,
            GPIO_IN_CARRIAGE_END = 0x0E,
            GPIO_OUT_ALL = 0x0F,
            GPIO_OUT_EXTERN_ERROR = 0x10,
            GPIO_OUT_EXTERN_READYTOPRINT = 0x11,
            GPIO_OUT_EXTERN_PRINTED = 0x12,
            GPIO_OUT_EXTERN_WARNING = 0x13,
            GPIO_OUT_EXTERN_INVERTED_PRINTED = 0x14,
            GPIO_OUT_TPH_POWER_STBY = 0x15,
            GPIO_OUT_ONBOARD_LED = 0x16
        }

        /// <summary>
        /// Enum: Encryption
        /// </summary>
        [Serializable]
        public enum Encryption
        {
            None,
            /// <summary>
            /// When CurrentEncryption is set to this value, Send(byte[]) sets bit 0x80 in the flags
            /// byte of RAW packets, the same bit Parse_Raw checks before decrypting an incoming
            /// payload.
            /// </summary>
            RijndaelManaged
        }


        /// <summary>
        /// Enum: Error
        /// </summary>
        [Serializable]
        public enum Error
        {
            /// <summary>
            /// NoError is 0 and the following members count up from 1 (CarriageLost = 1 through
            /// HomeSensor = 19), while General is pinned at 99, so adding a member in the middle
            /// shifts every value after it.
            /// </summary>
            NoError = 0,
            CarriageLost,
            RibbonBreak,
            CasetteOpen,
            NoFormat,
            CarriageEnd,
            Pressure,
            PrintLost,
            PrintTriggerTooFast,
            NoSerialData,
            Render,
            InvalidRange,
            InvalidData,
            InvalidKey,
            ElectroValve,
            PrintheadPosition,
            AirPressure,
            InvalidFileName,
            Temperature,
            HomeSensor,
            General = 99
        }

        /// <summary>
        /// Enum: ErrorTypes
        /// </summary>
        [Serializable]
        public enum ErrorTypes
        {
            All = 0,
            Errors = 1,
            Warnings = 2
        }

        /// <summary>
        /// Enum: format orientation
        /// </summary>
        [Serializable]
        public enum FormatOrientation
        {
            /// <summary>
            /// Each member's numeric value equals its angle, so casting Degree270 to int yields
            /// 270.
            /// </summary>
            Degree0 = 0,
            Degree90 = 90,
            Degree180 = 180,
            Degree270 = 270
        }

        /// <summary>
        /// Enum: Info
        /// </summary>
        [Serializable]
        public enum Info
        {
            /// <summary>
            /// Values 0 to 6 are explicit and General is 99, the same catch-all number used in
            /// Error and Warning.
            /// </summary>
            Custom = 0,
            Initializing = 1,
            Ready = 2,
            Printed = 3,
            LowSerialBuffer = 4,
            RibbonOk = 5,
            CasetteOk = 6,
            General = 99
        }

        /// <summary>
        /// Enum: Initialization Stages
        /// </summary>
        [Serializable]
        public enum InitializationStage
        {
            Starting = 0,
            Motors,
            FPGA,
            RenderEngine,
            Machine,
            Coprocessor,
            Finished,
            Failed
        }

        /// <summary>
        /// Enum: Languages
        /// </summary>
        [Serializable]
        public enum Languages
        {
            DE = 0,
            EN = 1
        }

        /// <summary>
        /// Enum: Module ID
        /// </summary>
        [Serializable]
        public enum Module
        {
            NotDefined = 0,
            General = 1,
            Machine = 2,
            Render = 3,
            System = 4,
            PrintHead = 5,
            I2C = 6,
            Sensor = 7,
            Motor = 8,
            FPGA = 9,
            Configuration = 10,
            SPI = 11,
            AnalogDigital = 12
        }

        /// <summary>
        /// Enum: NotificationType
        /// </summary>
        [Serializable]
        public enum NotificationType
        {
            Base = 0,
            Error = 1,
            Warning = 2,
            Info = 3,
            Status = 4
        }
       

        /// <summary>
        /// output type
        /// </summary>
        [Serializable]
        public enum OutputType
        {
            File = 0,
            MonochromeBitmap = 1,
            PrinterFormat = 2
        }

        /// <summary>
        /// PrinterMode
        /// </summary>
        [Serializable]
        public enum PrinterMode
        {
            CM = 0,
            IM = 1
        }

        /// <summary>
        /// enum PrinterState
        /// </summary>
        public enum PrinterState
        {
            /// <summary>
            /// Differs from the Printerstate enum below only in letter case; the State property
            /// uses this one, and Open resets it to Undefined.
            /// </summary>
            Undefined,
            Hello,
            BootComplete,
            Ready,
            Idle
        }

        /// <summary>
        /// Printer Type
        /// </summary>
        [Serializable]
        public enum PrinterType
        {
            SLIC2 = 0,
            SLIC4 = 1,
            SLIC6 = 2,
            SLIC8 = 3
        }

        /// <summary>
        /// Printer State
        /// </summary>
        [Serializable]
        public enum Printerstate
        {
            Initializing = 0,
            Idle = 1,
            Ready = 2,
            PrintStart = 3,
            PrintFinished = 4
        }


        /// <summary>
        /// enum ReaderFlags
        /// </summary>
        private enum ReaderFlags
        {
            /// <summary>
            /// The three steps of the Parse_Raw state machine: find the magic byte, read the
            /// decimal length, then wait until the whole payload has arrived.
            /// </summary>
            ReadMagic,
            ReadLength,
            ReadPayload
        }

        /// <summary>
        /// Restore defaults
        /// </summary>
        [Serializable]
        public enum RestoreDefaults
        {
            /// <summary>
            /// Values are explicit from 0 to 5, so the number rather than the position identifies
            /// each choice.
            /// </summary>
            None = 0,
            All = 1,
            Special = 2,
            Setup = 3,
            General = 4,
            Timing = 5
        }

        /// <summary>
        /// Variablelistmode
        /// </summary>
        [Serializable]
        public enum VariableListMode
        {
            All = 0,
            Global = 1,
            Format = 2
        }

        /// <summary>
        /// Variabletype
        /// </summary>
        [Serializable]
        public enum VariableType
        {
            Text = 1,
            Counter = 2,
            Date = 3,
            Serialdata = 4
        }

        /// <summary>
        /// enmu Warning
        /// </summary>
        [Serializable]
        public enum Warning
        {
            None = 0,
            /// <summary>
            /// Warning values start at 50, apart from None = 0 and General = 99.
            /// </summary>
            LowRibbon = 50,
            RenderSlow = 51,
            General = 99
        }
        #endregion

        #region Globals
        /// <summary>
        /// Set for the duration of a Parse run so DataReceived does not start a second parse on the
        /// same buffer, and so SendNotificationsThread waits until the run is done before draining
        /// notifications.
        /// </summary>
        private volatile bool _isParsing;

        /// <summary>
        /// Never assigned, so it holds the default char '\0', which Parse_Raw uses as the
        /// terminator after the decimal length digits.
        /// </summary>
        private readonly char _nullchar;
        private Commands _commands;
        private Configuration _configuration;
        private bool _idle;
        private Label _label;
        private Methods _methods;
        /// <summary>
        /// While true, DataReceived keeps staging bytes but skips Parse; Initialize sets it back to
        /// false.
        /// </summary>
        private volatile bool _parserDisabled;
        private string _passphrase;
        /// <summary>
        /// Payload size taken from the length field of the current raw frame; it is kept between
        /// DataReceived calls so a payload split across reads can be finished on a later call.
        /// </summary>
        private int _payloadLength;
        /// <summary>
        /// Parse_Raw's current state; it persists between calls and is reset to ReadMagic by
        /// Initialize, by the DataReceived error path and after each complete raw frame.
        /// </summary>
        private ReaderFlags _readerFlag;
        private IMessage _responseMessage;
        /// <summary>
        /// Raw received bytes waiting to be parsed; a parser removes bytes from the front only once
        /// a full message has been taken from them, and Open, Initialize and CloseDevice empty or
        /// replace it.
        /// </summary>
        private volatile ConcurrentQueue<byte> _staging = new ConcurrentQueue<byte>();
        public IConnection Connection;

        /// <summary>
        /// Notifications decoded by ProcessMessage and not yet raised as events; guarded by its own
        /// lock because the receive path adds to it while SendNotificationsThread empties it.
        /// </summary>
        private readonly List<IMessage> _cachedList = new List<IMessage>();
        private Thread _threadCommands;
        /// <summary>
        /// A raw frame starts with two bytes, the magic value 128 + Packet.ProtocolNumber and a
        /// flags byte, before the ASCII length.
        /// </summary>
        public const int HEADER_LENGTH = 2;
        /// <summary>
        /// RAW packets longer than this are written in chunks of this many bytes; for example 20000
        /// bytes go out as 8192, 8192 and 3616.
        /// </summary>
        public int MaxPacketBytes = 8192;
        public byte MaxSerializationElements = 255;
        /// <summary>
        /// Holds each finished command keyed by the same CommandMessage object that Send enqueued,
        /// with its response as the value; Send removes the entry once it has read it.
        /// </summary>
        private Dictionary<CommandMessage, IMessage> PendingMessages = new Dictionary<CommandMessage, IMessage>();
        /// <summary>
        /// Commands waiting for SendCommandsThread, which takes them one at a time in FIFO order.
        /// </summary>
        private ConcurrentQueue<CommandMessage> IMessageQueue = new ConcurrentQueue<CommandMessage>();
        /// <summary>
        /// The newest response set by ProcessMessage; SendCommandsThread clears it before writing a
        /// command and polls it until a reply arrives or the timeout passes.
        /// </summary>
        private ResponseMessage _message;
        private Thread _threadNotifications;

        /// <summary>
        /// Directory for command logging
        /// </summary>
        public static string CommandLogPath = "";

        /// <summary>
        /// List of used commands
        /// </summary>
        public static List<string> UsedCommands = new List<string>();

        #endregion

        #region Fields
        /// <summary>
        /// Notifications thread priority
        /// </summary>
        public static ThreadPriority NotificationsThreadPriority;
        /// <summary>
        /// Timeout for messages in ms
        /// </summary>
        public const int TIMEOUT_MS_DEFAULT = 4000;
        /// <summary>
        /// timeout for wait for idle in ms
        /// </summary>
        public const int TIMEOUT_MS_WAIT_IDLE = 4000;
        /// <summary>
        /// Timeout for echo messages in ms
        /// </summary>
        public const int TIMEOUT_MS_ECHO = 4000;
        /// <summary>
        /// Timeout for reset configuration in ms
        /// </summary>
        public const int TIMEOUT_MS_CONFIG_RESTORE = 4000;
        /// <summary>
        /// Timeout for flash FPGA firmware in ms
        /// </summary>
        public const int TIMEOUT_MS_FPGA = 4000;
        /// <summary>
        /// Timeout for diagnostics command in ms
        /// </summary>
        public const int TIMEOUT_MS_DIAGNOSTICS = 4000;
        /// <summary>
        /// Timeout for firmware transfer in ms
        /// </summary>
        public const int TIMEOUT_MS_FIRMWARE_TRANSFER = 40000;
        /// <summary>
        /// Timeout for postview print and label import in ms
        /// </summary>
        public const int TIMEOUT_MS_LABEL_POSTVIEW = 12000;
        /// <summary>
        /// Timeout for various file transfers in ms
        /// </summary>
        public const int TIMEOUT_MS_FILE_TRANSFER = 12000;
        /// <summary>
        /// Timeout for label load in ms
        /// </summary>
        public const int TIMEOUT_MS_LABEL_LOAD = 12000;

        /// <summary>
        /// if false the last message is with recieved successfully else the message will send again
        /// </summary>
        public static int CMD_RETRIES;
        #endregion


        #region Properties
        /// <summary>
        /// Created on first access and then reused; Commands also holds the notification list and
        /// lock that ProcessMessage uses.
        /// </summary>
        public Commands Commands
        {
            get { return _commands ?? (_commands = new Commands(this)); }
        }

        public Configuration Configuration
        {
            get { return _configuration ?? (_configuration = new Configuration(this)); }
        }

        public Methods Methods
        {
            get { return _methods ?? (_methods = new Methods(this)); }
        }

        public Label Label
        {
            get { return _label ?? (_label = new Label(this)); }
        }

        /// <summary>
        /// returns true if the printer is idle
        /// </summary>
        public bool Idle
        {
            get { return _idle; }
            // Every assignment raises OnIdleChanged with null data, even when the value does not
            // change, so Open, Initialize and CloseDevice each fire it.
            set
            {
                _idle = value;
                OnIdleChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// connectionstring
        /// </summary>
        public string ConnectionString { get; private set; }


        /// <summary>
        /// Returns if a connection is forging
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// True if OnCommandError is forging
        /// </summary>
        public bool IsOnCommandError { get; set; }


        /// <summary>
        /// Returns the current printer state. If Undefinded there was no device activity since API initialization.
        /// </summary>
        public PrinterState State { get; private set; }

        /// <summary>
        /// Current encryption type
        /// </summary>
        public Encryption CurrentEncryption { get; set; }

        /// <summary>
        /// Passphrase for encryption
        /// </summary>
        public string Passphrase
        {
            set
            {
                // The value is kept here and also copied to Crypt, which uses it for encryption;
                // reading it is private, so outside code can set but not read it.
                _passphrase = value;
                Crypt.Passphrase = value;
            }
            private get { return _passphrase; }
        }

        public CultureInfo Culture
        {
            // Copies the thread's current culture into its UI culture and returns it, so after a
            // read both match on the calling thread.
            get
            {
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                return Thread.CurrentThread.CurrentUICulture;
            }
            set
            {
                // Only the calling thread changes; the command and notification threads keep their
                // own cultures.
                Thread.CurrentThread.CurrentUICulture = value;
                Thread.CurrentThread.CurrentCulture = value;
            }
        }

        private static string CommonDocumentsDataPath
        {
            get
            {
                // Takes the company name from the AssemblyCompanyAttribute of this assembly; if
                // that attribute is missing, the cast result is null and reading Company throws.
                string commonAppDataPath = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute), false)).Company;

                string commonDocuments = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                // An empty CommonApplicationData path leads to a fixed fallback under
                // /home/share/slic; otherwise the path is the CommonApplicationData folder, then
                // the company name, then SLIcApi.
                if (commonDocuments != "")
                {
                    commonDocuments = commonDocuments + System.IO.Path.DirectorySeparatorChar + commonAppDataPath +
                                      System.IO.Path.DirectorySeparatorChar + "SLIcApi";
                }
                else
                {
                    commonDocuments = System.IO.Path.DirectorySeparatorChar + "home" +
                                      System.IO.Path.DirectorySeparatorChar +
                                      "share" + System.IO.Path.DirectorySeparatorChar + "slic";
                }

                // Every read creates the directory if it is missing, so the returned path exists
                // when the call returns.
                if (!Directory.Exists(commonDocuments))
                {
                    Directory.CreateDirectory(commonDocuments);
                }

                return commonDocuments;
            }
        }

        /// <summary>
        /// Path for logger files
        /// </summary>
        public static string LogFilePath
        {
            get
            {
                // Ends with a separator so callers can append a file name directly; the logfiles
                // folder is created on demand just like its parent.
                string path = CommonDocumentsDataPath + System.IO.Path.DirectorySeparatorChar + "logfiles" +
                              System.IO.Path.DirectorySeparatorChar;
                if(!Directory.Exists(path)) Directory.CreateDirectory(path);
                    
                return path;
            }
        }

        /// <summary>
        /// SLIc API protocol
        /// </summary>
        public CommunicationProtocol Protocol { get; set; }

        /// <summary>
        /// Log file max size in MB
        /// </summary>
        public static int LogFileMaxFileSizeMB { get; set; }

        /// <summary>
        /// Log file max months 
        /// </summary>
        public static int LogFileMaxMonths { get; set; }

        /**
         * log enabled 
         */
        public static bool LogFileEnabled { get; set; }
        #endregion



        #region Methods
        /// <summary>
        /// Returnlist of Ip str. of the printers in LAN
        /// </summary>
        /// <returns>list of ip str.</returns>
        public static List<EndpointAddress> FindPrinters()
        {
            // For each address returned by the network search, builds an HTTP endpoint on port
            // 9090 with the webservice path; an empty search gives an empty list, never null.
            var l = new List<EndpointAddress>();
            foreach (string ip in global::Quavedex.SLIcAPI.Connection.FindPrinters.Find())
            {
                l.Add(new EndpointAddress("http://" + ip + ":9090/webservice"));   
            }

            return l;
        }

        /// <summary>
        /// Event driven notifications handler
        /// </summary>
        public event PrinterNotification OnNotification;

        /// <summary>
        /// Event driven packet recieved handler
        /// </summary>
        public event PrinterEvent OnPacketRecieved;

        /// <summary>
        /// Event driven error handler
        /// </summary>
        public event PrinterEvent OnError;

        /// <summary>
        /// Notification handler
        /// </summary>
        public event PrinterEvent OnNotificationRecieved;

        /// <summary>
        /// Responsed handler
        /// </summary>
        public event PrinterEvent OnResponseRecieved;

        /// <summary>
        /// 
        /// </summary>
        public event PrinterEvent OnConnectionClosed;

        /// <summary>
        /// 
        /// </summary>
        public event PrinterEvent OnCommandSend;

        /// <summary>
        /// 
        /// </summary>
        public event PrinterEvent OnCommandSendFinish;

        /// <summary>
        /// Eventlooger data handler
        /// </summary>
        public event LogEvent OnLog;

        /// <summary>
        /// This event will raised when the connection will be closing
        /// </summary>
        public event PrinterEvent OnClosing;

        /// <summary>
        /// This event will be raised on any command error
        /// </summary>
        public event PrinterEvent OnCommandError;

        /// <summary>
        /// This event will be raised if Idle has been changed
        /// </summary>
        public event PrinterEvent OnIdleChanged;

        /// <summary>
        /// Event driven progress handler
        /// </summary>
        public event PrinterProgress OnProgress;


        /// <summary>
        /// Imports the RSA keypair
        /// </summary>
        /// <param name="publicPrivateKeyXMLFile">key file path</param>
        /// <returns>true on success import</returns>
        public bool ImportRSAKeyPair(string publicPrivateKeyXMLFile)
        {
            // Only passes the file path through to Crypt and returns its result.
            return Crypt.ImportRSAKeyPair(publicPrivateKeyXMLFile);
        }

        /// <summary>
        /// Open a connection to the reader
        /// </summary>
        /// <returns>connection</returns>
        public IConnection Open(string connectionstring, CommunicationProtocol protocol)
        {
            // Protocol is set before the connection opens so the command thread serializes from
            // the first message; for XMLRSA the current Passphrase value is passed to
            // Crypt.ImportRSAKeyPair before connecting.
            Protocol = protocol;
            if (Protocol == CommunicationProtocol.XMLRSA)
            {
                Crypt.ImportRSAKeyPair(Passphrase);
            }
            return Open(connectionstring);
        }

        /// <summary>
        /// Opens the connection.
        /// </summary>
        /// <returns>the connection</returns>
        public IConnection Open(string connectionstring)
        {
            // Connected state and printer state are cleared first, so a failed open leaves
            // IsConnected false and State Undefined.
            IsConnected = false;
            State = PrinterState.Undefined;

            // Picks the transport from the string: a case-insensitive "tcpip" prefix selects TCP,
            // a case-sensitive "rs232" anywhere selects serial, and an existing file path selects
            // file input; if none matches, Connection keeps its previous value.
            if (connectionstring.ToLower(CultureInfo.InvariantCulture).StartsWith("tcpip", StringComparison.Ordinal))
            {
                Connection = new TCPConnection();
            }
            else if (connectionstring.Contains("rs232"))
            {
                Connection = new SerialConnection();
            }
            else if (File.Exists(connectionstring))
            {
                Connection = new FileConnection();
            }

            // Fresh buffers and queues drop any bytes, pending responses and queued commands left
            // over from an earlier connection.
            _staging = new ConcurrentQueue<byte>();
            PendingMessages = new Dictionary<CommandMessage, IMessage>();
            IMessageQueue = new ConcurrentQueue<CommandMessage>();
            ConnectionString = connectionstring;

            // Each handler is removed before it is added, so reopening on the same connection
            // object never attaches it twice and each event fires once per occurrence.
            Connection.OutOfBandErrorEvent -= OnOutOfBandError;
            Connection.OutOfBandErrorEvent += OnOutOfBandError;

            Connection.DataReceived -= DataReceived;
            Connection.DataReceived += DataReceived;

            Connection.Disconnected -= Disconnected;
            Connection.Disconnected += Disconnected;

            // Returns null when the transport refuses to open; in that case the worker threads are
            // not started and Idle is left as it was.
            if (!Connection.Open(connectionstring)) return null;

            // Resets the parser state and the staging buffer before any data from the new link is
            // processed.
            Initialize();

            IsConnected = Connection.IsConnected;

            // Both worker threads loop only while IsConnected is true, so they are started only
            // after a successful connect.
            if (IsConnected)
            {
                StartCommands();
                StartNotifications();
            }

            Idle = true;
            return Connection;
        }

        /// <summary>
        /// Closes the device.
        /// </summary>
        public void CloseDevice(bool raiseOnClosingEvent = true)
        {
            // Subscribers to OnClosing run while the connection is still open; ResetConnection
            // passes false to skip this and OnConnectionClosed.
            if (raiseOnClosingEvent)
            {
                OnClosing?.Invoke(this, null);
            }

            try
            {
                // Exceptions from closing the transport are swallowed so the local state below is
                // reset in every case.
                Connection?.Close();
            }
            catch (Exception)
            {
            }

            // Clearing IsConnected ends the while loops of SendCommandsThread and
            // SendNotificationsThread, and setting Connection to null makes Disconnected and
            // DataReceived return early.
            IsConnected = false;
            Connection = null;

            if (raiseOnClosingEvent)
            {
                OnConnectionClosed?.Invoke(this, null);
            }

            // Clears the staging buffer, replaces the command and response stores with empty ones,
            // and nulls both thread fields so the next Open starts new worker threads.
            Thread.Sleep(1);
            _staging.Clear();
            PendingMessages = new Dictionary<CommandMessage, IMessage>();
            IMessageQueue = new ConcurrentQueue<CommandMessage>();
            _threadCommands = null;
            _threadNotifications = null;
            Idle = true;
        }

        /// <summary>
        /// Resets the connection.
        /// </summary>
        public void ResetConnection()
        {
            // Parser state is reset before the check, so it happens even when there is no
            // connection to reopen.
            Initialize();
            if (Connection != null)
            {
                // The lock holds the connection object taken at entry, even after CloseDevice sets
                // the field to null, so two concurrent resets of the same connection run one after
                // the other.
                lock (Connection)
                {
                    try
                    {
                        // Closes without raising OnClosing or OnConnectionClosed, then reopens
                        // with the stored ConnectionString; exceptions from either step are
                        // swallowed, so a failed reopen leaves IsConnected false.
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

        /// <summary>
        /// Sends a CommandMessage
        /// </summary>
        /// <param name="message">the CommandMessage</param>
        /// <param name="awaitingResponse">flag if a response is expected</param>
        /// <param name="timeoutMs">optional timeout in ms</param>
        /// <returns>the response if awaitingResponse = true</returns>
        internal IMessage Send(CommandMessage message, int timeoutMs = 0, bool awaitingResponse = true)
        {
            // The settings travel with the message so SendCommandsThread knows whether to wait for
            // a reply and for how long; a timeoutMs of 0 becomes the 4000 ms default.
            message.ResponseExpected = awaitingResponse;
            if (timeoutMs == 0) timeoutMs = TIMEOUT_MS_DEFAULT;
            message.TimeoutMs = timeoutMs;
            IMessageQueue.Enqueue(message);

            // Fire-and-forget commands return null at once; the command thread still writes them
            // in queue order.
            if (!awaitingResponse) return null;

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The wait is timeoutMs times CMD_RETRIES, covering every write attempt the command
            // thread may make; with the defaults 4000 × 1 gives 4000 ms, polled about once per
            // millisecond.
            while (sw.ElapsedMilliseconds < timeoutMs * CMD_RETRIES)
            {
                try
                {
                    // The no-connection exception is caught just below, so a lost link does not
                    // end the wait early and the call fails only when the time runs out.
                    if (!IsConnected)
                    {
                        throw new Exception("Message send error: no connection");
                    }

                    // SendCommandsThread adds the entry only after the command has been written
                    // and its reply handled, so its presence means the round trip is finished.
                    if (PendingMessages.ContainsKey(message))
                    {
                        var data = PendingMessages[message].GetBytes();

                        // Returns a new ResponseMessage rebuilt from the stored reply's bytes,
                        // with its Error copied over, and removes the entry so the dictionary does
                        // not keep finished commands.
                        ResponseMessage m1 = new ResponseMessage(data, false) { Error = PendingMessages[message].Error };

                        PendingMessages.Remove(message);

                        return m1;
                    }
                }
                catch (Exception)
                {
                    
                }

                Thread.Sleep(1);
            }

            // Raises OnCommandError before throwing, so subscribers learn of the timeout even when
            // the caller catches the exception.
            OnCommandError?.Invoke(this, null);
            throw new Exception("No response received in " + timeoutMs + "ms " + message.Command);
        }
        #endregion

        #region Logic
        internal void Initialize()
        {
            // Runs under the staging lock so the buffer clear and the flag resets happen together
            // before the next parse.
            lock (_staging)
            {
                Idle = true;
                _parserDisabled = false;
                _staging.Clear();
                // The raw parser starts over looking for a magic byte, which discards any
                // half-read frame.
                _readerFlag = ReaderFlags.ReadMagic;
                _isParsing = false;
            }
        }

        internal void Send(byte[] payLoad)
        {
            var b = Encoding.UTF8.GetString(payLoad);

            PacketData pLocal;

            // RAW wraps the payload in a framed packet, while JSON, XML and XMLRSA text is written
            // unchanged; any other protocol value throws.
            switch (Protocol)
            {
                case CommunicationProtocol.RAW:
                    // The magic byte is 128 plus Packet.ProtocolNumber, the same value Parse_Raw
                    // looks for at the start of incoming frames.
                    pLocal = new PacketData
                    {
                        Magic = (byte)(128 + Packet.ProtocolNumber),
                        Flags = 0,
                        Length = payLoad.Length,
                        Payload = payLoad
                    };
                    // Bit 0x80 of the flags byte marks an encrypted packet, and Parse_Raw checks
                    // the same bit on received frames.
                    if (CurrentEncryption == Encryption.RijndaelManaged)
                    {
                        pLocal.Flags = (byte)(pLocal.Flags | (byte)0x80);
                    }

                    // The packet bytes are split into chunks of at most MaxPacketBytes, with a 1
                    // ms pause after each write.
                    foreach (byte[] p in new Packet(pLocal).GetBytes().SplitByteArray(MaxPacketBytes))
                    {
                        Connection?.Send(p);
                        Thread.Sleep(1);
                    }

                    break;
                case CommunicationProtocol.JSON:
                case CommunicationProtocol.XML:
                case CommunicationProtocol.XMLRSA:
                    Connection?.Send(payLoad);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Disconnected(object sender, EventArgs e)
        {
            // After CloseDevice has set Connection to null, a late disconnect from the transport
            // raises no second OnConnectionClosed.
            if (Connection == null)
                return;

            OnConnectionClosed?.Invoke(this, null);
        }

        private void DataReceived(object sender, EventArgs e)
        {
            // Ignores data events that arrive after CloseDevice.
            if (Connection == null) return;

            try
            {
                int available = Connection.AvailableBytes;

                // A parse also runs with no new bytes when at least a header's worth is still
                // staged, so data left by an earlier partial parse is tried again.
                if (available > 0 || _staging.Count >= HEADER_LENGTH)
                {
                    if (available > 0)
                    {
                        // Reads everything the transport reports as available and appends it to
                        // the end of the staging queue.
                        byte[] buffer = new byte[available];
                        Connection.Read(ref buffer, 0);

                        if (buffer.Length >= 0)
                        {
                            _staging.Enqueue(buffer);
                        }
                    }

                    // Skips parsing while it is disabled or while another parse is running; the
                    // bytes stay staged for the next call.
                    if (!_parserDisabled && !_isParsing) Parse();
                }
            }
            catch (System.Exception)
            {
                // Wichtig: Lösche Empfangsdaten falls Fehler auftaucht, ansonsten crashed das Program bei nächster Antwort. (Dies kann dann aber auch im Programm nicht mehr abgefangen werden, da der Crash in einem anderen Thread statt findet...)
                _staging.Clear();
                // Putting the reader back to ReadMagic and clearing the parsing flag as well means
                // the next DataReceived starts parsing fresh instead of skipping because
                // _isParsing is stuck.
                _readerFlag = ReaderFlags.ReadMagic;
                _isParsing = false;
            }
        }

        private bool Parse()
        {
            bool ret = false;

            // Marks the run so DataReceived will not start another parse and the notifications
            // thread waits until this one is done.
            _isParsing = true;
            
            // Nothing is parsed until more than five bytes are staged; the first five, as UTF-8
            // text, are enough to test for the "<?xml" or "{" prefix.
            if (_staging.Count > 5)
            {
                string bytesString = Encoding.UTF8.GetString(_staging.Take(5).ToArray());
                

                // Each parser sets _isParsing to false only when it has handled the buffer, so a
                // later parser runs only if the earlier ones did not recognize the data; the
                // result comes from the last parser that ran.
                ret = Parse_XML(bytesString);
                if (_isParsing) ret = Parse_Json(bytesString);
                if (_isParsing) ret = Parse_Raw(bytesString);
            }

            _isParsing = false;
            return ret;
        }

        private bool Parse_Raw(string bytesString)
        {
            bool ret = false;

            // The raw header is only searched for once at least HEADER_LENGTH bytes are staged.
            var stagecnt = _staging.Count >= HEADER_LENGTH;

            PacketData p1 = new PacketData();
            if (_readerFlag == ReaderFlags.ReadMagic && stagecnt)
            {
                p1 = new PacketData();
                int index = 0;
                // Works on a copy of the queue so the loop can index ahead; the magic byte takes
                // the next byte as flags and moves on to length reading.
                var staging = _staging.ToList();
                foreach (byte b in staging)
                {
                    if (b == 128 + Packet.ProtocolNumber && _readerFlag == ReaderFlags.ReadMagic)
                    {
                        if (staging.Count >= HEADER_LENGTH && b != 0)
                        {
                            p1.Magic = (byte)(128 + Packet.ProtocolNumber);
                            p1.Flags = staging[index + 1];
                            _readerFlag = ReaderFlags.ReadLength;
                        }
                    }
                    else if (_readerFlag == ReaderFlags.ReadLength)
                    {
                        // Reads the length as ASCII decimal digits starting at byte offset
                        // HEADER_LENGTH of the buffer, up to the first '\0'; for example the bytes
                        // "42\0" give a length of 42.
                        string arrayString = Encoding.ASCII.GetString(staging.Skip(HEADER_LENGTH).ToArray());

                        p1.Length = 0;
                        int.TryParse(arrayString.Split(_nullchar)[0], out p1.Length);

                        // A positive length with its terminator present moves on to the payload;
                        // otherwise the state goes back to ReadMagic, and a length of 0 or one
                        // that cannot be parsed also empties the staging buffer.
                        if (p1.Length > 0 && arrayString.IndexOf(_nullchar) >= 0)
                        {
                            _payloadLength = p1.Length;
                            _readerFlag = ReaderFlags.ReadPayload;
                            break;
                        }

                        _readerFlag = ReaderFlags.ReadMagic;
                        if (p1.Length == 0) _staging.Clear();
                        break;
                    }

                    index++;
                }
            }

            if (_readerFlag == ReaderFlags.ReadPayload)
            {
                var readPayload = _staging.ToList();

                var ss = Encoding.UTF8.GetString(readPayload.ToArray());

                // The frame is complete once the buffer holds header + payload + length digits +
                // terminator; for a length of 42 that is 2 + 42 + 2 + 1 = 47 bytes, and until then
                // the state stays ReadPayload for the next call.
                if (readPayload.Count >= HEADER_LENGTH + _payloadLength + _payloadLength.ToString().Length + 1)
                {
                    int lengthPosition = _payloadLength.ToString().Length + 1;
                    // The payload starts after the two header bytes and the digits with their
                    // terminator, so with a length of 42 it is bytes 5 to 46.
                    p1.Payload = _staging.ToArray().Skip(HEADER_LENGTH + lengthPosition).Take(_payloadLength)
                        .ToArray();

                    p1.Flags = readPayload[1];
                    // Payloads with flag bit 0x80 are decrypted, and the length is updated to the
                    // decrypted size before the Packet is built.
                    if ((p1.Flags & 0x80) > 0)
                    {
                        p1.Payload = Crypt.DefInstance.Decrypt(p1.Payload);
                        p1.Length = p1.Payload.Length;
                    }

                    Packet p2 = new Packet(p1);
                    // Only the bytes of this frame are removed from the front, so data belonging
                    // to a following frame stays staged.
                    _staging.Dequeue(HEADER_LENGTH + _payloadLength + lengthPosition);
                    ret = ProcessMessage(p2.Message);
                    _readerFlag = ReaderFlags.ReadMagic;
                }
            }
            _isParsing = false;
            return ret;
        }

        private bool Parse_XML(string bytesString)
        {
            bool ret = false;

            byte[] bytes = _staging.ToArray();
            var buffer = Encoding.UTF8.GetString(bytes);

            // Handles the buffer only when it starts with "<?xml" and its last byte is '>', so a
            // document still arriving is left staged and the raw parser gets a turn.
            if (bytesString.StartsWith(XML_DELIMITER, StringComparison.Ordinal) &&
                bytes[bytes.Length - 1] == XML_DELIMITER_END)
            {
                // Splitting on the declaration gives one piece per document; empty pieces, such as
                // the one before the first declaration, are skipped.
                foreach (string a in buffer.Split(new[] { XML_DELIMITER }, StringSplitOptions.None))
                {
                    if (a.Length == 0) continue;

                    string localb = (XML_DELIMITER + a);

                    // Removes exactly the UTF-8 byte count of this document, declaration included,
                    // from the front of the staging queue.
                    _staging.Dequeue(Encoding.UTF8.GetBytes(XML_DELIMITER + a).Length);

                    // Encrypted documents are decrypted first so the root element checks below see
                    // the plain XML.
                    if (localb.Contains("<EncryptedData"))
                    {
                        localb = localb.XMLDecrypt();
                    }

                    IMessage message = null;
                    // The root element decides the type: RESPONSE or Notification; any other
                    // document leaves message null, and ProcessMessage then returns false for it.
                    if (localb.Contains("<RESPONSE"))
                    {
                        message =
                            new ResponseMessage(
                                (RESPONSE)
                                new XmlSerializer(typeof(RESPONSE)).Deserialize(new StringReader(localb)));
                    }
                    else if (localb.Contains("<Notification"))
                    {
                        message =
                            new NotificationMessage(
                                (Notification)
                                new XmlSerializer(typeof(Notification)).Deserialize(new StringReader(localb)));
                    }

                    ret = ProcessMessage(message);
                }
                // Clearing the flag tells Parse that XML handled the buffer, so JSON and raw
                // parsing are skipped.
                _isParsing = false;
            }

            return ret;
        }

        private bool Parse_Json(string bytesString)
        {
            bool ret = false;

            byte[] bytes = _staging.ToArray();
            var buffer = Encoding.UTF8.GetString(bytes);

            // Handles the buffer only when it starts with "{" and ends with "}", which is the JSON
            // counterpart of the XML check.
            if (bytesString.StartsWith(JSON_DELIMITER, StringComparison.Ordinal) &&
                bytes[bytes.Length - 1] == JSON_DELIMITER_END)
            {
                // SplitJson drops the opening brace of each object, so it is put back here; the
                // byte count removed is that of the full object.
                foreach (string a in SplitJson(buffer))
                {
                    if (a.Length == 0) continue;

                    string localb = (JSON_DELIMITER + a);

                    // The bytes are removed before deserializing, so an object that fails to
                    // deserialize is dropped and does not block the ones after it.
                    _staging.Dequeue(Encoding.UTF8.GetBytes(JSON_DELIMITER + a).Length);

                    IMessage message = null;
                    try
                    {
                        // The type is decided by key names in the text: RESPONSE_ID means a
                        // response and NotificationType a notification; other objects produce no
                        // message.
                        if (localb.Contains("RESPONSE_ID"))
                        {
                            message = new ResponseMessage(localb.Deserialize<RESPONSE>());
                        }
                        else if (localb.Contains("NotificationType"))
                        {
                            message =
                                new NotificationMessage
                                (localb.Deserialize<Notification>());
                        }

                        if (message != null)
                        {
                            ret = ProcessMessage(message);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                _isParsing = false;
            }

            return ret;
        }

        /// <summary>
        /// Splits the buffer before each '{' that opens a message (outside strings and nested objects);
        /// a last message still open is left out, to be read when the rest arrives.
        /// </summary>
        private static IEnumerable<string> SplitJson(string buffer)
        {
            // depth counts open braces outside string literals, and inString and escaped keep
            // braces and quotes inside strings from being counted.
            int depth = 0, start = 0;
            bool inString = false, escaped = false;
            for (int i = 0; i < buffer.Length; i++)
            {
                char c = buffer[i];
                if (inString)
                {
                    if (escaped) escaped = false;
                    else if (c == '\\') escaped = true;
                    else if (c == '"') inString = false;
                }
                else if (c == '"') inString = true;
                else if (c == '}') depth--;
                else if (c == '{' && depth++ == 0)
                {
                    yield return buffer.Substring(start, i - start);
                    start = i + 1;
                }
            }
            // For example {"a":1}{"b":2} yields "", "a":1} and "b":2}; if the last object's
            // closing brace had not arrived, depth would be non-zero and that piece would not be
            // yielded.
            if (depth == 0) yield return buffer.Substring(start);
        }

        private bool ProcessMessage(IMessage message)
        {
            //raise the event
            if (message == null) return false;
            // The message first processes itself and is logged when logging is enabled, then every
            // decoded message, whatever its type, is raised through OnPacketRecieved.
            message.ProcessMessage();

            //log data
            if (LogFileEnabled) message.Log();

              OnPacketRecieved?.Invoke(this, message);

            if (message.Messagetype == Messagetypes.Notification)
            {
                // Notifications go into _cachedList for the notifications thread to raise as
                // events, and into Commands.Notifications as a history capped at
                // MaxNotificationListSize.
                lock (_cachedList)
                {
                    _cachedList.Add(message);
                }

                Commands.Notifications.Add(message);

                lock (Commands.NotificationsLock)
                {
                    // Each call removes at most the single oldest entry, which is enough because
                    // each call adds only one.
                    if (Commands.Notifications.Count > MaxNotificationListSize)
                        Commands.Notifications.RemoveAt(0);
                }
            }
            else if (message.Messagetype == Messagetypes.Response)
            {
                // Setting _message is what ends the wait in SendCommandsThread; the cast assumes
                // every response is a ResponseMessage.
                _responseMessage = message;
                _message = (ResponseMessage)message;
                OnResponseRecieved?.Invoke(this, message);
            }
            else if (message.Messagetype == Messagetypes.ErrorResponse)
            {
                _responseMessage = message;
                _message = (ResponseMessage)message;
                // Error responses raise OnError before OnResponseRecieved, and they fill _message
                // just like a normal response, so the waiting command still completes.
                OnError?.Invoke(this, message);
                OnResponseRecieved?.Invoke(this, message);
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Event driven error handler for out of band errors
        /// </summary>
        public event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorOccured;

        /// <summary>
        /// Method to raise the error events.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="eventArgs">The <see cref="Quavedex.SLIcAPI.Connection.OutOfBandErrorEventArgs"/> instance containing the event data.</param>
        private void OnOutOfBandError(object sender, OutOfBandErrorEventArgs eventArgs)
        {
            // Forwards transport errors with this instance as the sender; nothing happens when
            // there are no subscribers.
            if (OutOfBandErrorOccured != null)
                OutOfBandErrorOccured(this, eventArgs);
        }

        /// <summary>
        /// Returns the string by given key depending on the current culture
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="culture">the culture</param>
        /// <returns>the string</returns>
        public static string GetString(string key, CultureInfo culture)
        {
            string ret = key;

            try
            {
                // Falls back to the key itself when the resource lookup throws or returns null or
                // an empty string.
                ret = SLIcRes.ResourceManager.GetString(key, culture);
            }
            catch (Exception)
            {
            } 
            
            if (string.IsNullOrEmpty(ret)) ret = key;

            return ret;
        }

        /// <summary>
        /// Rises logevents
        /// </summary>
        public void RaiseLogEvent(string log)
        {
            // Empty messages and calls with no subscribers are ignored; a null message is not
            // filtered out and reaches the handlers.
            if (log == "" || OnLog == null) return;

            OnLog(this, log);
        }

        #region AsyncTasks

        /// <summary>
        /// Start worker thread
        /// </summary>
        private void StartCommands()
        {
            // A new worker starts only when the thread field is null, which CloseDevice ensures;
            // the task stores its own thread in the field once it begins running.
            if (_threadCommands == null)
                Task.Factory.StartNew(() =>
                {
                    // current thread
                    _threadCommands = Thread.CurrentThread;
                    SendCommandsThread();
                });
        }

        /// <summary>
        /// sends commands to Device
        /// </summary>
        private void SendCommandsThread()
        {
            // Runs until IsConnected turns false, handling at most one command per pass with a 10
            // ms pause between passes.
            while (IsConnected)
            {
                try
                {
                    // The queue lock is held for the whole round trip, so commands are written and
                    // answered strictly one at a time.
                    lock (IMessageQueue)
                    {
                        if (IMessageQueue.ToList().Count > 0)
                        {
                            CommandMessage cmdMessage = IMessageQueue.Dequeue();
                            OnCommandSend?.Invoke(this, cmdMessage);

                            // Clearing the slot before writing means a response already sitting in
                            // it cannot be matched to this command.
                            _message = null;

                            // Each attempt writes the command again and waits up to its TimeoutMs
                            // for ProcessMessage to fill _message; the loop stops at the first
                            // reply, or right after the write when no reply is expected.
                            for (int i = 0; i < CMD_RETRIES; i++)
                            {
                                try
                                {
                                    Stopwatch sw = new Stopwatch();
                                    sw.Start();

                                    // A protocol still NotDefined is set to JSON for good at the
                                    // first write.
                                    if(Protocol == CommunicationProtocol.NotDefined) Protocol = CommunicationProtocol.JSON;

                                    switch (Protocol)
                                    {
                                        case CommunicationProtocol.RAW:
                                            Send(cmdMessage.GetBytes());
                                            break;
                                        case CommunicationProtocol.XML:
                                            Send(Encoding.UTF8.GetBytes(cmdMessage.GetXML(false)));
                                            break;
                                        case CommunicationProtocol.JSON:
                                            Send(Encoding.UTF8.GetBytes(cmdMessage.GetJSON()));
                                            break;
                                        case CommunicationProtocol.XMLRSA:
                                            Send(Encoding.UTF8.GetBytes(cmdMessage.GetXML(true)));
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }

                                    if (!cmdMessage.ResponseExpected) break;

                                    if (_message == null)
                                    {
                                        while (sw.ElapsedMilliseconds < cmdMessage.TimeoutMs)
                                        {
                                            if (_message != null)
                                            {
                                                break;
                                            }
                                            Thread.Sleep(1);
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                    
                                    if (_message != null) break;
                                }
                                catch (Exception)
                                {
                                }
                            }

                            // Prevent some NullPointerExceptions
                            try
                            {
                                // A received reply is attached to the command and given a
                                // back-link through BaseMessage; if cmdMessage.ResponseMessage is
                                // still null, that assignment throws, the catch below swallows it,
                                // and no entry goes into PendingMessages, so a waiting Send times
                                // out.
                                if (_message != null)
                                {
                                    cmdMessage.ResponseMessage = _message;
                                }

                                cmdMessage.ResponseMessage.BaseMessage = cmdMessage;

                                _message = null;

                                lock (PendingMessages)
                                {
                                    // Written under the dictionary lock; Send polls this
                                    // dictionary for its own CommandMessage key.
                                    PendingMessages.Add(cmdMessage, (IMessage)cmdMessage.ResponseMessage);
                                }
                            }
                            catch (Exception)
                            {
                            }

                            // Raised once per dequeued command, whether or not a reply was
                            // recorded.
                            OnCommandSendFinish?.Invoke(this,cmdMessage);
                        }
                    }
                }
                catch (Exception)
                {
                }
                
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Start worker thread
        /// </summary>
        private void StartNotifications()
        {
            // Same start pattern as StartCommands: one notifications worker per connection,
            // recreated after CloseDevice nulls the field.
            if (_threadNotifications == null)
                Task.Factory.StartNew(() =>
                {
                    // current thread
                    _threadNotifications = Thread.CurrentThread;
                    SendNotificationsThread();
                });
        }

        /// <summary>
        /// sends commands to Device
        /// </summary>
        private void SendNotificationsThread()
        {
            while (IsConnected)
            {
                try
                {
                    // Draining waits while a parse is running, so notifications are raised between
                    // parse runs.
                    if (!_isParsing)
                    {
                        var l = new List<IMessage>();

                        // Copies and empties the cache under its lock, then raises the events
                        // outside the lock so slow handlers do not hold up ProcessMessage.
                        lock (_cachedList)
                        {
                            foreach (IMessage x in _cachedList)
                            {
                                l.Add(x);
                            }

                            _cachedList.Clear();
                        }

                        foreach (var x in l)
                        {
                            // Both events fire for each notification in arrival order; an
                            // exception from a handler skips the rest of that batch, which is
                            // already gone from the cache.
                            OnNotification?.Invoke(this, (NotificationMessage)x);
                            OnNotificationRecieved?.Invoke(this, x);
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

        #region JSON

        /// <summary>
        /// A JSON message is taken to start with this character, and the buffer must end with the
        /// closing brace below before Parse_Json handles it.
        /// </summary>
        private readonly string JSON_DELIMITER = "{";
        private readonly char JSON_DELIMITER_END = '}';

        #endregion

        #region XML
        /// <summary>
        /// Five characters long, matching the five-byte prefix that Parse reads; both this marker
        /// and the closing '&gt;' must be present before Parse_XML handles a buffer.
        /// </summary>
        private readonly string XML_DELIMITER = "<?xml";
        private readonly char XML_DELIMITER_END = '>';
        #endregion
    }
}
