/*
 * Builds the printer configuration window around a driver that is cast to NWPrinterDriver, so the
 * two driver fields refer to the same object. The constructor fills the language list, checks the
 * connection, marks the title and settings as offline when there is no link, and picks the preview
 * tab's title from one of two label texts. CheckTabs acts on the selected tab: status, preview and
 * formats load with no password, while the printer settings tab needs the management password and
 * the Advanced and SystemVariables tabs need the service password. Each unlock calls cmdStop_Click
 * before loading and is remembered in a flag for the rest of the form's life. ShowPrinterSettings
 * reads the printer properties once and copies each value into its control, disabling any control
 * whose value the printer reports as negative.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MaterialSkin.Controls;
using MaterialSkinPlus.Controls;
using LorbeLia.HelpWrappers;
using LorbeLia.LorbeLiaResources;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Forms;
using PrinterDriverDLL.Components.Settings;
using static Tortalin.Common.Logging.Logger;

namespace LorbeLia;

public partial class LorbeLiaForm : CustomMaterialRoundedForm
{
    /// <summary>
    /// The same object as _printerDriver, seen through its concrete type so the NW-specific calls
    /// (IsConnected, IsIM, ReadPrinterProperties) are reachable.
    /// </summary>
    private readonly NWPrinterDriver _nwPrinterDriver;

    private readonly PrinterDriver _printerDriver;

    private readonly ToolTip _toolTip = new();

    /// <summary>
    /// Set once the management password has been accepted, so later visits to the printer settings
    /// tab skip the dialog; it is only ever set back to false on a failed attempt, where it is
    /// already false.
    /// </summary>
    private bool _bPwokManage;

    /// <summary>
    /// Shared unlock flag for the Advanced and SystemVariables tabs; one accepted service password
    /// opens both.
    /// </summary>
    private bool _bPwokService;

    /// <summary>
    /// Starts true and is switched off by FillSettings when the driver reports an IM printer;
    /// UpdatePrinterPropertiesUI hides the CM-only controls from it.
    /// </summary>
    private bool _isCm = true;

    private bool _isOffline;

    /// <summary>
    /// Begins as a 1×1 bitmap rather than null.
    /// </summary>
    private Image _postViewImage = new Bitmap(1, 1);

    /// <summary>
    /// Holds the properties from the most recent ReadPrinterProperties call in ShowPrinterSettings;
    /// it is empty until the printer settings tab has been unlocked while connected.
    /// </summary>
    private NWPrinterDriver.strucProperties _printerProperties;

    private string _acceptedAuditCustomer = "";

    private string _acceptedAuditLine = "";

    private string _acceptedAuditSite = "";

    public LorbeLiaForm(PrinterDriver printerDriver)
    {
        // The designer controls must exist before anything below touches them, so
        // InitializeComponent comes first.
        InitializeComponent();
        // Enter and Esc reach NWPrinterForm_KeyDown from whichever control has the focus.
        KeyPreview = true;

        // Lays the label over the quantity spinner, one pixel down and two across, so it sits
        // inside the spinner's box.
        lblNoQtyRestriction.Top = nmQuantity.Top + 1;
        lblNoQtyRestriction.Left = nmQuantity.Left + 2;

        _printerDriver = printerDriver;
        // A direct cast, so a driver of another type throws InvalidCastException here and the form
        // is never built.
        _nwPrinterDriver = (NWPrinterDriver)printerDriver;

        // FillSettings must run before CheckConnection and the offline branch, because it sets
        // _isCm, which the settings UI reads later.
        FillSettings();

        CheckConnection();

        if (!_nwPrinterDriver.IsConnected)
        {
            // The suffix is appended once per form instance, since the constructor runs once.
            Text = Text + " (Offline)";
            ShowOfflineSettings();
        }

        ShowPdVersion();

        // An empty setting leaves the checkbox at its designer state; any other value checks it
        // only on an exact, case-sensitive match, so "True" leaves it unchecked.
        if (SettingsProxy.GetInst().SaveInPrinterMemory != "")
        {
            cbSaveInPrinterMemory.Checked = SettingsProxy.GetInst().SaveInPrinterMemory == "true";
        }

        // The two labels act only as text sources: a printer with a postview gets the postview
        // caption on the preview tab, otherwise the preview caption.
        if (HasPostview())
        {
            tabPreview.Text = lblPostview.Text;
        }
        else
        {
            tabPreview.Text = lblPreview.Text;
        }
    }

    public PrinterDriver.PrinterAction Action { get; set; }

    /// <summary>
    /// ProductVersion is the version that the inherited Control property reports for the running
    /// application.
    /// </summary>
    private void ShowPdVersion() =>
        lbPDVersion.Text = "PD-Version : " + ProductVersion;

    #region Drucker-Einstellungen ############################################################################################################################

    private void FillSettings()
    {
        // Comboboxes für Sprache initialisieren
        cmbLanguage.Items.Add("Spanish");
        // ShowPrinterSettings sets SelectedIndex straight from the printer's Language value, so
        // each name's position is its code: Spanish 0, French 1, Italian 2, English 3, through
        // Portuguese 8. Reordering or inserting entries would show the wrong language, and a value
        // of 9 or more throws.
        cmbLanguage.Items.Add("French");
        cmbLanguage.Items.Add("Italian");
        cmbLanguage.Items.Add("English");
        cmbLanguage.Items.Add("German");
        cmbLanguage.Items.Add("Dutch");
        cmbLanguage.Items.Add("Czech");
        cmbLanguage.Items.Add("Turkish");
        cmbLanguage.Items.Add("Portuguese");

        // With no NW driver the flag keeps its true default and every CM-only control stays
        // visible.
        if (_nwPrinterDriver != null) _isCm = !_nwPrinterDriver.IsIM();

        // Tab-Header-Text für Status-Tab auswählen
        lblPrinterStatus.Text = tabPageStatus.Text;
    }

    /// <summary>
    /// Called whenever the current tab must be loaded; it routes on SelectedIndex. The tab numbers
    /// 0 to 5 are fixed here, so reordering the tab pages in the designer changes which tab needs
    /// which password.
    /// </summary>
    private void CheckTabs()
    {
        try
        {
            // Index 0 is also where every refused password sends the user back to.
            if (tabControlNG.SelectedIndex == 0)
            {
                ShowPrinterStatus();
            }
            else if (tabControlNG.SelectedIndex == 1) // Bildschirmansicht
            {
                ShowPreview();
            }
            else if (tabControlNG.SelectedIndex == 2) // Formate
            {
                ShowFormats();
                // The print count is refreshed every time the formats tab is shown, after the
                // format list.
                UpdatePrintCount();
            }
            else if (tabControlNG.SelectedIndex == 3) // Druckereinstellungen
            {
                // Once unlocked, the printer settings tab is not reloaded on later visits; the
                // controls keep what was read the first time.
                if (!_bPwokManage)
                {
                    if (ShowPasswordDialog("Management"))
                    {
                        // Drucker vom Netz trennen um den Drucker nicht zu blockieren
                        cmdStop_Click(this, null);

                        _bPwokManage = true;
                        ShowPrinterSettings();
                    }
                    else
                    {
                        _bPwokManage = false;
                        // Switching back to the status tab keeps a locked tab from being shown
                        // with stale or empty controls.
                        tabControlNG.SelectedIndex = 0;
                    }
                }
            }
            else if (tabControlNG.SelectedIndex == 4) // Advanced
            {
                // The Advanced and SystemVariables tabs share _bPwokService. Unlocking either one
                // reads both tabs, so the other opens filled and without a password.
                if (!_bPwokService)
                {
                    if (ShowPasswordDialog("Service"))
                    {
                        // Drucker vom Netz trennen um den Drucker nicht zu blockieren
                        cmdStop_Click(this, null);

                        _bPwokService = true;
                        // Layout is suspended while both service tabs are filled, so the controls
                        // are laid out once at ResumeLayout instead of after each change.
                        SuspendLayout();
                        ShowAdvancedSettings();
                        ShowSystemVariables();
                        // The week spinner's decimal value is truncated to an int, for example
                        // 12.0 to 12, before the date tables are rebuilt.
                        RefreshDateTables((int)nmWeek.Value);
                        ResumeLayout();
                    }
                    else
                    {
                        _bPwokService = false;
                        tabControlNG.SelectedIndex = 0;
                    }
                }
            }
            else if (tabControlNG.SelectedIndex == 5) // SystemVariables
            {
                if (!_bPwokService)
                {
                    if (ShowPasswordDialog("Service"))
                    {
                        // Drucker vom Netz trennen um den Drucker nicht zu blockieren
                        cmdStop_Click(this, null);

                        _bPwokService = true;
                        SuspendLayout();
                        // Same work as the Advanced branch but with the SystemVariables tab filled
                        // first, since that is the one the user is looking at.
                        ShowSystemVariables();
                        RefreshDateTables((int)nmWeek.Value);
                        ShowAdvancedSettings();
                        ResumeLayout();
                    }
                    else
                    {
                        _bPwokService = false;
                        tabControlNG.SelectedIndex = 0;
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception from loading a tab is logged and swallowed, so the form stays open on
            // whatever tab was selected.
            Log(e, "", this);
        }
    }

    /// <summary>
    /// Returns true only when the dialog closes with OK. Any type string other than "Service" gets
    /// the management list, so "Management" and any misspelling behave the same.
    /// </summary>
    private bool ShowPasswordDialog(string sPWType)
    {
        try
        {
            // Every candidate is added to the dialog, so matching any one of the three entries
            // unlocks the tab.
            var dlg = new DriverPasswordDialog();

            if (sPWType == "Service")
            {
                // The service list is the driver's master password plus both master passwords from
                // the settings.
                dlg.AddPW(_printerDriver.MasterPassword);
                dlg.AddPW(SettingsProxy.GetInst().MasterPassword);
                dlg.AddPW(SettingsProxy.GetInst().MasterPassword2);
            }
            else
            {
                dlg.AddPW(_printerDriver.Password);
                dlg.AddPW(SettingsProxy.GetInst().SetupPassword);
                dlg.AddPW(SettingsProxy.GetInst().MasterPassword2); // section from master must also get in
            }

            // The dialog receives the type string as given, "Service" or otherwise.
            dlg.PasswordType = sPWType;
            dlg.BringToFront();
            // TopMost keeps the modal prompt above this form and other windows while it waits for
            // input.
            dlg.TopMost = true;

            return dlg.ShowDialog() == DialogResult.OK;
        }
        catch (Exception ex)
        {
            // A failure while building or showing the dialog counts as a refused password, so the
            // tab stays locked.
            Log(ex, "", this);
            return false;
        }
    }


    /// <summary>
    /// Loads the printer's settings into the parameter panel. Each field follows one rule: a
    /// negative value means the printer does not offer that setting, so its control is disabled and
    /// keeps its old value; otherwise the value is copied in.
    /// </summary>
    private void ShowPrinterSettings()
    {
        try
        {
            // The connection is checked again before reading, because the printer may have gone
            // offline since the form opened. Offline, the panel stays as it is and shows the
            // offline settings.
            CheckConnection();

            if (!_nwPrinterDriver.IsConnected)
            {
                return;
            }

            // The panel is hidden while dozens of controls change, and shown again at the end on
            // both success and failure.
            pnlParameter.Visible = false;
            Cursor.Current = Cursors.WaitCursor;
            Cursor = Cursors.WaitCursor;

            // PrinterSettings
            _printerProperties = _nwPrinterDriver.ReadPrinterProperties();
            ShowAdvancedProperties();
            // Applies the CM/IM visibility first, so controls hidden for IM printers are still
            // filled but not shown.
            UpdatePrinterPropertiesUI();

            // For example Language -1 disables the combobox and leaves its selection, while
            // Language 4 enables it and selects "German".
            cmbLanguage.Enabled = _printerProperties.Language >= 0;

            if (cmbLanguage.Enabled)
            {
                // SelectedIndex outside the item range throws ArgumentOutOfRangeException, which
                // ends the method in the catch below with later controls not yet updated.
                cmbLanguage.SelectedIndex = _printerProperties.Language;
            }

            cmbMirror.Enabled = _printerProperties.Mirror >= 0;

            if (cmbMirror.Enabled)
            {
                cmbMirror.SelectedIndex = _printerProperties.Mirror;
            }

            nmResistance.Enabled = _printerProperties.Resistance >= 0;

            if (nmResistance.Enabled)
            {
                // NumericUpDown.Value throws ArgumentOutOfRangeException when the printer value
                // lies outside the spinner's Minimum and Maximum, which also lands in the catch.
                nmResistance.Value = _printerProperties.Resistance;
            }

            pickerTime.Enabled = _printerProperties.Time >= DateTime.MinValue;
            // A fixed 24-hour pattern, independent of the user's culture, unlike the date picker
            // below.
            pickerTime.Format = DateTimePickerFormat.Custom;
            pickerTime.CustomFormat = "HH:mm:ss";

            if (pickerTime.Enabled)
            {
                pickerTime.Value = _printerProperties.Time;
            }

            pickerDate.Enabled = _printerProperties.Date >= DateTime.MinValue;
            pickerDate.Format = DateTimePickerFormat.Custom;
            // The date follows the current culture's short date pattern, so the order of day,
            // month and year differs between locales.
            pickerDate.CustomFormat = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;

            if (pickerDate.Enabled)
            {
                // The range is widened before Value is set, because DateTimePicker rejects a Value
                // outside MinDate and MaxDate (to the widest it takes: Mono rejects Min/MaxValue).
                pickerDate.MinDate = DateTimePicker.MinimumDateTime;
                pickerDate.MaxDate = DateTimePicker.MaximumDateTime;
                // Set only after the range has been widened above, so an old or far-future printer
                // date does not throw.
                pickerDate.Value = _printerProperties.Date;
            }

            nmDensity.Enabled = _printerProperties.Density >= 0;

            if (nmDensity.Enabled)
            {
                nmDensity.Value = _printerProperties.Density;
            }

            cmbExtSignal.Enabled = _printerProperties.ExtSignal >= 0;

            if (cmbExtSignal.Enabled)
            {
                cmbExtSignal.SelectedIndex = _printerProperties.ExtSignal;
            }

            nmPrintSpeed.Enabled = _printerProperties.PrintSpeed >= 0;

            // The print and backward speeds follow the same negative-means-unsupported rule in
            // single-line form.
            if (nmPrintSpeed.Enabled) nmPrintSpeed.Value = _printerProperties.PrintSpeed;

            nmBackwardSpeed.Enabled = _printerProperties.BackwardSpeed >= 0;

            if (nmBackwardSpeed.Enabled) nmBackwardSpeed.Value = _printerProperties.BackwardSpeed;

            nmPrintSep.Enabled = _printerProperties.PrintSep >= 0;

            if (nmPrintSep.Enabled)
            {
                nmPrintSep.Value = _printerProperties.PrintSep;
            }

            // Target is a plain boolean with no unsupported state, so the pair of radio buttons is
            // always set, one checked and the other not.
            rbYes.Checked = _printerProperties.Target;
            rbNo.Checked = !rbYes.Checked;

            nmPrintDelay.Enabled = _printerProperties.PrintDelay >= 0;

            if (nmPrintDelay.Enabled)
            {
                nmPrintDelay.Value = _printerProperties.PrintDelay;
            }

            nmEValve.Enabled = _printerProperties.EValve >= 0;

            if (nmEValve.Enabled)
            {
                nmEValve.Value = _printerProperties.EValve;
            }

            nmEValveOff.Enabled = _printerProperties.EValveOff >= 0;

            if (nmEValveOff.Enabled)
            {
                nmEValveOff.Value = _printerProperties.EValveOff;
            }

            nmECD.Enabled = _printerProperties.CycleEndDelay >= 0;

            if (nmECD.Enabled)
            {
                nmECD.Value = _printerProperties.CycleEndDelay;
            }

            nmMotors.Enabled = _printerProperties.Motors >= 0;

            if (nmMotors.Enabled)
            {
                nmMotors.Value = _printerProperties.Motors;
            }

            // The printhead delay and head return delay also follow the negative-means-disabled
            // rule.
            nmDelayBetweenPrintheads.Enabled = _printerProperties.DelayBetweenPrintheads >= 0;
            if (nmDelayBetweenPrintheads.Enabled) nmDelayBetweenPrintheads.Value = _printerProperties.DelayBetweenPrintheads;

            nmHeadReturnDelay.Enabled = _printerProperties.HeadReturnDelay >= 0;
            if (nmHeadReturnDelay.Enabled) nmHeadReturnDelay.Value = _printerProperties.HeadReturnDelay;

            // The extra panel mirrors nmMechanicalLength.Enabled, which this method does not set,
            // so it shows whatever state earlier calls left on that field.
            pnlTPExtra.Visible = nmMechanicalLength.Enabled;

            // Both the global Cursor.Current and the form's own Cursor are reset, matching how
            // both were set to the wait cursor.
            Cursor.Current = Cursors.Default;
            Cursor = Cursors.Default;
        }
        catch (Exception exception)
        {
            // Reached on a read failure or an out-of-range value; controls after the failing one
            // keep their previous values, and the user only sees a generic read-error message.
            Log(exception, "", this);

            // Only the form cursor is reset here; Cursor.Current is not set in this path.
            Cursor = Cursors.Default;
            MessageBox.Show(
                LorbeLiaRes.MsgErrorPrinterSettingsRead,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1
            );
        }

        // Not reached on the offline return above, which leaves the panel exactly as it was.
        pnlParameter.Visible = true;
    }


    /// <summary>
    /// Toggles only visibility, never Enabled, so a hidden CM control can still hold a value read
    /// from the printer.
    /// </summary>
    private void UpdatePrinterPropertiesUI()
    {
        // The print separation spinner is enabled by the printer value but shown only for CM
        // printers; both conditions must hold for it to be usable.
        lbPrintSep.Visible = _isCm;
        nmPrintSep.Visible = _isCm;
        lbPrintCycle.Visible = _isCm;
        nmPrintCycle.Visible = _isCm;
        lbRewindSpeed.Visible = _isCm;
        nmRewindSpeed.Visible = _isCm;
        lblRewindSpeedMM.Visible = _isCm;
        lbAdjTarget.Visible = _isCm;
        rbNo.Visible = _isCm;
        rbYes.Visible = _isCm;

        lbMotors.Visible = _isCm;
        nmMotors.Visible = _isCm;
    }

    #endregion

    #region Controls

    /// <summary>
    /// Container for components the designer creates; the control fields that follow are created
    /// and placed by InitializeComponent.
    /// </summary>
    private IContainer components;
    private MaterialLabel lbHRD;
    private NumericUpDown nmBackwardSpeed;
    private MaterialLabel lbBackwardSpeed;
    private NumericUpDown nmRewindSpeed;
    private NumericUpDown nmPrintCycle;
    private NumericUpDown nmPrintSep;
    private NumericUpDown nmMotors;
    private NumericUpDown nmECD;
    private NumericUpDown nmEValveOff;
    private NumericUpDown nmEValve;
    private NumericUpDown nmPrintDelay;
    private MaterialLabel lbMotors;
    private MaterialLabel lbECD;
    private MaterialLabel lbEValveOff;
    private MaterialLabel lbEValve;
    private MaterialLabel lbPrintDelay;
    private MaterialRadioButton rbNo;
    private MaterialRadioButton rbYes;
    private MaterialLabel lbAdjTarget;
    private MaterialLabel lbRewindSpeed;
    private MaterialLabel lbPrintCycle;
    private MaterialLabel lbPrintSep;
    private ComboBox cmbExtSignal;
    private MaterialLabel lbExtSignal;
    private NumericUpDown nmDensity;
    private MaterialLabel lbKontrast;
    private MaterialLabel lbMirror;
    private ComboBox cmbMirror;
    private MaterialLabel lbLanguage;
    private ComboBox cmbLanguage;
    private NumericUpDown nmResistance;
    private MaterialLabel lbResistance;
    private NumericUpDown nmPrintSpeed;
    private MaterialLabel lbTime;
    private MaterialLabel lbDate;
    private DateTimePicker pickerTime;
    private DateTimePicker pickerDate;
    private MaterialFlatButton cmdHelp;
    private MaterialLabel lbStFirmwareVersion;
    private TabPage tabPageStatus;
    private MaterialLabel lbStFormat;
    private MaterialLabel lb9;
    private MaterialLabel lb1;
    private MaterialLabel lb10;
    private MaterialFlatButton cmdSchließen;
    private MaterialLabel lbPrintSpeed;
    private MaterialFlatButton cmdAuslesen;
    private MaterialFlatButton cmdSpeichern;
    private MaterialTabControl tabControlNG;
    private TabPage tabPageDruckereinstellungen;
    private MaterialFlatButton cmdStop;
    private MaterialFlatButton cmdPCDate;
    private MaterialFlatButton cmdPCTime;
    private TabPage tabPageAdvanced;
    private NumericUpDown nmSideSteps;
    private NumericUpDown nmLateralAdvance;
    private MaterialLabel lbNA;
    private MaterialLabel lbLA;
    private MaterialLabel lbStLanguage;
    private MaterialLabel label1;
    private MaterialLabel lbStResistance;
    private MaterialLabel lbStDensity;
    private MaterialLabel lbStSpeed;
    private MaterialLabel lbStFolieLength;
    private MaterialLabel lbStCount;
    private MaterialLabel lb7;
    private MaterialLabel lb6;
    private MaterialLabel lb5;
    private MaterialLabel lb3;
    private MaterialLabel lb2;
    private MaterialLabel lb4;
    private GroupBox gbSetDefault;
    private MaterialFlatButton cmdSetDefault;
    private MaterialCheckBox cbSpezParameter;
    private MaterialCheckBox cbGeneralParamter;
    private MaterialCheckBox cbSetupParameter;
    private MaterialCheckBox cbTimingParamter;
    private MaterialCheckBox cbDeleteAllFormats;
    private MaterialLabel label2;
    private MaterialLabel label3;
    private MaterialLabel label4;
    private MaterialLabel label5;
    private MaterialLabel lbPDVersion;
    private MaterialFlatButton cmdFonts;
    private MaterialFlatButton btnPrint;
    private MaterialFlatButton btnTestPrint;
    private MaterialFlatButton btnTriggerPrint;
    private MaterialCheckBox cbRestoreFactoryConfiguration;
    private MaterialLabel lbBackwardSpeedMM;
    private MaterialLabel lbPrintSpeedMM;
    private MaterialLabel lblRewindSpeedMM;
    private MaterialLabel label11;
    private MaterialLabel label10;
    private MaterialLabel lbKontrastProz;
    private MaterialLabel label6;
    private MaterialLabel label15;
    private MaterialLabel label7;
    private MaterialLabel label18;
    private TabPage tabFormat;
    private MaterialFlatButton cmdDeletePrintFormat;
    private MaterialFlatButton cmdLoadPrintFormat;
    private ListBox lstFormats;
    private NumericUpDown nmQuantity;
    /// <summary>
    /// Placed over nmQuantity by the constructor rather than by the designer.
    /// </summary>
    private MaterialLabel lblNoQtyRestriction;
    private MaterialFlatButton btnFirmwareUpdate;
    private MaterialCheckBox cbSaveInPrinterMemory;
    private TabPage tabCommonVariables;
    private GroupBox groupBox5;
    private MaterialSingleLineTextField txtAuditCustomer;
    private MaterialLabel label31;
    private MaterialSingleLineTextField txtAuditLine;
    private MaterialLabel label21;
    private GroupBox groupBox4;
    private MaterialLabel label29;
    private NumericUpDown nmTimeOffsetMinute;
    private MaterialLabel label30;
    private NumericUpDown nmTimeOffsetHour;
    private MaterialSingleLineTextField txtCommonVariable5;
    private MaterialSingleLineTextField txtCommonVariable1;
    private MaterialLabel label28;
    private MaterialLabel label24;
    private MaterialSingleLineTextField txtCommonVariable4;
    private MaterialLabel label25;
    private MaterialLabel label27;
    private MaterialSingleLineTextField txtCommonVariable2;
    private MaterialSingleLineTextField txtCommonVariable3;
    private MaterialLabel label26;
    private GroupBox groupBox3;
    private MaterialLabel label23;
    private NumericUpDown nmSevenDayMinute;
    private MaterialLabel label22;
    private MaterialLabel label20;
    private ComboBox cboSevenDay;
    private NumericUpDown nmSevenDayHour;
    private MaterialSingleLineTextField txtAuditSite;
    private MaterialLabel label32;
    private MaterialFlatButton btnSendRS;
    private ErrorProvider errorProvider1;
    private MaterialCheckBox ckUseRibbon;
    private MaterialTabControl tabCommon;
    private TabPage tabVar;
    private TabPage tabYear;
    private MaterialLabel label37;
    private MaterialLabel label36;
    private MaterialLabel label35;
    private MaterialLabel label34;
    private MaterialLabel label33;
    private MaterialLabel label19;
    private MaterialLabel label12;
    /// <summary>
    /// Seven fields, tdia0 to tdia6, one for each day of the week.
    /// </summary>
    private MaterialSingleLineTextField tdia6;
    private MaterialSingleLineTextField tdia5;
    private MaterialSingleLineTextField tdia4;
    private MaterialSingleLineTextField tdia3;
    private MaterialSingleLineTextField tdia2;
    private MaterialSingleLineTextField tdia1;
    private MaterialSingleLineTextField tdia0;
    private TabPage tabMonth;
    private MaterialLabel label49;
    private MaterialLabel label45;
    private MaterialLabel label46;
    private MaterialLabel label47;
    private MaterialLabel label48;
    private MaterialLabel label38;
    private MaterialLabel label39;
    private MaterialLabel label40;
    private MaterialLabel label41;
    private MaterialLabel label42;
    private MaterialLabel label43;
    private MaterialLabel label44;
    /// <summary>
    /// Twelve fields, tmes0 to tmes11, one for each month.
    /// </summary>
    private MaterialSingleLineTextField tmes11;
    private MaterialSingleLineTextField tmes10;
    private MaterialSingleLineTextField tmes9;
    private MaterialSingleLineTextField tmes8;
    private MaterialSingleLineTextField tmes7;
    private MaterialSingleLineTextField tmes6;
    private MaterialSingleLineTextField tmes5;
    private MaterialSingleLineTextField tmes4;
    private MaterialSingleLineTextField tmes3;
    private MaterialSingleLineTextField tmes2;
    private MaterialSingleLineTextField tmes1;
    private MaterialSingleLineTextField tmes0;
    private MaterialLabel label51;
    /// <summary>
    /// Read by CheckTabs as an int week number whenever a service tab is unlocked, to rebuild the
    /// date tables.
    /// </summary>
    private NumericUpDown nmWeek;
    private MaterialLabel label50;
    private NumericUpDown nmMonth;
    private MaterialLabel lblStatus;
    private MaterialLabel lblPrinterStatus;
    private MaterialLabel lbPrintSepMM;
    private Panel pnlParameter;
    private MaterialLabel MechanicalLengthMM;
    private NumericUpDown nmMechanicalLength;
    private MaterialLabel lblMechanicalLength;
    private MaterialLabel lblRibbonSpeedMM;
    private NumericUpDown nmRibbonSpeed;
    private MaterialLabel lblRibbonSpeed;
    private NumericUpDown nmHeadReturnDelay;
    private MaterialLabel lblHeadReturnDelay;
    private NumericUpDown nmDelayBetweenPrintheads;
    private MaterialLabel lblDelayBetweenPrintheads;
    private Panel pnlTPExtra;
    private Panel pnlTPExtra2;
    private MaterialTabControl tabControl1;
    private TabPage tabParameters;
    private TabPage tabPrintFormatParameters;
    private ColumnHeader colName;
    private ColumnHeader colValue;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private EditableAdvancedProperties lvVariables;
    private ColumnHeader columnHeader3;
    private ColumnHeader columnHeader4;
    private TabPage tabPreview;
    private Panel panel1;
    private MaterialFlatButton cmdSaveBmp;
    private ProgressBar progressBar1;
    private ScalablePictureBox picPostView;
    /// <summary>
    /// lblPreview and lblPostview hold the two possible captions that the constructor copies onto
    /// tabPreview.
    /// </summary>
    private MaterialLabel lblPreview;
    private MaterialLabel lblPostview;
    private MaterialTabSelector materialTabSelector1;
    private MaterialLabel txtStError;
    private MaterialTabSelector materialTabSelector2;
    private MaterialTabSelector materialTabSelector3;

    #endregion
}
