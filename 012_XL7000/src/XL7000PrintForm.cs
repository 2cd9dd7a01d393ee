/*
 * Runs a tabbed maintenance dialog over an XL7000_PrinterDriver. Each top tab (status, post-view
 * image, stored formats, parameters, advanced) is loaded from the printer when it is selected or
 * when cmdAuslesen is pressed, and cmdSpeichern writes the edits back. Parameter editing shares
 * state across methods: GetColumnInfo turns each key's type/range text into a column descriptor,
 * GetPrinterConfig and GetStringFromBytes fill the grid, GetBytesFromString encodes edits into
 * ChangedKeys, and SetSettings sends them. KVP maps grid descriptions back to keys. Vectors are
 * edited in a second grid laid over the first, and two password gates are remembered for the life
 * of the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Tortalin.Common.Logging;
using Logger = Tortalin.Common.Logging.Logger;
using Quavedex.SLIcAPI;
using MaterialSkinPlus.Controls;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Forms;
using PrinterDriverDLL.Components.Settings;
using XL7000.XL7000_Models;
using XL7000.XL7000_Resources;
using XL7000.XL7000_Resources.HelpWrappers;

namespace XL7000
{
	/// <summary>
	/// One instance serves one dialog session. Password results, picker change flags and pending
	/// edits live in fields, so they persist across tab switches until the form closes or the grid
	/// is reloaded.
	/// </summary>
	public class XL7000PrintForm : Form
	{
		/// <summary>
		/// Set at the end of the constructor. cbHead_SelectedIndexChanged checks it to ignore
		/// events raised while controls are still being built.
		/// </summary>
		private readonly bool _loaded;
		/// <summary>
		/// Fixed by the first connection check in the constructor. While true, UpdatePrintCount,
		/// cmdLoadPrintFormat_Click and the printer branch of Initialize_Paramters skip the
		/// printer, even if a later CheckConnection reconnects.
		/// </summary>
		private readonly bool _offline;
		/// <summary>
		/// Remembers a passed management password, so the expert sub-tab asks for it only once per
		/// form.
		/// </summary>
		private bool _bPwokManage;
		/// <summary>
		/// Remembers a passed service password. Only the first visit to the advanced tab loads its
		/// settings; later visits show what was loaded until cmdAuslesen is pressed.
		/// </summary>
		private bool _bPwokService;
		private bool _isOffline;
		/// <summary>
		/// Set by the ValueChanged events of the pickers; ShowPrinterSettings and ShowAdvancedSettings
		/// clear it after loading the printer clock into them. SetAdvancedSettings writes the
		/// clock only when this flag or pickerTime_changed is set, and then clears both.
		/// </summary>
		private bool _pickerDate_changed;
		/// <summary>
		/// Last image fetched by ShowPrinterPostView. cmdSaveBmp_Click writes it out under
		/// _postViewImageName, which defaults to "Postview" when the message name cannot be read.
		/// </summary>
		private Image _postViewImage;
		private string _postViewImageName;
		/// <summary>
		/// Progress window created lazily by Api_OnProgress and reused until it is disposed.
		/// </summary>
		private WaitMessage _printerProgress;
		/// <summary>
		/// Filled by ShowPrinterSettings or ShowAdvancedSettings. SetPrinterSettings and
		/// SetAdvancedSettings save it back to the printer, so a save sends whatever was last read.
		/// </summary>
		private XL7000_PrinterDriver.strucProperties _printerProperties;
		private bool pickerTime_changed;
		/// <summary>
		/// Sub-tab that was selected before the current one. A failed expert-tab login returns
		/// there.
		/// </summary>
		private TabPage previousTab;
		private IContainer components;
		private Button cmdHelp;
		private MaterialLabel lbStFirmwareVersion;
		private TabPage tabPageStatus;
		private MaterialLabel lbStFormat;
		private MaterialLabel lb9;
		private MaterialLabel lb1;
		private MaterialLabel lb10;
		private Button cmdSchließen;
		private Button cmdAuslesen;
		private Button cmdSpeichern;
		private MaterialTabControl tabControl;
		private TabPage tabPageDruckereinstellungen;
		private TabPage tabPageAdvanced;
		private MaterialLabel lbStLanguage;
		private MaterialLabel label1;
		private MaterialLabel lbStCount;
		private MaterialLabel lb3;
		private MaterialLabel lb2;
		private GroupBox gbSetDefault;
		private Button cmdSetDefault;
		private CheckBox cbSpezParameter;
		private CheckBox cbGeneralParamter;
		private CheckBox cbSetupParameter;
		private CheckBox cbTimingParamter;
		private CheckBox cbDeleteAllFormats;
		private MaterialLabel label3;
		private MaterialLabel lbPDVersion;
		private GroupBox groupBoxFonts;
		private MaterialLabel lbFontsInfo;
		private Button cmdFonts;
		private Button btnTriggerPrint;
		private CheckBox cbRestoreFactoryConfiguration;
		private TabPage tabFormat;
		private Button cmdDeletePrintFormat;
		private Button cmdLoadPrintFormat;
		private ListBox lstFormats;
		private NumericUpDown nmQuantity;
		private MaterialLabel lblNoQtyRestriction;
		private GroupBox grpFirmwareUpdate;
		private MaterialLabel lblActualizeFWInfo;
		private Button btnFirmwareUpdate;
		private ErrorProvider errorProvider1;
		private MaterialLabel lblStatus;
		private MaterialLabel lblPrinterStatus;
		private Panel pnlParameter;
		private MaterialTabControl tabControl1;
		private TabPage tabParameters;
		private TabPage tabPrintFormatParameters;
		private ColumnHeader colName;
		private ColumnHeader colValue;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private EditableProperties lvEditArray;
		private ColumnHeader columnHeader8;
		private ColumnHeader columnHeader9;
		private ColumnHeader columnHeader10;
		public EditableProperties lvEdit;
		private ColumnHeader columnHeader5;
		private ColumnHeader columnHeader6;
		private ColumnHeader columnHeader7;
		private CheckBox chkShowDebug;
		private TabPage tabPostview;
		private ScalablePictureBox picPostView;
		private Panel panel1;
		private Button cmdSaveBmp;
		private ProgressBar progressBar1;
		private Button cmdSavePrintFormat;
		private Button btnClearErrors;
		private TextBox txtPendingErrors;
		private TabPage tabExpert;
		private GroupBox grpTime;
		private Button cmdPCDate;
		private DateTimePicker pickerTime;
		private Button cmdPCTime;
		private MaterialLabel lbDate;
		private DateTimePicker pickerDate;
		private MaterialLabel lbTime;
		/// <summary>
		/// Configuration keys that GetColumnInfo shows on the normal parameter tabs and hides on
		/// the expert tab.
		/// </summary>
		private readonly List<string> _userProperties = new List<string>();
		/// <summary>
		/// Maps the description shown in the grid to its configuration key. The grid rows carry
		/// only descriptions, so ValidateInput, ApplyEdit and ApplyEditArray look up the key here.
		/// The first key added for a description wins, and entries are never removed.
		/// </summary>
		private readonly Dictionary<string, string> KVP = new Dictionary<string, string>();
        /// <summary>
        /// Pending edits keyed by configuration key. A later edit of the same key replaces the
        /// earlier entry. SetSettings sends the entries, and only Initialize_Paramters clears them.
        /// </summary>
        public readonly Dictionary<string, strucChangedKeys> ChangedKeys = new Dictionary<string, strucChangedKeys>();

		/// <summary>
		/// If the first connection check fails, the title gets an "(Offline)" suffix, stored
		/// settings are shown, and _offline stays true for the life of the form.
		/// </summary>
		public XL7000PrintForm(PrinterDriver printerDriver)
		{
			this.InitializeComponent();
			// Lays lblNoQtyRestriction over nmQuantity, 1 px down and 2 px right, so its text sits
			// inside the box while the quantity is 0.
			this.lblNoQtyRestriction.Top = this.nmQuantity.Top + 1;
			this.lblNoQtyRestriction.Left = this.nmQuantity.Left + 2;
			this.PrinterDriver = printerDriver as XL7000_PrinterDriver;
			this._offline = false;
			if (!this.CheckConnection())
			{
				this.Text = this.Text + @" (Offline)";
				this.ShowOfflineSettings();
				this._offline = true;
			}
			this.ShowPdVersion();

			// Both grids fill the same panel. The array grid stays hidden until LvEditOnVectorEdit
			// opens it over lvEdit.
			this.lvEdit.Dock = DockStyle.Fill;
			this.lvEditArray.Dock = DockStyle.Fill;
			this.lvEditArray.Visible = false;
			this.lvEdit.Visible = true;

			// Wires the grids' inner EditBox and ComboBox events here, after InitializeComponent
			// has created the grids.
			AddHandlers_LvEdit();
			AddHandlers_LvEditArray();

			this._loaded = true;
		}

		protected XL7000_PrinterDriver PrinterDriver { get; set; }

		private void ShowPdVersion()
		{
			this.lbPDVersion.Text = $@"PD-Version : {this.ProductVersion}";
		}

		/// <summary>
		/// The index checks follow the order in which InitializeComponent adds pages to tabControl:
		/// 0 status, 1 post-view, 2 formats, 3 settings, 4 advanced. Exceptions are logged, and the
		/// cursor is reset in every case.
		/// </summary>
		private void CheckTabs()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

			    if (this.tabControl.SelectedIndex == 0)
			        this.ShowPrinterStatus();
			    if (this.tabControl.SelectedIndex == (int)TabPageName.Postview)
			        this.ShowPrinterPostView();
			    if (this.tabControl.SelectedIndex == 2)
                {
                    this.ShowFormats();
                    this.UpdatePrintCount();
                }
                if (this.tabControl.SelectedIndex == 3)
                {
                    this.ShowPrinterSettings();
                }
                else if (this.tabControl.SelectedIndex == 4)
                {
                    // On a failed service login, selecting index 0 raises SelectedIndexChanged
                    // again, so CheckTabs runs once more and shows the status tab.
                    if (!this._bPwokService)
                    {
                        if (this.ShowPasswordDialog("Service"))
                        {
                            this._bPwokService = true;
                            this.SuspendLayout();
                            this.ShowAdvancedSettings();
                            this.ResumeLayout(performLayout: true);
                        }
                        else
                        {
                            this._bPwokService = false;
                            this.tabControl.SelectedIndex = 0;
                        }
                    }
                 
			    }
            }
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Each password type accepts three passwords. "Service" accepts the driver's
		/// MasterPassword and both settings master passwords. Any other type, such as "Management",
		/// accepts the driver Password, SetupPassword and MasterPassword2. Any exception counts as
		/// a rejection.
		/// </summary>
		private bool ShowPasswordDialog(string sPwType)
		{
			try
			{
				var driverPasswordDialog = new DriverPasswordDialog();
				if (sPwType == "Service")
				{
					driverPasswordDialog.AddPW(this.PrinterDriver.MasterPassword);
					driverPasswordDialog.AddPW(SettingsProxy.GetInst().MasterPassword);
					driverPasswordDialog.AddPW(SettingsProxy.GetInst().MasterPassword2);
				}
				else
				{
					driverPasswordDialog.AddPW(this.PrinterDriver.Password);
					driverPasswordDialog.AddPW(SettingsProxy.GetInst().SetupPassword);
					driverPasswordDialog.AddPW(SettingsProxy.GetInst().MasterPassword2);
				}
				driverPasswordDialog.PasswordType = sPwType;
				driverPasswordDialog.BringToFront();
				driverPasswordDialog.TopMost = true;
				return driverPasswordDialog.ShowDialog() == DialogResult.OK;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				return false;
			}
		}

	    private void ShowPrinterSettings()
		{
			try
			{
				// When AdvancedLabelProperties_InDoc is non-null, this first call fills KVP from
				// the label properties. The second call then clears the grid and reloads it from
				// the printer keys, so the printer keys are what stays visible.
				this.Initialize_Paramters(SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
			    this.Initialize_Paramters();
				// The panel is hidden during the reload and made visible again at the end, even
				// after an error.
				this.pnlParameter.Visible = false;
				Cursor.Current = Cursors.WaitCursor;
				this.Cursor = Cursors.WaitCursor;
				if (!this.CheckConnection())
				{
					Cursor.Current = Cursors.Default;
					this.Cursor = Cursors.Default;
					return;
				}
				this._printerProperties = this.PrinterDriver.ReadPrinterProperties();
				// PrinterDateTime is read as yyyyMMdd in the first 8 characters and HHmmss in the
				// next 6. A string shorter than 14 characters makes Substring throw, which ends in
				// the settings-read error box.
				var printerDateTime = this.PrinterDriver.PrinterDateTime;
				var datePart = printerDateTime.Substring(0, 8);
				var timePart = printerDateTime.Substring(8, 6).Replace("/", ".");
                this.pickerTime.Format = DateTimePickerFormat.Custom;
                this.pickerTime.CustomFormat = "HH:mm:ss";
                // Each picker is set only if its part parses with the invariant culture. Otherwise
                // it keeps its previous value.
                if (DateTime.TryParseExact(timePart, "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
                {
                    this.pickerTime.MinDate = DateTimePicker.MinimumDateTime;
                    this.pickerTime.MaxDate = DateTimePicker.MaximumDateTime;
                    this.pickerTime.Value = result;
                }
                this.pickerDate.Format = DateTimePickerFormat.Custom;
                // The date is displayed in the user's short date pattern, but it is parsed from
                // the fixed yyyyMMdd form.
                this.pickerDate.CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;
                if (DateTime.TryParseExact(datePart, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    try
                    {
                        this.pickerDate.MinDate = DateTimePicker.MinimumDateTime;
                        this.pickerDate.MaxDate = DateTimePicker.MaximumDateTime;
                        this.pickerDate.Value = result;
                    }
                    catch (Exception)
                    {
                    }
                }
                // Loading the printer clock into the pickers is no change of it.
                this.pickerTime_changed = false;
                this._pickerDate_changed = false;
                Cursor.Current = Cursors.Default;
				this.Cursor = Cursors.Default;
			}
			catch (Exception ex2)
			{
				Logger.Log(ex2, "", this);
				this.Cursor = Cursors.Default;
				MessageBox.Show(XL7000_Res.MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		    this.pnlParameter.Visible = true;
		}

		private void ShowAdvancedSettings()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				this.Cursor = Cursors.WaitCursor;
				this.CheckConnection();
                // Firmware update is offered only over a serial connection, and it is disabled
                // again below when the printer is not connected.
                this.btnFirmwareUpdate.Enabled = this.PrinterDriver.IsSerialConnected;
				if (this.PrinterDriver.IsConnected)
				{
				    this._printerProperties = this.PrinterDriver.ReadPrinterProperties();
				    // The clock is requested once for the time and once for the date. ParseExact
				    // throws on anything other than 14 digits in yyyyMMddHHmmss, which ends in the
				    // error box.
				    this._printerProperties.Time = DateTime.ParseExact(this.PrinterDriver.RequestPrinterDateTime(), "yyyyMMddHHmmss", null);
					this._printerProperties.Date = DateTime.ParseExact(this.PrinterDriver.RequestPrinterDateTime(), "yyyyMMddHHmmss", null);
					this.pickerTime.Enabled = this._printerProperties.Time >= DateTime.MinValue;
                    this.pickerTime.Format = DateTimePickerFormat.Custom;
                    this.pickerTime.CustomFormat = "HH:mm:ss";
                    if (this.pickerTime.Enabled)
                    {
                        try
                        {
                            this.pickerTime.MinDate = DateTimePicker.MinimumDateTime;
                            this.pickerTime.MaxDate = DateTimePicker.MaximumDateTime;
                            this.pickerTime.Value = this._printerProperties.Time;
                        }
                        catch (Exception)
                        {
                        }
                    }
					this.pickerDate.Enabled = this._printerProperties.Date >= DateTime.MinValue;
                    this.pickerDate.Format = DateTimePickerFormat.Custom;
                    this.pickerDate.CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    if (this.pickerDate.Enabled)
                    {
                        try
                        {
                            this.pickerDate.MinDate = DateTimePicker.MinimumDateTime;
                            this.pickerDate.MaxDate = DateTimePicker.MaximumDateTime;
                            this.pickerDate.Value = this._printerProperties.Date;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Loading the printer clock into the pickers is no change of it.
                    this.pickerTime_changed = false;
                    this._pickerDate_changed = false;
					// The firmware group becomes visible only once the printer has answered as
					// connected.
					this.grpFirmwareUpdate.Visible = true;
				}
				else
				    this.btnFirmwareUpdate.Enabled = false;
			}
			catch (Exception ex2)
			{
				Logger.Log(ex2, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(XL7000_Res.MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			Cursor.Current = Cursors.Default;
			this.Cursor = Cursors.Default;
		}

		private void SetAdvancedSettings()
		{
			try
			{
				this.CheckConnection();
				if (!this.PrinterDriver.IsConnected)
				    return;
                Cursor.Current = Cursors.WaitCursor;
                // The clock is written only after a picker changed, which includes the pickers
                // being set from the PC clock.
                if (this.pickerTime_changed || this._pickerDate_changed)
                {
                    this.pickerTime_changed = false;
                    this._pickerDate_changed = false;
                    // Joins the date part of pickerDate and the time part of pickerTime into one
                    // 14-character yyyyMMddHHmmss string.
                    var text = this.pickerDate.Value.ToString("yyyyMMdd") + this.pickerTime.Value.ToString("HHmmss");
                    this.PrinterDriver.SetPrinterDateTime(text);
                }
                // Printer properties are saved on every call while connected, whether or not the
                // clock was written.
                this.PrinterDriver.SavePrinterProperties(this._printerProperties);
                Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(XL7000_Res.MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Fills lstFormats from the printer's label list. Each entry gets a three-digit running
		/// prefix, such as "001: name". The load, delete and save handlers recover the name as the
		/// text between the first and second ':', so a name that itself contains ':' is cut at that
		/// colon.
		/// </summary>
		private void ShowFormats()
		{
			try
			{
				if (!this.CheckConnection())
				{
				    return;
				}
				Cursor.Current = Cursors.WaitCursor;
				var num = 0;
				this.lstFormats.BeginUpdate();
				this.lstFormats.Items.Clear();
				foreach (string str in this.PrinterDriver.Api.Methods.Label_List())
				{
					num++;
					this.lstFormats.Items.Add(num.ToString("000") + ": " + str);
				}
				this.lstFormats.EndUpdate();
				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(XL7000_Res.MsgErrorPrinterStatusRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Clearing the list also clears the selection, so after a refill the three format
			// buttons start disabled until the user selects something.
			this.cmdDeletePrintFormat.Enabled = this.lstFormats.SelectedItems.Count > 0;
			this.cmdSavePrintFormat.Enabled = this.lstFormats.SelectedItems.Count > 0;
			this.cmdLoadPrintFormat.Enabled = this.lstFormats.SelectedItems.Count > 0;
		}

		private void ShowPrinterStatus()
		{
			try
			{
				if (!this.CheckConnection())
				{
				    return;
				}
				Cursor.Current = Cursors.WaitCursor;
				if (this.PrinterDriver.IsConnected)
				{
				    this.lbStLanguage.Text = this.PrinterDriver.Api.Methods.Config_GetString(SLIcAPI.ConfigurationKey.LanguageSet);
				    this.lbStFirmwareVersion.Text = this.PrinterDriver.Firmware;
				    this.lblStatus.Text = this.PrinterDriver.Status;
				    var errorStatus = this.PrinterDriver.ErrorStatus;
				    var text = this.PrinterDriver.Api.Methods.DeviceInfo_GetString(SLIcAPI.DeviceInfoKey.MessageName);
				    // Shows the error code in brackets followed by the current message name,
				    // replacing the plain status set just above.
				    this.lblStatus.Text = "[" + errorStatus + "] - " + text;
				    // Code "00" goes to GetPrinterError. Any other code goes to GetPrinterErrors,
				    // whose text cmdLoadPrintFormat_Click splits on line breaks.
				    this.txtPendingErrors.Text = errorStatus == "00" ? this.PrinterDriver.GetPrinterError(errorStatus) : this.PrinterDriver.GetPrinterErrors(errorStatus);
				}
				else
				    this.ShowOfflineSettings();
			    this.UpdatePrintCount();
                Cursor.Current = Cursors.Default;
			}
			catch (Exception ex2)
			{
				Logger.Log(ex2, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(XL7000_Res.MsgErrorPrinterStatusRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}

		private void UpdatePrintCount()
		{
			if (this._offline)
				return;
			try
			{
				// CurrentFormat is cached on the driver. If the read fails, the error is logged
				// and the previous value is kept for the label and the trigger button.
				this.PrinterDriver.CurrentFormat = this.PrinterDriver.Api.Methods.DeviceInfo_GetString(SLIcAPI.DeviceInfoKey.MessageName);  
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
			}
			// Val keeps only the leading digits, so "12 pcs" gives 12 and non-numeric text gives
			// 0. A count above the designer Maximum of 999999999 makes the NumericUpDown setter
			// throw to the caller.
			this.nmQuantity.Value = this.Val(this.PrinterDriver.Api.Methods.DeviceInfo_GetString(SLIcAPI.DeviceInfoKey.MessagePrintsToPerform));
			this.lblNoQtyRestriction.Visible = this.nmQuantity.Value == 0;
			this.lbStFormat.Text = this.PrinterDriver.CurrentFormat;
			this.lbStCount.Text = this.PrinterDriver.Api.Methods.DeviceInfo_GetString(SLIcAPI.DeviceInfoKey.Count);
			// Printing is enabled only while a current format is known and the printer is
			// connected.
			this.btnTriggerPrint.Enabled = this.PrinterDriver.CurrentFormat != null && this.PrinterDriver != null && this.PrinterDriver.IsConnected;
		}

		/// <summary>
		/// Used by the Enter key. It writes only _printerProperties, passing false as the second
		/// argument of SavePrinterProperties, and leaves ChangedKeys alone.
		/// </summary>
		private void SetPrinterSettings()
		{
			try
			{
				this.CheckConnection();
				if (!this.PrinterDriver.IsConnected)
				{
				    return;
				}
				this.Cursor = Cursors.WaitCursor;
				this.PrinterDriver.SavePrinterProperties(this._printerProperties, false);
				this.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				this.Cursor = Cursors.Default;
				MessageBox.Show(XL7000_Res.MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}

		private void ShowOfflineSettings()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				this._isOffline = true;
				// Format and count show placeholders because nothing can be read from the printer.
				this.lbStFormat.Text = @"---";
				this.lbStCount.Text = @"---";
				// The driver reads its printer configuration only when settings are saved but not
				// inside the document. The label properties stored in the document are then loaded
				// into the grid.
				if (!SettingsProxy.GetInst().SavePrinterSettingsInDoc && SettingsProxy.GetInst().SavePrinterSettings)
				{
				    this.PrinterDriver.GetPrinterConfig();
				}
				this.Initialize_Paramters(SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(XL7000_Res.MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}

		private void SetParamtersToDefault()
		{
			try
			{
				this.CheckConnection();
				if (!this.PrinterDriver.IsConnected)
				    return;

                // While connected, it only shows an "OK!" box. The reset checkboxes in
                // gbSetDefault are not read here.
                Cursor.Current = Cursors.WaitCursor;

                MessageBox.Show(@"OK!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				this.Cursor = Cursors.Default;
				MessageBox.Show(XL7000_Res.MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Returns the connection state seen before any retry. When that state is false and a
		/// Connection exists, the connection is rebuilt with the same type and string, so a later
		/// call can succeed while this call still returns false. A null driver returns false, and
		/// so does a missing Connection, without any retry.
		/// </summary>
		private bool CheckConnection()
		{
			if (this.PrinterDriver == null)
			    return false;
		    var isConnected = this.PrinterDriver.IsConnected;
			if (isConnected || this.PrinterDriver.Connection == null)
			    return isConnected;
		    var connectionType = this.PrinterDriver.Connection.ConnectionType;
		    var connectionString = this.PrinterDriver.Connection.ConnectionString;
		    this.PrinterDriver.DestroyConnection();
		    this.PrinterDriver.CreateConnection(connectionType, connectionString);
		    return isConnected;
		}

		/// <summary>
		/// Re-reads whatever the current top tab shows. btnClearErrors_Click reuses it to refresh
		/// after resetting errors.
		/// </summary>
		private void cmdAuslesen_Click(object sender, EventArgs e)
		{
            this.CheckConnection();
			if (this.tabControl.SelectedIndex == 0)
			{
			    this.ShowPrinterStatus();
			    return;
			}
			if (this.tabControl.SelectedIndex == (int)TabPageName.Postview)
			{
			    // Lets pending paint messages run before the blocking image transfer starts.
			    Application.DoEvents();
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.ShowPrinterPostView();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
			    return;
			}
			if (this.tabControl.SelectedIndex == 2)
			{
				this.ShowFormats();
				this.UpdatePrintCount();
				return;
			}
			if (this.tabControl.SelectedIndex == (int)TabPageName.Settings)
			{
				// While the vector grid is open, the first press commits it into ChangedKeys and
				// closes it instead of reloading.
				if (this.HideEditArray())
				{
					return;
				}
				if (this.lvEditArray.Visible)
				{
					this.lvEditArray.Visible = false;
					this.lvEdit.Visible = true;
					return;
				}
				// Selecting tabParameters and then the original sub-tab raises
				// tabControl1_SelectedIndexChanged, which reloads the grid through that sub-tab's
				// own loader. When the original is tabParameters, neither assignment changes the
				// selection, so the load done by ShowPrinterSettings stands.
				var eCurTabIndex = (TabPage)this.tabControl1.SelectedTab;
				this.ShowPrinterSettings();
				this.tabControl1.SelectedTab = this.tabParameters;
				this.tabControl1.SelectedTab = eCurTabIndex;
				return;
			}
			else if (this.tabControl.SelectedIndex == (int)TabPageName.Advanced)
			{
			    // The advanced tab reloads only after the service password has been accepted.
			    if (!this._bPwokService)
			        return;
			    this.ShowAdvancedSettings();
			}
		}

		/// <summary>
		/// Passes head and progressBar1 through to RequestPostViewImage, and callers here use head
		/// 0. When no image comes back, the previous picture and the Save button state stay as they
		/// were.
		/// </summary>
		private void ShowPrinterPostView(int head = 0)
		{
			if (!this.PrinterDriver.IsConnected)
			    return;
            var image = this.PrinterDriver.RequestPostViewImage(this.progressBar1, head);
            if (image == null)
                return;
            this._postViewImageName = "Postview";
            try
            {
                this._postViewImageName = this.PrinterDriver.Api.Methods.DeviceInfo_GetString(SLIcAPI.DeviceInfoKey.MessageName);
            }
            catch (Exception)
            {
            }
            this._postViewImage = image;
            this.picPostView.Picture = image;
            this.picPostView.Refresh();
            this.picPostView.Focus();
            this.cmdSaveBmp.Enabled = true;
		}

		private void cmdSpeichern_Click(object sender, EventArgs e)
		{
			this.CheckConnection();
			if (!this.PrinterDriver.IsConnected)
			    return;
            // Grid edits are sent first. SetAdvancedSettings then saves the printer properties
            // and, if a picker changed, the clock.
            this.SetSettings();
            this.SetAdvancedSettings();
		}

		/// <summary>
		/// Rebuilds lvEdit. With null it builds descriptors for the printer's configuration keys
		/// and reads their values, but only while online. With label properties it builds
		/// descriptors from those, and their stored values fill the rows directly.
		/// </summary>
		public void Initialize_Paramters(IEnumerable<PrinterDriver.strucAdvancedLabelProperties> labelProperties = null)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Reloading discards pending edits. HideEditArray runs after this clear, so a vector
			// edit still open at reload time is written into ChangedKeys and survives the reload.
			this.ChangedKeys.Clear();
			this.HideEditArray();
			this.lvEdit.BeginUpdate();
			this.lvEdit.Items.Clear();
			this.lvEditArray.Items.Clear();
			this.lvEditArray.InputVariables.Clear();
			this.lvEdit.InputVariables.Clear();
			if (labelProperties == null)
			{
				if (!this._offline)
				{
					foreach (var configurationKey in this.PrinterDriver.RequestConfigurationKeys())
					{
						if (!(configurationKey == ""))
						{
							var columnInfo = this.GetColumnInfo(configurationKey);
							if (!columnInfo.NotImplemented)
							{
								// The debug checkbox selects either the debug entries only or the
								// non-debug entries only, never both. Entries that are not
								// implemented or not visible are always dropped.
								if (this.chkShowDebug.Checked)
								{
									if (columnInfo.Debug && columnInfo.Visible)
									{
										this.lvEdit.InputVariables.Add(columnInfo);
									}
								}
								else if (!columnInfo.Debug && columnInfo.Visible)
								{
									this.lvEdit.InputVariables.Add(columnInfo);
								}
							}
						}
					}
					// Reads the current value of each collected key into the rows.
					this.GetPrinterConfig();
				}
			}
			else
			{
			    foreach (var ip in labelProperties)
			    {
			        var columnInfo2 = new EditableProperties.strucColumnInfo
			        {
			            Description = ip.Name,
			            Alphanumeric = ip.Alphanumeric,
			            IsNumeric = !ip.Alphanumeric,
			            Default = ip.Default,
			            Mask = ip.Mask,
			            Max = (uint)ip.Max,
			            Min = ip.Min,
			            Name = ip.Key,
			            UnitName = ip.ToolTipText
			        };
			        // The numeric width follows Max: Max 200 gives uint8 and Max 1000 gives
			        // uint16. Non-numeric properties become utf8.
			        if (columnInfo2.IsNumeric)
			        {
			            columnInfo2.Type = "uint16";
			            if (columnInfo2.Max < 256U)
			            {
			                columnInfo2.Type = "uint8";
			            }
			        }
			        else if (columnInfo2.Alphanumeric)
			        {
			            columnInfo2.Type = "utf8";
			        }
			        // A range of exactly 0..1 overrides the type with an On/Off combo box,
			        // whatever the width chosen above.
			        if (columnInfo2.Min == 0 && columnInfo2.Max == 1U)
			        {
			            columnInfo2.Type = "onoff";
			            columnInfo2.ComboboxValues = "On|Off";
			            columnInfo2.Default = columnInfo2.Default == "0" ? "On" : "Off";
			        }
			        // Converts ranges for properties whose tooltip unit is "12/mm" into whole
			        // millimetres.
			        columnInfo2 = this.mm12ToMM(columnInfo2);
			        if (!this.KVP.ContainsKey(columnInfo2.Description))
			        {
			            this.KVP.Add(columnInfo2.Description, columnInfo2.Name);
			        }
			        this.lvEdit.InputVariables.Add(columnInfo2);
			        // The row's Tag keeps the raw stored string. ValidateInput restores it through
			        // ToString when an entry is rejected.
			        var listViewItem = new ListViewItem
			        {
			            Text = columnInfo2.Description,
			            Tag = ip.Value
			        };
			        var text = ip.Value;
			        if (columnInfo2.Type == "onoff")
			        {
			            // A stored "0" is shown as Off, and any other value as On. The row's Tag
			            // then holds the stored text's bytes.
			            text = text == "0" ? "Off" : "On";
			            listViewItem.Tag = Encoding.UTF8.GetBytes(ip.Value);
			        }
			        var listViewSubItem = new ListViewItem.ListViewSubItem(listViewItem, text);
			        listViewItem.SubItems.Add(listViewSubItem);
			        listViewItem.SubItems.Add(columnInfo2.UnitName);
			        this.lvEdit.Items.Add(listViewItem);
			    }
			}
			this.lvEdit.EndUpdate();
			Cursor.Current = Cursors.Default;
		}
        
        private void SetSettings()
		{
			// While the vector grid is open, the first save only commits it and closes it. A
			// second save is needed to send anything.
			if (this.HideEditArray())
			{
				return;
			}
			if (this.lvEditArray.Visible)
			{
				this.lvEditArray.Visible = false;
				this.lvEdit.Visible = true;
				return;
			}
			if (this.ChangedKeys.Count == 0)
			{
				return;
			}
			if (this.tabControl1.SelectedTab == this.tabPrintFormatParameters)
			{
				// Edits on the print-format sub-tab update the label properties kept in the
				// settings and persist them with Save(true). Nothing is sent to the printer.
				this.PrinterDriver.AdvancedLabelProperties = this.ConvertProperties(this.ChangedKeys, SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
				SettingsProxy.GetInst().AdvancedLabelProperties_InDoc = this.PrinterDriver.AdvancedLabelProperties;
				SettingsProxy.GetInst().Save(true);
				return;
			}
			var flag = true;
		    var supportingData = "";
			foreach (var keyValuePair in this.ChangedKeys)
			{
				this.PrinterDriver.RequestConfiguration(keyValuePair.Key);
				var strucChangedKeys = keyValuePair.Value;
                var newValueBytes = strucChangedKeys.NewValueBytes;
			    // The bytes returned by SetConfiguration must equal the bytes sent. If {0x01,0x2C}
			    // is sent and {0x01,0x00} comes back, that key's name is added to the list, which
			    // is shown once after all keys are done.
			    if (!this.PrinterDriver.SetConfiguration(strucChangedKeys.Name, newValueBytes).SequenceEqual(strucChangedKeys.NewValueBytes))
			    {
			        flag = false;
			        supportingData += Environment.NewLine + strucChangedKeys.Name;
			    }
			}
			if (!flag)
			{
				MessageBox.Show(XL7000_Res.MsgErrorParameter + supportingData);
			}
		}

		/// <summary>
		/// Returns a new list in allKeys order. Each property whose key was changed is replaced by
		/// a copy carrying NewValue, with "On" mapped to "1" and "Off" to "0". All other properties
		/// pass through unchanged, and changed keys that are not found in allKeys are dropped.
		/// </summary>
		public List<PrinterDriver.strucAdvancedLabelProperties> ConvertProperties(Dictionary<string, strucChangedKeys> changedKeys, IEnumerable<PrinterDriver.strucAdvancedLabelProperties> allKeys)
		{
			var dictionary = new Dictionary<string, PrinterDriver.strucAdvancedLabelProperties>();
			foreach (var keyValuePair in changedKeys)
			{
				foreach (var strucAdvancedLabelProperties in allKeys)
				{
				    if (keyValuePair.Key != strucAdvancedLabelProperties.Key)
				        continue;
				    var strucAdvancedLabelProperties2 = new PrinterDriver.strucAdvancedLabelProperties
				    {
				        Alphanumeric = strucAdvancedLabelProperties.Alphanumeric,
				        Default = strucAdvancedLabelProperties.Default,
				        Key = strucAdvancedLabelProperties.Key,
				        Mask = strucAdvancedLabelProperties.Mask,
				        Max = strucAdvancedLabelProperties.Max,
				        Min = strucAdvancedLabelProperties.Min,
				        Name = strucAdvancedLabelProperties.Name,
				        Tag = strucAdvancedLabelProperties.Tag,
				        ToolTipText = strucAdvancedLabelProperties.ToolTipText,
				        Value = strucAdvancedLabelProperties.Value
				    };
				    strucAdvancedLabelProperties2.Value = keyValuePair.Value.NewValue;
				    if (strucAdvancedLabelProperties2.Value == "On")
				    {
				        strucAdvancedLabelProperties2.Value = "1";
				    }
				    if (strucAdvancedLabelProperties2.Value == "Off")
				    {
				        strucAdvancedLabelProperties2.Value = "0";
				    }
				    dictionary.Add(keyValuePair.Key, strucAdvancedLabelProperties2);
				    break;
				}
			}
			var list = new List<PrinterDriver.strucAdvancedLabelProperties>();
			foreach (var strucAdvancedLabelProperties3 in allKeys)
			{
				if (dictionary.ContainsKey(strucAdvancedLabelProperties3.Key))
				{
					list.Add(dictionary[strucAdvancedLabelProperties3.Key]);
				}
				else
				{
					list.Add(strucAdvancedLabelProperties3);
				}
			}
			return list;
		}

		/// <summary>
		/// True when every separator byte matches source from index onward. Running past the end of
		/// source counts as a mismatch. For example, source {1,0,0} with separator {0,0} matches at
		/// index 1 but not at index 2.
		/// </summary>
		private static bool Equals(byte[] source, byte[] separator, int index)
		{
			return !separator.Where((t, i) => index + i >= source.Length || source[index + i] != t).Any();
		}

		/// <summary>
		/// Splits source at each separator match and skips the separator bytes. For source
		/// {1,0,0,2} and separator {0,0}: the match at i=1 yields {1}, num becomes 3, i jumps to 2
		/// and then 3, and the tail gives {2}. A trailing separator leaves a final empty array.
		/// </summary>
		private static IEnumerable<byte[]> Separate(byte[] source, byte[] separator)
		{
			var list = new List<byte[]>();
		    var num = 0;
		    byte[] array;
		    for (var i = 0; i < source.Length; i++)
			{
				if (Equals(source, separator, i))
				{
					array = new byte[i - num];
					Array.Copy(source, num, array, 0, array.Length);
					list.Add(array);
					num = i + separator.Length;
					i += separator.Length - 1;
				}
			}
			array = new byte[source.Length - num];
			Array.Copy(source, num, array, 0, array.Length);
			list.Add(array);
			return list.ToArray();
		}

		/// <summary>
		/// Builds a grid descriptor from the printer's type/range text for configKey. It sets the
		/// type, the range, a mask, the default value, the flags, the localized description and the
		/// visibility. If the type request fails, the outer catch returns the descriptor without a
		/// Type, and GetPrinterConfig skips entries without a Type.
		/// </summary>
		private EditableProperties.strucColumnInfo GetColumnInfo(string configKey)
		{
			var result = default(EditableProperties.strucColumnInfo);
			var remainder = "";
			try
			{
				var valueBytes = this.PrinterDriver.RequestConfigurationValueType(configKey);
				var configType = this.PrinterDriver.GetConfigType(configKey, valueBytes);
				remainder = configType.TYPE_RANGE;
				// An empty range text returns the default descriptor with Visible false, before
				// the visibility rule and the mm conversion run, so Initialize_Paramters drops it.
				if (remainder == "")
				{
				    return result;
				}
				result.IsList = remainder.StartsWith("LIST<", StringComparison.Ordinal);
				result.IsVector = remainder.StartsWith("VECTOR<", StringComparison.Ordinal);
				result.IsTuple = remainder.StartsWith("TUPLE<", StringComparison.Ordinal);
				// Strips the wrapper. For example, "VECTOR<uint16[3]>[100,0]" loses its first "]>"
				// and then "VECTOR<", becoming "uint16[3][100,0]". "LIST<utf8>[A,B,C]" becomes
				// "utf8>[A,B,C]".
				if (result.IsTuple || result.IsVector || result.IsList)
				{
					var tupleEndRegex = new Regex(Regex.Escape("]>"));
					remainder = tupleEndRegex.Replace(remainder, "]", 1);
					var vectorRegex = new Regex(Regex.Escape("VECTOR<"));
					remainder = vectorRegex.Replace(remainder, "", 1);
					var tupleRegex = new Regex(Regex.Escape("TUPLE<"));
					remainder = tupleRegex.Replace(remainder, "", 1);
					var listRegex = new Regex(Regex.Escape("LIST<"));
					remainder = listRegex.Replace(remainder, "", 1);
				}
				result.RestartNeeded = configType.RESTART_NEEDED;
				result.Debug = configType.DEBUG;
		        result.IdleOnly = configType.IDLE_ONLY;
                result.UnitName = configType.UNIT;
				try
				{
					// The type is the text before the first '[' with any '>' removed, giving
					// "uint16" and "utf8" in the examples above. An exception from here on is
					// logged, and the descriptor keeps only the fields set so far.
					result.Type = remainder.Split('[')[0].Replace(">", "");
					if (remainder.Contains("]["))
					{
						// "][" marks an item count followed by a range. Val reads 3 from
						// "uint16[3][100,0]", and the text is reset to the part of the original
						// range text after its first '>', here "[100,0]".
						result.ItemCount = this.Val(remainder.Split('[')[1].Split(']')[0]);
						remainder = configType.TYPE_RANGE.Split('>')[1];
					}
					if (remainder.Contains("["))
					{
						if (result.IsList)
						{
							var listParts = remainder.Split('[')[1].Split(']');
							// List values become the combo box entries, so "[A,B,C]" becomes
							// "A|B|C".
							result.ComboboxValues = listParts[0].Split(',').Aggregate("", (current, s) => current + "|" + s).Substring(1);
						}
						else
						{
							// The range is read as max first, then an optional min: "[100,5]"
							// gives Max 100 and Min 5, and "[100]" gives Min 0 and Max 100. Three
							// values are min, max and step: "[0,20,1]" gives Min 0 and Max 20. A
							// negative or non-numeric max makes uint.Parse throw into the logging
							// catch.
							var rangeArray = remainder.Split('[')[1].Split(']')[0].Split(',');
							result.Min = 0;
							result.Max = uint.Parse(rangeArray[rangeArray.Length > 2 ? 1 : 0]);
							if (rangeArray.Length > 1)
							{
								result.Min = Convert.ToInt32(rangeArray[rangeArray.Length > 2 ? 0 : 1]);
							}
						}
					}
					result.Name = configKey;
					// Description is the localized display text for the key, and it becomes the
					// KVP key used by the edit handlers.
					result.Description = this.PrinterDriver.GetString(configKey, CultureInfo.CurrentUICulture);
					if (!this.KVP.ContainsKey(result.Description))
					{
						this.KVP.Add(result.Description, result.Name);
					}
					result.Mask = "";
					switch (result.Type.ToLower())
					{
					case "ascii":
						result.Alphanumeric = true;
						if (result.Max > 0U)
						{
							// The mask length is the number of digits in Max, not Max itself. Max
							// 32 gives "aa", and for numeric types Max 1000 gives "0000".
							result.Mask = new string('a', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
						}
						result.Default = Encoding.ASCII.GetString(configType.DEFAULT_VALUE);
						break;
					case "uint8":
					    if (result.Max > 0U)
					    {
					        result.Mask = new string('0', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
					    }
					    result.IsNumeric = true;
					    // A 0..0 range means no range was given, and it is widened to the full
					    // range of the type.
					    if (result.Min == 0 && result.Max == 0U)
					    {
					        result.Min = 0;
					        result.Max = byte.MaxValue;
					    }
					    result.Default = configType.DEFAULT_VALUE.ToString();
						break;
					case "int8":
					    if (result.Max > 0U)
					    {
					        result.Mask = new string('0', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
					    }
					    result.IsNumeric = true;
					    if (result.Min == 0 && result.Max == 0U)
					    {
					        result.Min = sbyte.MinValue;
					        result.Max = 127U;
					    }
					    result.Default = configType.DEFAULT_VALUE.Length > 0 ? ((sbyte)configType.DEFAULT_VALUE[0]).ToString(CultureInfo.InvariantCulture) : "";
					    // Signed types get a leading '#' in the mask.
					    if (!result.Mask.StartsWith("#", StringComparison.Ordinal))
					    {
					        result.Mask = "#" + result.Mask;
					    }
						break;
					case "int16":
					    if (result.Max > 0U)
					    {
					        result.Mask = new string('0', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
					    }
					    result.IsNumeric = true;
					    if (result.Min == 0 && result.Max == 0U)
					    {
					        result.Min = short.MinValue;
					        result.Max = 32767U;
					    }
					    // An exact XL7000_PrinterDriver decodes the default as text. Any other
					    // driver type, subclasses included, decodes it as a big-endian binary
					    // integer.
					    result.Default = this.PrinterDriver.GetType() == typeof(XL7000_PrinterDriver) ? Encoding.UTF8.GetString(configType.DEFAULT_VALUE) : BitConverter.ToInt16(configType.DEFAULT_VALUE.Reverse().AsEnumerable().ToArray(), 0).ToString(CultureInfo.InvariantCulture);
					    if (!result.Mask.StartsWith("#", StringComparison.Ordinal))
					    {
					        result.Mask = "#" + result.Mask;
					    }
						break;
					case "int32":
					    if (result.Max > 0U)
					    {
					        result.Mask = new string('0', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
					    }
					    result.IsNumeric = true;
					    if (result.Min == 0 && result.Max == 0U)
					    {
					        result.Min = int.MinValue;
					        result.Max = int.MaxValue;
					    }
					    result.Default = this.PrinterDriver.GetType() == typeof(XL7000_PrinterDriver) ? Encoding.UTF8.GetString(configType.DEFAULT_VALUE) : BitConverter.ToInt32(configType.DEFAULT_VALUE.Reverse().AsEnumerable().ToArray(), 0).ToString(CultureInfo.InvariantCulture);
					    if (!result.Mask.StartsWith("#", StringComparison.Ordinal))
					    {
					        result.Mask = "#" + result.Mask;
					    }
						break;
					case "onoff":
					    result.ComboboxValues = "On|Off";
					    result.Default = "On";
					    // The first default byte decides the default: 0 gives Off, any other value
					    // gives On.
					    if (configType.DEFAULT_VALUE[0] == 0)
					    {
					        result.Default = "Off";
					    }
						break;
					case "uint16":
					    if (result.Max > 0U)
					    {
					        result.Mask = new string('0', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
					    }
					    result.IsNumeric = true;
					    if (result.Min == 0 && result.Max == 0U)
					    {
					        result.Min = 0;
					        result.Max = 65535U;
					    }
					    result.Default = this.PrinterDriver.GetType() == typeof(XL7000_PrinterDriver) ? Encoding.UTF8.GetString(configType.DEFAULT_VALUE) : BitConverter.ToUInt16(configType.DEFAULT_VALUE.Reverse().AsEnumerable().ToArray(), 0).ToString(CultureInfo.InvariantCulture);
						break;
					case "uint32":
					    if (result.Max > 0U)
					    {
					        result.Mask = new string('0', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
					    }
					    result.IsNumeric = true;
					    if (result.Min == 0 && result.Max == 0U)
					    {
					        result.Min = 0;
					        result.Max = uint.MaxValue;
					    }
					    result.Default = this.PrinterDriver.GetType() == typeof(XL7000_PrinterDriver) ? Encoding.UTF8.GetString(configType.DEFAULT_VALUE) : BitConverter.ToUInt32(configType.DEFAULT_VALUE.Reverse().AsEnumerable().ToArray(), 0).ToString(CultureInfo.InvariantCulture);
						break;
					case "utf8":
					case "string":
						result.Alphanumeric = true;
						if (result.Max > 0U)
						{
							result.Mask = new string('a', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
						}
						result.Default = Encoding.UTF8.GetString(configType.DEFAULT_VALUE);
						if (result.IsVector)
						{
							// String vectors get a 255-character 'C' mask, so a whole comma list
							// fits in the edit box.
							result.Mask = new string('C', 255);
						}
						break;
					case "timespan":
						result.Mask = "";
						result.Default = Encoding.ASCII.GetString(configType.DEFAULT_VALUE);
						break;
					case "datetime":
						// Builds a digit mask from the current culture's short date pattern plus "
						// HH:mm:ss" by replacing the HH, mm, ss, yyyy, MM and dd groups with
						// zeros. "dd.MM.yyyy HH:mm:ss" becomes "00.00.0000 00:00:00".
						// Single-letter groups, as in "M/d/yyyy", are left as letters.
						result.Mask = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
						result.Mask = result.Mask.Replace("HH", "00");
						result.Mask = result.Mask.Replace("mm", "00");
						result.Mask = result.Mask.Replace("ss", "00");
						result.Mask = result.Mask.Replace("yyyy", "0000");
						result.Mask = result.Mask.Replace("MM", "00");
						result.Mask = result.Mask.Replace("dd", "00");
						result.ValidatingType = typeof(DateTime);
						result.Default = Encoding.ASCII.GetString(configType.DEFAULT_VALUE);
						break;
					case "ip":
						result.Alphanumeric = true;
						if (result.Max > 0U)
						{
							result.Mask = new string('a', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
						}
                        result.Default = BitConverter.ToUInt32(configType.DEFAULT_VALUE.Reverse().AsEnumerable().ToArray(), 0).ToString(CultureInfo.InvariantCulture);
						break;
					case "mac":
						result.Alphanumeric = true;
						if (result.Max > 0U)
						{
							result.Mask = new string('a', Convert.ToInt32(result.Max.ToString(CultureInfo.InvariantCulture).Length));
						}
						result.Default = string.Join(":", configType.DEFAULT_VALUE.Select(x => x.ToString("X2")).ToArray());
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
			}
            // On the expert tab, keys listed in _userProperties are hidden. On the other tabs,
            // only those keys are shown.
            result.Visible = true;
		    if (this.tabControl1.SelectedTab == this.tabExpert)
		    {
		        if (this._userProperties.Contains(result.Name))
		        {
		            result.Visible = false;
		        }
		    }
		    else
		    {
		        if (!this._userProperties.Contains(result.Name))
		        {
		            result.Visible = false;
		        }
		    }
			// The millimetre conversion is applied last, so it works on the widened or parsed
			// range.
			return this.mm12ToMM(result);
		}

		/// <summary>
		/// For unit "12/mm", it shows the value in mm and sets Mm12ToMm, so GetBytesFromString and
		/// GetStringFromBytes convert values in both directions. The range is multiplied by
		/// 0.0833333333 and truncated: Max 600 gives 49, because 600 × 0.0833333333 = 49.99999998.
		/// OriginalUnitName keeps the unit the printer reported.
		/// </summary>
		private EditableProperties.strucColumnInfo mm12ToMM(EditableProperties.strucColumnInfo columnInfo)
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
	    /// Returns true when the vector grid was open. In that case it commits its values through
	    /// ApplyEditArray, hides it with its editors and shows lvEdit again. Callers treat true as
	    /// a signal to stop after this step.
	    /// </summary>
	    private bool HideEditArray()
	    {
	        if (!this.lvEditArray.Visible)
	            return false;
	        this.ApplyEditArray();
	        this.lvEditArray.Visible = false;
	        this.lvEditArray.EditBox.Visible = false;
	        this.lvEditArray.ComboBox.Visible = false;
	        this.lvEdit.Visible = true;
	        this.lvEdit.EditBox.Visible = false;
	        this.lvEdit.ComboBox.Visible = false;
	        return true;
	    }

	    /// <summary>
	    /// Accepts four dot-separated numbers from 0 to 255 each, so an octet of 256 fails.
	    /// </summary>
	    public static bool IsIP(string ip)
		{
			return Regex.IsMatch(ip, @"\b((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
		}

		/// <summary>
		/// Accepts exactly six two-digit hex pairs, in either case, joined by ':' or '-'.
		/// </summary>
		public static bool IsMAC(string mac)
		{
			return Regex.IsMatch(mac, "^([0-9A-F]{2}[:-]){5}([0-9A-F]{2})$", RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Reads two hex digits per byte, so "0A1B" gives {0x0A,0x1B}. An odd-length string makes
		/// the last Substring throw.
		/// </summary>
		public static byte[] HexStringToByteArray(string hex)
		{
			return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
		}

		/// <summary>
		/// Encodes edited text as the bytes the printer expects for colInfo.Type. invalidCast is
		/// set only for malformed IP or MAC text, and then an empty array is returned. Other
		/// conversion errors, such as "300" for uint8, throw to the caller. An unknown type yields
		/// an empty array.
		/// </summary>
		private byte[] GetBytesFromString(EditableProperties.strucColumnInfo colInfo, string valueString, ref bool invalidCast)
		{
			// Millimetres go back to printer units first. "12.5" becomes 12.5 / 0.0833333333 =
			// 150.0000006, plus 0.5 and truncated, giving 150. Empty text becomes "0". float.Parse
			// follows the current culture's decimal separator.
			if (colInfo.Mm12ToMm)
			{
				if (colInfo.IsVector)
				{
					var newValueString = "";
					var values = valueString.Split(',');
					foreach (var s in values)
					{
					    var printerUnits = float.Parse(s) / 0.0833333333;
					    newValueString = newValueString + "," + (int) (printerUnits + 0.5);
					}
					valueString = newValueString.Substring(1);
				}
				else
				{
					valueString = valueString.Length > 0 ? ((int) (float.Parse(valueString) / 0.0833333333 + 0.5)).ToString() : "0";
				}
			}
			var valueType = colInfo.Type;
			List<byte> list = new List<byte>();
			var valueBytes = new byte[0];
		    // Multi-byte integers are sent big-endian: BitConverter's little-endian bytes are
		    // reversed, so uint16 300 becomes {0x01,0x2C}. Vectors concatenate one such group per
		    // comma-separated element.
		    switch (valueType.ToLower())
		    {
		        case "ascii":
		            list = new List<byte>();
		            list.AddRange(Encoding.ASCII.GetBytes(valueString));
		            // ASCII and UTF-8 strings get a trailing zero byte.
		            list.Add(0);
		            valueBytes = list.ToArray();
		            break;
		        case "uint8":
		            if (colInfo.IsVector)
		            {
		                list = new List<byte>();
		                var values = valueString.Split(",".ToCharArray()[0]);
		                foreach (var item in values)
		                {
		                    list.Add(Convert.ToByte(item));
		                }
		                valueBytes = list.ToArray();
		            }
		            else
		            {
		                valueBytes = new byte[] { Convert.ToByte(valueString) };
		            }
		            break;
		        case "int8":
		            // int8 is one byte, so -1 gives {0xFF} and 5 gives {0x05}.
		            valueBytes = new byte[] { (byte)Convert.ToSByte(valueString) };
		            break;
		        case "int16":
		            if (colInfo.IsVector)
		            {
		                list = new List<byte>();
		                var values = valueString.Split(",".ToCharArray()[0]);
		                foreach (var item in values)
		                {
		                    list.AddRange(BitConverter.GetBytes(Convert.ToInt16(item)).AsEnumerable().Reverse());
		                }
		                valueBytes = list.ToArray();
		            }
		            else
		            {
		                valueBytes = BitConverter.GetBytes(Convert.ToInt16(valueString)).AsEnumerable().Reverse().ToArray();
		            }
		            break;
		        case "int32":
		            if (colInfo.IsVector)
		            {
		                list = new List<byte>();
		                var values = valueString.Split(",".ToCharArray()[0]);
		                foreach (var item in values)
		                {
		                    list.AddRange(BitConverter.GetBytes(Convert.ToInt32(item)).AsEnumerable().Reverse());
		                }
		                valueBytes = list.ToArray();
		            }
		            else
		            {
		                valueBytes = BitConverter.GetBytes(Convert.ToInt32(valueString)).AsEnumerable().Reverse().ToArray();
		            }
		            break;
		        case "onoff":
		            if (colInfo.IsVector)
		            {
		                List<byte> onOffBytes = new List<byte>();
		                var values = valueString.Split(",".ToCharArray()[0]);
		                foreach (var value in values)
		                {
		                    valueBytes = new byte[1];
		                    // Only "on", in any case, gives 1. Every other element gives 0.
		                    if (value.ToLower() == "on")
		                    {
		                        valueBytes = new byte[] { 1 };
		                    }
		                    onOffBytes.AddRange(valueBytes);
		                }
		                valueBytes = onOffBytes.ToArray();
		            }
		            else
		            {
		                valueBytes = new byte[1];
		                if (valueString.ToLower() == "on")
		                {
		                    valueBytes = new byte[] { 1 };
		                }
		            }
		            break;
		        case "utf8":
		            list = new List<byte>();
		            list.AddRange(Encoding.UTF8.GetBytes(valueString));
		            list.Add(0);
		            valueBytes = list.ToArray();
		            break;
		        case "uint16":
		            if (colInfo.IsVector)
		            {
		                list = new List<byte>();
		                var values = valueString.Split(",".ToCharArray()[0]);
		                foreach (var item in values)
		                {
		                    list.AddRange(BitConverter.GetBytes(Convert.ToUInt16(item)).AsEnumerable().Reverse());
		                }
		                valueBytes = list.ToArray();
		            }
		            else
		            {
		                valueBytes = BitConverter.GetBytes(Convert.ToUInt16(valueString)).AsEnumerable().Reverse().ToArray();
		            }
		            break;
		        case "uint32":
		            if (colInfo.IsVector)
		            {
		                list = new List<byte>();
		                var values = valueString.Split(",".ToCharArray()[0]);
		                foreach (var item in values)
		                {
		                    list.AddRange(BitConverter.GetBytes(Convert.ToUInt32(item)).AsEnumerable().Reverse());
		                }
		                valueBytes = list.ToArray();
		            }
		            else
		            {
		                valueBytes = BitConverter.GetBytes(Convert.ToUInt32(valueString)).AsEnumerable().Reverse().ToArray();
		            }
		            break;
		        case "timespan":
		            valueBytes = Encoding.ASCII.GetBytes(valueString);
		            break;
		        case "datetime":
		            // Reads the text as the current short date pattern plus " HH:mm:ss" and
		            // rewrites it with UnitName as the printer's format string. A null UnitName
		            // leaves the array empty.
		            if (colInfo.UnitName != null)
		            {
		                var datePattern = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
		                var dateTime = DateTime.ParseExact(valueString, datePattern, null);
		                var printerDate = dateTime.ToString(colInfo.UnitName);
		                valueBytes = Encoding.ASCII.GetBytes(printerDate);
		            }
		            break;
		        case "ip":
		            {
		                try
		                {
		                    var values = valueString.Split(".".ToCharArray()[0]);
		                    if (IsIP(valueString) && values.Length == 4)
		                    {
		                        valueBytes = new byte[]
		                        {
		                            Convert.ToByte(values[0]),
		                            Convert.ToByte(values[1]),
		                            Convert.ToByte(values[2]),
		                            Convert.ToByte(values[3])
		                        };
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
		            }
		        case "mac":
		            {
		                try
		                {
		                    // The 17-character check plus IsMAC allow only "XX:XX:XX:XX:XX:XX" or
		                    // the '-' form. The separators are removed, and the 12 hex digits
		                    // become 6 bytes.
		                    if (IsMAC(valueString) && valueString.Length == 17)
		                    {
		                        valueString = valueString.Replace("-", "").Replace(":", "");
		                        valueBytes = HexStringToByteArray(valueString);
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
		            }
		    }

		    return valueBytes;
		}

		/// <summary>
		/// Decodes raw printer bytes into the text shown in the grid, as the inverse of
		/// GetBytesFromString. An unknown type gives an empty string. For Mm12ToMm entries, the
		/// result is then converted to whole millimetres.
		/// </summary>
		private string GetStringFromBytes(EditableProperties.strucColumnInfo colInfo, byte[] valueBytes)
		{
			var type = colInfo.Type;
			var text = "";
		    var text2 = type.ToLower();
		    int num;
		    switch (text2)
		    {
		        case "ascii":
		            text = Encoding.ASCII.GetString(valueBytes);
		            break;
		        case "uint8":
		            if (colInfo.IsVector)
		            {
		                // Bytes {1,2,3} become "1,2,3". An empty array makes Substring(1) throw
		                // here and in the int16, int32, uint16 and uint32 vector branches.
		                for (var i = 0; i < valueBytes.Length; i++)
		                {
		                    text = text + "," + valueBytes[i];
		                }
		                text = text.Substring(1);
		            }
		            else
		            {
		                text = valueBytes[0].ToString();
		            }
		            break;
		        case "int8":
		            text = ((sbyte)valueBytes[0]).ToString(CultureInfo.InvariantCulture);
		            break;
		        case "int16":
		            if (colInfo.IsVector)
		            {
		                // Reads big-endian pairs, so {0x01,0x2C,0x00,0x0A} becomes "300,10". An
		                // odd trailing byte is ignored.
		                for (var i = 0; i < valueBytes.Length / 2; i++)
		                {
		                    var high = valueBytes[i * 2];
		                    var low = valueBytes[i * 2 + 1];
		                    var value = BitConverter.ToInt16(new[]
		                    {
		                        low,
		                        high
		                    }, 0);
		                    text = text + "," + value;
		                }
		                text = text.Substring(1);
		            }
		            else
		            {
		                var value = BitConverter.ToInt16(valueBytes.AsEnumerable().Reverse().ToArray(), 0);
		                text = value.ToString(CultureInfo.InvariantCulture);
		            }
		            break;
		        case "int32":
		            if (colInfo.IsVector)
		            {
		                for (var i = 0; i < valueBytes.Length / 4; i++)
		                {
		                    text = text + "," + BitConverter.ToInt32(valueBytes.Skip(i * 4).Take(4).Reverse().ToArray(), 0);
		                }
		                text = text.Substring(1);
		            }
		            else
		            {
		                num = BitConverter.ToInt32(valueBytes.AsEnumerable().Reverse().ToArray(), 0);
		                text = num.ToString(CultureInfo.InvariantCulture);
		            }
		            break;
		        case "onoff":
		            if (colInfo.IsVector)
		            {
		                foreach (var item in valueBytes)
		                {
		                    var onOff = "On";
		                    if (item == 0)
		                    {
		                        onOff = "Off";
		                    }
		                    text = text + "," + onOff;
		                }
		                // Unlike the numeric vectors, an empty onoff vector stays an empty string.
		                if (text.Length > 1)
		                {
		                    text = text.Substring(1);
		                }
		            }
		            else
		            {
		                text = "On";
		                // An empty array and a zero first byte both show Off.
		                if (valueBytes.Length == 0 || valueBytes[0] == 0)
		                {
		                    text = "Off";
		                }
		            }
		            break;
		        case "utf8":
		            text = Encoding.UTF8.GetString(valueBytes);
		            break;
		        case "uint16":
		            if (colInfo.IsVector)
		            {
		                for (var i = 0; i < valueBytes.Length / 2; i++)
		                {
		                    var high = valueBytes[i * 2];
		                    var low = valueBytes[i * 2 + 1];
		                    var value = BitConverter.ToUInt16(new[]
		                    {
		                        low,
		                        high
		                    }, 0);
		                    text = text + "," + value;
		                }
		                text = text.Substring(1);
		            }
		            else
		            {
		                var value = BitConverter.ToUInt16(valueBytes.AsEnumerable().Reverse().ToArray(), 0);
		                text = value.ToString(CultureInfo.InvariantCulture);
		            }
		            break;
		        case "uint32":
		            if (colInfo.IsVector)
		            {
		                for (var i = 0; i < valueBytes.Length / 4; i++)
		                {
		                    var byte1 = valueBytes[i * 4];
		                    var byte2 = valueBytes[i * 4 + 1];
		                    var byte3 = valueBytes[i * 4 + 2];
		                    var byte4 = valueBytes[i * 4 + 3];
		                    var value = BitConverter.ToUInt32(new[]
		                    {
		                        byte4,
		                        byte3,
		                        byte2,
		                        byte1
		                    }, 0);
		                    text = text + "," + value;
		                }
		                text = text.Substring(1);
		            }
		            else
		            {
		                var value = BitConverter.ToUInt32(valueBytes.AsEnumerable().Reverse().ToArray(), 0);
		                text = value.ToString(CultureInfo.InvariantCulture);
		            }
		            break;
		        case "timespan":
		            text = Encoding.ASCII.GetString(valueBytes);
		            break;
		        case "datetime":
		            text = "";
		            if (colInfo.UnitName != null)
		            {
		                var dateTime = DateTime.ParseExact(Encoding.ASCII.GetString(valueBytes), colInfo.UnitName, null);
		                text = dateTime.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss");
		            }
		            break;
		        case "ip":
		            // Each group of four bytes overwrites the text, so only the last group is
		            // shown. Fewer than four bytes give an empty string.
		            for (var i = 0; i < valueBytes.Length / 4; i++)
		            {
		                var octet1 = valueBytes[i * 4];
		                var octet2 = valueBytes[i * 4 + 1];
		                var octet3 = valueBytes[i * 4 + 2];
		                var octet4 = valueBytes[i * 4 + 3];
		                text = octet1 + "." + octet2 + "." + octet3 + "." + octet4;
		            }
		            break;
		        case "mac":
		            {
		                foreach (var item in valueBytes)
		                {
		                    // Each byte becomes two lowercase hex digits, and the result is
		                    // uppercased after the leading ':' is dropped, so {0x0A,0xFF} becomes
		                    // "0A:FF".
		                    text = text + ":" + Convert.ToString(item, 16).PadLeft(2, "0".ToCharArray()[0]);
		                }
		                if (text.Length <= 1)
		                {
		                    break;
		                }
		                text = text.Substring(1).ToUpper();
		                break;
		            }
		    }

		    if (colInfo.Mm12ToMm)
		    {
		        // The sign is removed because Val reads only leading digits, and it is added back
		        // after the conversion.
		        var negative = text.StartsWith("-", StringComparison.Ordinal);
		        if (negative)
		        {
		            text = text.Substring(1);
		        }
		        if (colInfo.IsVector)
		        {
		            var newValueString = "";
		            var values = text.Split(',');

                    num = 0;
                    while (num < values.Length)
                    {
                        var item = values[num];
                        // Printer units go to millimetres with +0.5 and truncation. 150 gives 150
                        // × 0.0833333333 + 0.5 = 12.999999995, shown as 12. 155 gives 13.416…,
                        // shown as 13.
                        newValueString = newValueString + "," + (int)(Val(item) * 0.0833333333 + 0.5);
                        num++;
                    }
		            text = newValueString.Substring(1);
		        }
		        else
		        {
		            text = ((int)(Val(text) * 0.0833333333 + 0.5)).ToString();
		        }
		        if (negative)
		        {
		            text = "-" + text;
		        }
		    }
		    return text;
		}

		/// <summary>
		/// Parses the leading run of digits and stops at the first other character: "12abc" gives
		/// 12, "1.5" gives 1, and "-5" gives 0. Null, blank, empty and overflowing input all give
		/// 0.
		/// </summary>
		private int Val(string pVal)
		{
		    if (pVal == null)
		        return 0;
		    if (pVal.Trim() == "")
		        return 0;
		    var array = pVal.ToCharArray();
		    var text = string.Empty;
		    foreach (var c in array)
		    {
		        if (char.IsNumber(c))
		        {
		            text += c.ToString(CultureInfo.InvariantCulture);
		        }
		        else
		        {
		            if (text != "")
		            {
		                try
		                {
		                    return Convert.ToInt32(text);
		                }
		                catch
		                {
		                    return 0;
		                }
		            }
		            return 0;
		        }
		    }
		    if (text.Length <= 0)
		        return 0;
		    try
		    {
		        return Convert.ToInt32(text);
		    }
		    catch (Exception)
            {
		    }
            return 0;
		}

        /// <summary>
        /// Rebuilds the rows from lvEdit.InputVariables. Each row's Tag holds the raw bytes that
        /// ValidateInput uses for OldValue and for restoring. A key whose read fails is logged and
        /// gets no row, so row indexes can then differ from InputVariables indexes.
        /// lvEdit_Editbox_GotFocus resolves entries by Description for that reason. The method
        /// always returns true.
        /// </summary>
        public bool GetPrinterConfig()
        {
            this.lvEdit.Items.Clear();
            foreach (var columnInfo in this.lvEdit.InputVariables)
            {
                if (columnInfo.Type != null)
                {
                    try
                    {
                        var listViewItem = new ListViewItem
                        {
                            Text = columnInfo.Description
                        };
                        var bytes = this.PrinterDriver.RequestConfiguration(columnInfo.Name);
                        listViewItem.Tag = bytes;
                        var text = this.GetStringFromBytes(columnInfo, bytes);
                        var listViewSubItem = new ListViewItem.ListViewSubItem(listViewItem, text);
                        listViewItem.SubItems.Add(listViewSubItem);
                        listViewItem.SubItems.Add(columnInfo.UnitName);
                        this.lvEdit.Items.Add(listViewItem);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "", this);
                    }
                }
            }
            return true;
        }

		private bool CheckInput(string s, EditableProperties.strucColumnInfo colInfo)
		{
		    return true;
		}

		private void ValidateInput(EditableProperties listView, bool fillChangedKeys = false, bool showRestartIfNeeded = true)
		{
			foreach (var columnInfo in listView.InputVariables)
			{
				if (columnInfo.Type != null)
				{
					var cancel = false;
					// Only the descriptor whose Description equals listView.LI.Text is checked.
					if (columnInfo.Description == listView.LI.Text)
					{
						// Date values must match the current short date pattern plus " HH:mm:ss",
						// the same form GetStringFromBytes produces.
						if (columnInfo.ValidatingType == typeof(DateTime))
						{
						    var format = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
						    if (!DateTime.TryParseExact(listView.SelectedItems[0].SubItems[1].Text, format, Thread.CurrentThread.CurrentCulture, DateTimeStyles.None, out _))
						    {
						        MessageBox.Show(XL7000_Res.MsgErrorParameter);
						        cancel = true;
						    }
						}
						else
						{
						    if (columnInfo.IsNumeric)
						    {
						        // Empty or decimal text is refused as out of range, with the
						        // entered text in the message.
						        var text = listView.SelectedItems[0].SubItems[1].Text;
                                // Read as long, as Min and Max, so a uint32 value above int's range
                                // and a negative entry are compared correctly.
                                if (!long.TryParse(text, out var num) || num > columnInfo.Max || num < columnInfo.Min)
						        {
						            MessageBox.Show(string.Format(XL7000_Res.MsgOutOfRange, text, columnInfo.Min, columnInfo.Max));
						            cancel = true;
						        }
						    }
						    else if (fillChangedKeys)
						    {
						        // Only non-numeric entries are recorded here, and always from
						        // lvEdit's selection, whatever list was passed. Numeric entries
						        // are recorded by ApplyEdit, which the LostFocus handler calls
						        // next.
						        var strucChangedKeys = new strucChangedKeys
						        {
						            Name = this.KVP[this.lvEdit.SelectedItems[0].Text],
						            NewValue = this.lvEdit.SelectedItems[0].SubItems[1].Text,
						            IdleOnly = columnInfo.IdleOnly,
						            OldValue = this.GetStringFromBytes(columnInfo, (byte[])this.lvEdit.SelectedItems[0].Tag),
						            NewValueBytes = this.GetBytesFromString(columnInfo, this.lvEdit.SelectedItems[0].SubItems[1].Text, ref cancel)
						        };
						        // invalidCast from a malformed IP or MAC reuses the out-of-range
						        // message with the entered text, Min and Max.
						        if (cancel)
						        {
						            MessageBox.Show(string.Format(XL7000_Res.MsgOutOfRange, strucChangedKeys.NewValue, columnInfo.Min, columnInfo.Max));
						        }
						        if (!this.ChangedKeys.ContainsKey(strucChangedKeys.Name))
						        {
						            this.ChangedKeys.Add(strucChangedKeys.Name, strucChangedKeys);
						        }
						        else
						        {
						            this.ChangedKeys[strucChangedKeys.Name] = strucChangedKeys;
						        }
						    }
						}

					    // A rejected entry is restored from the row's Tag. Raw bytes are decoded,
					    // and a string Tag, from label properties or vector elements, is used as
					    // it is.
					    if (cancel)
					    {
					        var tag = listView.SelectedItems[0].Tag;
					        var text3 = tag.ToString();
					        if (tag.GetType() == typeof(byte[]))
					        {
					            text3 = this.GetStringFromBytes(columnInfo, (byte[])tag);
					        }
					        listView.SelectedItems[0].SubItems[1].Text = text3;
					    }
					    else if (columnInfo.RestartNeeded && showRestartIfNeeded)
					    {
					        MessageBox.Show(XL7000_Res.StrMsgReboot);
					    }
					}
				}
			}
		}

		private void cmdSchließen_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void XL7000Form_Load(object sender, EventArgs e)
		{
			this.ShowPrinterStatus();
		}

		/// <summary>
		/// KeyPreview lets the form see keys before the focused control.
		/// </summary>
		private void NWPrinterForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Escape)
			{
				this.Close();
				return;
			}
			if (e.KeyData == Keys.Return)
			{
                // Enter saves the printer properties and the clock, but not the grid edits in
                // ChangedKeys.
                this.SetPrinterSettings();
                this.SetAdvancedSettings();
            }
		}

		private void cmdSetDefault_Click(object sender, EventArgs e)
		{
			this.SetParamtersToDefault();
		}

		private void XL7000Form_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void tabControlNG_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.CheckTabs();
		}

        private void cmdFonts_Click(object sender, EventArgs e)
        {
            try
            {
                this.PrinterDriver.ShowFontInstallerDialog(this);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        private void btnTriggerPrint_Click(object sender, EventArgs e)
        {
            // The button is disabled during the trigger. The UI thread then sleeps 500 ms before
            // the button is enabled again.
            this.btnTriggerPrint.Enabled = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.PrinterDriver.CurrentFormat != null && this.PrinterDriver != null && this.PrinterDriver.IsConnected)
                {
                    this.PrinterDriver.TriggerPrint();
                    this.UpdatePrintCount();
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
            this.btnTriggerPrint.Enabled = true;
        }

        private void cmdLoadPrintFormat_Click(object sender, EventArgs e)
        {
            if (this._offline)
            {
                this.btnTriggerPrint.Enabled = false;
                return;
            }
            try
            {
                // Errors are reset first, so the error text read after loading reflects this load.
                this.PrinterDriver.ResetErrors();
                Cursor.Current = Cursors.WaitCursor;
                if (this.PrinterDriver.IsConnected)
                {
                    foreach (var item in this.lstFormats.SelectedItems)
                    {
                        var text = item.ToString().Split(":".ToCharArray()[0])[1].Trim();
                       // PrintsToPerform 0 is sent with the label name. Only the first selected
                       // format is loaded, because the loop breaks after one.
                       var labelInfo = new SLIcAPI.LabelInfo
                        {
                            LabelName = text,
                            PrintsToPerform = 0
                        };
                                this.PrinterDriver.Api.Methods.Label_Set(labelInfo);
                        // Waits one second before reading the counters back.
                        Thread.Sleep(1000);
                        this.UpdatePrintCount();
                        break;
                    }
                }

                // The error text is split on line breaks, and only its first non-empty line is
                // shown in a box. The full text goes to txtPendingErrors.
                var printerErrors = PrinterDriver.GetPrinterErrors("");
                txtPendingErrors.Text = printerErrors;
                var split = printerErrors.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                if (split.Any() && split[0] != "")
                {
                    MessageBox.Show(split[0]);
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

        private void cmdDeletePrintFormat_Click(object sender, EventArgs e)
        {
            // Deletes every selected format after one confirmation, then refreshes the list and
            // counters even if the printer was not connected.
            if (MessageBox.Show(XL7000_Res.DeleteSelectedFormats, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.PrinterDriver.IsConnected)
                {
                    foreach (var item in this.lstFormats.SelectedItems)
                    {
                        var text = item.ToString().Split(":".ToCharArray()[0])[1].Trim();
                            this.PrinterDriver.Api.Methods.Label_Delete(text);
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

        private void lstFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cmdDeletePrintFormat.Enabled = this.lstFormats.SelectedItems.Count > 0;
            this.cmdSavePrintFormat.Enabled = this.lstFormats.SelectedItems.Count > 0;
            this.cmdLoadPrintFormat.Enabled = this.lstFormats.SelectedItems.Count > 0;
        }

	    private void nmQuantity_ValueChanged(object sender, EventArgs e)
        {
	        // The overlay text shows only while the quantity is 0.
	        this.lblNoQtyRestriction.Visible = this.nmQuantity.Value == 0;
	    }

	    private void btnFirmwareUpdate_Click(object sender, EventArgs e)
        {
            var text = this.ShowOpenFileDialog("fwa", @"Firmware (*.fwa)|*.fwa");
            // An empty path means the file dialog was cancelled or failed.
            if (text.Length <= 0)
            {
                return;
            }
            if (!this.CheckConnection())
            {
                return;
            }
            // The form stays disabled during the blocking Firmware_Set and is closed at the end on
            // both success and failure.
            this.Enabled = false;
            // Removing before adding keeps exactly one subscription if this runs twice.
            this.PrinterDriver.Api.OnProgress -= this.Api_OnProgress;
            this.PrinterDriver.Api.OnProgress += this.Api_OnProgress;
            try
            {
                if (!this.PrinterDriver.Api.Methods.Firmware_Set(text, ""))
                    throw new InvalidOperationException(XL7000_Res.txtUpdateFailed);
                // A call with empty caption and 0/0 progress hides the progress window.
                this.Api_OnProgress(this, "", 0, 0);
                this.PrinterDriver.Api.OnProgress -= this.Api_OnProgress;
                MessageBox.Show(XL7000_Res.txtUpdateSuccess, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                MessageBox.Show(XL7000_Res.CYCLE_POWER, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Api_OnProgress(this, "", 0, 0);
                this.PrinterDriver.Api.OnProgress -= this.Api_OnProgress;
                MessageBox.Show(XL7000_Res.txtUpdateFailed, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.Close();
        }

	    /// <summary>
	    /// Shows progress in a WaitMessage. The caption "CYCLE_POWER" is replaced by its localized
	    /// text. DoEvents pumps pending messages so the window can repaint.
	    /// </summary>
	    private void Api_OnProgress(object sender, string caption, int total, int progress)
	    {
	        try
	        {
	            if (this.PrinterDriver != null)
	            {
	                if (caption == "CYCLE_POWER")
	                {
	                    caption = XL7000_Res.CYCLE_POWER;
	                }
	                if (this._printerProgress == null | (this._printerProgress != null && this._printerProgress.IsDisposed))
	                {
	                    this._printerProgress = new WaitMessage(caption);
	                }
	                this._printerProgress.Show();
	                this._printerProgress.SetCaption(caption);
	                this._printerProgress.Maximum = total;
	                this._printerProgress.SetValue(progress);
	                this._printerProgress.Show();
	                this._printerProgress.BringToFront();
	                this._printerProgress.Refresh();
	            }
	            // Because | binds tighter than &&, this evaluates as (driver null or progress
	            // equals total) and (total > 0 or empty caption). So (40,40) hides the window,
	            // while (10,40) with an empty caption does not.
	            if (this.PrinterDriver == null | progress == total && total > 0 | caption == "")
	            {
	                this._printerProgress?.Hide();
	            }
	        }
	        catch (Exception ex)
	        {
	            Logger.Log(ex, "", this);
	        }
            Application.DoEvents();
	    }

	    /// <summary>
	    /// Returns the chosen path, or "" on cancel or any exception. Callers treat "" as no
	    /// selection.
	    /// </summary>
	    private string ShowOpenFileDialog(string sExt, string sFilter)
	    {
	        try
	        {
	            var openFileDialog = new OpenFileDialog
	            {
	                AddExtension = true,
	                FileName = "",
	                DefaultExt = sExt,
	                Filter = sFilter
	            };
	            if (openFileDialog.ShowDialog() == DialogResult.OK && openFileDialog.FileName.Length > 0)
	            {
	                return openFileDialog.FileName;
	            }
	            return "";
	        }
	        catch (Exception ex)
	        {
	            Logger.Log(ex, "", this);
	            return "";
	        }
	    }

	    private void cmdSaveBmp_Click(object sender, EventArgs e)
        {
            try
            {
                var saveFileDialog = new SaveFileDialog
                {
                    AddExtension = true,
                    DefaultExt = ".bmp",
                    FileName = this._postViewImageName,
                    ValidateNames = true
                };
                // After a successful save, the whole dialog closes.
                if (saveFileDialog.ShowDialog() == DialogResult.OK && saveFileDialog.FileName.Length > 0)
                {
                    string fileName = saveFileDialog.FileName;
                    this._postViewImage.Save(fileName);
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(ex.Message);
            }
        }

	    private void cmdSavePrintFormat_Click(object sender, EventArgs e)
	    {
	        for (var i = 0; i < this.lstFormats.SelectedItems.Count; i++)
	        {
	            try
	            {
	                // Entries without a ':' are skipped. The name is the text after the first ':'.
	                if (this.lstFormats.SelectedItems[i].ToString().Split(':').Length <= 1)
	                    continue;
	                var text = this.lstFormats.SelectedItems[i].ToString().Split(':')[1].Trim();
	                var saveFileDialog = new SaveFileDialog
	                {
	                    FileName = text
	                };
	                var extension = Path.GetExtension(saveFileDialog.FileName);
	                // The filter is built from the name's own extension, so "A.xyz" gives "Label
	                // (*.xyz)|*.xyz". Each selected format gets its own dialog, and Cancel skips
	                // only that format.
	                saveFileDialog.Filter = @"Label (*" + extension + @")|*" + extension;
	                if (saveFileDialog.ShowDialog(this) == DialogResult.Cancel) 
	                    continue;
	                Cursor.Current = Cursors.WaitCursor;
	                var array = this.PrinterDriver.Api.Methods.File_Get(text);
	                // An empty download is reported instead of writing an empty file.
	                if (array.Length != 0)
	                {
	                    File.WriteAllBytes(saveFileDialog.FileName, array);
	                }
	                else
	                {
	                    MessageBox.Show(XL7000_Res.txtDownloadFailed, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	                }
	                Cursor.Current = Cursors.Default;
                }
	            catch (Exception ex)
	            {
	                Logger.Log(ex, "", this);
	                MessageBox.Show(ex.Message);
	            }
	        }
	        Cursor.Current = Cursors.Default;
	    }

        private void btnClearErrors_Click(object sender, EventArgs e)
        {
            this.PrinterDriver.ResetErrors();
            // Re-reads the current tab, so the status page shows the cleared state.
            this.cmdAuslesen_Click(this, null);
        }

        private void cbHead_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this._loaded)
                return;
            Cursor.Current = Cursors.WaitCursor;
            this.ShowPrinterPostView();
            Cursor.Current = Cursors.Default;
        }

	    private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
	    {
	        if (this.tabControl1.SelectedTab == this.tabParameters)
	        {
                // lvEdit's parent panel is moved into the selected sub-tab, so all three sub-tabs
                // share one panel and grid.
                this.lvEdit.Parent.Parent = this.tabParameters;
                this.lvEditArray.Parent.Parent = this.tabParameters;
                this.Initialize_Paramters();
            }
	        else if (this.tabControl1.SelectedTab == this.tabPrintFormatParameters)
	        {
                this.lvEdit.Parent.Parent = this.tabPrintFormatParameters;
                this.lvEditArray.Parent.Parent = this.tabPrintFormatParameters;
                this.Initialize_Paramters(SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
            }
	        else if (this.tabControl1.SelectedTab == this.tabExpert)
	        {
	            if (!this._bPwokManage)
	            {
	                // The management password is asked only until it has succeeded once.
	                this._bPwokManage = this.ShowPasswordDialog("Management");
	            }
	            if (!this._bPwokManage)
	            {
	                // A failed login selects the previous sub-tab, or tabParameters if there is
	                // none. That raises this handler again, which loads that tab's grid.
	                if (this.previousTab == null)
	                {
	                    this.previousTab = this.tabParameters;
	                }
	                if (this.previousTab != null)
	                {
	                    this.tabControl1.SelectedTab = this.previousTab;
	                }
	                else
	                {
	                    this.lvEdit.Parent.Parent = this.tabExpert;
	                    this.lvEditArray.Parent.Parent = this.tabExpert;
	                    this.Initialize_Paramters();
	                }
	            }
	            else
	            {
	                this.lvEdit.Parent.Parent = this.tabExpert;
	                this.lvEditArray.Parent.Parent = this.tabExpert;
	                this.Initialize_Paramters();
	            }
	        }
	        // After a revert, this records the tab that was returned to.
	        this.previousTab = this.tabControl1.SelectedTab;
	    }

	    private void cmdPCDate_Click(object sender, EventArgs e)
	    {
	        try
	        {
	            // Copies the PC date into the picker. ValueChanged marks it, and the next save
	            // writes the clock.
	            this.pickerDate.MinDate = DateTimePicker.MinimumDateTime;
	            this.pickerDate.MaxDate = DateTimePicker.MaximumDateTime;
	            this.pickerDate.Value = DateTime.Now;
	        }
	        catch (Exception ex)
	        {
	            Logger.Log(ex, "", this);
            }
        }

	    private void cmdPCTime_Click(object sender, EventArgs e)
	    {
	        try
	        {
	            this.pickerTime.MinDate = DateTimePicker.MinimumDateTime;
	            this.pickerTime.MaxDate = DateTimePicker.MaximumDateTime;
	            this.pickerTime.Value = DateTime.Now;
	        }
	        catch (Exception ex)
	        {
	            Logger.Log(ex, "", this);
            }
        }

	    private void pickerDate_ValueChanged(object sender, EventArgs e)
	    {
	        this._pickerDate_changed = true;
	    }

		private void pickerTime_ValueChanged(object sender, EventArgs e)
		{
			this.pickerTime_changed = true;
		}

        private void AddHandlers_LvEdit()
        {
            // Each event is removed before it is added, so calling this again does not attach
            // handlers twice.
            this.lvEdit.OnVectorEdit -= this.LvEditOnVectorEdit;
            this.lvEdit.OnVectorEdit += this.LvEditOnVectorEdit;

            this.lvEdit.EditBox.KeyPress -= this.lvEdit_Editbox_KeyPress;
            this.lvEdit.EditBox.KeyPress += this.lvEdit_Editbox_KeyPress;

            this.lvEdit.EditBox.GotFocus -= this.lvEdit_Editbox_GotFocus;
            this.lvEdit.EditBox.GotFocus += this.lvEdit_Editbox_GotFocus;

            this.lvEdit.EditBox.LostFocus -= this.lvEdit_Editbox_LostFocus;
            this.lvEdit.EditBox.LostFocus += this.lvEdit_Editbox_LostFocus;

            this.lvEdit.ComboBox.KeyPress -= this.lvEdit_Editbox_KeyPress;
            this.lvEdit.ComboBox.KeyPress += this.lvEdit_Editbox_KeyPress;

            this.lvEdit.ComboBox.GotFocus -= this.lvEdit_Editbox_GotFocus;
            this.lvEdit.ComboBox.GotFocus += this.lvEdit_Editbox_GotFocus;

            this.lvEdit.ComboBox.LostFocus -= this.lvEdit_Editbox_LostFocus;
            this.lvEdit.ComboBox.LostFocus += this.lvEdit_Editbox_LostFocus;
        }

        /// <summary>
        /// Validates the edit and records it through the validation step, then ApplyEdit records
        /// the row's current text in ChangedKeys. ApplyEdit runs whatever the outcome, so after a
        /// rejection it stores the restored text.
        /// </summary>
        private void lvEdit_Editbox_LostFocus(object sender, EventArgs e)
        {
            this.ValidateInput(this.lvEdit, true, true);
            this.ApplyEdit();
        }

        /// <summary>
        /// While Save is enabled, its state follows CheckInput for the selected entry. Once
        /// disabled, this handler returns at the first check.
        /// </summary>
        private void lvEdit_Editbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!this.cmdSpeichern.Enabled)
                return;
            if (this.lvEdit.SelectedIndices.Count <= 0)
                return;
            var colInfo = this.lvEdit.InputVariables[this.lvEdit.SelectedIndices[0]];
            this.cmdSpeichern.Enabled = this.CheckInput(this.lvEdit.EditBox.Text, colInfo);
        }

	    /// <summary>
	    /// Looks up the descriptor by the selected row's text rather than by index and hands its
	    /// ValidatingType to the grid.
	    /// </summary>
	    private void lvEdit_Editbox_GotFocus(object sender, EventArgs e)
	    {
	        if (this.lvEdit.SelectedIndices.Count > 0)
	        {
	            var colInfo = this.lvEdit.InputVariables[this.lvEdit.SelectedIndices[0]];
	            foreach (var columnInfo in this.lvEdit.InputVariables)
	            {
	                if (columnInfo.Description != this.lvEdit.SelectedItems[0].Text)
	                    continue;
	                colInfo = columnInfo;
	                break;
	            }
	            this.lvEdit.ValidationType = colInfo.ValidatingType;
	        }
	    }

        /// <summary>
        /// Opens the vector grid with one row per comma-separated element. A value of "3,4" gives
        /// rows named key_1 and key_2, labelled with the localized text plus the same suffix. Each
        /// row's Tag holds the element text for restoring. The grid is placed over lvEdit, and
        /// ApplyEditArray later joins the rows back.
        /// </summary>
        private void LvEditOnVectorEdit(EditableProperties.strucColumnInfo colInfo, string value)
        {
            var name = colInfo.Name;
            var text = this.PrinterDriver.GetString(colInfo.Name, CultureInfo.CurrentUICulture);
            this.lvEditArray.Items.Clear();
            var num = 0;
            foreach (var text2 in value.Split(",".ToCharArray()[0]))
            {
                colInfo.Name = name + "_" + (num + 1);
                colInfo.Description = text + "_" + (num + 1);
                var listViewItem = new ListViewItem
                {
                    Text = colInfo.Description,
                    Tag = text2
                };
                var text3 = text2;
                var listViewSubItem = new ListViewItem.ListViewSubItem(listViewItem, text3);
                listViewItem.SubItems.Add(listViewSubItem);
                listViewItem.SubItems.Add(colInfo.UnitName);
                this.lvEditArray.InputVariables.Add(colInfo);
                this.lvEditArray.Items.Add(listViewItem);
                num++;
            }
            this.lvEditArray.Top = this.lvEdit.Top;
            this.lvEditArray.Width = this.lvEdit.Width;
            this.lvEditArray.Left = this.lvEdit.Left;
            this.lvEditArray.Visible = true;
            this.lvEditArray.BringToFront();
        }

        private void AddHandlers_LvEditArray()
        {
            this.lvEditArray.EditBox.KeyPress -= this.lvEditArray_Editbox_KeyPress;
            this.lvEditArray.EditBox.KeyPress += this.lvEditArray_Editbox_KeyPress;

            this.lvEditArray.EditBox.GotFocus -= this.lvEditArray_Editbox_GotFocus;
            this.lvEditArray.EditBox.GotFocus += this.lvEditArray_Editbox_GotFocus;

            this.lvEditArray.EditBox.LostFocus -= this.lvEditArray_Editbox_LostFocus;
            this.lvEditArray.EditBox.LostFocus += this.lvEditArray_Editbox_LostFocus;

            this.lvEditArray.ComboBox.KeyPress -= this.lvEditArray_Editbox_KeyPress;
            this.lvEditArray.ComboBox.KeyPress += this.lvEditArray_Editbox_KeyPress;

            this.lvEditArray.ComboBox.GotFocus -= this.lvEditArray_Editbox_GotFocus;
            this.lvEditArray.ComboBox.GotFocus += this.lvEditArray_Editbox_GotFocus;

            this.lvEditArray.ComboBox.LostFocus -= this.lvEditArray_Editbox_LostFocus;
            this.lvEditArray.ComboBox.LostFocus += this.lvEditArray_Editbox_LostFocus;
        }

        private void lvEditArray_Editbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!this.cmdSpeichern.Enabled)
                return;
            if (this.lvEditArray.SelectedIndices.Count <= 0)
                return;
            var colInfo = this.lvEditArray.InputVariables[this.lvEditArray.SelectedIndices[0]];
            this.cmdSpeichern.Enabled = this.CheckInput(this.lvEditArray.EditBox.Text, colInfo);
        }

	    private void lvEditArray_Editbox_GotFocus(object sender, EventArgs e)
	    {
	        if (this.lvEditArray.SelectedIndices.Count <= 0)
	            return;
	        var columnInfo = this.lvEditArray.InputVariables[this.lvEditArray.SelectedIndices[0]];
	        foreach (var columnInfo2 in this.lvEditArray.InputVariables)
	        {
	            if (columnInfo2.Description == this.lvEditArray.SelectedItems[0].Text)
	            {
	                break;
	            }
	        }
	    }

        /// <summary>
        /// Element edits are only validated here. ApplyEditArray records them when the vector grid
        /// closes.
        /// </summary>
        private void lvEditArray_Editbox_LostFocus(object sender, EventArgs e)
        {
            this.ValidateInput(this.lvEditArray);
        }

		/// <summary>
		/// Joins the element texts with commas, writes the result into the selected lvEdit row and
		/// stores it in ChangedKeys under that row's key. An empty grid leaves everything as it
		/// was.
		/// </summary>
		private void ApplyEditArray()
		{
			var text = "";
			foreach (ListViewItem listViewItem in this.lvEditArray.Items)
			{
			    text = text + "," + listViewItem.SubItems[1].Text;
			}
			if (text == "")
			{
				return;
			}
			var text2 = this.KVP[this.lvEdit.SelectedItems[0].Text];
			foreach (var columnInfo in this.lvEdit.InputVariables)
			{
				if (columnInfo.Name == text2)
				{
					var strucChangedKeys = new strucChangedKeys
					{
						Name = columnInfo.Name,
						NewValue = text.Substring(1),
						IdleOnly = columnInfo.IdleOnly,
						OldValue = this.lvEdit.SelectedItems[0].SubItems[1].Text,
						NewValueBytes = this.GetVector(columnInfo, text.Substring(1))
					};
					this.lvEdit.SelectedItems[0].SubItems[1].Text = text.Substring(1);
					if (!this.ChangedKeys.ContainsKey(text2))
					{
						this.ChangedKeys.Add(text2, strucChangedKeys);
						return;
					}
					this.ChangedKeys[text2] = strucChangedKeys;
					break;
				}
			}
		}

		/// <summary>
		/// Records the selected row's text as a pending change for its key. Malformed IP or MAC
		/// text yields empty bytes, because the cancel flag is not checked here.
		/// </summary>
		private void ApplyEdit()
		{
			var text = this.lvEdit.SelectedItems[0].SubItems[1].Text;
			var text2 = this.KVP[this.lvEdit.SelectedItems[0].Text];
			foreach (var columnInfo in this.lvEdit.InputVariables)
			{
				if (columnInfo.Name == text2)
				{
				    var cancel = false;
                    var strucChangedKeys = new strucChangedKeys
				    {
				        Name = columnInfo.Name,
				        NewValue = text,
				        IdleOnly = columnInfo.IdleOnly,
				        OldValue = this.lvEdit.SelectedItems[0].SubItems[1].Text,
				        NewValueBytes = this.GetBytesFromString(columnInfo, text, ref cancel)
				    };
					if (!this.ChangedKeys.ContainsKey(text2))
					{
						this.ChangedKeys.Add(text2, strucChangedKeys);
						return;
					}
					this.ChangedKeys[text2] = strucChangedKeys;
					break;
				}
			}
		}

		/// <summary>
		/// Encodes each comma-separated element separately and concatenates the results. For utf8,
		/// "a,b" gives 'a',0,'b',0, and for uint16, "300,10" gives {0x01,0x2C,0x00,0x0A}.
		/// </summary>
		private byte[] GetVector(EditableProperties.strucColumnInfo colInfo, string commaSeparatedValues)
		{
			var list = new List<byte>();
			var cancel = false;
		    foreach (var text in commaSeparatedValues.Split(",".ToCharArray()[0]))
		    {
		        list.AddRange(this.GetBytesFromString(colInfo, text, ref cancel));
		    }
			return list.ToArray();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
			    this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The order in which pages are added to tabControl defines the indexes that CheckTabs and
		/// cmdAuslesen_Click test, and TabPageName must follow the same order.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();

			ComponentResourceManager resources = new ComponentResourceManager(typeof(XL7000PrintForm));
			this.cmdHelp = new System.Windows.Forms.Button();
			this.lbStFirmwareVersion = new MaterialLabel();
			this.tabPageStatus = new System.Windows.Forms.TabPage();
			this.btnClearErrors = new System.Windows.Forms.Button();
			this.txtPendingErrors = new System.Windows.Forms.TextBox();
			this.lblPrinterStatus = new MaterialLabel();
			this.lbPDVersion = new MaterialLabel();
			this.lbStLanguage = new MaterialLabel();
			this.label1 = new MaterialLabel();
			this.lb9 = new MaterialLabel();
			this.lblStatus = new MaterialLabel();
			this.lb10 = new MaterialLabel();
			this.lbStCount = new MaterialLabel();
			this.lbStFormat = new MaterialLabel();
			this.lb3 = new MaterialLabel();
			this.lb2 = new MaterialLabel();
			this.lb1 = new MaterialLabel();
			this.cmdSchließen = new System.Windows.Forms.Button();
			this.cmdAuslesen = new System.Windows.Forms.Button();
			this.cmdSpeichern = new System.Windows.Forms.Button();
			this.tabControl = new MaterialTabControl();
			this.tabPostview = new System.Windows.Forms.TabPage();
			this.picPostView = new PrinterDriverDLL.Components.ScalablePictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cmdSaveBmp = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.tabFormat = new System.Windows.Forms.TabPage();
			this.cmdSavePrintFormat = new System.Windows.Forms.Button();
			this.lblNoQtyRestriction = new MaterialLabel();
			this.nmQuantity = new System.Windows.Forms.NumericUpDown();
			this.lstFormats = new System.Windows.Forms.ListBox();
			this.cmdDeletePrintFormat = new System.Windows.Forms.Button();
			this.cmdLoadPrintFormat = new System.Windows.Forms.Button();
			this.btnTriggerPrint = new System.Windows.Forms.Button();
			this.tabPageDruckereinstellungen = new System.Windows.Forms.TabPage();
			this.chkShowDebug = new System.Windows.Forms.CheckBox();
			this.tabControl1 = new MaterialTabControl();
			this.tabParameters = new System.Windows.Forms.TabPage();
			this.pnlParameter = new System.Windows.Forms.Panel();
			this.lvEditArray = new EditableProperties();
			this.lvEdit = new EditableProperties();
			this.tabPrintFormatParameters = new System.Windows.Forms.TabPage();
			this.tabExpert = new System.Windows.Forms.TabPage();
			this.label3 = new MaterialLabel();
			this.tabPageAdvanced = new System.Windows.Forms.TabPage();
			this.grpTime = new System.Windows.Forms.GroupBox();
			this.cmdPCDate = new System.Windows.Forms.Button();
			this.pickerTime = new System.Windows.Forms.DateTimePicker();
			this.cmdPCTime = new System.Windows.Forms.Button();
			this.lbDate = new MaterialLabel();
			this.pickerDate = new System.Windows.Forms.DateTimePicker();
			this.lbTime = new MaterialLabel();
			this.grpFirmwareUpdate = new System.Windows.Forms.GroupBox();
			this.lblActualizeFWInfo = new MaterialLabel();
			this.btnFirmwareUpdate = new System.Windows.Forms.Button();
			this.groupBoxFonts = new System.Windows.Forms.GroupBox();
			this.lbFontsInfo = new MaterialLabel();
			this.cmdFonts = new System.Windows.Forms.Button();
			this.gbSetDefault = new System.Windows.Forms.GroupBox();
			this.cbTimingParamter = new System.Windows.Forms.CheckBox();
			this.cbSpezParameter = new System.Windows.Forms.CheckBox();
			this.cbGeneralParamter = new System.Windows.Forms.CheckBox();
			this.cbRestoreFactoryConfiguration = new System.Windows.Forms.CheckBox();
			this.cbDeleteAllFormats = new System.Windows.Forms.CheckBox();
			this.cbSetupParameter = new System.Windows.Forms.CheckBox();
			this.cmdSetDefault = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.colName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.colValue = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader6 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader7 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader8 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader9 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader10 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.tabPageStatus.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPostview.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabFormat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmQuantity)).BeginInit();
			this.tabPageDruckereinstellungen.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabParameters.SuspendLayout();
			this.pnlParameter.SuspendLayout();
			this.tabPageAdvanced.SuspendLayout();
			this.grpTime.SuspendLayout();
			this.grpFirmwareUpdate.SuspendLayout();
			this.groupBoxFonts.SuspendLayout();
			this.gbSetDefault.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// cmdHelp
			// 
			resources.ApplyResources(this.cmdHelp, "cmdHelp");
			this.cmdHelp.Name = "cmdHelp";
			this.cmdHelp.UseVisualStyleBackColor = true;
			// 
			// lbStFirmwareVersion
			// 
			resources.ApplyResources(this.lbStFirmwareVersion, "lbStFirmwareVersion");
			this.lbStFirmwareVersion.Depth = 0;
			this.lbStFirmwareVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lbStFirmwareVersion.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lbStFirmwareVersion.Name = "lbStFirmwareVersion";
			// 
			// tabPageStatus
			// 
			this.tabPageStatus.Controls.Add(this.btnClearErrors);
			this.tabPageStatus.Controls.Add(this.txtPendingErrors);
			this.tabPageStatus.Controls.Add(this.lblPrinterStatus);
			this.tabPageStatus.Controls.Add(this.lbPDVersion);
			this.tabPageStatus.Controls.Add(this.lbStLanguage);
			this.tabPageStatus.Controls.Add(this.label1);
			this.tabPageStatus.Controls.Add(this.lbStFirmwareVersion);
			this.tabPageStatus.Controls.Add(this.lb9);
			this.tabPageStatus.Controls.Add(this.lblStatus);
			this.tabPageStatus.Controls.Add(this.lb10);
			resources.ApplyResources(this.tabPageStatus, "tabPageStatus");
			this.tabPageStatus.Name = "tabPageStatus";
			this.tabPageStatus.UseVisualStyleBackColor = true;
			// 
			// btnClearErrors
			// 
			resources.ApplyResources(this.btnClearErrors, "btnClearErrors");
			this.btnClearErrors.Name = "btnClearErrors";
			this.btnClearErrors.UseVisualStyleBackColor = true;
			this.btnClearErrors.Click += new System.EventHandler(this.btnClearErrors_Click);
			// 
			// txtPendingErrors
			// 
			this.txtPendingErrors.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.txtPendingErrors, "txtPendingErrors");
			this.txtPendingErrors.Name = "txtPendingErrors";
			this.txtPendingErrors.ReadOnly = true;
			// 
			// lblPrinterStatus
			// 
			resources.ApplyResources(this.lblPrinterStatus, "lblPrinterStatus");
			this.lblPrinterStatus.Depth = 0;
			this.lblPrinterStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lblPrinterStatus.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lblPrinterStatus.Name = "lblPrinterStatus";
			// 
			// lbPDVersion
			// 
			resources.ApplyResources(this.lbPDVersion, "lbPDVersion");
			this.lbPDVersion.Depth = 0;
			this.lbPDVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lbPDVersion.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lbPDVersion.Name = "lbPDVersion";
			// 
			// lbStLanguage
			// 
			resources.ApplyResources(this.lbStLanguage, "lbStLanguage");
			this.lbStLanguage.Depth = 0;
			this.lbStLanguage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lbStLanguage.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lbStLanguage.Name = "lbStLanguage";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Depth = 0;
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.label1.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.label1.Name = "label1";
			// 
			// lb9
			// 
			resources.ApplyResources(this.lb9, "lb9");
			this.lb9.Depth = 0;
			this.lb9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lb9.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lb9.Name = "lb9";
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Depth = 0;
			this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lblStatus.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lblStatus.Name = "lblStatus";
			// 
			// lb10
			// 
			resources.ApplyResources(this.lb10, "lb10");
			this.lb10.Depth = 0;
			this.lb10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lb10.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lb10.Name = "lb10";
			// 
			// lbStCount
			// 
			resources.ApplyResources(this.lbStCount, "lbStCount");
			this.lbStCount.Depth = 0;
			this.lbStCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lbStCount.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lbStCount.Name = "lbStCount";
			// 
			// lbStFormat
			// 
			resources.ApplyResources(this.lbStFormat, "lbStFormat");
			this.lbStFormat.Depth = 0;
			this.lbStFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lbStFormat.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lbStFormat.Name = "lbStFormat";
			// 
			// lb3
			// 
			resources.ApplyResources(this.lb3, "lb3");
			this.lb3.Depth = 0;
			this.lb3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lb3.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lb3.Name = "lb3";
			// 
			// lb2
			// 
			resources.ApplyResources(this.lb2, "lb2");
			this.lb2.Depth = 0;
			this.lb2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lb2.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lb2.Name = "lb2";
			// 
			// lb1
			// 
			resources.ApplyResources(this.lb1, "lb1");
			this.lb1.Depth = 0;
			this.lb1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lb1.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lb1.Name = "lb1";
			// 
			// cmdSchließen
			// 
			resources.ApplyResources(this.cmdSchließen, "cmdSchließen");
			this.cmdSchließen.Name = "cmdSchließen";
			this.cmdSchließen.UseVisualStyleBackColor = true;
			this.cmdSchließen.Click += new System.EventHandler(this.cmdSchließen_Click);
			// 
			// cmdAuslesen
			// 
			resources.ApplyResources(this.cmdAuslesen, "cmdAuslesen");
			this.cmdAuslesen.Name = "cmdAuslesen";
			this.cmdAuslesen.UseVisualStyleBackColor = true;
			this.cmdAuslesen.Click += new System.EventHandler(this.cmdAuslesen_Click);
			// 
			// cmdSpeichern
			// 
			resources.ApplyResources(this.cmdSpeichern, "cmdSpeichern");
			this.cmdSpeichern.Name = "cmdSpeichern";
			this.cmdSpeichern.UseVisualStyleBackColor = true;
			this.cmdSpeichern.Click += new System.EventHandler(this.cmdSpeichern_Click);
			// 
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.tabPageStatus);
			this.tabControl.Controls.Add(this.tabPostview);
			this.tabControl.Controls.Add(this.tabFormat);
			this.tabControl.Controls.Add(this.tabPageDruckereinstellungen);
			this.tabControl.Controls.Add(this.tabPageAdvanced);
			this.tabControl.Depth = 0;
			this.tabControl.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControlNG_SelectedIndexChanged);
			// 
			// tabPostview
			// 
			this.tabPostview.Controls.Add(this.picPostView);
			this.tabPostview.Controls.Add(this.panel1);
			resources.ApplyResources(this.tabPostview, "tabPostview");
			this.tabPostview.Name = "tabPostview";
			this.tabPostview.UseVisualStyleBackColor = true;
			// 
			// picPostView
			// 
			resources.ApplyResources(this.picPostView, "picPostView");
			this.picPostView.Name = "picPostView";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.cmdSaveBmp);
			this.panel1.Controls.Add(this.progressBar1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// cmdSaveBmp
			// 
			resources.ApplyResources(this.cmdSaveBmp, "cmdSaveBmp");
			this.cmdSaveBmp.Name = "cmdSaveBmp";
			this.cmdSaveBmp.UseVisualStyleBackColor = true;
			this.cmdSaveBmp.Click += new System.EventHandler(this.cmdSaveBmp_Click);
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			// 
			// tabFormat
			// 
			this.tabFormat.Controls.Add(this.cmdSavePrintFormat);
			this.tabFormat.Controls.Add(this.lblNoQtyRestriction);
			this.tabFormat.Controls.Add(this.nmQuantity);
			this.tabFormat.Controls.Add(this.lstFormats);
			this.tabFormat.Controls.Add(this.cmdDeletePrintFormat);
			this.tabFormat.Controls.Add(this.cmdLoadPrintFormat);
			this.tabFormat.Controls.Add(this.btnTriggerPrint);
			this.tabFormat.Controls.Add(this.lb1);
			this.tabFormat.Controls.Add(this.lbStCount);
			this.tabFormat.Controls.Add(this.lbStFormat);
			this.tabFormat.Controls.Add(this.lb3);
			this.tabFormat.Controls.Add(this.lb2);
			resources.ApplyResources(this.tabFormat, "tabFormat");
			this.tabFormat.Name = "tabFormat";
			this.tabFormat.UseVisualStyleBackColor = true;
			// 
			// cmdSavePrintFormat
			// 
			resources.ApplyResources(this.cmdSavePrintFormat, "cmdSavePrintFormat");
			this.cmdSavePrintFormat.Name = "cmdSavePrintFormat";
			this.cmdSavePrintFormat.UseVisualStyleBackColor = true;
			this.cmdSavePrintFormat.Click += new System.EventHandler(this.cmdSavePrintFormat_Click);
			// 
			// lblNoQtyRestriction
			// 
			resources.ApplyResources(this.lblNoQtyRestriction, "lblNoQtyRestriction");
			this.lblNoQtyRestriction.Depth = 0;
			this.lblNoQtyRestriction.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lblNoQtyRestriction.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lblNoQtyRestriction.Name = "lblNoQtyRestriction";
			// 
			// nmQuantity
			// 
			resources.ApplyResources(this.nmQuantity, "nmQuantity");
			this.nmQuantity.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
			this.nmQuantity.Name = "nmQuantity";
			this.nmQuantity.ValueChanged += new System.EventHandler(this.nmQuantity_ValueChanged);
			// 
			// lstFormats
			// 
			this.lstFormats.BackColor = System.Drawing.Color.Gainsboro;
			resources.ApplyResources(this.lstFormats, "lstFormats");
			this.lstFormats.FormattingEnabled = true;
			this.lstFormats.Name = "lstFormats";
			this.lstFormats.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstFormats.SelectedIndexChanged += new System.EventHandler(this.lstFormats_SelectedIndexChanged);
			// 
			// cmdDeletePrintFormat
			// 
			resources.ApplyResources(this.cmdDeletePrintFormat, "cmdDeletePrintFormat");
			this.cmdDeletePrintFormat.Name = "cmdDeletePrintFormat";
			this.cmdDeletePrintFormat.UseVisualStyleBackColor = true;
			this.cmdDeletePrintFormat.Click += new System.EventHandler(this.cmdDeletePrintFormat_Click);
			// 
			// cmdLoadPrintFormat
			// 
			resources.ApplyResources(this.cmdLoadPrintFormat, "cmdLoadPrintFormat");
			this.cmdLoadPrintFormat.Name = "cmdLoadPrintFormat";
			this.cmdLoadPrintFormat.UseVisualStyleBackColor = true;
			this.cmdLoadPrintFormat.Click += new System.EventHandler(this.cmdLoadPrintFormat_Click);
			// 
			// btnTriggerPrint
			// 
			resources.ApplyResources(this.btnTriggerPrint, "btnTriggerPrint");
			this.btnTriggerPrint.Name = "btnTriggerPrint";
			this.btnTriggerPrint.UseVisualStyleBackColor = true;
			this.btnTriggerPrint.Click += new System.EventHandler(this.btnTriggerPrint_Click);
			// 
			// tabPageDruckereinstellungen
			// 
			this.tabPageDruckereinstellungen.Controls.Add(this.chkShowDebug);
			this.tabPageDruckereinstellungen.Controls.Add(this.tabControl1);
			this.tabPageDruckereinstellungen.Controls.Add(this.label3);
			resources.ApplyResources(this.tabPageDruckereinstellungen, "tabPageDruckereinstellungen");
			this.tabPageDruckereinstellungen.Name = "tabPageDruckereinstellungen";
			this.tabPageDruckereinstellungen.UseVisualStyleBackColor = true;
			// 
			// chkShowDebug
			// 
			resources.ApplyResources(this.chkShowDebug, "chkShowDebug");
			this.chkShowDebug.Name = "chkShowDebug";
			this.chkShowDebug.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabParameters);
			this.tabControl1.Controls.Add(this.tabPrintFormatParameters);
			this.tabControl1.Controls.Add(this.tabExpert);
			this.tabControl1.Depth = 0;
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabParameters
			// 
			this.tabParameters.Controls.Add(this.pnlParameter);
			resources.ApplyResources(this.tabParameters, "tabParameters");
			this.tabParameters.Name = "tabParameters";
			this.tabParameters.UseVisualStyleBackColor = true;
			// 
			// pnlParameter
			// 
			this.pnlParameter.Controls.Add(this.lvEditArray);
			this.pnlParameter.Controls.Add(this.lvEdit);
			resources.ApplyResources(this.pnlParameter, "pnlParameter");
			this.pnlParameter.Name = "pnlParameter";
			// 
			// lvEditArray
			// 
			this.lvEditArray.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader10});
			resources.ApplyResources(this.lvEditArray, "lvEditArray");
			this.lvEditArray.FullRowSelect = true;
			this.lvEditArray.GridLines = true;
			this.lvEditArray.InputVariables = ((System.Collections.Generic.List<EditableProperties.strucColumnInfo>)(resources.GetObject("lvEditArray.InputVariables")));
			this.lvEditArray.Name = "lvEditArray";
			this.lvEditArray.ReadOnly = false;
			this.lvEditArray.UseCompatibleStateImageBehavior = false;
			this.lvEditArray.ValidationType = null;
			this.lvEditArray.View = System.Windows.Forms.View.Details;
			// 
			// lvEdit
			// 
			this.lvEdit.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
			resources.ApplyResources(this.lvEdit, "lvEdit");
			this.lvEdit.FullRowSelect = true;
			this.lvEdit.GridLines = true;
			this.lvEdit.InputVariables = ((System.Collections.Generic.List<EditableProperties.strucColumnInfo>)(resources.GetObject("lvEdit.InputVariables")));
			this.lvEdit.Name = "lvEdit";
			this.lvEdit.ReadOnly = false;
			this.lvEdit.UseCompatibleStateImageBehavior = false;
			this.lvEdit.ValidationType = null;
			this.lvEdit.View = System.Windows.Forms.View.Details;
			// 
			// tabPrintFormatParameters
			// 
			resources.ApplyResources(this.tabPrintFormatParameters, "tabPrintFormatParameters");
			this.tabPrintFormatParameters.Name = "tabPrintFormatParameters";
			this.tabPrintFormatParameters.UseVisualStyleBackColor = true;
			// 
			// tabExpert
			// 
			resources.ApplyResources(this.tabExpert, "tabExpert");
			this.tabExpert.Name = "tabExpert";
			this.tabExpert.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Depth = 0;
			this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.label3.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.label3.Name = "label3";
			// 
			// tabPageAdvanced
			// 
			this.tabPageAdvanced.Controls.Add(this.grpTime);
			this.tabPageAdvanced.Controls.Add(this.grpFirmwareUpdate);
			this.tabPageAdvanced.Controls.Add(this.groupBoxFonts);
			this.tabPageAdvanced.Controls.Add(this.gbSetDefault);
			resources.ApplyResources(this.tabPageAdvanced, "tabPageAdvanced");
			this.tabPageAdvanced.Name = "tabPageAdvanced";
			this.tabPageAdvanced.UseVisualStyleBackColor = true;
			// 
			// grpTime
			// 
			this.grpTime.Controls.Add(this.cmdPCDate);
			this.grpTime.Controls.Add(this.pickerTime);
			this.grpTime.Controls.Add(this.cmdPCTime);
			this.grpTime.Controls.Add(this.lbDate);
			this.grpTime.Controls.Add(this.pickerDate);
			this.grpTime.Controls.Add(this.lbTime);
			resources.ApplyResources(this.grpTime, "grpTime");
			this.grpTime.Name = "grpTime";
			this.grpTime.TabStop = false;
			// 
			// cmdPCDate
			// 
			resources.ApplyResources(this.cmdPCDate, "cmdPCDate");
			this.cmdPCDate.Name = "cmdPCDate";
			this.cmdPCDate.UseVisualStyleBackColor = true;
			this.cmdPCDate.Click += new System.EventHandler(this.cmdPCDate_Click);
			// 
			// pickerTime
			// 
			this.pickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.pickerTime, "pickerTime");
			this.pickerTime.Name = "pickerTime";
			this.pickerTime.ShowUpDown = true;
			this.pickerTime.ValueChanged += new System.EventHandler(this.pickerTime_ValueChanged);
			// 
			// cmdPCTime
			// 
			resources.ApplyResources(this.cmdPCTime, "cmdPCTime");
			this.cmdPCTime.Name = "cmdPCTime";
			this.cmdPCTime.UseVisualStyleBackColor = true;
			this.cmdPCTime.Click += new System.EventHandler(this.cmdPCTime_Click);
			// 
			// lbDate
			// 
			resources.ApplyResources(this.lbDate, "lbDate");
			this.lbDate.Depth = 0;
			this.lbDate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lbDate.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lbDate.Name = "lbDate";
			// 
			// pickerDate
			// 
			this.pickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			resources.ApplyResources(this.pickerDate, "pickerDate");
			this.pickerDate.Name = "pickerDate";
			this.pickerDate.ValueChanged += new System.EventHandler(this.pickerDate_ValueChanged);
			// 
			// lbTime
			// 
			resources.ApplyResources(this.lbTime, "lbTime");
			this.lbTime.Depth = 0;
			this.lbTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lbTime.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lbTime.Name = "lbTime";
			// 
			// grpFirmwareUpdate
			// 
			this.grpFirmwareUpdate.Controls.Add(this.lblActualizeFWInfo);
			this.grpFirmwareUpdate.Controls.Add(this.btnFirmwareUpdate);
			resources.ApplyResources(this.grpFirmwareUpdate, "grpFirmwareUpdate");
			this.grpFirmwareUpdate.Name = "grpFirmwareUpdate";
			this.grpFirmwareUpdate.TabStop = false;
			// 
			// lblActualizeFWInfo
			// 
			this.lblActualizeFWInfo.Depth = 0;
			resources.ApplyResources(this.lblActualizeFWInfo, "lblActualizeFWInfo");
			this.lblActualizeFWInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lblActualizeFWInfo.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lblActualizeFWInfo.Name = "lblActualizeFWInfo";
			// 
			// btnFirmwareUpdate
			// 
			resources.ApplyResources(this.btnFirmwareUpdate, "btnFirmwareUpdate");
			this.btnFirmwareUpdate.Name = "btnFirmwareUpdate";
			this.btnFirmwareUpdate.UseVisualStyleBackColor = true;
			this.btnFirmwareUpdate.Click += new System.EventHandler(this.btnFirmwareUpdate_Click);
			// 
			// groupBoxFonts
			// 
			this.groupBoxFonts.Controls.Add(this.lbFontsInfo);
			this.groupBoxFonts.Controls.Add(this.cmdFonts);
			resources.ApplyResources(this.groupBoxFonts, "groupBoxFonts");
			this.groupBoxFonts.Name = "groupBoxFonts";
			this.groupBoxFonts.TabStop = false;
			// 
			// lbFontsInfo
			// 
			this.lbFontsInfo.Depth = 0;
			resources.ApplyResources(this.lbFontsInfo, "lbFontsInfo");
			this.lbFontsInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lbFontsInfo.MouseState = MaterialSkinPlus.MouseState.HOVER;
			this.lbFontsInfo.Name = "lbFontsInfo";
			// 
			// cmdFonts
			// 
			resources.ApplyResources(this.cmdFonts, "cmdFonts");
			this.cmdFonts.Name = "cmdFonts";
			this.cmdFonts.UseVisualStyleBackColor = true;
			this.cmdFonts.Click += new System.EventHandler(this.cmdFonts_Click);
			// 
			// gbSetDefault
			// 
			this.gbSetDefault.Controls.Add(this.cbTimingParamter);
			this.gbSetDefault.Controls.Add(this.cbSpezParameter);
			this.gbSetDefault.Controls.Add(this.cbGeneralParamter);
			this.gbSetDefault.Controls.Add(this.cbRestoreFactoryConfiguration);
			this.gbSetDefault.Controls.Add(this.cbDeleteAllFormats);
			this.gbSetDefault.Controls.Add(this.cbSetupParameter);
			this.gbSetDefault.Controls.Add(this.cmdSetDefault);
			resources.ApplyResources(this.gbSetDefault, "gbSetDefault");
			this.gbSetDefault.Name = "gbSetDefault";
			this.gbSetDefault.TabStop = false;
			// 
			// cbTimingParamter
			// 
			resources.ApplyResources(this.cbTimingParamter, "cbTimingParamter");
			this.cbTimingParamter.Name = "cbTimingParamter";
			this.cbTimingParamter.UseVisualStyleBackColor = true;
			// 
			// cbSpezParameter
			// 
			resources.ApplyResources(this.cbSpezParameter, "cbSpezParameter");
			this.cbSpezParameter.Name = "cbSpezParameter";
			this.cbSpezParameter.UseVisualStyleBackColor = true;
			// 
			// cbGeneralParamter
			// 
			resources.ApplyResources(this.cbGeneralParamter, "cbGeneralParamter");
			this.cbGeneralParamter.Name = "cbGeneralParamter";
			this.cbGeneralParamter.UseVisualStyleBackColor = true;
			// 
			// cbRestoreFactoryConfiguration
			// 
			resources.ApplyResources(this.cbRestoreFactoryConfiguration, "cbRestoreFactoryConfiguration");
			this.cbRestoreFactoryConfiguration.Name = "cbRestoreFactoryConfiguration";
			this.cbRestoreFactoryConfiguration.UseVisualStyleBackColor = true;
			// 
			// cbDeleteAllFormats
			// 
			resources.ApplyResources(this.cbDeleteAllFormats, "cbDeleteAllFormats");
			this.cbDeleteAllFormats.Name = "cbDeleteAllFormats";
			this.cbDeleteAllFormats.UseVisualStyleBackColor = true;
			// 
			// cbSetupParameter
			// 
			resources.ApplyResources(this.cbSetupParameter, "cbSetupParameter");
			this.cbSetupParameter.Name = "cbSetupParameter";
			this.cbSetupParameter.UseVisualStyleBackColor = true;
			// 
			// cmdSetDefault
			// 
			resources.ApplyResources(this.cmdSetDefault, "cmdSetDefault");
			this.cmdSetDefault.Name = "cmdSetDefault";
			this.cmdSetDefault.UseVisualStyleBackColor = true;
			this.cmdSetDefault.Click += new System.EventHandler(this.cmdSetDefault_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			// 
			// colValue
			// 
			resources.ApplyResources(this.colValue, "colValue");
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader5
			// 
			resources.ApplyResources(this.columnHeader5, "columnHeader5");
			// 
			// columnHeader6
			// 
			resources.ApplyResources(this.columnHeader6, "columnHeader6");
			// 
			// columnHeader7
			// 
			resources.ApplyResources(this.columnHeader7, "columnHeader7");
			// 
			// columnHeader8
			// 
			resources.ApplyResources(this.columnHeader8, "columnHeader8");
			// 
			// columnHeader9
			// 
			resources.ApplyResources(this.columnHeader9, "columnHeader9");
			// 
			// columnHeader10
			// 
			resources.ApplyResources(this.columnHeader10, "columnHeader10");
			// 
			// XL7000PrintForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.cmdHelp);
			this.Controls.Add(this.cmdSchließen);
			this.Controls.Add(this.cmdAuslesen);
			this.Controls.Add(this.cmdSpeichern);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "XL7000PrintForm";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.XL7000Form_FormClosing);
			this.Load += new System.EventHandler(this.XL7000Form_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NWPrinterForm_KeyDown);
			this.tabPageStatus.ResumeLayout(false);
			this.tabPageStatus.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.tabPostview.ResumeLayout(false);
			this.tabPostview.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.tabFormat.ResumeLayout(false);
			this.tabFormat.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmQuantity)).EndInit();
			this.tabPageDruckereinstellungen.ResumeLayout(false);
			this.tabPageDruckereinstellungen.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.tabParameters.ResumeLayout(false);
			this.pnlParameter.ResumeLayout(false);
			this.tabPageAdvanced.ResumeLayout(false);
			this.grpTime.ResumeLayout(false);
			this.grpTime.PerformLayout();
			this.grpFirmwareUpdate.ResumeLayout(false);
			this.groupBoxFonts.ResumeLayout(false);
			this.gbSetDefault.ResumeLayout(false);
			this.gbSetDefault.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);

        }

		/// <summary>
		/// The values 0 to 4 must stay in the order of the tabControl pages.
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
		/// One pending edit. NewValueBytes is what SetSettings sends and compares with the
		/// printer's answer. NewValue is what ConvertProperties stores for print-format properties.
		/// </summary>
		public struct strucChangedKeys
		{
			public string Name;
			public string NewValue;
			public byte[] NewValueBytes;
			public string OldValue;
			public bool IdleOnly;
		}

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
    }
}
