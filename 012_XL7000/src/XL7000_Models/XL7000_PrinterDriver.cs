/*
 * The XL7000 printer driver as far as its service dialog (XL7000PrintForm) and a host use it: it
 * opens the SLIc client (Api) on an SLIc connection string (tcpip://host:port or rs232://COMn:...),
 * answers the PrinterDriver members the dialog reads (status, pending errors, configuration keys,
 * their types and values, the printer clock, the post-view image, print trigger) over that client,
 * and opens the dialog from ShowPrinterDialog. Failures of the printer are logged; each member then
 * answers as the PrinterDriver base does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrinterDriverDLL;
using Quavedex.SLIcAPI;
using Quavedex.SLIcAPI.Messages;
using Logger = Tortalin.Common.Logging.Logger;
using XL7000.XL7000_Resources.HelpWrappers;

namespace XL7000.XL7000_Models
{
    public class XL7000_PrinterDriver : PrinterDriver
    {
        private const string DATE_FORMAT = "yyyyMMddHHmmss";
        private SLIcAPI _api;

        /// <summary>
        /// The printer settings the dialog keeps apart from the configuration keys: the clock.
        /// </summary>
        public struct strucProperties
        {
            public DateTime Date;
            public DateTime Time;
        }

        /// <summary>
        /// Type and string of the last CreateConnection, so the dialog can connect again.
        /// </summary>
        public class PrinterConnection
        {
            public string ConnectionType { get; internal set; }
            public string ConnectionString { get; internal set; }
        }

        public SLIcAPI Api => _api ?? (_api = new SLIcAPI());

        /// <summary>
        /// Null until CreateConnection is called.
        /// </summary>
        public PrinterConnection Connection { get; private set; }

        public bool IsSerialConnected => _api?.ConnectionString != null && _api.ConnectionString.StartsWith("rs232", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// True while the printer echoes a "#".
        /// </summary>
        public override bool IsConnected
        {
            get
            {
                try
                {
                    return _api != null && _api.IsConnected && Conversion.BytesToString(_api.Methods.Echo(new[] { (byte)'#' })) == "#";
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public string Firmware => DeviceInfo(SLIcAPI.DeviceInfoKey.Version);

        /// <summary>
        /// The number of the first pending error, "00" when there is none.
        /// </summary>
        public override string ErrorStatus
        {
            get
            {
                try
                {
                    var errors = Api.Methods.Errors_Get();
                    return errors.Count > 0 ? errors[0].ErrorNumber : "00";
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
                return base.ErrorStatus;
            }
        }

        public override bool CreateConnection(string conType, string sConnectionString)
        {
            Connection = new PrinterConnection { ConnectionType = conType, ConnectionString = sConnectionString };
            try
            {
                return Api.Open(sConnectionString) != null && Api.IsConnected;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return false;
        }

        public override bool DestroyConnection()
        {
            _api?.CloseDevice();
            _api = null;
            return true;
        }

        public override void ShowPrinterDialog(PrinterAction action)
        {
            var formPrint = new XL7000PrintForm(this);
            formPrint.ShowDialog();
        }

        /// <summary>
        /// The first pending error as "module - code - text", else the loaded label.
        /// </summary>
        public override string RequestStatus()
        {
            try
            {
                var errors = Api.Methods.Errors_Get();
                if (errors.Count > 0)
                    return errors[0].Module + " - " + errors[0].ErrorCode + " - " + errors[0].Text;
                return Api.Methods.DeviceInfo_GetString(SLIcAPI.DeviceInfoKey.LabelName);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return base.RequestStatus();
        }

        /// <summary>
        /// One line per pending error, "[number] module: text detail"; only those with errorId's
        /// number when one is given.
        /// </summary>
        public override string GetPrinterErrors(string errorId = "")
        {
            try
            {
                return string.Join(Environment.NewLine, Api.Methods.Errors_Get()
                    .Where(e => errorId == "" || e.ErrorNumber == errorId)
                    .Select(e => ("[" + e.ErrorNumber + "] " + e.Module + ": " + e.Text + " " + e.Detail).Trim()));
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return base.GetPrinterErrors(errorId);
        }

        public override string ResetErrors()
        {
            try
            {
                Api.Methods.Errors_Reset();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return "";
        }

        public override bool TriggerPrint()
        {
            try
            {
                return Api.Methods.TriggerPrint().Error.ID == SLIcAPI.Error.NoError;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return base.TriggerPrint();
        }

        /// <summary>
        /// The printer clock as yyyyMMddHHmmss; DateTime.MinValue's when it cannot be read.
        /// </summary>
        public override string RequestPrinterDateTime()
        {
            var clock = DeviceInfo(SLIcAPI.DeviceInfoKey.Date);
            return DateTime.TryParseExact(clock, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out _) ? clock : DateTime.MinValue.ToString(DATE_FORMAT);
        }

        public override string SetPrinterDateTime(string sValue)
        {
            try
            {
                Api.Methods.Date_Set(sValue);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return "";
        }

        public strucProperties ReadPrinterProperties()
        {
            var clock = DateTime.ParseExact(RequestPrinterDateTime(), DATE_FORMAT, CultureInfo.InvariantCulture);
            return new strucProperties { Date = clock, Time = clock };
        }

        /// <summary>
        /// Nothing is left to send: the dialog writes the clock with SetPrinterDateTime when a picker
        /// changed, and all other printer settings are configuration keys (SetConfiguration).
        /// </summary>
        public void SavePrinterProperties(strucProperties printerProperties, bool advancedSettings = false)
        {
        }

        public override Bitmap RequestPostViewImage(ProgressBar optionalProgressBar, int head)
        {
            try
            {
                return new Bitmap(new MemoryStream(Api.Methods.Label_Postview()));
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return base.RequestPostViewImage(optionalProgressBar, head);
        }

        public override List<string> RequestConfigurationKeys()
        {
            try
            {
                return Api.Methods.Config_List_String().ToList();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return base.RequestConfigurationKeys();
        }

        public override byte[] RequestConfigurationValueType(string configKey)
        {
            try
            {
                return Data(Api.Commands.Config_Type(configKey));
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return base.RequestConfigurationValueType(configKey);
        }

        /// <summary>
        /// SLIc types: flags idle only, restart required and debug, then name, type range, unit and
        /// default value, each ended by a zero byte.
        /// </summary>
        public override CONFIG_TYPE GetConfigType(string configKey, byte[] bytes)
        {
            var parts = Separate(bytes.Skip(3).ToArray(), new byte[] { 0 });
            return new CONFIG_TYPE
            {
                IDLE_ONLY = bytes[0] != 0,
                RESTART_NEEDED = bytes[1] != 0,
                DEBUG = bytes[2] != 0,
                NAME = configKey,
                TYPE_RANGE = Encoding.UTF8.GetString(parts[1]),
                UNIT = Encoding.UTF8.GetString(parts[2]),
                DEFAULT_VALUE = parts[3]
            };
        }

        public override string GetString(string key, CultureInfo culture)
        {
            return SLIcAPI.GetString(key, culture);
        }

        public override byte[] RequestConfiguration(string configKey)
        {
            try
            {
                return Data(Api.Commands.Config_Get(configKey));
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return base.RequestConfiguration(configKey);
        }

        /// <summary>
        /// Returns the value the printer took; nothing when it refused it.
        /// </summary>
        public override byte[] SetConfiguration(string configKey, byte[] newValue)
        {
            try
            {
                return Data(Api.Commands.Config_Set(configKey, newValue));
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return new byte[0];
        }

        private string DeviceInfo(SLIcAPI.DeviceInfoKey key)
        {
            try
            {
                return Api.Methods.DeviceInfo_GetString(key);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            return "";
        }

        /// <summary>
        /// An error answer carries no data.
        /// </summary>
        private static byte[] Data(IMessage answer)
        {
            return answer.Error.ID == SLIcAPI.Error.NoError ? answer.GetData() : new byte[0];
        }
    }
}
