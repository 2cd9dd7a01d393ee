/*
 * Drives a printer's configuration dialog over the PrinterDriver connection, with five outer tabs
 * for status, a per-head post-view image, the stored print formats, the editable parameter lists
 * and a password-guarded service page. Switching tabs or pressing refresh goes through CheckTabs
 * or cmdAuslesen_Click, which read from the printer and fill the controls. GetColumnInfo describes
 * each parameter from the printer's type reply, GetStringFromBytes turns its value into text for
 * lvEdit (vectors are edited in lvEditArray), and GetBytesFromString turns edited text back into
 * bytes. Each edit is recorded in ChangedKeys, which SetSettings later writes to the printer or,
 * on the print-format tab, to the saved settings. Most steps first call CheckConnection, which
 * rebuilds a dropped connection, and then read IsConnected again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Quavedex.APCAPI;
using Tortalin.Common.Logging;
using MaterialSkin.Controls;
using LorbeLia.HelpWrappers;
using LorbeLia.TPModels;
using PrinterDriverDLL;
using PrinterDriverDLL.Components.Forms;
using PrinterDriverDLL.Components.Settings;
using static LorbeLia.LorbeLiaResources.LorbeLiaRes;
using EditableProperties = XL7000.XL7000_Resources.HelpWrappers.EditableProperties;
using Logger = Tortalin.Common.Logging.Logger;

namespace LorbeLia
{
    public partial class PDMLIPrintForm : CustomMaterialRoundedForm
    {
        #region Settings

        /// <summary>
        /// Set true only as the constructor's last step, so the SelectedIndexChanged that cbHead
        /// raises during construction does not request a post-view image.
        /// </summary>
        private readonly  bool _loaded;
        /// <summary>
        /// Fixed at construction from the first connection check. While true, format loading, print
        /// counts, stop commands and the printer's key list are skipped for the life of the form,
        /// even if the connection comes back later.
        /// </summary>
        private readonly  bool _offline;
        /// <summary>
        /// Key names shown on the ordinary parameter tab. GetColumnInfo hides every other key there
        /// and hides exactly these on the Expert tab, so the two tabs split the printer's keys
        /// between them.
        /// </summary>
        private readonly List<string> _userProperties = new List<string>
        {
            Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.SERVICE_MODE_CONTRAST)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.SERVICE_MODE_DELAY)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.SERVICE_MODE_GAP)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.SERVICE_MODE_WIDTH)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.CHECK_BUFFERED_HEAD)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.CHECK_BUFFERED_HEAD_MASK)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.DATETIME)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.DATETIME_FORMAT)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.TIMEZONE_OFFSET)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.DATETIME_UTC_MODE)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.NETWORK_MAC_MODE)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.NETWORK_IP_MODE)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.NETWORK_IP)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.NETWORK_SUBNET_MASK)
            , Enum.GetName(typeof(APCAPI.CONFIGKEY), APCAPI.CONFIGKEY.NETWORK_GATEWAY)
        };
        /// <summary>
        /// Maps the shown description of a parameter row to its key name. Rows are identified only
        /// by their text, so ApplyEdit, ApplyEditArray and ValidateInput look the key up here; when
        /// two keys share a description, the first one added is kept.
        /// </summary>
        private readonly Dictionary<string, string> KVP = new Dictionary<string, string>();
        /// <summary>
        /// Pending edits keyed by parameter name; a later edit of the same key replaces the earlier
        /// record. Cleared whenever a parameter list is rebuilt and read by SetSettings.
        /// </summary>
        public readonly Dictionary<string, strucChangedKeys> ChangedKeys = new Dictionary<string, strucChangedKeys>();
        /// <summary>
        /// Set once the management password was accepted for the Expert tab; the dialog is not
        /// shown again while the form stays open.
        /// </summary>
        private bool _bPwokManage;
        /// <summary>
        /// Same for the service password that guards the outer advanced tab.
        /// </summary>
        private bool _bPwokService;

        /// <summary>
        /// True once ShowOfflineSettings has run, so a failed status read switches to the offline
        /// view only once.
        /// </summary>
        private bool _isOffline;
        /// <summary>
        /// Set by the date picker's ValueChanged handler; SetAdvancedSettings sends the picker date
        /// and time to the printer only when this flag or the time flag is set.
        /// </summary>
        private bool _pickerDate_changed;

        /// <summary>
        /// Last post-view bitmap, kept for cmdSaveBmp; null until a post-view was read.
        /// </summary>
        private Image _postViewImage;

        /// <summary>
        /// Base of the suggested file name when the post-view image is saved.
        /// </summary>
        private string _postViewImageName;
        /// <summary>
        /// Progress window for firmware updates, created on first use and recreated after it was
        /// disposed.
        /// </summary>
        private WaitMessage _printerProgress;
        /// <summary>
        /// Printer properties read by ShowPrinterSettings or ShowAdvancedSettings and written back
        /// by SetPrinterSettings and SetAdvancedSettings.
        /// </summary>
        private NWPrinterDriver.strucProperties _printerProperties;
        /// <summary>
        /// Time picker counterpart of the date flag.
        /// </summary>
        private bool pickerTime_changed;
        /// <summary>
        /// Inner tab shown before the current one, so a refused management password can switch back
        /// to it.
        /// </summary>
        private TabPage previousTab;

        #endregion

        public PDMLIPrintForm(PrinterDriver printerDriver)
        {
            InitializeComponent();

            // Lays the no-restriction label over the quantity box, one pixel down and two to the
            // right; UpdatePrintCount and nmQuantity_ValueChanged show it only while the quantity
            // is zero.
            lblNoQtyRestriction.Top = nmQuantity.Top + 1;
            lblNoQtyRestriction.Left = nmQuantity.Left + 2;

            // The as-cast yields null for any other driver type; CheckConnection then returns
            // false and the form opens in offline mode.
            PrinterDriver = printerDriver as NWIMMLIPD;
            _offline = false;

            // An offline form gets the title suffix, placeholder labels and the settings stored in
            // the document instead of live printer data.
            if (!CheckConnection())
            {
                Text += @" (Offline)";
                ShowOfflineSettings();
                _offline = true;
            }

            ShowPdVersion();

            this.lvEdit.Dock = DockStyle.Fill;
            this.lvEditArray.Dock = DockStyle.Fill;
            this.lvEditArray.Visible = false;
            this.lvEdit.Visible = true;

            if (!_offline)
            {
                // One head entry per character of ActivePrintHeads, numbered from 1, so a
                // three-character string gives the choices 1, 2 and 3. Selecting index 0 raises
                // SelectedIndexChanged, which _loaded still blocks at this point.
                string heads = PrinterDriver.ActivePrintHeads;
                for (int i = 0; i < heads.Length; i++)
                    cbHead.Items.Add(i + 1);
                cbHead.SelectedIndex = 0;
            }

            // The edit and combo box handlers of both lists are attached here and detached again
            // in FormClosing.
            AddHandlers_LvEdit();
            AddHandlers_LvEditArray();

            _loaded = true;
        }

        /// <summary>
        /// Typed access to the driver's own commands: the C10 to C12 requests, formats,
        /// configuration keys and the API object. Null when the form was built with a driver of
        /// another type.
        /// </summary>
        protected NWIMMLIPD PrinterDriver { get; set; }

        private void ShowPdVersion()
        {
            // ProductVersion is the version of the assembly that contains this form, not the
            // printer firmware.
            lbPDVersion.Text = $@"PD-Version : {ProductVersion}";
        }

        /// <summary>
        /// Loads the page that the outer tab control now shows. Indices follow the designer order
        /// and the TabPageName enum: 0 status, 1 post-view, 2 formats, 3 printer settings, 4
        /// advanced. The advanced page asks for the service password only once per form; a refusal
        /// selects tab 0, which raises SelectedIndexChanged again and so loads the status page.
        /// </summary>
        private void CheckTabs()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if ((decimal) tabControl.SelectedIndex == 0)
                    ShowPrinterStatus();
                if ((decimal) tabControl.SelectedIndex == 1)
                    ShowPrinterPostView(cbHead.SelectedIndex);
                if ((decimal) tabControl.SelectedIndex == 2)
                {
                    ShowFormats();
                    UpdatePrintCount();
                }

                if ((decimal) tabControl.SelectedIndex == 3) ShowPrinterSettings();
                else if ((decimal) tabControl.SelectedIndex == 4)
                    if (!_bPwokService)
                        if (ShowPasswordDialog("Service"))
                        {
                            // An accepted password first stops the printer, then loads the
                            // advanced page with layout suspended so its controls are rearranged
                            // in one pass.
                            cmdStop_Click(this, null);
                            _bPwokService = true;
                            SuspendLayout();
                            ShowAdvancedSettings();
                            ResumeLayout();
                        }
                        else
                        {
                            _bPwokService = false;
                            tabControl.SelectedIndex = 0;
                        }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            // Also reached after a logged exception, so the wait cursor is reset in both outcomes.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK. The dialog accepts three passwords.
        /// For "Service" these are the driver's master password and both master passwords from the
        /// settings. For any other type they are the driver password, the setup password and the
        /// second master password. An exception counts as a refusal.
        /// </summary>
        private bool ShowPasswordDialog(string sPwType)
        {
            try
            {
                DriverPasswordDialog dlg = new DriverPasswordDialog();
                if (sPwType == "Service")
                {
                    dlg.AddPW(PrinterDriver.MasterPassword);
                    dlg.AddPW(SettingsProxy.GetInst().MasterPassword);
                    dlg.AddPW(SettingsProxy.GetInst().MasterPassword2);
                }
                else
                {
                    dlg.AddPW(PrinterDriver.Password);
                    dlg.AddPW(SettingsProxy.GetInst().SetupPassword);
                    dlg.AddPW(SettingsProxy.GetInst().MasterPassword2);
                }

                dlg.PasswordType = sPwType;
                dlg.BringToFront();
                dlg.TopMost = true;
                return dlg.ShowDialog() == DialogResult.OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                return false;
            }
        }

        /// <summary>
        /// Reloads the settings page in order: the print-format list from the document, then the
        /// printer's parameter list, then properties and the printer clock. The parameter panel is
        /// hidden while loading and shown again at the end, also after an error; when the
        /// connection check fails the method returns before that and the panel stays hidden.
        /// </summary>
        private void ShowPrinterSettings()
        {
            try
            {
                Initialize_Paramters(SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
                this.Initialize_Paramters();
                this.pnlParameter.Visible = false;
                Cursor.Current = Cursors.WaitCursor;
                Cursor = Cursors.WaitCursor;
                if (!CheckConnection())
                {
                    Cursor.Current = Cursors.Default;
                    Cursor = Cursors.Default;
                    return;
                }

                _printerProperties = PrinterDriver.ReadPrinterProperties();
                // The printer's date-time text is cut by position: characters 0 to 7 are read as
                // yyyyMMdd and characters 8 to 13 as HHmmss. A text shorter than 14 characters
                // throws from Substring and ends in the error message below.
                string prDt = PrinterDriver.PrinterDateTime;
                string date = prDt.Substring(0, 8);
                string time = prDt.Substring(8, 6);
                time = time.Replace("/", @".");


                pickerTime.Format = DateTimePickerFormat.Custom;
                pickerTime.CustomFormat = @"HH:mm:ss";
                DateTime timeX;
                if (DateTime.TryParseExact(time, "HHmmss",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out timeX))
                {
                    // MinDate and MaxDate are widened to the full picker range before Value is
                    // set, because a value outside the current bounds throws
                    // ArgumentOutOfRangeException; the other picker assignments in this form
                    // follow the same order.
                    pickerTime.MinDate = DateTimePicker.MinimumDateTime;
                    pickerTime.MaxDate = DateTimePicker.MaximumDateTime;
                    pickerTime.Value = timeX;
                }

                pickerDate.Format = DateTimePickerFormat.Custom;
                // The date picker uses the current culture's short date pattern; a printer date
                // that cannot be parsed leaves the picker at its previous value.
                pickerDate.CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;
                DateTime dateX;
                if (DateTime.TryParseExact(date, "yyyyMMdd",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out dateX))
                {
                    try
                    {
                        pickerDate.MinDate = DateTimePicker.MinimumDateTime;
                        pickerDate.MaxDate = DateTimePicker.MaximumDateTime;
                        pickerDate.Value = dateX;
                    }
                    catch (Exception)
                    {
                        ;
                    }
                }

                // Loading the printer clock into the pickers is no change of it.
                pickerTime_changed = false;
                _pickerDate_changed = false;
                Cursor.Current = Cursors.Default;
                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor = Cursors.Default;
                MessageBox.Show(MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            pnlParameter.Visible = true;
        }

        /// <summary>
        /// Fills the service page. Firmware update is offered only over a serial connection, and
        /// its group is shown only for printers reporting IsUnicodePrinter. Time and date are both
        /// parsed from the printer's yyyyMMddHHmmss reply; a reply in another form throws from
        /// ParseExact and is logged and reported. When the printer is not connected, the firmware
        /// button is disabled and the pickers keep their values.
        /// </summary>
        private void ShowAdvancedSettings()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Cursor = Cursors.WaitCursor;
                CheckConnection();
                btnFirmwareUpdate.Enabled = PrinterDriver.IsSerialConnected;
                if (PrinterDriver.IsConnected)
                {
                    _printerProperties = PrinterDriver.ReadPrinterProperties();

                    _printerProperties.Time =
                        DateTime.ParseExact(PrinterDriver.RequestPrinterDateTime(), "yyyyMMddHHmmss", null);

                    _printerProperties.Date =
                        DateTime.ParseExact(PrinterDriver.RequestPrinterDateTime(), "yyyyMMddHHmmss", null);

                    pickerTime.Enabled = _printerProperties.Time >= DateTime.MinValue;
                    pickerTime.Format = DateTimePickerFormat.Custom;
                    pickerTime.CustomFormat = @"HH:mm:ss";
                    if (pickerTime.Enabled)
                        try
                        {
                            pickerTime.MinDate = DateTimePicker.MinimumDateTime;
                            pickerTime.MaxDate = DateTimePicker.MaximumDateTime;
                            pickerTime.Value = _printerProperties.Time;
                        }
                        catch (Exception)
                        {
                            ;
                        }

                    pickerDate.Enabled = _printerProperties.Date >= DateTime.MinValue;
                    pickerDate.Format = DateTimePickerFormat.Custom;
                    pickerDate.CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    if (pickerDate.Enabled)
                        try
                        {
                            pickerDate.MinDate = DateTimePicker.MinimumDateTime;
                            pickerDate.MaxDate = DateTimePicker.MaximumDateTime;
                            pickerDate.Value = _printerProperties.Date;
                        }
                        catch (Exception)
                        {
                            ;
                        }

                    // Loading the printer clock into the pickers is no change of it.
                    pickerTime_changed = false;
                    _pickerDate_changed = false;
                    grpFirmwareUpdate.Visible = PrinterDriver.IsUnicodePrinter;
                }
                else
                {
                    btnFirmwareUpdate.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor.Current = Cursors.Default;
                MessageBox.Show(MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            Cursor.Current = Cursors.Default;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Writes the service page back: the clock only if a picker changed, then the printer
        /// properties with the flag true. The flags are cleared before the clock is sent, so a
        /// failed write does not leave them set for the next save.
        /// </summary>
        private void SetAdvancedSettings()
        {
            try
            {
                CheckConnection();

                if (!PrinterDriver.IsConnected)
                    return;

                Cursor.Current = Cursors.WaitCursor;

                if (pickerTime_changed || _pickerDate_changed)
                {
                    pickerTime_changed = false;
                    _pickerDate_changed = false;
                    // The clock is sent as one yyyyMMddHHmmss string whose date half comes from
                    // pickerDate and time half from pickerTime, so each picker contributes only
                    // its own part.
                    string newDateTime = pickerDate.Value.ToString("yyyyMMdd") + pickerTime.Value.ToString("HHmmss");
                    PrinterDriver.SetPrinterDateTime(newDateTime);
                }

                PrinterDriver.SavePrinterProperties(_printerProperties, true);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor.Current = Cursors.Default;
                MessageBox.Show(MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Lists the printer's stored formats, numbered from 001, as entries like "001: NAME". The
        /// load, save and delete handlers split the entry at ':' and take the second piece, so they
        /// use only the text up to a colon inside the name. After a reload nothing is selected,
        /// which disables the three format buttons.
        /// </summary>
        private void ShowFormats()
        {
            try
            {
                if (!CheckConnection())
                    return;

                Cursor.Current = Cursors.WaitCursor;

                int count = 0;
                lstFormats.BeginUpdate();
                lstFormats.Items.Clear();
                foreach (string format in PrinterDriver.Formats.ToArray())
                {
                    count++;
                    lstFormats.Items.Add(count.ToString("000") + ": " + format);
                }

                lstFormats.EndUpdate();

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor.Current = Cursors.Default;
                MessageBox.Show(MsgErrorPrinterStatusRead, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            cmdDeletePrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
            cmdSavePrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
            cmdLoadPrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Fills the status page from three replies. A C10 reply with at least four fields gives
        /// the language (field 2) and firmware version (field 3). A C11 reply with at least four
        /// fields lets the hardware status be shown. A shorter reply marks the driver as
        /// disconnected and switches to the offline view once. The status text then gets " - " and
        /// the driver's status text appended, and the pending errors box is refilled.
        /// </summary>
        private void ShowPrinterStatus()
        {
            try
            {
                if (!CheckConnection())
                    return;

                Cursor.Current = Cursors.WaitCursor;

                string[] response = PrinterDriver.RequestC10();
                string[] response11 = PrinterDriver.RequestC11();
                if (response.Length >= 4)
                {
                    lbStLanguage.Text = response[2];
                    lbStFirmwareVersion.Text = response[3];
                }
                else
                {
                    PrinterDriver.IsConnected = false;
                    if (!_isOffline)
                        ShowOfflineSettings();
                }

                // This second check rebuilds a connection that a short C10 reply has just marked
                // as lost; the method stops if it is still down.
                CheckConnection();

                if (!PrinterDriver.IsConnected)
                    return;

                if (response11.Length >= 4)
                    lblStatus.Text = PrinterDriver.HardwarePrinterStatus.ToString();
                else
                {
                    PrinterDriver.IsConnected = false;
                    if (!_isOffline)
                        ShowOfflineSettings();
                }

                string res = PrinterDriver.RequestStatus();
                if (!string.IsNullOrEmpty(res))
                    res = " - " + res;
                lblStatus.Text += res;

                string s = PrinterDriver.GetPrinterErrors();
                txtPendingErrors.Text = s;

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor.Current = Cursors.Default;
                MessageBox.Show(MsgErrorPrinterStatusRead, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Writes the last read printer properties with the flag false; the Return key uses this
        /// path.
        /// </summary>
        private void SetPrinterSettings()
        {
            try
            {
                CheckConnection();
                if (!PrinterDriver.IsConnected)
                {
                    return;
                }

                Cursor = Cursors.WaitCursor;

                PrinterDriver.SavePrinterProperties(_printerProperties, false);

                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor = Cursors.Default;
                MessageBox.Show(MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Prepares the form without a live printer. It marks the form offline, blanks the format
        /// and count labels, and asks the driver for its stored configuration only when settings
        /// are saved but not kept in the document. Then it fills the list from the document's
        /// print-format properties.
        /// </summary>
        private void ShowOfflineSettings()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _isOffline = true;
                lbStFormat.Text = lbStCount.Text = @"---";
                if (!SettingsProxy.GetInst().SavePrinterSettingsInDoc &&
                    SettingsProxy.GetInst().SavePrinterSettings)
                    PrinterDriver.GetPrinterConfig();
                Initialize_Paramters(SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor.Current = Cursors.Default;
                MessageBox.Show(MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Stops printing and resets the format buttons. Trigger print is hidden on every call,
        /// even offline, and print stays enabled only while the driver reports a current format.
        /// Without a connection no stop is sent, but the buttons are still updated.
        /// </summary>
        private void SendStopToPrinter()
        {
            btnTriggerPrint.Visible = false;
            if (_offline || PrinterDriver == null)
                return;

            if (PrinterDriver.IsConnected)
                PrinterDriver.SendStop();

            if (PrinterDriver != null && !string.IsNullOrEmpty(PrinterDriver.CurrentFormat))
            {
                btnPrint.Enabled = true;
                return;
            }

            btnPrint.Enabled = false;
        }

        /// <summary>
        /// Resets each parameter group whose box is checked, in a fixed order: setup, general,
        /// timing, then the special group, which takes four reset commands. Deleting all formats
        /// comes next. Factory restore runs last and only after a Yes in the confirmation. The OK
        /// message appears whenever no exception occurred, also when no box was checked.
        /// </summary>
        private void SetParamtersToDefault()
        {
            try
            {
                CheckConnection();
                if (!PrinterDriver.IsConnected)
                {
                    return;
                }

                bool refresh = false;

                Cursor.Current = Cursors.WaitCursor;

                if (cbSetupParameter.Checked)
                {
                    PrinterDriver.SetDefaultPS();
                    refresh = true;
                }

                if (cbGeneralParamter.Checked)
                {
                    PrinterDriver.SetDefaultPG();
                    refresh = true;
                }

                if (cbTimingParamter.Checked)
                {
                    PrinterDriver.SetDefaultPT();
                    refresh = true;
                }

                if (cbSpezParameter.Checked)
                {
                    PrinterDriver.SetDefaultAT();
                    PrinterDriver.SetDefaultPA();
                    PrinterDriver.SetDefaultPO();
                    PrinterDriver.SetDefaultP7();
                    refresh = true;
                }

                if (cbDeleteAllFormats.Checked)
                    PrinterDriver.SendMQ();

                if (cbRestoreFactoryConfiguration.Checked)
                    if (MessageBox.Show(MsgRestoreFactory, Application.ProductName, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                        PrinterDriver.SendM();

                MessageBox.Show(@"OK!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor = Cursors.Default;
                MessageBox.Show(MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Returns the state before any repair. When the driver is not connected but has connection
        /// data, the connection is destroyed and built again with the same type and string, yet the
        /// method still returns false. Callers that need the repaired state read IsConnected after
        /// calling it, as most here do. A null driver returns false.
        /// </summary>
        private bool CheckConnection()
        {
            if (PrinterDriver == null)
                return false;
            bool ret = PrinterDriver.IsConnected;
            if (!ret && PrinterDriver.PrinterCon != null)
            {
                string connectiontype = PrinterDriver.PrinterCon.ConnectionType;
                string connectionstring = PrinterDriver.PrinterCon.ConnectionString;

                PrinterDriver.DestroyConnection();
                PrinterDriver.CreateConnection(connectiontype, connectionstring);
            }

            return ret;
        }

        /// <summary>
        /// Refresh button: rereads whatever the outer tab shows. On the settings tab, an open
        /// vector editor is folded back first and the click ends there, so pending element edits
        /// are kept before any reload.
        /// </summary>
        private void cmdAuslesen_Click(object sender, EventArgs e)
        {
            CheckConnection();

            if ((decimal) tabControl.SelectedIndex == 0)
                ShowPrinterStatus();

            if ((decimal) tabControl.SelectedIndex == 1)
            {
                Application.DoEvents();
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    ShowPrinterPostView(cbHead.SelectedIndex);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            if ((decimal) tabControl.SelectedIndex == 2)
            {
                ShowFormats();
                UpdatePrintCount();
            }

            if ((decimal) tabControl.SelectedIndex == 3)
            {
                if (HideEditArray())
                    return;
                if (lvEditArray.Visible)
                {
                    lvEditArray.Visible = false;
                    lvEdit.Visible = true;
                    return;
                }

                // Stops the printer before the reload. Selecting tabParameters and then the saved
                // inner tab raises SelectedIndexChanged for each real change, so a
                // format-parameter or Expert tab reloads its own list after ShowPrinterSettings
                // has filled the printer list. When the saved tab already is tabParameters,
                // neither assignment raises the event.
                SendStopToPrinter();

                var b = tabControl1.SelectedTab;
                ShowPrinterSettings();
                tabControl1.SelectedTab = tabParameters;
                tabControl1.SelectedTab = b;
            }
            else
            {
                // The advanced page is reread only after the service password was accepted.
                if ((decimal) tabControl.SelectedIndex == 4 && _bPwokService)
                {
                    SendStopToPrinter();
                    ShowAdvancedSettings();
                }
            }
        }

        /// <summary>
        /// Fetches the last printed image for the head index chosen in cbHead (0-based) and reports
        /// progress on progressBar1. A null image leaves the previous picture and save button as
        /// they were. The label name for the file name falls back to "Postview" when the print info
        /// cannot be read.
        /// </summary>
        private void ShowPrinterPostView(int head)
        {
            if (!PrinterDriver.IsConnected)
                return;

            Bitmap pv = PrinterDriver.RequestPostViewImage(progressBar1, head);

            if (pv != null)
            {
                _postViewImageName = "Postview";

                try
                {
                    _postViewImageName = PrinterDriver.Api.Methods.GET_PRINT_INFO((byte) head).LABELINFO.LABEL_NAME;
                }
                catch (Exception)
                {
                    ;
                }

                // Kept for saving; only a successful read enables the save button.
                _postViewImage = pv;
                picPostView.Picture = pv;
                picPostView.Refresh();
                picPostView.Focus();

                cmdSaveBmp.Enabled = true;
            }
        }

        /// <summary>
        /// Save button: writes the parameter edits first, then the clock and the printer
        /// properties. Nothing is written while disconnected.
        /// </summary>
        private void cmdSpeichern_Click(object sender, EventArgs e)
        {
            CheckConnection();

            if (!PrinterDriver.IsConnected)
                return;
            SetSettings();
            SetAdvancedSettings();
        }

        /// <summary>
        /// Named indices of the outer tab pages, in the designer's order.
        /// </summary>
        public enum TabPageName
        {
            Status,
            Postview,
            Formats,
            Settings,
            Advanced
        }

        /// <summary>
        ///   Initializes the Information about the parameters
        /// </summary>
        public void Initialize_Paramters(
            IEnumerable<PrinterDriver.strucAdvancedLabelProperties> labelProperties = null)
        {
            // Rebuilds lvEdit from scratch. Without label properties, it asks the online printer
            // for its key list, describes each key with GetColumnInfo, keeps the visible entries
            // whose Debug flag matches the debug box, and then reads their values. With label
            // properties, it builds each row from the document data instead. Offline and without
            // properties, the list stays empty.
            Cursor.Current = Cursors.WaitCursor;
            ChangedKeys.Clear();
            HideEditArray();
            lvEdit.BeginUpdate();
            lvEdit.Items.Clear();
            lvEditArray.Items.Clear();
            lvEditArray.InputVariables.Clear();
            lvEdit.InputVariables.Clear();
            if (labelProperties == null)
            {
                if (!_offline)
                {
                    string[] configKeys = PrinterDriver.RequestConfigurationKeys().ToArray();
                    foreach (string configKey in configKeys)
                    {
                        // These key names, and an empty name, are never listed.
                        if (configKey == "" || configKey == "AUTO_INIT" || configKey == "AUTO_READY" ||
                            configKey == "DATETIME_UTC"
                            || configKey == "NETWORK_MAC_ID")
                            continue;
                        EditableProperties.strucColumnInfo colInfo = GetColumnInfo(configKey);
                        if (colInfo.NotImplemented)
                            continue;
                        // With the debug box checked only debug keys are listed, otherwise only
                        // non-debug ones, so the two sets never appear together.
                        if (chkShowDebug.Checked)
                        {
                            if (colInfo.Debug && colInfo.Visible)
                                lvEdit.InputVariables.Add(colInfo);
                        }
                        else
                        {
                            if (!colInfo.Debug && colInfo.Visible)
                                lvEdit.InputVariables.Add(colInfo);
                        }
                    }

                    // Values are read only after all entries were collected, because
                    // GetPrinterConfig builds the rows by walking InputVariables.
                    GetPrinterConfig();
                }
            }
            else
            {
                foreach (PrinterDriver.strucAdvancedLabelProperties labelProperty in labelProperties)
                {
                    EditableProperties.strucColumnInfo columnInfo = new EditableProperties.strucColumnInfo
                    {
                        Description = labelProperty.Name,
                        Alphanumeric = labelProperty.Alphanumeric,
                        IsNumeric = !labelProperty.Alphanumeric,
                        Default = labelProperty.Default,
                        Mask = labelProperty.Mask,
                        Max = (uint) labelProperty.Max,
                        Min = labelProperty.Min,
                        Name = labelProperty.Key,
                        UnitName = labelProperty.ToolTipText
                    };
                    // Numeric document properties are typed by their maximum: Max 100 gives uint8
                    // and Max 1000 gives uint16. A range of exactly 0 to 1 overrides this and
                    // becomes an On/Off choice.
                    if (columnInfo.IsNumeric)
                    {
                        columnInfo.Type = "uint16";
                        if (columnInfo.Max < 256)
                            columnInfo.Type = "uint8";
                    }
                    else if (columnInfo.Alphanumeric)
                        columnInfo.Type = "utf8";
                    if (columnInfo.Min == 0 && columnInfo.Max == 1)
                    {
                        columnInfo.Type = "onoff";
                        columnInfo.ComboboxValues = "On|Off";
                        columnInfo.Default = columnInfo.Default == "0" ? "On" : "Off";
                    }

                    // Converts ranges given in 12/mm to millimetres, as for printer keys.
                    columnInfo = mm12ToMM(columnInfo);

                    if (!KVP.ContainsKey(columnInfo.Description))
                        KVP.Add(columnInfo.Description, columnInfo.Name);

                    lvEdit.InputVariables.Add(columnInfo);

                    // The Tag keeps the value as loaded so ValidateInput can restore it. On/Off
                    // rows store it as UTF-8 bytes, so the restore goes through GetStringFromBytes
                    // and shows On or Off instead of the raw digit.
                    ListViewItem newItem = new ListViewItem {Text = columnInfo.Description, Tag = labelProperty.Value};
                    string subItemText = labelProperty.Value;
                    if (columnInfo.Type == "onoff")
                    {
                        subItemText = subItemText == "0" ? "Off" : "On";
                        newItem.Tag = Encoding.UTF8.GetBytes(labelProperty.Value);
                    }

                    ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(newItem, subItemText);
                    newItem.SubItems.Add(subItem);
                    // Each row has three columns: description, value and unit.
                    newItem.SubItems.Add(columnInfo.UnitName);
                    lvEdit.Items.Add(newItem);
                }
            }

            lvEdit.EndUpdate();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Commits ChangedKeys. An open vector editor is folded back first and the save ends there,
        /// so the joined value is visible before it is sent. On the print-format tab the edits are
        /// merged into the document's properties and saved. On the other tabs each key is written
        /// to the printer.
        /// </summary>
        private void SetSettings()
        {
            if (HideEditArray())
                return;
            if (lvEditArray.Visible)
            {
                lvEditArray.Visible = false;
                lvEdit.Visible = true;
                return;
            }

            if (ChangedKeys.Count == 0)
                return;
            if (tabControl1.SelectedTab == tabPrintFormatParameters)
            {
                PrinterDriver.AdvancedLabelProperties = ConvertProperties(ChangedKeys,
                    SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
                // The merged list becomes the driver's current properties and is stored back in
                // the document settings, so the next load of this tab shows it.
                SettingsProxy.GetInst().AdvancedLabelProperties_InDoc = PrinterDriver.AdvancedLabelProperties;
                SettingsProxy.GetInst().Save();
            }
            else
            {
                bool noChanges = true;
                string overwrittenProperties = "";
                foreach (KeyValuePair<string, strucChangedKeys> ck in ChangedKeys)
                {
                    // SetConfiguration's reply is compared byte for byte with the bytes sent. Each
                    // key whose reply differs is collected, and all of them are listed in one
                    // message after every key was written.
                    PrinterDriver.RequestConfiguration(ck.Key);
                    byte[] ValueResponse = ck.Value.NewValueBytes;
                    if (!PrinterDriver.SetConfiguration(ck.Value.Name, ValueResponse).SequenceEqual(
                            ck.Value.NewValueBytes))
                    {
                        noChanges = false;
                        overwrittenProperties += Environment.NewLine + ck.Value.Name;
                    }
                }

                if (!noChanges)
                    MessageBox.Show(string.Format(MsgErrorParameter, overwrittenProperties));
            }
        }

        /// <summary>
        /// Returns a new list in the order of allKeys. Each property whose Key has a pending change
        /// carries the new value, and the others pass through unchanged. On and Off are stored as
        /// "1" and "0". Changed keys that match no property are dropped.
        /// </summary>
        public List<PrinterDriver.strucAdvancedLabelProperties> ConvertProperties(
            Dictionary<string, strucChangedKeys> changedKeys,
            IEnumerable<PrinterDriver.strucAdvancedLabelProperties> allKeys)
        {
            Dictionary<string, PrinterDriver.strucAdvancedLabelProperties> alteredKeys =
                new Dictionary<string, PrinterDriver.strucAdvancedLabelProperties>();
            // For each change only the first property with that key is copied; a later duplicate
            // of the key in allKeys still receives the same copy in the second loop.
            foreach (KeyValuePair<string, strucChangedKeys> ck in changedKeys)
            foreach (PrinterDriver.strucAdvancedLabelProperties labelProperty in allKeys)
                if (ck.Key == labelProperty.Key)
                {
                    PrinterDriver.strucAdvancedLabelProperties newLabelProperty =
                        new PrinterDriver.strucAdvancedLabelProperties
                        {
                            Alphanumeric = labelProperty.Alphanumeric,
                            Default = labelProperty.Default,
                            Key = labelProperty.Key,
                            Mask = labelProperty.Mask,
                            Max = labelProperty.Max,
                            Min = labelProperty.Min,
                            Name = labelProperty.Name,
                            Tag = labelProperty.Tag,
                            ToolTipText = labelProperty.ToolTipText,
                            Value = labelProperty.Value
                        };
                    newLabelProperty.Value = ck.Value.NewValue;
                    if (newLabelProperty.Value == "On")
                        newLabelProperty.Value = "1";
                    if (newLabelProperty.Value == "Off")
                        newLabelProperty.Value = "0";
                    alteredKeys.Add(ck.Key, newLabelProperty);
                    break;
                }

            List<PrinterDriver.strucAdvancedLabelProperties> newLabelProperties =
                new List<PrinterDriver.strucAdvancedLabelProperties>();
            foreach (PrinterDriver.strucAdvancedLabelProperties labelProperty in allKeys)
            {
                if (alteredKeys.ContainsKey(labelProperty.Key))
                    newLabelProperties.Add(alteredKeys[labelProperty.Key]);
                else
                    newLabelProperties.Add(labelProperty);
            }

            return newLabelProperties;
        }

        /// <summary>
        /// True when separator occurs in source starting at index. A separator that would run past
        /// the end counts as no match, so a two-byte separator is never found at the last index.
        /// </summary>
        private static bool Equals(byte[] source, byte[] separator, int index)
        {
            return !separator.Where((t, i) => index + i >= source.Length || source[index + i] != t).Any();
        }

        /// <summary>
        /// Splits source at every occurrence of separator and drops the separators. Each separator
        /// adds a piece, so leading, doubled or trailing separators give empty pieces: bytes
        /// 5,0,6,7,0 split on 0 give {5}, {6,7} and {}, and an empty source gives one empty piece.
        /// After a match the index jumps past the separator, so occurrences never overlap.
        /// </summary>
        private static IEnumerable<byte[]> Separate(byte[] source, byte[] separator)
        {
            List<byte[]> result = new List<byte[]>();
            int lastPos = 0;
            byte[] temp;
            for (int i = 0; i < source.Length; i++)
            {
                if (!Equals(source, separator, i))
                    continue;
                temp = new byte[i - lastPos];
                Array.Copy(source, lastPos, temp, 0, temp.Length);
                result.Add(temp);
                lastPos = i + separator.Length;
                i += separator.Length - 1;
            }

            temp = new byte[source.Length - lastPos];
            Array.Copy(source, lastPos, temp, 0, temp.Length);
            result.Add(temp);
            return result.ToArray();
        }

        /// <summary>
        /// Decoded form of one RequestConfigurationValueType reply, used only inside GetColumnInfo.
        /// </summary>
        private struct CONFIG_TYPE
        {
            public string NAME;
            public string TYPE_RANGE;
            public string UNIT;
            public bool RESTART_NEEDED;
            public bool DEBUG;
            public bool IDLE_ONLY;
            public byte[] DEFAULT_VALUE;
        }

        /// <summary>
        /// Describes one configuration key for the editor. The printer reply starts with three flag
        /// bytes: restart needed, idle only and debug. The rest is split at zero bytes into the
        /// unit, the type-and-range text and the default value. Any exception while reading the
        /// reply leaves the entry without a type, which callers skip.
        /// </summary>
        private EditableProperties.strucColumnInfo GetColumnInfo(string configKey)
        {
            EditableProperties.strucColumnInfo ret = new EditableProperties.strucColumnInfo();

            string typeRange = "";
            try
            {
                byte[] data = PrinterDriver.RequestConfigurationValueType(configKey);
                // Skip(3) drops the three flags; piece 0 is the unit and piece 1 is the type text.
                IEnumerable<byte[]> splitted = Separate(data.Skip(3).ToArray(), new byte[] {0});
                List<byte> defaultValueBytes = new List<byte>();
                // Pieces from index 2 on are joined again with a zero byte between them, so a
                // default containing zero bytes survives the split: pieces {7} and {8} give
                // default bytes 7,0,8.
                for (int i = 2; i < splitted.Count(); i++)
                {
                    if (i > 2)
                        defaultValueBytes.Add(0);
                    defaultValueBytes.AddRange(splitted.ToArray()[i]);
                }

                CONFIG_TYPE cp = new CONFIG_TYPE
                {
                    RESTART_NEEDED = data[0] != 0,
                    IDLE_ONLY = data[1] != 0,
                    DEBUG = data[2] != 0,
                    NAME = configKey,
                    TYPE_RANGE = Encoding.UTF8.GetString(splitted.ToArray()[1]),
                    UNIT = Encoding.UTF8.GetString(splitted.ToArray()[0]),
                    DEFAULT_VALUE = defaultValueBytes.ToArray()
                };

                typeRange = cp.TYPE_RANGE;
                // An empty type text returns the entry without a Type. This return also skips the
                // visibility step, so the entry is not marked visible either.
                if (typeRange == "")
                    return ret;
                ret.IsVector = typeRange.StartsWith("VECTOR<", StringComparison.Ordinal);
                ret.IsTuple = typeRange.StartsWith("TUPLE<", StringComparison.Ordinal);
                // Vector and tuple types are unwrapped to their element type. "VECTOR<UINT8[255]>"
                // loses its closing '>' at the first "]>" and then its "VECTOR<" prefix, giving
                // "UINT8[255]".
                if (ret.IsTuple || ret.IsVector)
                {
                    Regex regexVectorEndTag = new Regex(Regex.Escape("]>"));
                    typeRange = regexVectorEndTag.Replace(typeRange, "]", 1);
                    Regex regexVectorTag = new Regex(Regex.Escape("VECTOR<"));
                    typeRange = regexVectorTag.Replace(typeRange, "", 1);
                    Regex regexTupleTag = new Regex(Regex.Escape("TUPLE<"));
                    typeRange = regexTupleTag.Replace(typeRange, "", 1);
                }

                ret.RestartNeeded = cp.RESTART_NEEDED;
                ret.Debug = cp.DEBUG;
                ret.IdleOnly = cp.IDLE_ONLY;
                ret.UnitName = cp.UNIT;
                try
                {
                    // A bracketed range holds the maximum first and an optional minimum second.
                    // "UINT16[500,10]" gives Max 500 and Min 10; "UINT8[99]" gives Max 99 and Min
                    // 0.
                    if (typeRange.Contains("[".ToCharArray()[0]))
                    {
                        string[] values = typeRange.Split("[".ToCharArray()[0])[1].Split("]".ToCharArray()[0])[0]
                            .Split(",".ToCharArray()[0]);
                        ret.Min = 0;
                        ret.Max = uint.Parse(values[0]);
                        if (values.Length > 1)
                            ret.Min = Convert.ToInt32(values[1]);
                    }

                    // The type is the text before '[' with any '>' removed, so "VECTOR<ONOFF>"
                    // ends as "ONOFF". Its case is kept; the switches compare it in lower case.
                    ret.Type = typeRange.Split("[".ToCharArray()[0])[0].Replace(">", "");
                    ret.Name = configKey;
                    // The description comes from the driver's string table for the current UI
                    // culture and is registered in KVP, so an edited row can be mapped back to
                    // this key.
                    ret.Description = PrinterDriver.GetString(configKey, CultureInfo.CurrentUICulture);
                    if (!KVP.ContainsKey(ret.Description))
                        KVP.Add(ret.Description, ret.Name);
                    ret.Mask = "";
                    // Each type sets the input mask, default text and range. A mask has one
                    // character per digit of Max, so Max 500 gives "000", and signed types get a
                    // leading '#'. When no range was given (Min and Max both 0), the full range of
                    // the type is used. Multi-byte defaults arrive high byte first and are
                    // reversed before BitConverter reads them, so on a little-endian machine bytes
                    // 1,44 give 300.
                    switch (ret.Type.ToLower())
                    {
                        case "ascii":
                            ret.Alphanumeric = true;
                            if (ret.Max > 0)
                                ret.Mask = new string('a', Convert.ToInt32(ret.Max.ToString().Length));
                            ret.Default = Encoding.ASCII.GetString(cp.DEFAULT_VALUE);
                            break;
                        case "int8":
                            if (ret.Max > 0)
                                ret.Mask = new string('0', Convert.ToInt32(ret.Max.ToString().Length));
                            ret.IsNumeric = true;
                            if (ret.Min == 0 && ret.Max == 0)
                            {
                                ret.Min = -128;
                                ret.Max = 127;
                            }

                            ret.Default = ((sbyte) cp.DEFAULT_VALUE[0]).ToString();
                            if (!ret.Mask.StartsWith("#", StringComparison.Ordinal))
                                ret.Mask = "#" + ret.Mask;
                            break;
                        case "uint8":
                            if (ret.Max > 0)
                                ret.Mask = new string('0', Convert.ToInt32(ret.Max.ToString().Length));
                            ret.IsNumeric = true;
                            if (ret.Min == 0 && ret.Max == 0)
                            {
                                ret.Min = 0;
                                ret.Max = byte.MaxValue;
                            }

                            ret.Default = cp.DEFAULT_VALUE[0].ToString();
                            break;
                        case "int16":
                            if (ret.Max > 0)
                                ret.Mask = new string('0', Convert.ToInt32(ret.Max.ToString().Length));
                            ret.IsNumeric = true;
                            if (ret.Min == 0 && ret.Max == 0)
                            {
                                ret.Min = Int16.MinValue;
                                ret.Max = Int16.MaxValue;
                            }

                            ret.Default = BitConverter
                                .ToInt16(cp.DEFAULT_VALUE.Reverse().ToArray(), 0).ToString();
                            if (!ret.Mask.StartsWith("#", StringComparison.Ordinal))
                                ret.Mask = "#" + ret.Mask;
                            break;
                        case "uint16":
                            if (ret.Max > 0)
                                ret.Mask = new string('0', Convert.ToInt32(ret.Max.ToString().Length));
                            ret.IsNumeric = true;
                            if (ret.Min == 0 && ret.Max == 0)
                            {
                                ret.Min = UInt16.MinValue;
                                ret.Max = UInt16.MaxValue;
                            }

                            ushort val = BitConverter.ToUInt16(cp.DEFAULT_VALUE.Reverse().ToArray(), 0);
                            ret.Default = val.ToString();
                            break;
                        case "int32":
                            if (ret.Max > 0)
                                ret.Mask = new string('0', Convert.ToInt32(ret.Max.ToString().Length));
                            ret.IsNumeric = true;
                            if (ret.Min == 0 && ret.Max == 0)
                            {
                                ret.Min = Int32.MinValue;
                                ret.Max = Int32.MaxValue;
                            }

                            int val2 = BitConverter
                                .ToInt32(cp.DEFAULT_VALUE.Reverse().ToArray(), 0);
                            ret.Default = val2.ToString();
                            if (!ret.Mask.StartsWith("#", StringComparison.Ordinal))
                                ret.Mask = "#" + ret.Mask;
                            break;
                        case "uint32":
                            if (ret.Max > 0)
                                ret.Mask = new string('0', Convert.ToInt32(ret.Max.ToString().Length));
                            ret.IsNumeric = true;
                            if (ret.Min == 0 && ret.Max == 0)
                            {
                                ret.Min = UInt32.MinValue;
                                ret.Max = UInt32.MaxValue;
                            }

                            uint val3 = BitConverter.ToUInt32(cp.DEFAULT_VALUE.Reverse().ToArray(), 0);
                            ret.Default = val3.ToString();
                            break;
                        case "timespan":
                            ret.Mask = "";
                            ret.Default = Encoding.ASCII.GetString(cp.DEFAULT_VALUE);
                            break;
                        case "datetime":
                            // The datetime mask is the culture's short date pattern plus "
                            // HH:mm:ss" with each field turned into zeros, so "dd.MM.yyyy
                            // HH:mm:ss" becomes "00.00.0000 00:00:00". Only two-digit day and
                            // month fields and a four-digit year field are replaced.
                            ret.Mask = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern +
                                       " HH:mm:ss";
                            ret.Mask = ret.Mask.Replace("HH", "00");
                            ret.Mask = ret.Mask.Replace("mm", "00");
                            ret.Mask = ret.Mask.Replace("ss", "00");
                            ret.Mask = ret.Mask.Replace("yyyy", "0000");
                            ret.Mask = ret.Mask.Replace("MM", "00");
                            ret.Mask = ret.Mask.Replace("dd", "00");
                            // The DateTime validating type makes ValidateInput check the text
                            // against the date pattern instead of a numeric range.
                            ret.ValidatingType = typeof(DateTime);
                            ret.Default = Encoding.ASCII.GetString(cp.DEFAULT_VALUE);
                            break;
                        case "ip":
                            ret.Alphanumeric = true;
                            if (ret.Max > 0)
                                ret.Mask = new string('a', Convert.ToInt32(ret.Max.ToString().Length));
                            UInt32 val4 = BitConverter.ToUInt32(cp.DEFAULT_VALUE.Reverse().ToArray(), 0);
                            ret.Default = val4.ToString();
                            break;
                        case "mac":
                            ret.Alphanumeric = true;
                            if (ret.Max > 0)
                                ret.Mask = new string('a', Convert.ToInt32(ret.Max.ToString().Length));
                            // The MAC default is shown as uppercase hex pairs joined by colons.
                            ret.Default = string.Join(":", cp.DEFAULT_VALUE.Select(x => x.ToString("X2")).ToArray());
                            break;
                        case "onoff":
                            ret.ComboboxValues = "On|Off";
                            ret.Default = "On";
                            // A default byte of 0 means Off, and any other value means On.
                            if (cp.DEFAULT_VALUE[0] == 0)
                                ret.Default = "Off";
                            break;
                        case "utf8":
                            ret.Alphanumeric = true;
                            if (ret.Max > 0)
                                ret.Mask = new string('a', Convert.ToInt32(ret.Max.ToString().Length));
                            ret.Default = Encoding.UTF8.GetString(cp.DEFAULT_VALUE);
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
                ;
            }

            // Visibility splits the keys between tabs: on the Expert tab the user keys are hidden,
            // and on any other tab only the user keys are shown.
            ret.Visible = true;
            if (tabControl1.SelectedTab == tabExpert)
            {
                if (_userProperties.Contains(ret.Name))
                    ret.Visible = false;
            }
            else
            {
                if (!_userProperties.Contains(ret.Name))
                    ret.Visible = false;
            }

            // The 12/mm conversion comes last, after Min and Max were set from the type.
            return mm12ToMM(ret);
        }

        /// <summary>
        /// Converts an entry whose unit is "12/mm" to millimetres. The unit text becomes "mm",
        /// Mm12ToMm is set so values are converted on read and write, and Min and Max are
        /// multiplied by 0.0833333333 (about 1/12) and truncated, so Max 1000 becomes 83. The
        /// original unit is kept in both cases.
        /// </summary>
        private EditableProperties.strucColumnInfo mm12ToMM(EditableProperties.strucColumnInfo columnInfo)
        {
            columnInfo.OriginalUnitName = columnInfo.UnitName;
            if (columnInfo.UnitName == "12/mm")
            {
                columnInfo.UnitName = "mm";
                columnInfo.Mm12ToMm = true;
                columnInfo.Min = (int) (columnInfo.Min * 0.0833333333);
                columnInfo.Max = (uint) (columnInfo.Max * 0.0833333333);
            }

            return columnInfo;
        }

        /// <summary>
        /// Closes the vector editor if it is open. Its element values are first folded into lvEdit
        /// and ChangedKeys, then both lists' edit and combo boxes are hidden. Returns true only
        /// when the editor was open; callers use that to end their own action after folding.
        /// </summary>
        private bool HideEditArray()
        {
            if (!lvEditArray.Visible)
                return false;
            ApplyEditArray();
            lvEditArray.Visible = false;
            lvEditArray.EditBox.Visible = false;
            lvEditArray.ComboBox.Visible = false;
            lvEdit.Visible = true;
            lvEdit.EditBox.Visible = false;
            lvEdit.ComboBox.Visible = false;
            return true;
        }

        /// <summary>
        /// Checks for a dotted address of four numbers from 0 to 255 at the end of the string.
        /// </summary>
        public static bool IsIP(string ip)
        {
            string pattern =
                @"\b((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b";
            return Regex.IsMatch(ip, pattern);
        }

        /// <summary>
        /// Accepts exactly six hex pairs separated by ':' or '-', in either case, and nothing else
        /// in the string.
        /// </summary>
        public static bool IsMAC(string mac)
        {
            string pattern = @"^([0-9A-F]{2}[:-]){5}([0-9A-F]{2})$";
            return Regex.IsMatch(mac, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Reads two hex digits per byte, so "0A1B" gives 0x0A and 0x1B. An odd-length string
        /// throws on its last Substring.
        /// </summary>
        public static byte[] HexStringToByteArray(String hex)
        {
            return Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
        }

        /// <summary>
        /// Encodes editor text into the bytes the printer expects for the entry's type. Text types
        /// end with a zero byte, integers are written high byte first, and vectors take
        /// comma-separated elements and concatenate them. Millimetre entries are first converted
        /// back to 12/mm units by dividing by 0.0833333333 and rounding, so "10" becomes 120.
        /// Unknown types yield an empty array.
        /// </summary>
        private byte[] GetBytesFromString(EditableProperties.strucColumnInfo colInfo, string valueString,
            ref bool invalidCast)
        {
            if (colInfo.Mm12ToMm)
            {
                if (colInfo.IsVector)
                {
                    string temp = "";
                    string[] splitted = valueString.Split(",".ToCharArray()[0]);
                    for (int i = 0; i < splitted.Length; i++)
                    {
                        double value = float.Parse(splitted[i]) / 0.0833333333;
                        temp += "," + (int) (value + 0.5);
                    }

                    // Vector elements are rescaled one by one: "1,2" becomes "12,24".
                    valueString = temp.Substring(1);
                }
                else
                {
                    if (valueString.Length > 0)
                    {
                        int value = (int) (float.Parse(valueString) / 0.0833333333 + 0.5);
                        valueString = value.ToString();
                    }
                    else
                    {
                        // An empty millimetre entry is sent as 0.
                        valueString = "0";
                    }
                }
            }

            string type = colInfo.Type;
            List<byte> result = new List<byte>();
            byte[] retVal = new byte[0];
            switch (type.ToLower())
            {
                case "ascii":
                    result = new List<byte>();
                    result.AddRange(Encoding.ASCII.GetBytes(valueString));
                    // Text values end with a zero byte, so "AB" gives 65,66,0.
                    result.Add(0);
                    retVal = result.ToArray();
                    break;
                case "utf8":
                    result = new List<byte>();
                    result.AddRange(Encoding.UTF8.GetBytes(valueString));
                    result.Add(0);
                    retVal = result.ToArray();
                    break;
                case "int8":
                    // int8 keeps the signed value's two's-complement byte, so "-1" gives 255.
                    retVal = new[] {(byte) Convert.ToSByte(valueString)};
                    break;
                case "uint8":
                    if (colInfo.IsVector)
                    {
                        result = new List<byte>();
                        string[] commaSplitted = valueString.Split(",".ToCharArray()[0]);
                        foreach (string t in commaSplitted)
                            result.Add(Convert.ToByte(t));
                        retVal = result.ToArray();
                    }
                    else
                    {
                        retVal = new byte[] {Convert.ToByte(valueString)};
                    }

                    break;
                case "int16":
                    if (colInfo.IsVector)
                    {
                        result = new List<byte>();
                        string[] commaSplitted = valueString.Split(",".ToCharArray()[0]);
                        foreach (string t in commaSplitted)
                            result.AddRange(BitConverter.GetBytes(Convert.ToInt16(t)).Reverse());
                        retVal = result.ToArray();
                    }
                    else
                    {
                        retVal = BitConverter.GetBytes(Convert.ToInt16(valueString)).Reverse().ToArray();
                    }

                    break;
                case "uint16":
                    if (colInfo.IsVector)
                    {
                        result = new List<byte>();
                        string[] commaSplitted = valueString.Split(",".ToCharArray()[0]);
                        foreach (string t in commaSplitted)
                            result.AddRange(BitConverter.GetBytes(Convert.ToUInt16(t)).Reverse());
                        retVal = result.ToArray();
                    }
                    else
                    {
                        retVal = BitConverter.GetBytes(Convert.ToUInt16(valueString)).Reverse().ToArray();
                    }

                    break;
                case "int32":
                    if (colInfo.IsVector)
                    {
                        result = new List<byte>();
                        string[] commaSplitted = valueString.Split(",".ToCharArray()[0]);
                        foreach (string t in commaSplitted)
                            result.AddRange(BitConverter.GetBytes(Convert.ToInt32(t)).Reverse());
                        retVal = result.ToArray();
                    }
                    else
                    {
                        retVal = BitConverter.GetBytes(Convert.ToInt32(valueString)).Reverse().ToArray();
                    }

                    break;
                case "uint32":
                    if (colInfo.IsVector)
                    {
                        result = new List<byte>();
                        string[] commaSplitted = valueString.Split(",".ToCharArray()[0]);
                        foreach (string t in commaSplitted)
                            result.AddRange(BitConverter.GetBytes(Convert.ToUInt32(t)).Reverse());
                        retVal = result.ToArray();
                    }
                    else
                    {
                        retVal = BitConverter.GetBytes(Convert.ToUInt32(valueString)).Reverse().ToArray();
                    }

                    break;
                case "timespan":
                    retVal = Encoding.ASCII.GetBytes(valueString);
                    break;
                case "datetime":
                    // For datetime entries the unit text is the printer's format pattern. The
                    // editor text is parsed with the culture's short date pattern plus " HH:mm:ss"
                    // and then formatted with that pattern. Without a unit, nothing is encoded.
                    if (colInfo.UnitName != null)
                    {
                        string nf = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern +
                                    " HH:mm:ss";
                        DateTime dt = DateTime.ParseExact(valueString, nf, null);
                        string s = dt.ToString(colInfo.UnitName);
                        retVal = Encoding.ASCII.GetBytes(s);
                    }

                    break;
                case "ip":
                    try
                    {
                        string[] values = valueString.Split(".".ToCharArray()[0]);
                        // Both the pattern match and exactly four parts are required. Anything
                        // else, or a part outside 0 to 255, sets invalidCast and leaves the result
                        // empty.
                        if (IsIP(valueString) && values.Length == 4)
                            retVal = new byte[]
                            {
                                Convert.ToByte(values[0]), Convert.ToByte(values[1]), Convert.ToByte(values[2]),
                                Convert.ToByte(values[3])
                            };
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
                        // A MAC must be 17 characters long, six pairs and five separators, to give
                        // six bytes.
                        if (IsMAC(valueString) && valueString.Length == 17)
                        {
                            valueString = valueString.Replace("-", "").Replace(":", "");
                            retVal = HexStringToByteArray(valueString);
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
                case "onoff":
                    if (colInfo.IsVector)
                    {
                        result = new List<byte>();
                        string[] commaSplitted = valueString.Split(",".ToCharArray()[0]);
                        // On/Off vectors give one byte per element: 1 for "on" in any case and 0
                        // for anything else. A single value is encoded the same way.
                        foreach (string t in commaSplitted)
                        {
                            retVal = new byte[1];
                            if (t.ToLower() == "on")
                                retVal = new byte[] {1};
                            result.AddRange(retVal);
                        }

                        retVal = result.ToArray();
                    }
                    else
                    {
                        retVal = new byte[1];
                        if (valueString.ToLower() == "on")
                            retVal = new byte[] {1};
                    }

                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Decodes a printer value into editor text, the reverse of GetBytesFromString. Integers
        /// are read high byte first, vector elements are joined by commas, IPs are dotted, MACs are
        /// colon-joined hex and switches read On/Off. Millimetre entries are then scaled by
        /// 0.0833333333 and rounded, so 120 becomes "10".
        /// </summary>
        private string GetStringFromBytes(EditableProperties.strucColumnInfo colInfo, byte[] valueBytes)
        {
            string type = colInfo.Type;
            string result = "";
            switch (type.ToLower())
            {
                case "ascii":
                    result = Encoding.ASCII.GetString(valueBytes);
                    break;
                case "utf8":
                    result = Encoding.UTF8.GetString(valueBytes);
                    break;
                case "int8":
                    result = ((sbyte) valueBytes[0]).ToString();
                    break;
                case "uint8":
                    if (colInfo.IsVector)
                    {
                        for (int i = 0; i < valueBytes.Length; i++)
                        {
                            byte valTemp = valueBytes[i];
                            result += "," + valTemp;
                        }

                        result = result.Substring(1);
                    }
                    else
                    {
                        result = valueBytes[0].ToString();
                    }

                    break;
                case "int16":
                    if (colInfo.IsVector)
                    {
                        // Vector elements are read in pairs, high byte first, so bytes 1,44,0,5
                        // give "300,5". A trailing odd byte is not read.
                        for (int i = 0; i < valueBytes.Length / 2; i++)
                        {
                            byte high = valueBytes[i * 2];
                            byte low = valueBytes[i * 2 + 1];
                            short val = BitConverter.ToInt16(new byte[] {low, high}, 0);
                            result += "," + val;
                        }

                        result = result.Substring(1);
                    }
                    else
                    {
                        short val = BitConverter.ToInt16(valueBytes.Reverse().ToArray(), 0);
                        result = val.ToString();
                    }

                    break;
                case "uint16":
                    if (colInfo.IsVector)
                    {
                        for (int i = 0; i < valueBytes.Length / 2; i++)
                        {
                            byte high = valueBytes[i * 2];
                            byte low = valueBytes[i * 2 + 1];
                            ushort val = BitConverter.ToUInt16(new byte[] {low, high}, 0);
                            result += "," + val;
                        }

                        result = result.Substring(1);
                    }
                    else
                    {
                        ushort val = BitConverter.ToUInt16(valueBytes.Reverse().ToArray(), 0);
                        result = val.ToString();
                    }

                    break;
                case "int32":
                    if (colInfo.IsVector)
                    {
                        for (int i = 0; i < valueBytes.Length / 4; i++)
                            result += "," + BitConverter.ToInt32(valueBytes.Skip(i * 4).Take(4).Reverse().ToArray(), 0);
                        result = result.Substring(1);
                    }
                    else
                    {
                        int val2 = BitConverter.ToInt32(valueBytes.Reverse().ToArray(), 0);
                        result = val2.ToString();
                    }
                    break;
                case "uint32":
                    if (colInfo.IsVector)
                    {
                        // Four bytes per element, most significant first; bytes that do not fill a
                        // group of four are not read.
                        for (int i = 0; i < valueBytes.Length / 4; i++)
                        {
                            byte aa = valueBytes[i * 4];
                            byte bb = valueBytes[i * 4 + 1];
                            byte cc = valueBytes[i * 4 + 2];
                            byte dd = valueBytes[i * 4 + 3];
                            uint val = BitConverter.ToUInt32(new[] {dd, cc, bb, aa}, 0);
                            result += "," + val;
                        }

                        result = result.Substring(1);
                    }
                    else
                    {
                        uint val = BitConverter.ToUInt32(valueBytes.Reverse().ToArray(), 0);
                        result = val.ToString();
                    }

                    break;
                case "timespan":
                    result = Encoding.ASCII.GetString(valueBytes);
                    break;
                case "datetime":
                    result = "";
                    if (colInfo.UnitName != null)
                    {
                        // The printer text is parsed with the unit pattern and shown in the
                        // culture's short date pattern plus " HH:mm:ss". Text that does not match
                        // throws, and GetPrinterConfig logs it and leaves that row out.
                        DateTime dt = DateTime.ParseExact(Encoding.ASCII.GetString(valueBytes), colInfo.UnitName,
                            null);
                        result = dt.ToString(
                            Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss");
                    }

                    break;
                case "ip":
                    // IP values are read in groups of four bytes, and the text holds only the last
                    // group. Fewer than four bytes leave the text empty.
                    for (int i = 0; i < valueBytes.Length / 4; i++)
                    {
                        byte aa = valueBytes[i * 4];
                        byte bb = valueBytes[i * 4 + 1];
                        byte cc = valueBytes[i * 4 + 2];
                        byte dd = valueBytes[i * 4 + 3];
                        result = aa + "." + bb + "." + cc + "." + dd;
                    }

                    break;
                case "mac":
                    // Each byte becomes two lowercase hex digits joined by ':'. The leading ':' is
                    // then dropped and the text uppercased, giving the form IsMAC accepts.
                    foreach (byte b in valueBytes)
                        result = result + ":" + Convert.ToString(b, 16).PadLeft(2, "0".ToCharArray()[0]);
                    if (result.Length > 1)
                        result = result.Substring(1).ToUpper();
                    break;
                case "onoff":
                    if (colInfo.IsVector)
                    {
                        foreach (byte b in valueBytes)
                        {
                            string oo = "On";
                            if (b == 0)
                                oo = "Off";
                            result = result + "," + oo;
                        }

                        if (result.Length > 1)
                            result = result.Substring(1);
                    }
                    else
                    {
                        result = "On";
                        // An empty or zero value reads as Off.
                        if (valueBytes.Length == 0 || valueBytes[0] == 0)
                            result = "Off";
                    }

                    break;
            }

            // The sign is removed before scaling because Val reads only digits, then put back, so
            // "-240" becomes "-20".
            if (colInfo.Mm12ToMm)
            {
                bool minusAddon = result.StartsWith("-", StringComparison.Ordinal);
                if (minusAddon)
                    result = result.Substring(1);
                if (colInfo.IsVector)
                {
                    string temp = "";
                    string[] splitted = result.Split(",".ToCharArray()[0]);
                    for (int i = 0; i < splitted.Length; i++)
                    {
                        // Each vector element is scaled and rounded on its own, so "120,240"
                        // becomes "10,20".
                        double value = Val(splitted[i]) * 0.0833333333;
                        temp += "," + (int) (value + 0.5);
                    }

                    result = temp.Substring(1);
                }
                else
                {
                    double value = Val(result) * 0.0833333333;
                    result = ((int) (value + 0.5)).ToString();
                }

                if (minusAddon)
                    result = "-" + result;
            }

            return result;
        }

        /// <summary>
        /// Reads the leading digits of a string as an integer and stops at the first other
        /// character. "12.7" gives 12. "abc", an empty or null string, and a number too large for
        /// int all give 0.
        /// </summary>
        private int Val(string pVal)
        {
            if (pVal == null)
                return 0;
            if (pVal.Trim() == "")
                return 0;

            char[] chrs = pVal.ToCharArray();

            string newVal = string.Empty;

            foreach (char chr in chrs)
            {
                if (char.IsNumber(chr))
                {
                    newVal += chr;
                    continue;
                }

                if (newVal == "")
                    return 0;
                try
                {
                    int result = Convert.ToInt32(newVal);

                    return result;
                }
                catch
                {
                    return 0;
                }
            }

            int retVal;
            if (newVal.Length <= 0)
                return 0;
            try
            {
                retVal = Convert.ToInt32(newVal);
            }
            catch (Exception)
            {
                return 0;
            }

            return retVal;
        }

        /// <summary>
        /// Fills lvEdit with one row per entry that has a type, reading each value from the
        /// printer. The raw bytes are kept in the row's Tag for restoring a refused edit. A key
        /// whose read or decoding fails is logged and left out; the method returns true in every
        /// case.
        /// </summary>
        public bool GetPrinterConfig()
        {
            lvEdit.Items.Clear();
            foreach (EditableProperties.strucColumnInfo colInfo in lvEdit.InputVariables)
            {
                if (colInfo.Type == null)
                    continue;
                try
                {
                    ListViewItem newItem = new ListViewItem {Text = colInfo.Description};
                    byte[] valueBytes = PrinterDriver.RequestConfiguration(colInfo.Name);
                    newItem.Tag = valueBytes;
                    string subItemText = GetStringFromBytes(colInfo, valueBytes);
                    ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(newItem, subItemText);
                    newItem.SubItems.Add(subItem);
                    newItem.SubItems.Add(colInfo.UnitName);
                    lvEdit.Items.Add(newItem);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
            }

            return true;
        }


        private bool CheckInput(string s, EditableProperties.strucColumnInfo colInfo)
        {
            return true;
        }

        /// <summary>
        /// Checks only the entry whose Description equals the text of the list's current item. When a
        /// check fails, the shown value is put back from the item's Tag, decoding bytes when the
        /// Tag holds bytes.
        /// </summary>
        private void ValidateInput(EditableProperties listView, bool fillChangedKeys = false,
            bool showRestartIfNeeded = true)
        {
            // Datetime entries must parse with the culture's short date pattern plus " HH:mm:ss",
            // and numeric entries must be whole numbers within Min and Max. When fillChangedKeys
            // is set, a non-numeric entry is encoded and recorded in ChangedKeys even when
            // encoding fails, after the out-of-range message.
            foreach (EditableProperties.strucColumnInfo colInfo in listView.InputVariables)
            {
                if (colInfo.Type == null)
                    continue;
                bool validateFailed = false;

                if (colInfo.Description != listView.LI.Text)
                {
                    continue;
                }

                if (colInfo.ValidatingType == typeof(DateTime))
                {
                    string nf = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
                    if (!DateTime.TryParseExact(listView.SelectedItems[0].SubItems[1].Text, nf,
                        Thread.CurrentThread.CurrentCulture, DateTimeStyles.None, out _))
                    {
                        MessageBox.Show(string.Format(MsgErrorParameter, listView.SelectedItems[0].SubItems[1].Text));
                        validateFailed = true;
                    }
                }
                else
                {
                    if (colInfo.IsNumeric)
                    {
                        // Numeric entries must be whole numbers in range. Anything else, also an
                        // empty or decimal entry, is refused like a value out of range.
                        string entry = listView.SelectedItems[0].SubItems[1].Text;
                        // With Min 10 and Max 500, "600", "-1" and "12.5" are refused and "250"
                        // passes.
                        if (!long.TryParse(entry, out long number) || number > colInfo.Max || number < colInfo.Min)
                        {
                            MessageBox.Show(string.Format(MsgOutOfRange, entry, colInfo.Min, colInfo.Max));
                            validateFailed = true;
                        }
                    }
                    else
                    {
                        if (fillChangedKeys)
                        {
                            // The record is built from lvEdit's selected row, whichever list was
                            // passed; only the lvEdit focus handler sets fillChangedKeys.
                            strucChangedKeys changedKey = new strucChangedKeys
                            {
                                Name = KVP[lvEdit.SelectedItems[0].Text],
                                NewValue = lvEdit.SelectedItems[0].SubItems[1].Text,
                                IdleOnly = colInfo.IdleOnly,
                                OldValue = GetStringFromBytes(colInfo, (byte[]) lvEdit.SelectedItems[0].Tag),
                                NewValueBytes = GetBytesFromString(colInfo,
                                    lvEdit.SelectedItems[0].SubItems[1].Text, ref validateFailed)
                            };
                            if (validateFailed)
                            {
                                MessageBox.Show(string.Format(MsgOutOfRange, changedKey.NewValue, colInfo.Min, colInfo.Max));
                            }

                            if (!ChangedKeys.ContainsKey(changedKey.Name))
                                ChangedKeys.Add(changedKey.Name, changedKey);
                            else
                                ChangedKeys[changedKey.Name] = changedKey;
                        }
                    }
                }

                if (validateFailed)
                {
                    object oldTagValue = listView.SelectedItems[0].Tag;
                    string subItemText = oldTagValue.ToString();
                    if (oldTagValue.GetType() == typeof(byte[]))
                        subItemText = GetStringFromBytes(colInfo, (byte[]) oldTagValue);
                    listView.SelectedItems[0].SubItems[1].Text = subItemText;
                }
                else
                {
                    // A passed check on a key flagged restart-needed shows the reboot notice.
                    if (colInfo.RestartNeeded && showRestartIfNeeded)
                    {
                        MessageBox.Show(StrMsgReboot);
                    }
                }
            }
        }

        #region Form. Steuerung

        private void cmdSchließen_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void LorbeLiaForm_Load(object sender, EventArgs e)
        {
            // Opening the form shows the status page, the first outer tab.
            ShowPrinterStatus();
        }

        /// <summary>
        /// Escape closes the form. Return writes the printer properties and the clock but does not
        /// send the parameter edits held in ChangedKeys.
        /// </summary>
        private void NWPrinterForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
            else
            {
                if (e.KeyData == Keys.Return)
                {
                    SetPrinterSettings();
                    SetAdvancedSettings();
                }
            }
        }

        private void cmdStop_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SendStopToPrinter();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cmdSetDefault_Click(object sender, EventArgs e)
        {
            SetParamtersToDefault();
        }

        private void LorbeLiaForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches the edit and combo box handlers that the constructor attached.
            RemoveHandlers_LvEdit();
            RemoveHandlers_LvEditArray();
        }

        private void tabControlNG_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckTabs();
        }

        private void cmdFonts_Click(object sender, EventArgs e)
        {
            try
            {
                PrinterDriver.ShowFontInstallerDialog(this);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        #endregion

        #region Formats

        /// <summary>
        /// Sends the print command built from "I,&lt;current format&gt;,&lt;quantity&gt;", for
        /// example "I,LABEL,5"; a quantity of 0 is sent as it is.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (PrinterDriver.CurrentFormat != null && PrinterDriver != null &&
                    PrinterDriver.IsConnected)
                {
                    string seq =
                        PrinterDriver.CreateSequence("I," + PrinterDriver.CurrentFormat + "," +
                                                     nmQuantity.Value.ToString());
                    PrinterDriver.SendSequence(seq);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Wraps the test print command "T" in stop commands, so the printer is stopped both before
        /// and after it.
        /// </summary>
        private void btnTestPrint_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (PrinterDriver != null && PrinterDriver.IsConnected)
                {
                    SendStopToPrinter();
                    PrinterDriver.SendSequence(PrinterDriver.CreateSequence("T"));
                    SendStopToPrinter();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sends the raw C20 sequence without CreateSequence, waits one second before rereading the
        /// print count, and keeps the button disabled for another half second. Both waits block the
        /// UI thread.
        /// </summary>
        private void btnTriggerPrint_Click(object sender, EventArgs e)
        {
            btnTriggerPrint.Enabled = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (PrinterDriver.CurrentFormat != null && PrinterDriver != null && PrinterDriver.IsConnected)
                {
                    PrinterDriver.SendSequence("C20");
                    Thread.Sleep(1000);
                    UpdatePrintCount();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            Thread.Sleep(500);
            btnTriggerPrint.Enabled = true;
        }

        /// <summary>
        /// Loads the first selected format for printing. Errors are reset and printing is stopped,
        /// then after a one-second pause "J,&lt;format&gt;,&lt;quantity&gt;" is sent; the loop ends
        /// after the first entry. The trigger button appears only if a current format is reported
        /// afterwards. Finally, the first line of the driver's error text is shown if it is not
        /// empty.
        /// </summary>
        private void cmdLoadPrintFormat_Click(object sender, EventArgs e)
        {
            if (_offline)
                return;
            try
            {
                PrinterDriver.ResetErrors();
                Cursor.Current = Cursors.WaitCursor;
                if (PrinterDriver.IsConnected)
                {
                    SendStopToPrinter();
                    Thread.Sleep(1000);
                    foreach (object fs in lstFormats.SelectedItems)
                    {
                        // The entry "001: NAME" yields "NAME" (see ShowFormats).
                        string format = fs.ToString().Split(":".ToCharArray()[0])[1].Trim();
                        PrinterDriver.SendSequence(PrinterDriver.CreateSequence("J," + format + "," +
                                                                                nmQuantity.Value
                                                                                    .ToString()));
                        Thread.Sleep(1000);
                        UpdatePrintCount();
                        btnTriggerPrint.Visible = PrinterDriver.CurrentFormat != null && PrinterDriver != null &&
                                                  PrinterDriver.IsConnected && cmdLoadPrintFormat.Enabled;
                        break;
                    }
                }

                string s = PrinterDriver.GetPrinterErrors();
                txtPendingErrors.Text = s;
                string[] lines = s.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                if (lines.Any() && lines[0] != "")
                {
                    MessageBox.Show(lines[0]);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Refreshes the format, count and quantity from a C12 reply of exactly four fields: field
        /// 1 is the format, 2 the count and 3 the quantity. The request is sent twice and only the
        /// second reply is used. Any other reply, or a quantity the box cannot hold (above
        /// 999999999 or negative), shows placeholders and a quantity of zero.
        /// </summary>
        private void UpdatePrintCount()
        {
            if (_offline)
                return;
            try
            {
                string[] response = PrinterDriver.RequestC12();
                response = PrinterDriver.RequestC12();
                if (response.Length == 4)
                {
                    lbStFormat.Text = response[1];
                    lbStCount.Text = response[2];
                    nmQuantity.Visible = true;
                    nmQuantity.Value = Convert.ToInt32(response[3]);
                    lblNoQtyRestriction.Visible = nmQuantity.Value == decimal.Zero;
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            nmQuantity.Value = decimal.Zero;
            lblNoQtyRestriction.Visible = true;
            lbStFormat.Text = @"---";
            lbStCount.Text = @"---";
        }

        /// <summary>
        /// After confirmation, stops the printer, waits one second and deletes every selected
        /// format, then reloads the list and the counts.
        /// </summary>
        private void cmdDeletePrintFormat_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(DeleteSelectedFormats, Application.ProductName, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (PrinterDriver.IsConnected)
                {
                    SendStopToPrinter();
                    Thread.Sleep(1000);
                    foreach (object fs in lstFormats.SelectedItems)
                    {
                        string format = fs.ToString().Split(":".ToCharArray()[0])[1].Trim();
                        PrinterDriver.DeleteFormat(format);
                    }
                }

                ShowFormats();
                UpdatePrintCount();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Load, save and delete act on the selection, so they are enabled only while an entry is
        /// selected.
        /// </summary>
        private void lstFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmdDeletePrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
            cmdSavePrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
            cmdLoadPrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
        }

        private void nmQuantity_ValueChanged(object sender, EventArgs e)
        {
            lblNoQtyRestriction.Visible = nmQuantity.Value == decimal.Zero;
        }

        #endregion

        #region Advanced

        /// <summary>
        /// Sends a chosen .fwa file to the printer. A cancelled dialog or failed connection check
        /// returns before anything changes. Otherwise the form is disabled during the update and
        /// closed afterwards, whether it succeeded or failed. The progress handler is removed
        /// before it is added so it is never attached twice, and calling it with total 0 and an
        /// empty caption hides the progress window.
        /// </summary>
        private void btnFirmwareUpdate_Click(object sender, EventArgs e)
        {
            string fileName = ShowOpenFileDialog("fwa", "Firmware (*.fwa)|*.fwa");
            if (fileName.Length <= 0)
                return;
            if (!CheckConnection())
                return;

            Enabled = false;
            PrinterDriver.Api.OnProgress -= Api_OnProgress;
            PrinterDriver.Api.OnProgress += Api_OnProgress;
            try
            {
                PrinterDriver.Api.UpdatePrinterFirmware(fileName, true);
                Api_OnProgress(this, "", 0, 0);
                
                PrinterDriver.Api.OnProgress -= Api_OnProgress;
                MessageBox.Show(txtUpdateSuccess, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                MessageBox.Show(CYCLE_POWER, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Api_OnProgress(this, "", 0, 0);
                PrinterDriver.Api.OnProgress -= Api_OnProgress;
                MessageBox.Show(txtUpdateFailed, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }

            // Closed even after a failed update.
            Close();
        }

        /// <summary>
        /// Shows or updates the progress window on each callback. It is hidden when the driver is
        /// gone or progress reaches total, provided total is positive or the caption is empty:
        /// total 100 with progress 100 hides it, total 0 with an empty caption hides it, and total
        /// 0 with a non-empty caption keeps it. The caption "CYCLE_POWER" is replaced by the
        /// resource text. DoEvents lets the window repaint while the update runs on this thread.
        /// </summary>
        private void Api_OnProgress(object sender, string caption, int total, int progress)
        {
            string label = caption;
            try
            {
                if (PrinterDriver != null)
                {
                    if (label == "CYCLE_POWER")
                        label = CYCLE_POWER;
                    // A disposed window cannot be shown again, so a new one is created.
                    if ((_printerProgress == null) | (_printerProgress != null && _printerProgress.IsDisposed))
                        _printerProgress = new WaitMessage(label, true, null);
                    _printerProgress.Show();
                    _printerProgress.SetCaption(label);
                    _printerProgress.Maximum = total;
                    _printerProgress.SetValue(progress);
                    _printerProgress.Show();
                    _printerProgress.BringToFront();
                    _printerProgress.Refresh();
                }

                if (((PrinterDriver == null) | (progress == total)) && ((total > 0) | (label == "")))
                    if (_printerProgress != null) _printerProgress.Hide();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            Application.DoEvents();
        }


        /// <summary>
        /// Returns the chosen path, or an empty string on cancel or error; callers test the length.
        /// </summary>
        private string ShowOpenFileDialog(string sExt, string sFilter)
        {
            try
            {
                OpenFileDialog dlgOpenFile = new OpenFileDialog
                {
                    AddExtension = true,
                    FileName = "",
                    DefaultExt = sExt,
                    Filter = sFilter
                };

                if (dlgOpenFile.ShowDialog() == DialogResult.OK && dlgOpenFile.FileName.Length > 0)
                    return dlgOpenFile.FileName;

                return "";
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                return "";
            }
        }

        #endregion

        #region Postview

        /// <summary>
        /// Suggests "&lt;label name&gt;_&lt;head number&gt;" as the file name, saves the last
        /// post-view image there and then closes the form. Errors are logged and shown, and the
        /// form stays open.
        /// </summary>
        private void cmdSaveBmp_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlgSave = new SaveFileDialog
                {
                    AddExtension = true,
                    DefaultExt = ".bmp",
                    FileName = _postViewImageName + "_" + cbHead.Text,
                    ValidateNames = true
                };

                if (dlgSave.ShowDialog() != DialogResult.OK) return;
                if (dlgSave.FileName.Length <= 0) return;
                string sFileName = dlgSave.FileName;
                _postViewImage.Save(sFileName);
                Close();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Downloads each selected format into a file of the user's choice, with one save dialog
        /// per format. The filter offers the extension of the format name itself. The printer is
        /// stopped, with a one-second pause, only when the first selected format's dialog is
        /// confirmed. An empty download shows a message and writes nothing; an error skips only
        /// that format.
        /// </summary>
        private void cmdSavePrintFormat_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstFormats.SelectedItems.Count; i++)
            {
                try
                {
                    if (lstFormats.SelectedItems[i].ToString().Split(':').Length > 1)
                    {
                        string formatName = lstFormats.SelectedItems[i].ToString().Split(':')[1].Trim();
                        SaveFileDialog saveFileDialog = new SaveFileDialog {FileName = formatName};
                        string fileNameExtension = Path.GetExtension(saveFileDialog.FileName);
                        saveFileDialog.Filter = @"Label (*" + fileNameExtension + @")|*" + fileNameExtension;
                        if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            if (i == 0 && PrinterDriver.IsConnected)
                            {
                                SendStopToPrinter();
                                Thread.Sleep(1000);
                            }

                            byte[] labelData = PrinterDriver.Api.Methods.FILE_STORAGE_GET(formatName);
                            if (labelData.Length > 0)
                            {
                                File.WriteAllBytes(saveFileDialog.FileName, labelData);
                            }
                            else
                            {
                                MessageBox.Show(txtDownloadFailed, Application.ProductName, MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            }

                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                    MessageBox.Show(ex.Message);
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Resets the printer's errors, then rereads the current tab as the refresh button does.
        /// </summary>
        private void btnClearErrors_Click(object sender, EventArgs e)
        {
            PrinterDriver.ResetErrors();
            cmdAuslesen_Click(this, null);
        }

        /// <summary>
        /// Rereads the post-view for the chosen head, except while the constructor fills the list.
        /// </summary>
        private void cbHead_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loaded)
            {
                Cursor.Current = Cursors.WaitCursor;
                ShowPrinterPostView(cbHead.SelectedIndex);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Moves the single parameter panel holding lvEdit and lvEditArray into the selected inner
        /// tab and fills it: printer keys on the parameter and Expert tabs, the document's
        /// properties on the format-parameter tab. The Expert tab needs the management password
        /// once. A refusal selects the previous tab, which raises this handler again and reloads
        /// that tab.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabParameters)
            {
                // The lists' parent is the panel, so setting their grandparent moves the panel
                // itself.
                lvEdit.Parent.Parent = tabParameters;
                lvEditArray.Parent.Parent = tabParameters;
                Initialize_Paramters();
            }
            else if (tabControl1.SelectedTab == tabPrintFormatParameters)
            {
                lvEdit.Parent.Parent = tabPrintFormatParameters;
                lvEditArray.Parent.Parent = tabPrintFormatParameters;
                Initialize_Paramters(SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
            }
            else if (tabControl1.SelectedTab == tabExpert)
            {
                if (!_bPwokManage)
                    _bPwokManage = ShowPasswordDialog("Management");
                if (!_bPwokManage)
                {
                    if (previousTab == null)
                        previousTab = tabParameters;
                    if (previousTab != null)
                        tabControl1.SelectedTab = previousTab;
                    else
                    {
                        lvEdit.Parent.Parent = tabExpert;
                        lvEditArray.Parent.Parent = tabExpert;
                        Initialize_Paramters();
                    }
                }
                else
                {
                    lvEdit.Parent.Parent = tabExpert;
                    lvEditArray.Parent.Parent = tabExpert;
                    Initialize_Paramters();
                }
            }

            // Assigned after any nested tab change, so it holds the tab actually shown.
            previousTab = tabControl1.SelectedTab;
        }

        /// <summary>
        /// Loads the PC date into the picker; the ValueChanged this raises marks the date for
        /// writing on the next save.
        /// </summary>
        private void cmdPCDate_Click(object sender, EventArgs e)
        {
            try
            {
                pickerDate.MinDate = DateTimePicker.MinimumDateTime;
                pickerDate.MaxDate = DateTimePicker.MaximumDateTime;
                pickerDate.Value = DateTime.Now;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        /// <summary>
        /// Loads the PC time; as with the date, the next save then sends the clock.
        /// </summary>
        private void cmdPCTime_Click(object sender, EventArgs e)
        {
            try
            {
                pickerTime.MinDate = DateTimePicker.MinimumDateTime;
                pickerTime.MaxDate = DateTimePicker.MaximumDateTime;
                pickerTime.Value = DateTime.Now;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        /// <summary>
        /// Any value change sets the flag, including programmatic ones. ShowPrinterSettings and
        /// ShowAdvancedSettings clear it after loading the printer clock.
        /// </summary>
        private void pickerDate_ValueChanged(object sender, EventArgs e)
        {
            _pickerDate_changed = true;
        }

        /// <summary>
        /// Time picker counterpart of pickerDate_ValueChanged.
        /// </summary>
        private void pickerTime_ValueChanged(object sender, EventArgs e)
        {
            pickerTime_changed = true;
        }

        /// <summary>
        /// One pending parameter edit: the key name, the new value as text and as the bytes to
        /// send, the previous text, and whether the key is flagged idle only.
        /// </summary>
        public struct strucChangedKeys
        {
            public string Name;
            public string NewValue;
            public byte[] NewValueBytes;
            public string OldValue;
            public bool IdleOnly;
        }


        #region lvEdit Handlers

        /// <summary>
        /// Removing first means a second call does not add duplicate handlers. The same handlers
        /// serve the list's text box and its combo box.
        /// </summary>
        private void AddHandlers_LvEdit()
        {
            RemoveHandlers_LvEdit();
            lvEdit.OnVectorEdit += LvEditOnVectorEdit;
            lvEdit.EditBox.KeyPress += lvEdit_Editbox_KeyPress;
            lvEdit.EditBox.GotFocus += lvEdit_Editbox_GotFocus;
            lvEdit.EditBox.LostFocus += lvEdit_Editbox_LostFocus;
            lvEdit.ComboBox.KeyPress += lvEdit_Editbox_KeyPress;
            lvEdit.ComboBox.GotFocus += lvEdit_Editbox_GotFocus;
            lvEdit.ComboBox.LostFocus += lvEdit_Editbox_LostFocus;
        }

        private void RemoveHandlers_LvEdit()
        {
            lvEdit.OnVectorEdit -= LvEditOnVectorEdit;
            lvEdit.EditBox.KeyPress -= lvEdit_Editbox_KeyPress;
            lvEdit.EditBox.GotFocus -= lvEdit_Editbox_GotFocus;
            lvEdit.EditBox.LostFocus -= lvEdit_Editbox_LostFocus;
            lvEdit.ComboBox.KeyPress -= lvEdit_Editbox_KeyPress;
            lvEdit.ComboBox.GotFocus -= lvEdit_Editbox_GotFocus;
            lvEdit.ComboBox.LostFocus -= lvEdit_Editbox_LostFocus;
        }

        /// <summary>
        /// When an lvEdit cell editor loses focus, the edit is checked and recorded. ValidateInput
        /// may restore the old text or record a non-numeric key; ApplyEdit then records the row's
        /// final text for every type, replacing any earlier record of that key.
        /// </summary>
        private void lvEdit_Editbox_LostFocus(object sender, EventArgs e)
        {
            ValidateInput(lvEdit, true);
            ApplyEdit();
        }

        private void lvEdit_Editbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (cmdSpeichern.Enabled && lvEdit.SelectedIndices.Count > 0)
            {
                int index = lvEdit.SelectedIndices[0];
                EditableProperties.strucColumnInfo colInfo = lvEdit.InputVariables[index];
                cmdSpeichern.Enabled = CheckInput(lvEdit.EditBox.Text, colInfo);
            }
        }

        /// <summary>
        /// Finds the entry by the selected row's text, falling back to the entry at the row index,
        /// and passes its validating type to the list's ValidationType.
        /// </summary>
        private void lvEdit_Editbox_GotFocus(object sender, EventArgs e)
        {
            if (lvEdit.SelectedIndices.Count > 0)
            {
                int index = lvEdit.SelectedIndices[0];
                EditableProperties.strucColumnInfo colInfo = lvEdit.InputVariables[index];
                foreach (EditableProperties.strucColumnInfo colTemp in lvEdit.InputVariables)
                    if (colTemp.Description == lvEdit.SelectedItems[0].Text)
                    {
                        colInfo = colTemp;
                        break;
                    }

                lvEdit.ValidationType = colInfo.ValidatingType;
            }
        }

        #endregion

        #region lvEditArray Handlers

        /// <summary>
        /// Opens the element editor for a vector value. The comma-separated text becomes one row
        /// per element, named after the key with a 1-based suffix, so "3,4" for key K gives rows
        /// K_1 = 3 and K_2 = 4. Each row's Tag holds its original text for restoring. The editor is
        /// placed over lvEdit at the same position and width.
        /// </summary>
        private void LvEditOnVectorEdit(EditableProperties.strucColumnInfo colInfo, string value)
        {
            string oldVectorName = colInfo.Name;
            string oldDescription = PrinterDriver.GetString(colInfo.Name, CultureInfo.CurrentUICulture);
            lvEditArray.Items.Clear();
            int vectorCount = 0;
            foreach (string itemNo in value.Split(",".ToCharArray()[0]))
            {
                colInfo.Name = oldVectorName + "_" + (vectorCount + 1);
                colInfo.Description = oldDescription + "_" + (vectorCount + 1);
                ListViewItem newItem = new ListViewItem {Text = colInfo.Description, Tag = itemNo};
                ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(newItem, itemNo);
                newItem.SubItems.Add(subItem);
                newItem.SubItems.Add(colInfo.UnitName);
                lvEditArray.InputVariables.Add(colInfo);
                lvEditArray.Items.Add(newItem);
                vectorCount++;
            }

            lvEditArray.Top = lvEdit.Top;
            lvEditArray.Width = lvEdit.Width;
            lvEditArray.Left = lvEdit.Left;
            lvEditArray.Visible = true;
            lvEditArray.BringToFront();
        }

        private void AddHandlers_LvEditArray()
        {
            RemoveHandlers_LvEditArray();
            lvEditArray.EditBox.KeyPress += lvEditArray_Editbox_KeyPress;
            lvEditArray.EditBox.GotFocus += lvEditArray_Editbox_GotFocus;
            lvEditArray.EditBox.LostFocus += lvEditArray_Editbox_LostFocus;
            lvEditArray.ComboBox.KeyPress += lvEditArray_Editbox_KeyPress;
            lvEditArray.ComboBox.GotFocus += lvEditArray_Editbox_GotFocus;
            lvEditArray.ComboBox.LostFocus += lvEditArray_Editbox_LostFocus;
        }

        private void RemoveHandlers_LvEditArray()
        {
            lvEditArray.EditBox.KeyPress -= lvEditArray_Editbox_KeyPress;
            lvEditArray.EditBox.GotFocus -= lvEditArray_Editbox_GotFocus;
            lvEditArray.EditBox.LostFocus -= lvEditArray_Editbox_LostFocus;
            lvEditArray.ComboBox.KeyPress -= lvEditArray_Editbox_KeyPress;
            lvEditArray.ComboBox.GotFocus -= lvEditArray_Editbox_GotFocus;
            lvEditArray.ComboBox.LostFocus -= lvEditArray_Editbox_LostFocus;
        }

        /// <summary>
        /// Public way to detach both lists' handlers, the same work FormClosing does.
        /// </summary>
        public void RemoveHandlers()
        {
            RemoveHandlers_LvEdit();
            RemoveHandlers_LvEditArray();
        }

        private void lvEditArray_Editbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (cmdSpeichern.Enabled && lvEditArray.SelectedIndices.Count > 0)
            {
                int index = lvEditArray.SelectedIndices[0];
                EditableProperties.strucColumnInfo colInfo = lvEditArray.InputVariables[index];
                cmdSpeichern.Enabled = CheckInput(lvEditArray.EditBox.Text, colInfo);
            }
        }

        private void lvEditArray_Editbox_GotFocus(object sender, EventArgs e)
        {
            if (lvEditArray.SelectedIndices.Count > 0)
            {
                int j = lvEditArray.SelectedIndices[0];
                EditableProperties.strucColumnInfo colInfo = lvEditArray.InputVariables[j];
                foreach (EditableProperties.strucColumnInfo colTemp in lvEditArray.InputVariables)
                {
                    if (colTemp.Description != lvEditArray.SelectedItems[0].Text)
                        continue;
                    colInfo = colTemp;
                    break;
                }
            }
        }

        /// <summary>
        /// Element edits are only checked here; they reach ChangedKeys when ApplyEditArray folds
        /// the editor back.
        /// </summary>
        private void lvEditArray_Editbox_LostFocus(object sender, EventArgs e)
        {
            ValidateInput(lvEditArray);
        }

        #endregion

        /// <summary>
        /// Joins the element rows into one comma-separated value, writes it into lvEdit's selected
        /// row, and records it in ChangedKeys with bytes from GetVector. With no rows, nothing
        /// changes.
        /// </summary>
        private void ApplyEditArray()
        {
            string value = "";
            // Each row adds a leading comma, which is stripped below: rows 3 and 4 give ",3,4" and
            // then "3,4".
            foreach (ListViewItem v in lvEditArray.Items) value += "," + v.SubItems[1].Text;
            if (value != "")
            {
                // lvEdit's selected row is still the vector being edited; its description maps to
                // the key name.
                string columnName = KVP[lvEdit.SelectedItems[0].Text];
                foreach (EditableProperties.strucColumnInfo colInfo in lvEdit.InputVariables)
                    if (colInfo.Name == columnName)
                    {
                        strucChangedKeys changedKey = new strucChangedKeys
                        {
                            Name = colInfo.Name,
                            NewValue = value.Substring(1),
                            IdleOnly = colInfo.IdleOnly,
                            OldValue = lvEdit.SelectedItems[0].SubItems[1].Text,
                            NewValueBytes = GetVector(colInfo, value.Substring(1))
                        };
                        lvEdit.SelectedItems[0].SubItems[1].Text = value.Substring(1);
                        if (!ChangedKeys.ContainsKey(columnName))
                            ChangedKeys.Add(columnName, changedKey);
                        else
                            ChangedKeys[columnName] = changedKey;
                        break;
                    }
            }
        }

        /// <summary>
        /// Records the selected lvEdit row as a pending change: its text is mapped to the key name
        /// through KVP, and the value text is encoded with GetBytesFromString.
        /// </summary>
        private void ApplyEdit()
        {
            string newValue = lvEdit.SelectedItems[0].SubItems[1].Text;
            string columnName = KVP[lvEdit.SelectedItems[0].Text];
            foreach (EditableProperties.strucColumnInfo colInfo in lvEdit.InputVariables)
                if (colInfo.Name == columnName)
                {
                    bool bContinue = false;
                    strucChangedKeys changedKey = new strucChangedKeys
                    {
                        Name = colInfo.Name,
                        NewValue = newValue,
                        IdleOnly = colInfo.IdleOnly,
                        OldValue = lvEdit.SelectedItems[0].SubItems[1].Text,
                        NewValueBytes = GetBytesFromString(colInfo, newValue, ref bContinue)
                    };
                    if (!ChangedKeys.ContainsKey(columnName))
                        ChangedKeys.Add(columnName, changedKey);
                    else
                        ChangedKeys[columnName] = changedKey;
                    break;
                }
        }

        /// <summary>
        /// Encodes a vector element by element and concatenates the bytes, so "300,5" for a uint16
        /// entry gives 1,44,0,5.
        /// </summary>
        private byte[] GetVector(EditableProperties.strucColumnInfo colInfo, string commaSeparatedValues)
        {
            List<byte> retVal = new List<byte>();
            bool castInvalid = false;
            foreach (string val in commaSeparatedValues.Split(",".ToCharArray()[0]))
                retVal.AddRange(GetBytesFromString(colInfo, val, ref castInvalid));
            return retVal.ToArray();
        }
    }
}
