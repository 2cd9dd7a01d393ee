namespace LorbeLia
{
    partial class PDMLIPrintForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDMLIPrintForm));
            this.cmdHelp = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.lbStFirmwareVersion = new MaterialSkinPlus.Controls.MaterialLabel();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.btnClearErrors = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.txtPendingErrors = new System.Windows.Forms.TextBox();
            this.lblPrinterStatus = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbPDVersion = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStLanguage = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label1 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb9 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lblStatus = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb10 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStCount = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStFormat = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb3 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb2 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb1 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmdSchließen = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdAuslesen = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdSpeichern = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.tabControl = new MaterialSkinPlus.Controls.MaterialTabControl();
            this.tabPostview = new System.Windows.Forms.TabPage();
            this.picPostView = new PrinterDriverDLL.Components.ScalablePictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbHead = new System.Windows.Forms.ComboBox();
            this.labelHead = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmdSaveBmp = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.tabFormat = new System.Windows.Forms.TabPage();
            this.cmdSavePrintFormat = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.lblNoQtyRestriction = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmQuantity = new System.Windows.Forms.NumericUpDown();
            this.lstFormats = new System.Windows.Forms.ListBox();
            this.cmdDeletePrintFormat = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdStop = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdLoadPrintFormat = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.btnPrint = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.btnTriggerPrint = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.btnTestPrint = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.tabPageDruckereinstellungen = new System.Windows.Forms.TabPage();
            this.materialTabSelector3 = new MaterialSkinPlus.Controls.MaterialTabSelector();
            this.tabControl1 = new MaterialSkinPlus.Controls.MaterialTabControl();
            this.tabParameters = new System.Windows.Forms.TabPage();
            this.pnlParameter = new System.Windows.Forms.Panel();
            this.lvEditArray = new XL7000.XL7000_Resources.HelpWrappers.EditableProperties();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.lvEdit = new XL7000.XL7000_Resources.HelpWrappers.EditableProperties();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.tabPrintFormatParameters = new System.Windows.Forms.TabPage();
            this.tabExpert = new System.Windows.Forms.TabPage();
            this.materialTabSelector2 = new MaterialSkinPlus.Controls.MaterialTabSelector();
            this.chkShowDebug = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.label3 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.cmdFonts = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.grpTime = new System.Windows.Forms.GroupBox();
            this.cmdPCDate = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.pickerTime = new System.Windows.Forms.DateTimePicker();
            this.cmdPCTime = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.lbDate = new MaterialSkinPlus.Controls.MaterialLabel();
            this.pickerDate = new System.Windows.Forms.DateTimePicker();
            this.lbTime = new MaterialSkinPlus.Controls.MaterialLabel();
            this.grpFirmwareUpdate = new System.Windows.Forms.GroupBox();
            this.lblActualizeFWInfo = new MaterialSkinPlus.Controls.MaterialLabel();
            this.btnFirmwareUpdate = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.gbSetDefault = new System.Windows.Forms.GroupBox();
            this.cbTimingParamter = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbSpezParameter = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbGeneralParamter = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbRestoreFactoryConfiguration = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbDeleteAllFormats = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbSetupParameter = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cmdSetDefault = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.materialTabSelector1 = new MaterialSkinPlus.Controls.MaterialTabSelector();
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
            this.gbSetDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Depth = 0;
            this.cmdHelp.Icon = null;
            this.cmdHelp.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Primary = false;
            this.cmdHelp.UseVisualStyleBackColor = true;
            // 
            // lbStFirmwareVersion
            // 
            resources.ApplyResources(this.lbStFirmwareVersion, "lbStFirmwareVersion");
            this.lbStFirmwareVersion.Depth = 0;
            this.lbStFirmwareVersion.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbStFirmwareVersion.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStFirmwareVersion.Name = "lbStFirmwareVersion";
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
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
            // 
            // btnClearErrors
            // 
            resources.ApplyResources(this.btnClearErrors, "btnClearErrors");
            this.btnClearErrors.Depth = 0;
            this.btnClearErrors.Icon = null;
            this.btnClearErrors.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.btnClearErrors.Name = "btnClearErrors";
            this.btnClearErrors.Primary = false;
            this.btnClearErrors.UseVisualStyleBackColor = true;
            this.btnClearErrors.Click += new System.EventHandler(this.btnClearErrors_Click);
            // 
            // txtPendingErrors
            // 
            this.txtPendingErrors.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.txtPendingErrors, "txtPendingErrors");
            this.txtPendingErrors.Name = "txtPendingErrors";
            this.txtPendingErrors.TabStop = false;
            // 
            // lblPrinterStatus
            // 
            resources.ApplyResources(this.lblPrinterStatus, "lblPrinterStatus");
            this.lblPrinterStatus.Depth = 0;
            this.lblPrinterStatus.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblPrinterStatus.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblPrinterStatus.Name = "lblPrinterStatus";
            // 
            // lbPDVersion
            // 
            resources.ApplyResources(this.lbPDVersion, "lbPDVersion");
            this.lbPDVersion.Depth = 0;
            this.lbPDVersion.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbPDVersion.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbPDVersion.Name = "lbPDVersion";
            // 
            // lbStLanguage
            // 
            resources.ApplyResources(this.lbStLanguage, "lbStLanguage");
            this.lbStLanguage.Depth = 0;
            this.lbStLanguage.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbStLanguage.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStLanguage.Name = "lbStLanguage";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Depth = 0;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.label1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label1.Name = "label1";
            // 
            // lb9
            // 
            resources.ApplyResources(this.lb9, "lb9");
            this.lb9.Depth = 0;
            this.lb9.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lb9.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb9.Name = "lb9";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Depth = 0;
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblStatus.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblStatus.Name = "lblStatus";
            // 
            // lb10
            // 
            resources.ApplyResources(this.lb10, "lb10");
            this.lb10.Depth = 0;
            this.lb10.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lb10.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb10.Name = "lb10";
            // 
            // lbStCount
            // 
            resources.ApplyResources(this.lbStCount, "lbStCount");
            this.lbStCount.Depth = 0;
            this.lbStCount.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbStCount.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStCount.Name = "lbStCount";
            // 
            // lbStFormat
            // 
            resources.ApplyResources(this.lbStFormat, "lbStFormat");
            this.lbStFormat.Depth = 0;
            this.lbStFormat.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbStFormat.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStFormat.Name = "lbStFormat";
            // 
            // lb3
            // 
            resources.ApplyResources(this.lb3, "lb3");
            this.lb3.Depth = 0;
            this.lb3.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lb3.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb3.Name = "lb3";
            // 
            // lb2
            // 
            resources.ApplyResources(this.lb2, "lb2");
            this.lb2.Depth = 0;
            this.lb2.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lb2.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb2.Name = "lb2";
            // 
            // lb1
            // 
            resources.ApplyResources(this.lb1, "lb1");
            this.lb1.Depth = 0;
            this.lb1.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lb1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb1.Name = "lb1";
            // 
            // cmdSchließen
            // 
            resources.ApplyResources(this.cmdSchließen, "cmdSchließen");
            this.cmdSchließen.Depth = 0;
            this.cmdSchließen.Icon = null;
            this.cmdSchließen.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSchließen.Name = "cmdSchließen";
            this.cmdSchließen.Primary = false;
            this.cmdSchließen.UseVisualStyleBackColor = true;
            this.cmdSchließen.Click += new System.EventHandler(this.cmdSchließen_Click);
            // 
            // cmdAuslesen
            // 
            resources.ApplyResources(this.cmdAuslesen, "cmdAuslesen");
            this.cmdAuslesen.Depth = 0;
            this.cmdAuslesen.Icon = null;
            this.cmdAuslesen.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdAuslesen.Name = "cmdAuslesen";
            this.cmdAuslesen.Primary = false;
            this.cmdAuslesen.UseVisualStyleBackColor = true;
            this.cmdAuslesen.Click += new System.EventHandler(this.cmdAuslesen_Click);
            // 
            // cmdSpeichern
            // 
            resources.ApplyResources(this.cmdSpeichern, "cmdSpeichern");
            this.cmdSpeichern.Depth = 0;
            this.cmdSpeichern.Icon = null;
            this.cmdSpeichern.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSpeichern.Name = "cmdSpeichern";
            this.cmdSpeichern.Primary = false;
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
            this.tabPostview.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabPostview.Controls.Add(this.picPostView);
            this.tabPostview.Controls.Add(this.panel1);
            resources.ApplyResources(this.tabPostview, "tabPostview");
            this.tabPostview.Name = "tabPostview";
            // 
            // picPostView
            // 
            resources.ApplyResources(this.picPostView, "picPostView");
            this.picPostView.Name = "picPostView";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbHead);
            this.panel1.Controls.Add(this.labelHead);
            this.panel1.Controls.Add(this.cmdSaveBmp);
            this.panel1.Controls.Add(this.progressBar1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cbHead
            // 
            resources.ApplyResources(this.cbHead, "cbHead");
            this.cbHead.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHead.FormattingEnabled = true;
            this.cbHead.Name = "cbHead";
            this.cbHead.SelectedIndexChanged += new System.EventHandler(this.cbHead_SelectedIndexChanged);
            // 
            // labelHead
            // 
            resources.ApplyResources(this.labelHead, "labelHead");
            this.labelHead.Depth = 0;
            this.labelHead.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.labelHead.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.labelHead.Name = "labelHead";
            // 
            // cmdSaveBmp
            // 
            resources.ApplyResources(this.cmdSaveBmp, "cmdSaveBmp");
            this.cmdSaveBmp.Depth = 0;
            this.cmdSaveBmp.Icon = null;
            this.cmdSaveBmp.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSaveBmp.Name = "cmdSaveBmp";
            this.cmdSaveBmp.Primary = false;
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
            this.tabFormat.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabFormat.Controls.Add(this.cmdSavePrintFormat);
            this.tabFormat.Controls.Add(this.lblNoQtyRestriction);
            this.tabFormat.Controls.Add(this.nmQuantity);
            this.tabFormat.Controls.Add(this.lstFormats);
            this.tabFormat.Controls.Add(this.cmdDeletePrintFormat);
            this.tabFormat.Controls.Add(this.cmdStop);
            this.tabFormat.Controls.Add(this.cmdLoadPrintFormat);
            this.tabFormat.Controls.Add(this.btnPrint);
            this.tabFormat.Controls.Add(this.btnTriggerPrint);
            this.tabFormat.Controls.Add(this.btnTestPrint);
            this.tabFormat.Controls.Add(this.lb1);
            this.tabFormat.Controls.Add(this.lbStCount);
            this.tabFormat.Controls.Add(this.lbStFormat);
            this.tabFormat.Controls.Add(this.lb3);
            this.tabFormat.Controls.Add(this.lb2);
            resources.ApplyResources(this.tabFormat, "tabFormat");
            this.tabFormat.Name = "tabFormat";
            // 
            // cmdSavePrintFormat
            // 
            resources.ApplyResources(this.cmdSavePrintFormat, "cmdSavePrintFormat");
            this.cmdSavePrintFormat.Depth = 0;
            this.cmdSavePrintFormat.Icon = null;
            this.cmdSavePrintFormat.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSavePrintFormat.Name = "cmdSavePrintFormat";
            this.cmdSavePrintFormat.Primary = false;
            this.cmdSavePrintFormat.UseVisualStyleBackColor = true;
            this.cmdSavePrintFormat.Click += new System.EventHandler(this.cmdSavePrintFormat_Click);
            // 
            // lblNoQtyRestriction
            // 
            resources.ApplyResources(this.lblNoQtyRestriction, "lblNoQtyRestriction");
            this.lblNoQtyRestriction.Depth = 0;
            this.lblNoQtyRestriction.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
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
            this.cmdDeletePrintFormat.Depth = 0;
            this.cmdDeletePrintFormat.Icon = null;
            this.cmdDeletePrintFormat.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdDeletePrintFormat.Name = "cmdDeletePrintFormat";
            this.cmdDeletePrintFormat.Primary = false;
            this.cmdDeletePrintFormat.UseVisualStyleBackColor = true;
            this.cmdDeletePrintFormat.Click += new System.EventHandler(this.cmdDeletePrintFormat_Click);
            // 
            // cmdStop
            // 
            resources.ApplyResources(this.cmdStop, "cmdStop");
            this.cmdStop.Depth = 0;
            this.cmdStop.Icon = null;
            this.cmdStop.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdStop.Name = "cmdStop";
            this.cmdStop.Primary = false;
            this.cmdStop.UseVisualStyleBackColor = true;
            this.cmdStop.Click += new System.EventHandler(this.cmdStop_Click);
            // 
            // cmdLoadPrintFormat
            // 
            resources.ApplyResources(this.cmdLoadPrintFormat, "cmdLoadPrintFormat");
            this.cmdLoadPrintFormat.Depth = 0;
            this.cmdLoadPrintFormat.Icon = null;
            this.cmdLoadPrintFormat.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdLoadPrintFormat.Name = "cmdLoadPrintFormat";
            this.cmdLoadPrintFormat.Primary = false;
            this.cmdLoadPrintFormat.UseVisualStyleBackColor = true;
            this.cmdLoadPrintFormat.Click += new System.EventHandler(this.cmdLoadPrintFormat_Click);
            // 
            // btnPrint
            // 
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Depth = 0;
            this.btnPrint.Icon = null;
            this.btnPrint.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Primary = false;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnTriggerPrint
            // 
            resources.ApplyResources(this.btnTriggerPrint, "btnTriggerPrint");
            this.btnTriggerPrint.Depth = 0;
            this.btnTriggerPrint.Icon = null;
            this.btnTriggerPrint.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.btnTriggerPrint.Name = "btnTriggerPrint";
            this.btnTriggerPrint.Primary = false;
            this.btnTriggerPrint.UseVisualStyleBackColor = true;
            this.btnTriggerPrint.Click += new System.EventHandler(this.btnTriggerPrint_Click);
            // 
            // btnTestPrint
            // 
            resources.ApplyResources(this.btnTestPrint, "btnTestPrint");
            this.btnTestPrint.Depth = 0;
            this.btnTestPrint.Icon = null;
            this.btnTestPrint.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.btnTestPrint.Name = "btnTestPrint";
            this.btnTestPrint.Primary = false;
            this.btnTestPrint.UseVisualStyleBackColor = true;
            this.btnTestPrint.Click += new System.EventHandler(this.btnTestPrint_Click);
            // 
            // tabPageDruckereinstellungen
            // 
            this.tabPageDruckereinstellungen.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabPageDruckereinstellungen.Controls.Add(this.materialTabSelector3);
            this.tabPageDruckereinstellungen.Controls.Add(this.materialTabSelector2);
            this.tabPageDruckereinstellungen.Controls.Add(this.chkShowDebug);
            this.tabPageDruckereinstellungen.Controls.Add(this.tabControl1);
            this.tabPageDruckereinstellungen.Controls.Add(this.label3);
            resources.ApplyResources(this.tabPageDruckereinstellungen, "tabPageDruckereinstellungen");
            this.tabPageDruckereinstellungen.Name = "tabPageDruckereinstellungen";
            // 
            // materialTabSelector3
            // 
            this.materialTabSelector3.BaseTabControl = this.tabControl1;
            this.materialTabSelector3.Depth = 0;
            resources.ApplyResources(this.materialTabSelector3, "materialTabSelector3");
            this.materialTabSelector3.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.materialTabSelector3.Name = "materialTabSelector3";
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
            this.tabParameters.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabParameters.Controls.Add(this.pnlParameter);
            resources.ApplyResources(this.tabParameters, "tabParameters");
            this.tabParameters.Name = "tabParameters";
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
            this.lvEditArray.InputVariables = ((System.Collections.Generic.List<XL7000.XL7000_Resources.HelpWrappers.EditableProperties.strucColumnInfo>)(resources.GetObject("lvEditArray.InputVariables")));
            this.lvEditArray.Name = "lvEditArray";
            this.lvEditArray.ReadOnly = false;
            this.lvEditArray.UseCompatibleStateImageBehavior = false;
            this.lvEditArray.ValidationType = null;
            this.lvEditArray.View = System.Windows.Forms.View.Details;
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
            // lvEdit
            // 
            this.lvEdit.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            resources.ApplyResources(this.lvEdit, "lvEdit");
            this.lvEdit.FullRowSelect = true;
            this.lvEdit.GridLines = true;
            this.lvEdit.InputVariables = ((System.Collections.Generic.List<XL7000.XL7000_Resources.HelpWrappers.EditableProperties.strucColumnInfo>)(resources.GetObject("lvEdit.InputVariables")));
            this.lvEdit.Name = "lvEdit";
            this.lvEdit.ReadOnly = false;
            this.lvEdit.UseCompatibleStateImageBehavior = false;
            this.lvEdit.ValidationType = null;
            this.lvEdit.View = System.Windows.Forms.View.Details;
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
            // tabPrintFormatParameters
            // 
            this.tabPrintFormatParameters.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.tabPrintFormatParameters, "tabPrintFormatParameters");
            this.tabPrintFormatParameters.Name = "tabPrintFormatParameters";
            // 
            // tabExpert
            // 
            this.tabExpert.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.tabExpert, "tabExpert");
            this.tabExpert.Name = "tabExpert";
            // 
            // materialTabSelector2
            // 
            this.materialTabSelector2.BaseTabControl = this.tabControl1;
            this.materialTabSelector2.Depth = 0;
            resources.ApplyResources(this.materialTabSelector2, "materialTabSelector2");
            this.materialTabSelector2.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.materialTabSelector2.Name = "materialTabSelector2";
            // 
            // chkShowDebug
            // 
            resources.ApplyResources(this.chkShowDebug, "chkShowDebug");
            this.chkShowDebug.Depth = 0;
            this.chkShowDebug.MouseLocation = new System.Drawing.Point(-1, -1);
            this.chkShowDebug.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.chkShowDebug.Name = "chkShowDebug";
            this.chkShowDebug.Ripple = true;
            this.chkShowDebug.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Depth = 0;
            this.label3.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.label3.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label3.Name = "label3";
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabPageAdvanced.Controls.Add(this.cmdFonts);
            this.tabPageAdvanced.Controls.Add(this.grpTime);
            this.tabPageAdvanced.Controls.Add(this.grpFirmwareUpdate);
            this.tabPageAdvanced.Controls.Add(this.gbSetDefault);
            resources.ApplyResources(this.tabPageAdvanced, "tabPageAdvanced");
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            // 
            // cmdFonts
            // 
            resources.ApplyResources(this.cmdFonts, "cmdFonts");
            this.cmdFonts.Depth = 0;
            this.cmdFonts.Icon = null;
            this.cmdFonts.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdFonts.Name = "cmdFonts";
            this.cmdFonts.Primary = false;
            this.cmdFonts.UseVisualStyleBackColor = true;
            this.cmdFonts.Click += new System.EventHandler(this.cmdFonts_Click);
            // 
            // grpTime
            // 
            this.grpTime.Controls.Add(this.cmdPCDate);
            this.grpTime.Controls.Add(this.pickerTime);
            this.grpTime.Controls.Add(this.cmdPCTime);
            this.grpTime.Controls.Add(this.lbDate);
            this.grpTime.Controls.Add(this.pickerDate);
            this.grpTime.Controls.Add(this.lbTime);
            this.grpTime.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.grpTime, "grpTime");
            this.grpTime.Name = "grpTime";
            this.grpTime.TabStop = false;
            // 
            // cmdPCDate
            // 
            resources.ApplyResources(this.cmdPCDate, "cmdPCDate");
            this.cmdPCDate.Depth = 0;
            this.cmdPCDate.Icon = null;
            this.cmdPCDate.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdPCDate.Name = "cmdPCDate";
            this.cmdPCDate.Primary = false;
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
            this.cmdPCTime.Depth = 0;
            this.cmdPCTime.Icon = null;
            this.cmdPCTime.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdPCTime.Name = "cmdPCTime";
            this.cmdPCTime.Primary = false;
            this.cmdPCTime.UseVisualStyleBackColor = true;
            this.cmdPCTime.Click += new System.EventHandler(this.cmdPCTime_Click);
            // 
            // lbDate
            // 
            resources.ApplyResources(this.lbDate, "lbDate");
            this.lbDate.Depth = 0;
            this.lbDate.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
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
            this.lbTime.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbTime.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbTime.Name = "lbTime";
            // 
            // grpFirmwareUpdate
            // 
            this.grpFirmwareUpdate.Controls.Add(this.lblActualizeFWInfo);
            this.grpFirmwareUpdate.Controls.Add(this.btnFirmwareUpdate);
            this.grpFirmwareUpdate.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.grpFirmwareUpdate, "grpFirmwareUpdate");
            this.grpFirmwareUpdate.Name = "grpFirmwareUpdate";
            this.grpFirmwareUpdate.TabStop = false;
            // 
            // lblActualizeFWInfo
            // 
            this.lblActualizeFWInfo.Depth = 0;
            resources.ApplyResources(this.lblActualizeFWInfo, "lblActualizeFWInfo");
            this.lblActualizeFWInfo.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblActualizeFWInfo.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblActualizeFWInfo.Name = "lblActualizeFWInfo";
            // 
            // btnFirmwareUpdate
            // 
            resources.ApplyResources(this.btnFirmwareUpdate, "btnFirmwareUpdate");
            this.btnFirmwareUpdate.Depth = 0;
            this.btnFirmwareUpdate.Icon = null;
            this.btnFirmwareUpdate.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.btnFirmwareUpdate.Name = "btnFirmwareUpdate";
            this.btnFirmwareUpdate.Primary = false;
            this.btnFirmwareUpdate.UseVisualStyleBackColor = true;
            this.btnFirmwareUpdate.Click += new System.EventHandler(this.btnFirmwareUpdate_Click);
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
            this.gbSetDefault.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.gbSetDefault, "gbSetDefault");
            this.gbSetDefault.Name = "gbSetDefault";
            this.gbSetDefault.TabStop = false;
            // 
            // cbTimingParamter
            // 
            resources.ApplyResources(this.cbTimingParamter, "cbTimingParamter");
            this.cbTimingParamter.Depth = 0;
            this.cbTimingParamter.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbTimingParamter.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cbTimingParamter.Name = "cbTimingParamter";
            this.cbTimingParamter.Ripple = true;
            this.cbTimingParamter.UseVisualStyleBackColor = true;
            // 
            // cbSpezParameter
            // 
            resources.ApplyResources(this.cbSpezParameter, "cbSpezParameter");
            this.cbSpezParameter.Depth = 0;
            this.cbSpezParameter.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbSpezParameter.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cbSpezParameter.Name = "cbSpezParameter";
            this.cbSpezParameter.Ripple = true;
            this.cbSpezParameter.UseVisualStyleBackColor = true;
            // 
            // cbGeneralParamter
            // 
            resources.ApplyResources(this.cbGeneralParamter, "cbGeneralParamter");
            this.cbGeneralParamter.Depth = 0;
            this.cbGeneralParamter.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbGeneralParamter.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cbGeneralParamter.Name = "cbGeneralParamter";
            this.cbGeneralParamter.Ripple = true;
            this.cbGeneralParamter.UseVisualStyleBackColor = true;
            // 
            // cbRestoreFactoryConfiguration
            // 
            resources.ApplyResources(this.cbRestoreFactoryConfiguration, "cbRestoreFactoryConfiguration");
            this.cbRestoreFactoryConfiguration.Depth = 0;
            this.cbRestoreFactoryConfiguration.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbRestoreFactoryConfiguration.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cbRestoreFactoryConfiguration.Name = "cbRestoreFactoryConfiguration";
            this.cbRestoreFactoryConfiguration.Ripple = true;
            this.cbRestoreFactoryConfiguration.UseVisualStyleBackColor = true;
            // 
            // cbDeleteAllFormats
            // 
            resources.ApplyResources(this.cbDeleteAllFormats, "cbDeleteAllFormats");
            this.cbDeleteAllFormats.Depth = 0;
            this.cbDeleteAllFormats.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbDeleteAllFormats.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cbDeleteAllFormats.Name = "cbDeleteAllFormats";
            this.cbDeleteAllFormats.Ripple = true;
            this.cbDeleteAllFormats.UseVisualStyleBackColor = true;
            // 
            // cbSetupParameter
            // 
            resources.ApplyResources(this.cbSetupParameter, "cbSetupParameter");
            this.cbSetupParameter.Depth = 0;
            this.cbSetupParameter.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbSetupParameter.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cbSetupParameter.Name = "cbSetupParameter";
            this.cbSetupParameter.Ripple = true;
            this.cbSetupParameter.UseVisualStyleBackColor = true;
            // 
            // cmdSetDefault
            // 
            resources.ApplyResources(this.cmdSetDefault, "cmdSetDefault");
            this.cmdSetDefault.Depth = 0;
            this.cmdSetDefault.Icon = null;
            this.cmdSetDefault.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSetDefault.Name = "cmdSetDefault";
            this.cmdSetDefault.Primary = false;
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
            // materialTabSelector1
            // 
            resources.ApplyResources(this.materialTabSelector1, "materialTabSelector1");
            this.materialTabSelector1.BaseTabControl = this.tabControl;
            this.materialTabSelector1.Depth = 0;
            this.materialTabSelector1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.materialTabSelector1.Name = "materialTabSelector1";
            // 
            // PDMLIPrintForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.materialTabSelector1);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdSchließen);
            this.Controls.Add(this.cmdAuslesen);
            this.Controls.Add(this.cmdSpeichern);
            this.Controls.Add(this.tabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PDMLIPrintForm";
            this.ShowInTaskbar = false;
            this.Sizable = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LorbeLiaForm_FormClosing);
            this.Load += new System.EventHandler(this.LorbeLiaForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NWPrinterForm_KeyDown);
            this.tabPageStatus.ResumeLayout(false);
            this.tabPageStatus.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPostview.ResumeLayout(false);
            this.tabPostview.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabFormat.ResumeLayout(false);
            this.tabFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmQuantity)).EndInit();
            this.tabPageDruckereinstellungen.ResumeLayout(false);
            this.tabPageDruckereinstellungen.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabParameters.ResumeLayout(false);
            this.pnlParameter.ResumeLayout(false);
            this.tabPageAdvanced.ResumeLayout(false);
            this.tabPageAdvanced.PerformLayout();
            this.grpTime.ResumeLayout(false);
            this.grpTime.PerformLayout();
            this.grpFirmwareUpdate.ResumeLayout(false);
            this.grpFirmwareUpdate.PerformLayout();
            this.gbSetDefault.ResumeLayout(false);
            this.gbSetDefault.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MaterialSkinPlus.Controls.MaterialFlatButton cmdHelp;
        private MaterialSkinPlus.Controls.MaterialLabel lbStFirmwareVersion;
        private System.Windows.Forms.TabPage tabPageStatus;
        private MaterialSkinPlus.Controls.MaterialLabel lbStFormat;
        private MaterialSkinPlus.Controls.MaterialLabel lb9;
        private MaterialSkinPlus.Controls.MaterialLabel lb1;
        private MaterialSkinPlus.Controls.MaterialLabel lb10;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdSchließen;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdAuslesen;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdSpeichern;
        private MaterialSkinPlus.Controls.MaterialTabControl tabControl;
        private System.Windows.Forms.TabPage tabPageDruckereinstellungen;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdStop;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private MaterialSkinPlus.Controls.MaterialLabel lbStLanguage;
        private MaterialSkinPlus.Controls.MaterialLabel label1;
        private MaterialSkinPlus.Controls.MaterialLabel lbStCount;
        private MaterialSkinPlus.Controls.MaterialLabel lb3;
        private MaterialSkinPlus.Controls.MaterialLabel lb2;
        private System.Windows.Forms.GroupBox gbSetDefault;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdSetDefault;
        private MaterialSkinPlus.Controls.MaterialCheckBox cbSpezParameter;
        private MaterialSkinPlus.Controls.MaterialCheckBox cbGeneralParamter;
        private MaterialSkinPlus.Controls.MaterialCheckBox cbSetupParameter;
        private MaterialSkinPlus.Controls.MaterialCheckBox cbTimingParamter;
        private MaterialSkinPlus.Controls.MaterialCheckBox cbDeleteAllFormats;
        private MaterialSkinPlus.Controls.MaterialLabel label3;
        private MaterialSkinPlus.Controls.MaterialLabel lbPDVersion;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdFonts;
        private MaterialSkinPlus.Controls.MaterialFlatButton btnPrint;
        private MaterialSkinPlus.Controls.MaterialFlatButton btnTestPrint;
        private MaterialSkinPlus.Controls.MaterialFlatButton btnTriggerPrint;
        private MaterialSkinPlus.Controls.MaterialCheckBox cbRestoreFactoryConfiguration;
        private System.Windows.Forms.TabPage tabFormat;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdDeletePrintFormat;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdLoadPrintFormat;
        private System.Windows.Forms.ListBox lstFormats;
        private System.Windows.Forms.NumericUpDown nmQuantity;
        private MaterialSkinPlus.Controls.MaterialLabel lblNoQtyRestriction;
        private System.Windows.Forms.GroupBox grpFirmwareUpdate;
        private MaterialSkinPlus.Controls.MaterialLabel lblActualizeFWInfo;
        private MaterialSkinPlus.Controls.MaterialFlatButton btnFirmwareUpdate;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private MaterialSkinPlus.Controls.MaterialLabel lblStatus;
        private MaterialSkinPlus.Controls.MaterialLabel lblPrinterStatus;
        private System.Windows.Forms.Panel pnlParameter;
        private MaterialSkinPlus.Controls.MaterialTabControl tabControl1;
        private System.Windows.Forms.TabPage tabParameters;
        private System.Windows.Forms.TabPage tabPrintFormatParameters;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private XL7000.XL7000_Resources.HelpWrappers.EditableProperties lvEditArray;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        public XL7000.XL7000_Resources.HelpWrappers.EditableProperties lvEdit;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private MaterialSkinPlus.Controls.MaterialCheckBox chkShowDebug;
        private System.Windows.Forms.TabPage tabPostview;
        private PrinterDriverDLL.Components.ScalablePictureBox picPostView;
        private System.Windows.Forms.Panel panel1;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdSaveBmp;
        private System.Windows.Forms.ProgressBar progressBar1;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdSavePrintFormat;
        private MaterialSkinPlus.Controls.MaterialFlatButton btnClearErrors;
        private System.Windows.Forms.TextBox txtPendingErrors;
        private System.Windows.Forms.ComboBox cbHead;
        private MaterialSkinPlus.Controls.MaterialLabel labelHead;
        private System.Windows.Forms.TabPage tabExpert;
        private System.Windows.Forms.GroupBox grpTime;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdPCDate;
        private System.Windows.Forms.DateTimePicker pickerTime;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdPCTime;
        private MaterialSkinPlus.Controls.MaterialLabel lbDate;
        private System.Windows.Forms.DateTimePicker pickerDate;
        private MaterialSkinPlus.Controls.MaterialLabel lbTime;
        private MaterialSkinPlus.Controls.MaterialTabSelector materialTabSelector1;
        private MaterialSkinPlus.Controls.MaterialTabSelector materialTabSelector2;
        private MaterialSkinPlus.Controls.MaterialTabSelector materialTabSelector3;
    }
}
