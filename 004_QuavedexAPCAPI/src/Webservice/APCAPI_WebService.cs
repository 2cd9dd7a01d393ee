/*
 * Hosts a command interface over HTTP as a WCF service and connects each incoming command to a
 * handler on the owning API object. InitWebService validates the address, builds a ServiceHost
 * around one shared MLIService instance, adds the endpoint, validator and metadata/debug
 * behaviors, and opens it. If opening fails, it registers an HTTP URL reservation for the current
 * Windows user through an elevated netsh call, then builds a fresh host and tries once more.
 * CloseWebService has to run before a restart, because the static initialized flag blocks a second
 * start while a host is open.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Windows.Forms;

// ReSharper disable RedundantUsingDirective

#endregion

namespace Quavedex.APCAPI.Webservice
{
    /// <summary>
    /// Owns at most one ServiceHost at a time. It keeps the credentials and API object from the
    /// last InitWebService call.
    /// </summary>
    internal class Webservice
    {
        #region Vars

        /// <summary>
        /// Static, so every instance of this class shares it. If another instance has a host open,
        /// this instance's InitWebService returns false until that host is closed.
        /// </summary>
        private static bool _serviceInitialized;
        /// <summary>
        /// A single service object passed to every ServiceHost built here, so WCF serves all calls
        /// with this one instance. The event subscriptions made once in AddServiceHandlers
        /// therefore stay in place across restarts.
        /// </summary>
        private readonly MLIService _webservice = new MLIService();
        public string Password = "";
        public string UserName = "";
        private ServiceHost _serviceHost;
        private bool _handlersAdded;

        public APCAPI Api { get; private set; }

        #endregion

        private static bool IsAdministrator()
        {

            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Returns true only when a host was opened during this call. It returns false for a
        /// relative or non-HTTP(S) path, for a description that already has a
        /// ServiceMetadataBehavior, or when both open attempts throw. In the last case the
        /// exception is logged rather than rethrown.
        /// </summary>
        internal bool InitWebService(APCAPI api, string webServicePath = "http://localhost:9090/MLI",
                                     string userName = "pi", string password = "pi")
        {
            UserName = userName;
            Password = password;
            Api = api;
            // Shuts down a host that is already open first, so the flag check below does not stop
            // a restart with new settings.
            CloseWebService();

            if (!_serviceInitialized)
            {
                Uri uri;

                try
                {
                    if (
                        Uri.TryCreate(webServicePath, UriKind.Absolute, out uri) &&
                        (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    {
                        uri = new Uri(webServicePath);

                        // Drops any earlier host that CloseWebService left alone because it was
                        // not in the Opened state.
                        if (_serviceHost != null) _serviceHost.Abort();
                        _serviceHost = new ServiceHost(_webservice, uri);

                        var basicHttp = new BasicHttpBinding();
                        basicHttp.Security.Mode = BasicHttpSecurityMode.None;
                        basicHttp.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;

                        _serviceHost.AddServiceEndpoint(typeof (ICommands), basicHttp, "");
                        _serviceHost.Credentials.UserNameAuthentication.UserNamePasswordValidationMode =
                            UserNamePasswordValidationMode.Custom;
                        _serviceHost.Credentials.UserNameAuthentication.CustomUserNamePasswordValidator =
                            new ServiceValidator(userName, password);
                        AddServiceHandlers();

                        // The rest of the setup and the Open call run only when no metadata
                        // behavior is present yet. This enables WSDL over HTTP GET on the base
                        // address.
                        var smb = _serviceHost.Description.Behaviors.Find<ServiceMetadataBehavior>();
                        if (smb == null)
                        {
                            smb = new ServiceMetadataBehavior {HttpGetEnabled = true};
                            _serviceHost.Description.Behaviors.Add(smb);
                            // Takes out the ServiceDebugBehavior that the host description holds
                            // and adds one that sends exception details back in faults. First
                            // throws if no such behavior exists, and the outer catch logs that
                            // case.
                            _serviceHost.Description.Behaviors.Remove(
                                _serviceHost.Description.Behaviors.First(
                                    x => x.GetType() == typeof (ServiceDebugBehavior)));
                            var sdb = _serviceHost.Description.Behaviors.Find<ServiceDebugBehavior>();
                            if (sdb != null)
                                sdb.IncludeExceptionDetailInFaults = true;
                            else
                            {
                                _serviceHost.Description.Behaviors.Add(new ServiceDebugBehavior
                                                                           {
                                                                               IncludeExceptionDetailInFaults = true
                                                                           });
                            }
                            _serviceHost.Faulted += ServiceHostFaulted;
                            try
                            {
                                _serviceHost.Open();
                                _serviceInitialized = true;
                            }
                            catch (Exception)
                            {
                                // A ServiceHost whose Open failed cannot be opened again, so the
                                // whole host is rebuilt after the URL reservation with the same
                                // endpoint, validator and behaviors. If the second Open throws,
                                // the outer catch handles it.
                                WindowsIdentity id = WindowsIdentity.GetCurrent();
                                if (id != null) GrantPermission(id.Name, uri);
                                _serviceHost.Abort();
                                _serviceHost = new ServiceHost(_webservice, uri);
                                _serviceHost.AddServiceEndpoint(typeof (ICommands), basicHttp, "");
                                _serviceHost.Credentials.UserNameAuthentication.UserNamePasswordValidationMode =
                                    UserNamePasswordValidationMode.Custom;
                                _serviceHost.Credentials.UserNameAuthentication.CustomUserNamePasswordValidator =
                                    new ServiceValidator(userName, password);
                                _serviceHost.Description.Behaviors.Add(new ServiceMetadataBehavior {HttpGetEnabled = true});
                                _serviceHost.Description.Behaviors.Remove<ServiceDebugBehavior>();
                                _serviceHost.Description.Behaviors.Add(new ServiceDebugBehavior
                                                                           {
                                                                               IncludeExceptionDetailInFaults = true
                                                                           });
                                _serviceHost.Faulted += ServiceHostFaulted;
                                _serviceHost.Open();
                                _serviceInitialized = true;
                            }
                        }
                    }

                    return _serviceInitialized;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
            }
            return false;
        }

        /// <summary>
        /// Passes the current Api to the service on every call. The events are subscribed only once
        /// per instance, so they stay bound to the Methods object of the Api given the first time.
        /// Repeated initialisations therefore never cause duplicate handler calls.
        /// </summary>
        private void AddServiceHandlers()
        {
            _webservice.Api = Api;
            if (_handlersAdded) return;
            _handlersAdded = true;
            _webservice.Get_Last_Error += Api.Methods.GET_LAST_ERROR;
            _webservice.Echo += Api.Methods.ECHO;
            _webservice.Get_Version_Information += Api.Methods.GET_VERSION_INFORMATION;
            _webservice.Set_Version_Information += Api.Methods.SET_VERSION_INFORMATION;
            _webservice.SoftReboot += Api.Methods.SOFT_REBOOT;
            _webservice.Retrieve_Diagnostic_Log += Api.Methods.RETRIEVE_DIAGNOSTIC_LOG;
            _webservice.Get_Device_Status += Api.Methods.GET_DEVICE_STATUS;
            _webservice.Get_Pending_Errors += Api.Methods.GET_PENDING_ERRORS;
            _webservice.Get_Print_Info += Api.Methods.GET_PRINT_INFO;
            _webservice.Reset_Errors += Api.Methods.RESET_ERRORS;
            _webservice.Reset_Serialization += Api.Methods.RESET_SERIALIZATION;
            _webservice.Reset_Ribbon_Counter += Api.Methods.RESET_RIBBON_COUNTER;
            _webservice.Device_Info_Get += Api.Methods.DEVICE_INFO_GET;
            _webservice.Device_Info_Listkeys += Api.Methods.DEVICE_INFO_LISTKEYS;
            _webservice.Device_Info_Valuetype += Api.Methods.DEVICE_INFO_VALUETYPE;
            _webservice.Print_Trigger += Api.Methods.PRINT_TRIGGER;
            _webservice.Stop += Api.Methods.STOP;
            _webservice.Label_Postview += Api.Methods.LABEL_POSTVIEW;
            _webservice.Config_Set += Api.Methods.CONFIG_SET;
            _webservice.Config_Get += Api.Methods.CONFIG_GET;
            _webservice.Config_Listkeys += Api.Methods.CONFIG_LISTKEYS;
            _webservice.Config_Valuetype += Api.Methods.CONFIG_VALUETYPE;
            _webservice.Label_Load += Api.Methods.LABEL_LOAD;
            _webservice.Label_Load_Volatile += Api.Methods.LABEL_LOAD;
            _webservice.File_Storage_Put += Api.Methods.FILE_STORAGE_PUT;
            _webservice.File_Storage_Delete += Api.Methods.FILE_STORAGE_DELETE;
            _webservice.File_Storage_List += Api.Methods.FILE_STORAGE_LIST;
            _webservice.File_Storage_Get += Api.Methods.FILE_STORAGE_GET;
            _webservice.List_Labels += Api.Methods.LIST_LABELS;
            _webservice.Label_Exists += Api.Methods.LABEL_EXISTS;
            _webservice.Font_Load += Api.Methods.FONT_LOAD;
            _webservice.Font_Load_Volatile += Api.Methods.FONT_LOAD_VOLATILE;
            _webservice.Font_Storage_Put += Api.Methods.FONT_STORAGE_PUT;
            _webservice.Font_Storage_Delete += Api.Methods.FONT_STORAGE_DELETE;
            _webservice.Font_Storage_List += Api.Methods.FONT_STORAGE_LIST;
            _webservice.Font_Storage_Get += Api.Methods.FONT_STORAGE_GET;
            _webservice.List_Fonts += Api.Methods.LIST_FONTS;
            _webservice.Font_Exists += Api.Methods.FONT_EXISTS;
            _webservice.Variable_Set += Api.Methods.VARIABLE_SET;
            _webservice.Variable_Get += Api.Methods.VARIABLE_GET;
            _webservice.Variable_Listkeys += Api.Methods.VARIABLE_LISTKEYS;
            _webservice.Variable_Delete += Api.Methods.VARIABLE_DELETE;
            _webservice.Ribbon_Clear += Api.Methods.RIBBON_CLEAR;
            _webservice.Raise_Notification += Api.Methods.RAISE_NOTIFICATION;
            _webservice.Notifications_List += Api.Methods.GET_NOTIFICATIONS_LIST;
            _webservice.Reset_Notifications_List += Api.Methods.RESET_NOTIFICATIONS_LIST;
            _webservice.Get_Free_Memory += Api.Methods.GET_FREE_MEMORY;
        }


        /// <summary>
        /// Does nothing when the process already runs as administrator. With showAdmin false, netsh
        /// is started right away. With showAdmin true, it starts only after the user confirms the
        /// dialog.
        /// </summary>
        public static void GrantPermission(string user, Uri baseAddress, bool showAdmin = false)
        {
            if (!IsAdministrator())
            {
                bool reAlaunchAsAdmin = false;
                if (showAdmin) if (MessageBox.Show("WebService application requires admin privilages.", "",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) ==
                    DialogResult.OK) reAlaunchAsAdmin = true;

                if (reAlaunchAsAdmin || !showAdmin)
                {
                    string args = "http add urlacl url=http://+:" +
                                  (baseAddress.Port.ToString(CultureInfo.InvariantCulture)) + baseAddress.LocalPath +
                                  " user=\"" + (user ?? "").Replace("\"", "") + "\"";
                    Logger.Log(new Exception(), args, "");
                    // The runas verb needs UseShellExecute. It asks Windows for elevation, and the
                    // call blocks until netsh has exited, so the reservation exists before the
                    // caller retries Open.
                    var startInfo = new ProcessStartInfo
                                        {
                                            Arguments = args,
                                            UseShellExecute = true,
                                            FileName = "netsh.exe",
                                            Verb = "runas",
                                            WindowStyle = ProcessWindowStyle.Hidden
                                        };

                    Process process = Process.Start(startInfo);
                    process.WaitForExit();
                }
            }
        }


        #region "Service"

        public void ServiceHostFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts only on a host that this instance holds, that is in the Opened state, and while the
        /// static flag is set. A faulted or half-built host is left for InitWebService to abort.
        /// </summary>
        public void CloseWebService()
        {
            if (_serviceHost != null && _serviceInitialized && _serviceHost.State == CommunicationState.Opened)
            {
                _serviceHost.Close();
                _serviceHost = null;
                _serviceInitialized = false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Checks user-name credentials against the single pair given when the host was built.
    /// </summary>
    public class ServiceValidator : UserNamePasswordValidator
    {
        private readonly string _password;

        private readonly string _userName;


        public ServiceValidator(string userName, string password)
        {
            _userName = userName;
            _password = password;
        }

        /// <summary>
        /// Both values need an exact, case-sensitive match. Any mismatch, including a null value on
        /// only one side, throws a SecurityTokenException, which is how WCF rejects the
        /// credentials.
        /// </summary>
        public override void Validate(string userName, string password)
        {
            if (userName != _userName || password != _password)
                throw new SecurityTokenException("Him:) Validation Failed!");
        }
    }
}
