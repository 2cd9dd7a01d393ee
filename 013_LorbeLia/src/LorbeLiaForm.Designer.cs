namespace LorbeLia
{
    public partial class LorbeLiaForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LorbeLiaForm));
            this.lbHRD = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmBackwardSpeed = new System.Windows.Forms.NumericUpDown();
            this.lbBackwardSpeed = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmRewindSpeed = new System.Windows.Forms.NumericUpDown();
            this.nmPrintCycle = new System.Windows.Forms.NumericUpDown();
            this.nmPrintSep = new System.Windows.Forms.NumericUpDown();
            this.nmMotors = new System.Windows.Forms.NumericUpDown();
            this.nmECD = new System.Windows.Forms.NumericUpDown();
            this.nmEValveOff = new System.Windows.Forms.NumericUpDown();
            this.nmEValve = new System.Windows.Forms.NumericUpDown();
            this.nmPrintDelay = new System.Windows.Forms.NumericUpDown();
            this.lbMotors = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbECD = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbEValveOff = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbEValve = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbPrintDelay = new MaterialSkinPlus.Controls.MaterialLabel();
            this.rbNo = new MaterialSkinPlus.Controls.MaterialRadioButton();
            this.rbYes = new MaterialSkinPlus.Controls.MaterialRadioButton();
            this.lbAdjTarget = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbRewindSpeed = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbPrintCycle = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbPrintSep = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmbExtSignal = new System.Windows.Forms.ComboBox();
            this.lbExtSignal = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmDensity = new System.Windows.Forms.NumericUpDown();
            this.lbKontrast = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbMirror = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmbMirror = new System.Windows.Forms.ComboBox();
            this.lbLanguage = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.nmResistance = new System.Windows.Forms.NumericUpDown();
            this.lbResistance = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmPrintSpeed = new System.Windows.Forms.NumericUpDown();
            this.lbTime = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbDate = new MaterialSkinPlus.Controls.MaterialLabel();
            this.pickerTime = new System.Windows.Forms.DateTimePicker();
            this.pickerDate = new System.Windows.Forms.DateTimePicker();
            this.cmdHelp = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.lbStFirmwareVersion = new MaterialSkinPlus.Controls.MaterialLabel();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.lblPrinterStatus = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbPDVersion = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStLanguage = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label1 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStResistance = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStDensity = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStSpeed = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStFolieLength = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb7 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb6 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb5 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb4 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb9 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.txtStError = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lblStatus = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb10 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStCount = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbStFormat = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb3 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb2 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lb1 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmdSchließen = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.lbPrintSpeed = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmdAuslesen = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdSpeichern = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.tabControlNG = new MaterialSkinPlus.Controls.MaterialTabControl();
            this.tabPreview = new System.Windows.Forms.TabPage();
            this.picPostView = new PrinterDriverDLL.Components.ScalablePictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblPostview = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lblPreview = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmdSaveBmp = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.tabFormat = new System.Windows.Forms.TabPage();
            this.btnSendRS = new MaterialSkinPlus.Controls.MaterialFlatButton();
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
            this.pnlTPExtra = new System.Windows.Forms.Panel();
            this.nmHeadReturnDelay = new System.Windows.Forms.NumericUpDown();
            this.lblHeadReturnDelay = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmDelayBetweenPrintheads = new System.Windows.Forms.NumericUpDown();
            this.lblDelayBetweenPrintheads = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbPrintSepMM = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label15 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label7 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbBackwardSpeedMM = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbPrintSpeedMM = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lblRewindSpeedMM = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label11 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label10 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbKontrastProz = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label5 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label4 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.tabPrintFormatParameters = new System.Windows.Forms.TabPage();
            this.lvVariables = new LorbeLia.HelpWrappers.EditableAdvancedProperties();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.label6 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label3 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cmdPCDate = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdPCTime = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.btnFirmwareUpdate = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdFonts = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.pnlTPExtra2 = new System.Windows.Forms.Panel();
            this.lblRibbonSpeed = new MaterialSkinPlus.Controls.MaterialLabel();
            this.MechanicalLengthMM = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmRibbonSpeed = new System.Windows.Forms.NumericUpDown();
            this.nmMechanicalLength = new System.Windows.Forms.NumericUpDown();
            this.lblRibbonSpeedMM = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lblMechanicalLength = new MaterialSkinPlus.Controls.MaterialLabel();
            this.ckUseRibbon = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbSaveInPrinterMemory = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.label18 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label2 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.gbSetDefault = new System.Windows.Forms.GroupBox();
            this.cbTimingParamter = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbSpezParameter = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbGeneralParamter = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbRestoreFactoryConfiguration = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbDeleteAllFormats = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cbSetupParameter = new MaterialSkinPlus.Controls.MaterialCheckBox();
            this.cmdSetDefault = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.nmLateralAdvance = new System.Windows.Forms.NumericUpDown();
            this.lbNA = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbLA = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmSideSteps = new System.Windows.Forms.NumericUpDown();
            this.tabCommonVariables = new System.Windows.Forms.TabPage();
            this.materialTabSelector2 = new MaterialSkinPlus.Controls.MaterialTabSelector();
            this.tabCommon = new MaterialSkinPlus.Controls.MaterialTabControl();
            this.tabVar = new System.Windows.Forms.TabPage();
            this.txtCommonVariable5 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.txtCommonVariable1 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.label26 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label28 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.txtCommonVariable3 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.label24 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.txtCommonVariable2 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.txtCommonVariable4 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.label27 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label25 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.tabYear = new System.Windows.Forms.TabPage();
            this.label51 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmWeek = new System.Windows.Forms.NumericUpDown();
            this.label37 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label36 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label35 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label34 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label33 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label19 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label12 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.tdia6 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tdia5 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tdia4 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tdia3 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tdia2 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tdia1 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tdia0 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tabMonth = new System.Windows.Forms.TabPage();
            this.label50 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmMonth = new System.Windows.Forms.NumericUpDown();
            this.label49 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label45 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label46 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label47 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label48 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label38 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label39 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label40 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label41 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label42 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label43 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label44 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.tmes11 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes10 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes9 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes8 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes7 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes6 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes5 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes4 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes3 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes2 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes1 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.tmes0 = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtAuditSite = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.label32 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.txtAuditCustomer = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.label31 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.txtAuditLine = new MaterialSkinPlus.Controls.MaterialSingleLineTextField();
            this.label21 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label29 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmTimeOffsetMinute = new System.Windows.Forms.NumericUpDown();
            this.label30 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmTimeOffsetHour = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label23 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmSevenDayMinute = new System.Windows.Forms.NumericUpDown();
            this.label22 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.label20 = new MaterialSkinPlus.Controls.MaterialLabel();
            this.cboSevenDay = new System.Windows.Forms.ComboBox();
            this.nmSevenDayHour = new System.Windows.Forms.NumericUpDown();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.materialTabSelector1 = new MaterialSkinPlus.Controls.MaterialTabSelector();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.nmBackwardSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmRewindSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmPrintCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmPrintSep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmMotors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmECD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmEValveOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmEValve)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmPrintDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmResistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmPrintSpeed)).BeginInit();
            this.tabPageStatus.SuspendLayout();
            this.tabControlNG.SuspendLayout();
            this.tabPreview.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmQuantity)).BeginInit();
            this.tabPageDruckereinstellungen.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabParameters.SuspendLayout();
            this.pnlParameter.SuspendLayout();
            this.pnlTPExtra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmHeadReturnDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmDelayBetweenPrintheads)).BeginInit();
            this.tabPrintFormatParameters.SuspendLayout();
            this.tabPageAdvanced.SuspendLayout();
            this.pnlTPExtra2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmRibbonSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmMechanicalLength)).BeginInit();
            this.gbSetDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmLateralAdvance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmSideSteps)).BeginInit();
            this.tabCommonVariables.SuspendLayout();
            this.tabCommon.SuspendLayout();
            this.tabVar.SuspendLayout();
            this.tabYear.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmWeek)).BeginInit();
            this.tabMonth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmMonth)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmTimeOffsetMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmTimeOffsetHour)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmSevenDayMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmSevenDayHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lbHRD
            // 
            resources.ApplyResources(this.lbHRD, "lbHRD");
            this.lbHRD.Depth = 0;
            this.lbHRD.ForeColor = System.Drawing.Color.White;
            this.lbHRD.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbHRD.Name = "lbHRD";
            // 
            // nmBackwardSpeed
            // 
            resources.ApplyResources(this.nmBackwardSpeed, "nmBackwardSpeed");
            this.nmBackwardSpeed.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.nmBackwardSpeed.Minimum = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.nmBackwardSpeed.Name = "nmBackwardSpeed";
            this.nmBackwardSpeed.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            // 
            // lbBackwardSpeed
            // 
            resources.ApplyResources(this.lbBackwardSpeed, "lbBackwardSpeed");
            this.lbBackwardSpeed.Depth = 0;
            this.lbBackwardSpeed.ForeColor = System.Drawing.Color.White;
            this.lbBackwardSpeed.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbBackwardSpeed.Name = "lbBackwardSpeed";
            // 
            // nmRewindSpeed
            // 
            resources.ApplyResources(this.nmRewindSpeed, "nmRewindSpeed");
            this.nmRewindSpeed.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.nmRewindSpeed.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nmRewindSpeed.Name = "nmRewindSpeed";
            this.nmRewindSpeed.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // nmPrintCycle
            // 
            resources.ApplyResources(this.nmPrintCycle, "nmPrintCycle");
            this.nmPrintCycle.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nmPrintCycle.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmPrintCycle.Name = "nmPrintCycle";
            this.nmPrintCycle.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nmPrintSep
            // 
            resources.ApplyResources(this.nmPrintSep, "nmPrintSep");
            this.nmPrintSep.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nmPrintSep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmPrintSep.Name = "nmPrintSep";
            this.nmPrintSep.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nmMotors
            // 
            resources.ApplyResources(this.nmMotors, "nmMotors");
            this.nmMotors.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nmMotors.Name = "nmMotors";
            // 
            // nmECD
            // 
            resources.ApplyResources(this.nmECD, "nmECD");
            this.nmECD.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nmECD.Name = "nmECD";
            // 
            // nmEValveOff
            // 
            resources.ApplyResources(this.nmEValveOff, "nmEValveOff");
            this.nmEValveOff.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nmEValveOff.Name = "nmEValveOff";
            // 
            // nmEValve
            // 
            resources.ApplyResources(this.nmEValve, "nmEValve");
            this.nmEValve.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nmEValve.Name = "nmEValve";
            // 
            // nmPrintDelay
            // 
            resources.ApplyResources(this.nmPrintDelay, "nmPrintDelay");
            this.nmPrintDelay.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nmPrintDelay.Name = "nmPrintDelay";
            // 
            // lbMotors
            // 
            resources.ApplyResources(this.lbMotors, "lbMotors");
            this.lbMotors.Depth = 0;
            this.lbMotors.ForeColor = System.Drawing.Color.White;
            this.lbMotors.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbMotors.Name = "lbMotors";
            // 
            // lbECD
            // 
            this.lbECD.Depth = 0;
            resources.ApplyResources(this.lbECD, "lbECD");
            this.lbECD.ForeColor = System.Drawing.Color.White;
            this.lbECD.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbECD.Name = "lbECD";
            // 
            // lbEValveOff
            // 
            this.lbEValveOff.Depth = 0;
            resources.ApplyResources(this.lbEValveOff, "lbEValveOff");
            this.lbEValveOff.ForeColor = System.Drawing.Color.White;
            this.lbEValveOff.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbEValveOff.Name = "lbEValveOff";
            // 
            // lbEValve
            // 
            this.lbEValve.Depth = 0;
            resources.ApplyResources(this.lbEValve, "lbEValve");
            this.lbEValve.ForeColor = System.Drawing.Color.White;
            this.lbEValve.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbEValve.Name = "lbEValve";
            // 
            // lbPrintDelay
            // 
            this.lbPrintDelay.Depth = 0;
            resources.ApplyResources(this.lbPrintDelay, "lbPrintDelay");
            this.lbPrintDelay.ForeColor = System.Drawing.Color.White;
            this.lbPrintDelay.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbPrintDelay.Name = "lbPrintDelay";
            // 
            // rbNo
            // 
            resources.ApplyResources(this.rbNo, "rbNo");
            this.rbNo.Depth = 0;
            this.rbNo.MouseLocation = new System.Drawing.Point(-1, -1);
            this.rbNo.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.rbNo.Name = "rbNo";
            this.rbNo.Ripple = true;
            this.rbNo.TabStop = true;
            this.rbNo.UseVisualStyleBackColor = true;
            // 
            // rbYes
            // 
            resources.ApplyResources(this.rbYes, "rbYes");
            this.rbYes.Depth = 0;
            this.rbYes.MouseLocation = new System.Drawing.Point(-1, -1);
            this.rbYes.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.rbYes.Name = "rbYes";
            this.rbYes.Ripple = true;
            this.rbYes.TabStop = true;
            this.rbYes.UseVisualStyleBackColor = true;
            // 
            // lbAdjTarget
            // 
            resources.ApplyResources(this.lbAdjTarget, "lbAdjTarget");
            this.lbAdjTarget.Depth = 0;
            this.lbAdjTarget.ForeColor = System.Drawing.Color.White;
            this.lbAdjTarget.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbAdjTarget.Name = "lbAdjTarget";
            // 
            // lbRewindSpeed
            // 
            resources.ApplyResources(this.lbRewindSpeed, "lbRewindSpeed");
            this.lbRewindSpeed.Depth = 0;
            this.lbRewindSpeed.ForeColor = System.Drawing.Color.White;
            this.lbRewindSpeed.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbRewindSpeed.Name = "lbRewindSpeed";
            // 
            // lbPrintCycle
            // 
            resources.ApplyResources(this.lbPrintCycle, "lbPrintCycle");
            this.lbPrintCycle.Depth = 0;
            this.lbPrintCycle.ForeColor = System.Drawing.Color.White;
            this.lbPrintCycle.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbPrintCycle.Name = "lbPrintCycle";
            // 
            // lbPrintSep
            // 
            resources.ApplyResources(this.lbPrintSep, "lbPrintSep");
            this.lbPrintSep.Depth = 0;
            this.lbPrintSep.ForeColor = System.Drawing.Color.White;
            this.lbPrintSep.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbPrintSep.Name = "lbPrintSep";
            // 
            // cmbExtSignal
            // 
            this.cmbExtSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbExtSignal.FormattingEnabled = true;
            this.cmbExtSignal.Items.AddRange(new object[] {
            resources.GetString("cmbExtSignal.Items"),
            resources.GetString("cmbExtSignal.Items1")});
            resources.ApplyResources(this.cmbExtSignal, "cmbExtSignal");
            this.cmbExtSignal.Name = "cmbExtSignal";
            // 
            // lbExtSignal
            // 
            resources.ApplyResources(this.lbExtSignal, "lbExtSignal");
            this.lbExtSignal.Depth = 0;
            this.lbExtSignal.ForeColor = System.Drawing.Color.White;
            this.lbExtSignal.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbExtSignal.Name = "lbExtSignal";
            // 
            // nmDensity
            // 
            resources.ApplyResources(this.nmDensity, "nmDensity");
            this.nmDensity.Name = "nmDensity";
            // 
            // lbKontrast
            // 
            resources.ApplyResources(this.lbKontrast, "lbKontrast");
            this.lbKontrast.Depth = 0;
            this.lbKontrast.ForeColor = System.Drawing.Color.White;
            this.lbKontrast.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbKontrast.Name = "lbKontrast";
            // 
            // lbMirror
            // 
            resources.ApplyResources(this.lbMirror, "lbMirror");
            this.lbMirror.Depth = 0;
            this.lbMirror.ForeColor = System.Drawing.Color.White;
            this.lbMirror.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbMirror.Name = "lbMirror";
            // 
            // cmbMirror
            // 
            this.cmbMirror.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMirror.FormattingEnabled = true;
            this.cmbMirror.Items.AddRange(new object[] {
            resources.GetString("cmbMirror.Items"),
            resources.GetString("cmbMirror.Items1")});
            resources.ApplyResources(this.cmbMirror, "cmbMirror");
            this.cmbMirror.Name = "cmbMirror";
            // 
            // lbLanguage
            // 
            resources.ApplyResources(this.lbLanguage, "lbLanguage");
            this.lbLanguage.Depth = 0;
            this.lbLanguage.ForeColor = System.Drawing.Color.White;
            this.lbLanguage.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbLanguage.Name = "lbLanguage";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
            this.cmbLanguage.Name = "cmbLanguage";
            // 
            // nmResistance
            // 
            resources.ApplyResources(this.nmResistance, "nmResistance");
            this.nmResistance.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.nmResistance.Name = "nmResistance";
            this.nmResistance.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // lbResistance
            // 
            resources.ApplyResources(this.lbResistance, "lbResistance");
            this.lbResistance.Depth = 0;
            this.lbResistance.ForeColor = System.Drawing.Color.White;
            this.lbResistance.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbResistance.Name = "lbResistance";
            // 
            // nmPrintSpeed
            // 
            resources.ApplyResources(this.nmPrintSpeed, "nmPrintSpeed");
            this.nmPrintSpeed.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.nmPrintSpeed.Minimum = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.nmPrintSpeed.Name = "nmPrintSpeed";
            this.nmPrintSpeed.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            // 
            // lbTime
            // 
            resources.ApplyResources(this.lbTime, "lbTime");
            this.lbTime.Depth = 0;
            this.lbTime.ForeColor = System.Drawing.Color.White;
            this.lbTime.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbTime.Name = "lbTime";
            // 
            // lbDate
            // 
            resources.ApplyResources(this.lbDate, "lbDate");
            this.lbDate.Depth = 0;
            this.lbDate.ForeColor = System.Drawing.Color.White;
            this.lbDate.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbDate.Name = "lbDate";
            // 
            // pickerTime
            // 
            this.pickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.pickerTime, "pickerTime");
            this.pickerTime.Name = "pickerTime";
            this.pickerTime.ShowUpDown = true;
            // 
            // pickerDate
            // 
            this.pickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.pickerDate, "pickerDate");
            this.pickerDate.Name = "pickerDate";
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdHelp.BorderRadius = 6;
            this.cmdHelp.BorderThickness = 0;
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
            this.lbStFirmwareVersion.ForeColor = System.Drawing.Color.White;
            this.lbStFirmwareVersion.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStFirmwareVersion.Name = "lbStFirmwareVersion";
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabPageStatus.Controls.Add(this.lblPrinterStatus);
            this.tabPageStatus.Controls.Add(this.lbPDVersion);
            this.tabPageStatus.Controls.Add(this.lbStLanguage);
            this.tabPageStatus.Controls.Add(this.label1);
            this.tabPageStatus.Controls.Add(this.lbStFirmwareVersion);
            this.tabPageStatus.Controls.Add(this.lbStResistance);
            this.tabPageStatus.Controls.Add(this.lbStDensity);
            this.tabPageStatus.Controls.Add(this.lbStSpeed);
            this.tabPageStatus.Controls.Add(this.lbStFolieLength);
            this.tabPageStatus.Controls.Add(this.lb7);
            this.tabPageStatus.Controls.Add(this.lb6);
            this.tabPageStatus.Controls.Add(this.lb5);
            this.tabPageStatus.Controls.Add(this.lb4);
            this.tabPageStatus.Controls.Add(this.lb9);
            this.tabPageStatus.Controls.Add(this.txtStError);
            this.tabPageStatus.Controls.Add(this.lblStatus);
            this.tabPageStatus.Controls.Add(this.lb10);
            resources.ApplyResources(this.tabPageStatus, "tabPageStatus");
            this.tabPageStatus.Name = "tabPageStatus";
            // 
            // lblPrinterStatus
            // 
            resources.ApplyResources(this.lblPrinterStatus, "lblPrinterStatus");
            this.lblPrinterStatus.Depth = 0;
            this.lblPrinterStatus.ForeColor = System.Drawing.Color.White;
            this.lblPrinterStatus.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblPrinterStatus.Name = "lblPrinterStatus";
            // 
            // lbPDVersion
            // 
            resources.ApplyResources(this.lbPDVersion, "lbPDVersion");
            this.lbPDVersion.Depth = 0;
            this.lbPDVersion.ForeColor = System.Drawing.Color.White;
            this.lbPDVersion.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbPDVersion.Name = "lbPDVersion";
            // 
            // lbStLanguage
            // 
            resources.ApplyResources(this.lbStLanguage, "lbStLanguage");
            this.lbStLanguage.Depth = 0;
            this.lbStLanguage.ForeColor = System.Drawing.Color.White;
            this.lbStLanguage.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStLanguage.Name = "lbStLanguage";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Depth = 0;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label1.Name = "label1";
            // 
            // lbStResistance
            // 
            resources.ApplyResources(this.lbStResistance, "lbStResistance");
            this.lbStResistance.Depth = 0;
            this.lbStResistance.ForeColor = System.Drawing.Color.White;
            this.lbStResistance.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStResistance.Name = "lbStResistance";
            // 
            // lbStDensity
            // 
            resources.ApplyResources(this.lbStDensity, "lbStDensity");
            this.lbStDensity.Depth = 0;
            this.lbStDensity.ForeColor = System.Drawing.Color.White;
            this.lbStDensity.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStDensity.Name = "lbStDensity";
            // 
            // lbStSpeed
            // 
            resources.ApplyResources(this.lbStSpeed, "lbStSpeed");
            this.lbStSpeed.Depth = 0;
            this.lbStSpeed.ForeColor = System.Drawing.Color.White;
            this.lbStSpeed.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStSpeed.Name = "lbStSpeed";
            // 
            // lbStFolieLength
            // 
            resources.ApplyResources(this.lbStFolieLength, "lbStFolieLength");
            this.lbStFolieLength.Depth = 0;
            this.lbStFolieLength.ForeColor = System.Drawing.Color.White;
            this.lbStFolieLength.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStFolieLength.Name = "lbStFolieLength";
            // 
            // lb7
            // 
            resources.ApplyResources(this.lb7, "lb7");
            this.lb7.Depth = 0;
            this.lb7.ForeColor = System.Drawing.Color.White;
            this.lb7.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb7.Name = "lb7";
            // 
            // lb6
            // 
            resources.ApplyResources(this.lb6, "lb6");
            this.lb6.Depth = 0;
            this.lb6.ForeColor = System.Drawing.Color.White;
            this.lb6.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb6.Name = "lb6";
            // 
            // lb5
            // 
            resources.ApplyResources(this.lb5, "lb5");
            this.lb5.Depth = 0;
            this.lb5.ForeColor = System.Drawing.Color.White;
            this.lb5.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb5.Name = "lb5";
            // 
            // lb4
            // 
            resources.ApplyResources(this.lb4, "lb4");
            this.lb4.Depth = 0;
            this.lb4.ForeColor = System.Drawing.Color.White;
            this.lb4.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb4.Name = "lb4";
            // 
            // lb9
            // 
            resources.ApplyResources(this.lb9, "lb9");
            this.lb9.Depth = 0;
            this.lb9.ForeColor = System.Drawing.Color.White;
            this.lb9.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb9.Name = "lb9";
            // 
            // txtStError
            // 
            resources.ApplyResources(this.txtStError, "txtStError");
            this.txtStError.Depth = 0;
            this.txtStError.ForeColor = System.Drawing.Color.White;
            this.txtStError.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtStError.Name = "txtStError";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Depth = 0;
            this.lblStatus.ForeColor = System.Drawing.Color.White;
            this.lblStatus.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblStatus.Name = "lblStatus";
            // 
            // lb10
            // 
            resources.ApplyResources(this.lb10, "lb10");
            this.lb10.Depth = 0;
            this.lb10.ForeColor = System.Drawing.Color.White;
            this.lb10.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb10.Name = "lb10";
            // 
            // lbStCount
            // 
            resources.ApplyResources(this.lbStCount, "lbStCount");
            this.lbStCount.Depth = 0;
            this.lbStCount.ForeColor = System.Drawing.Color.White;
            this.lbStCount.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStCount.Name = "lbStCount";
            // 
            // lbStFormat
            // 
            resources.ApplyResources(this.lbStFormat, "lbStFormat");
            this.lbStFormat.Depth = 0;
            this.lbStFormat.ForeColor = System.Drawing.Color.White;
            this.lbStFormat.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbStFormat.Name = "lbStFormat";
            // 
            // lb3
            // 
            resources.ApplyResources(this.lb3, "lb3");
            this.lb3.Depth = 0;
            this.lb3.ForeColor = System.Drawing.Color.White;
            this.lb3.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb3.Name = "lb3";
            // 
            // lb2
            // 
            resources.ApplyResources(this.lb2, "lb2");
            this.lb2.Depth = 0;
            this.lb2.ForeColor = System.Drawing.Color.White;
            this.lb2.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb2.Name = "lb2";
            // 
            // lb1
            // 
            resources.ApplyResources(this.lb1, "lb1");
            this.lb1.Depth = 0;
            this.lb1.ForeColor = System.Drawing.Color.White;
            this.lb1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lb1.Name = "lb1";
            // 
            // cmdSchließen
            // 
            resources.ApplyResources(this.cmdSchließen, "cmdSchließen");
            this.cmdSchließen.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdSchließen.BorderRadius = 6;
            this.cmdSchließen.BorderThickness = 0;
            this.cmdSchließen.Depth = 0;
            this.cmdSchließen.Icon = null;
            this.cmdSchließen.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSchließen.Name = "cmdSchließen";
            this.cmdSchließen.Primary = false;
            this.cmdSchließen.UseVisualStyleBackColor = true;
            this.cmdSchließen.Click += new System.EventHandler(this.cmdSchließen_Click);
            // 
            // lbPrintSpeed
            // 
            resources.ApplyResources(this.lbPrintSpeed, "lbPrintSpeed");
            this.lbPrintSpeed.Depth = 0;
            this.lbPrintSpeed.ForeColor = System.Drawing.Color.White;
            this.lbPrintSpeed.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbPrintSpeed.Name = "lbPrintSpeed";
            // 
            // cmdAuslesen
            // 
            resources.ApplyResources(this.cmdAuslesen, "cmdAuslesen");
            this.cmdAuslesen.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdAuslesen.BorderRadius = 6;
            this.cmdAuslesen.BorderThickness = 0;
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
            this.cmdSpeichern.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdSpeichern.BorderRadius = 6;
            this.cmdSpeichern.BorderThickness = 0;
            this.cmdSpeichern.Depth = 0;
            this.cmdSpeichern.Icon = null;
            this.cmdSpeichern.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSpeichern.Name = "cmdSpeichern";
            this.cmdSpeichern.Primary = false;
            this.cmdSpeichern.UseVisualStyleBackColor = true;
            this.cmdSpeichern.Click += new System.EventHandler(this.cmdSpeichern_Click);
            // 
            // tabControlNG
            // 
            resources.ApplyResources(this.tabControlNG, "tabControlNG");
            this.tabControlNG.Controls.Add(this.tabPageStatus);
            this.tabControlNG.Controls.Add(this.tabPreview);
            this.tabControlNG.Controls.Add(this.tabFormat);
            this.tabControlNG.Controls.Add(this.tabPageDruckereinstellungen);
            this.tabControlNG.Controls.Add(this.tabPageAdvanced);
            this.tabControlNG.Controls.Add(this.tabCommonVariables);
            this.tabControlNG.Depth = 0;
            this.tabControlNG.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tabControlNG.Name = "tabControlNG";
            this.tabControlNG.SelectedIndex = 0;
            this.tabControlNG.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControlNG.SelectedIndexChanged += new System.EventHandler(this.tabControlNG_SelectedIndexChanged);
            // 
            // tabPreview
            // 
            this.tabPreview.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabPreview.Controls.Add(this.picPostView);
            this.tabPreview.Controls.Add(this.panel1);
            resources.ApplyResources(this.tabPreview, "tabPreview");
            this.tabPreview.Name = "tabPreview";
            // 
            // picPostView
            // 
            resources.ApplyResources(this.picPostView, "picPostView");
            this.picPostView.Name = "picPostView";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblPostview);
            this.panel1.Controls.Add(this.lblPreview);
            this.panel1.Controls.Add(this.cmdSaveBmp);
            this.panel1.Controls.Add(this.progressBar1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblPostview
            // 
            resources.ApplyResources(this.lblPostview, "lblPostview");
            this.lblPostview.Depth = 0;
            this.lblPostview.ForeColor = System.Drawing.Color.White;
            this.lblPostview.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblPostview.Name = "lblPostview";
            // 
            // lblPreview
            // 
            resources.ApplyResources(this.lblPreview, "lblPreview");
            this.lblPreview.Depth = 0;
            this.lblPreview.ForeColor = System.Drawing.Color.White;
            this.lblPreview.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblPreview.Name = "lblPreview";
            // 
            // cmdSaveBmp
            // 
            resources.ApplyResources(this.cmdSaveBmp, "cmdSaveBmp");
            this.cmdSaveBmp.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdSaveBmp.BorderRadius = 6;
            this.cmdSaveBmp.BorderThickness = 0;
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
            this.tabFormat.Controls.Add(this.btnSendRS);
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
            // btnSendRS
            // 
            resources.ApplyResources(this.btnSendRS, "btnSendRS");
            this.btnSendRS.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.btnSendRS.BorderRadius = 6;
            this.btnSendRS.BorderThickness = 0;
            this.btnSendRS.Depth = 0;
            this.btnSendRS.Icon = null;
            this.btnSendRS.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.btnSendRS.Name = "btnSendRS";
            this.btnSendRS.Primary = false;
            this.btnSendRS.UseVisualStyleBackColor = true;
            this.btnSendRS.Click += new System.EventHandler(this.BtnSendRs_Click);
            // 
            // lblNoQtyRestriction
            // 
            resources.ApplyResources(this.lblNoQtyRestriction, "lblNoQtyRestriction");
            this.lblNoQtyRestriction.Depth = 0;
            this.lblNoQtyRestriction.ForeColor = System.Drawing.Color.White;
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
            this.cmdDeletePrintFormat.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdDeletePrintFormat.BorderRadius = 6;
            this.cmdDeletePrintFormat.BorderThickness = 0;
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
            this.cmdStop.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdStop.BorderRadius = 6;
            this.cmdStop.BorderThickness = 0;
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
            this.cmdLoadPrintFormat.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdLoadPrintFormat.BorderRadius = 6;
            this.cmdLoadPrintFormat.BorderThickness = 0;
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
            this.btnPrint.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.btnPrint.BorderRadius = 6;
            this.btnPrint.BorderThickness = 0;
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
            this.btnTriggerPrint.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.btnTriggerPrint.BorderRadius = 6;
            this.btnTriggerPrint.BorderThickness = 0;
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
            this.btnTestPrint.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.btnTestPrint.BorderRadius = 6;
            this.btnTestPrint.BorderThickness = 0;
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
            this.tabPageDruckereinstellungen.Controls.Add(this.tabControl1);
            this.tabPageDruckereinstellungen.Controls.Add(this.label6);
            this.tabPageDruckereinstellungen.Controls.Add(this.label3);
            this.tabPageDruckereinstellungen.Controls.Add(this.cmdPCDate);
            this.tabPageDruckereinstellungen.Controls.Add(this.cmdPCTime);
            this.tabPageDruckereinstellungen.Controls.Add(this.lbHRD);
            this.tabPageDruckereinstellungen.Controls.Add(this.lbMirror);
            this.tabPageDruckereinstellungen.Controls.Add(this.cmbMirror);
            this.tabPageDruckereinstellungen.Controls.Add(this.lbLanguage);
            this.tabPageDruckereinstellungen.Controls.Add(this.cmbLanguage);
            this.tabPageDruckereinstellungen.Controls.Add(this.nmResistance);
            this.tabPageDruckereinstellungen.Controls.Add(this.lbResistance);
            this.tabPageDruckereinstellungen.Controls.Add(this.lbTime);
            this.tabPageDruckereinstellungen.Controls.Add(this.lbDate);
            this.tabPageDruckereinstellungen.Controls.Add(this.pickerTime);
            this.tabPageDruckereinstellungen.Controls.Add(this.pickerDate);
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
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabParameters);
            this.tabControl1.Controls.Add(this.tabPrintFormatParameters);
            this.tabControl1.Depth = 0;
            this.tabControl1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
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
            this.pnlParameter.BackColor = System.Drawing.Color.Transparent;
            this.pnlParameter.Controls.Add(this.pnlTPExtra);
            this.pnlParameter.Controls.Add(this.lbPrintSepMM);
            this.pnlParameter.Controls.Add(this.label15);
            this.pnlParameter.Controls.Add(this.label7);
            this.pnlParameter.Controls.Add(this.lbBackwardSpeedMM);
            this.pnlParameter.Controls.Add(this.lbPrintSpeedMM);
            this.pnlParameter.Controls.Add(this.lblRewindSpeedMM);
            this.pnlParameter.Controls.Add(this.label11);
            this.pnlParameter.Controls.Add(this.label10);
            this.pnlParameter.Controls.Add(this.lbKontrastProz);
            this.pnlParameter.Controls.Add(this.label5);
            this.pnlParameter.Controls.Add(this.label4);
            this.pnlParameter.Controls.Add(this.nmBackwardSpeed);
            this.pnlParameter.Controls.Add(this.lbBackwardSpeed);
            this.pnlParameter.Controls.Add(this.nmRewindSpeed);
            this.pnlParameter.Controls.Add(this.nmPrintCycle);
            this.pnlParameter.Controls.Add(this.nmPrintSep);
            this.pnlParameter.Controls.Add(this.nmMotors);
            this.pnlParameter.Controls.Add(this.nmECD);
            this.pnlParameter.Controls.Add(this.nmEValveOff);
            this.pnlParameter.Controls.Add(this.nmEValve);
            this.pnlParameter.Controls.Add(this.nmPrintDelay);
            this.pnlParameter.Controls.Add(this.lbMotors);
            this.pnlParameter.Controls.Add(this.lbECD);
            this.pnlParameter.Controls.Add(this.lbEValveOff);
            this.pnlParameter.Controls.Add(this.lbEValve);
            this.pnlParameter.Controls.Add(this.lbPrintDelay);
            this.pnlParameter.Controls.Add(this.rbNo);
            this.pnlParameter.Controls.Add(this.rbYes);
            this.pnlParameter.Controls.Add(this.lbAdjTarget);
            this.pnlParameter.Controls.Add(this.lbRewindSpeed);
            this.pnlParameter.Controls.Add(this.lbPrintCycle);
            this.pnlParameter.Controls.Add(this.lbPrintSep);
            this.pnlParameter.Controls.Add(this.cmbExtSignal);
            this.pnlParameter.Controls.Add(this.lbExtSignal);
            this.pnlParameter.Controls.Add(this.nmDensity);
            this.pnlParameter.Controls.Add(this.lbKontrast);
            this.pnlParameter.Controls.Add(this.nmPrintSpeed);
            this.pnlParameter.Controls.Add(this.lbPrintSpeed);
            resources.ApplyResources(this.pnlParameter, "pnlParameter");
            this.pnlParameter.Name = "pnlParameter";
            // 
            // pnlTPExtra
            // 
            this.pnlTPExtra.Controls.Add(this.nmHeadReturnDelay);
            this.pnlTPExtra.Controls.Add(this.lblHeadReturnDelay);
            this.pnlTPExtra.Controls.Add(this.nmDelayBetweenPrintheads);
            this.pnlTPExtra.Controls.Add(this.lblDelayBetweenPrintheads);
            resources.ApplyResources(this.pnlTPExtra, "pnlTPExtra");
            this.pnlTPExtra.Name = "pnlTPExtra";
            // 
            // nmHeadReturnDelay
            // 
            resources.ApplyResources(this.nmHeadReturnDelay, "nmHeadReturnDelay");
            this.nmHeadReturnDelay.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nmHeadReturnDelay.Name = "nmHeadReturnDelay";
            this.nmHeadReturnDelay.Value = new decimal(new int[] {
            18,
            0,
            0,
            0});
            // 
            // lblHeadReturnDelay
            // 
            resources.ApplyResources(this.lblHeadReturnDelay, "lblHeadReturnDelay");
            this.lblHeadReturnDelay.Depth = 0;
            this.lblHeadReturnDelay.ForeColor = System.Drawing.Color.White;
            this.lblHeadReturnDelay.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblHeadReturnDelay.Name = "lblHeadReturnDelay";
            // 
            // nmDelayBetweenPrintheads
            // 
            resources.ApplyResources(this.nmDelayBetweenPrintheads, "nmDelayBetweenPrintheads");
            this.nmDelayBetweenPrintheads.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nmDelayBetweenPrintheads.Name = "nmDelayBetweenPrintheads";
            this.nmDelayBetweenPrintheads.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // lblDelayBetweenPrintheads
            // 
            resources.ApplyResources(this.lblDelayBetweenPrintheads, "lblDelayBetweenPrintheads");
            this.lblDelayBetweenPrintheads.Depth = 0;
            this.lblDelayBetweenPrintheads.ForeColor = System.Drawing.Color.White;
            this.lblDelayBetweenPrintheads.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblDelayBetweenPrintheads.Name = "lblDelayBetweenPrintheads";
            // 
            // lbPrintSepMM
            // 
            this.lbPrintSepMM.Depth = 0;
            resources.ApplyResources(this.lbPrintSepMM, "lbPrintSepMM");
            this.lbPrintSepMM.ForeColor = System.Drawing.Color.White;
            this.lbPrintSepMM.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbPrintSepMM.Name = "lbPrintSepMM";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Depth = 0;
            this.label15.ForeColor = System.Drawing.Color.White;
            this.label15.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label15.Name = "label15";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Depth = 0;
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label7.Name = "label7";
            // 
            // lbBackwardSpeedMM
            // 
            this.lbBackwardSpeedMM.Depth = 0;
            resources.ApplyResources(this.lbBackwardSpeedMM, "lbBackwardSpeedMM");
            this.lbBackwardSpeedMM.ForeColor = System.Drawing.Color.White;
            this.lbBackwardSpeedMM.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbBackwardSpeedMM.Name = "lbBackwardSpeedMM";
            // 
            // lbPrintSpeedMM
            // 
            this.lbPrintSpeedMM.Depth = 0;
            resources.ApplyResources(this.lbPrintSpeedMM, "lbPrintSpeedMM");
            this.lbPrintSpeedMM.ForeColor = System.Drawing.Color.White;
            this.lbPrintSpeedMM.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbPrintSpeedMM.Name = "lbPrintSpeedMM";
            // 
            // lblRewindSpeedMM
            // 
            this.lblRewindSpeedMM.Depth = 0;
            resources.ApplyResources(this.lblRewindSpeedMM, "lblRewindSpeedMM");
            this.lblRewindSpeedMM.ForeColor = System.Drawing.Color.White;
            this.lblRewindSpeedMM.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblRewindSpeedMM.Name = "lblRewindSpeedMM";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Depth = 0;
            this.label11.ForeColor = System.Drawing.Color.White;
            this.label11.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Depth = 0;
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label10.Name = "label10";
            // 
            // lbKontrastProz
            // 
            resources.ApplyResources(this.lbKontrastProz, "lbKontrastProz");
            this.lbKontrastProz.Depth = 0;
            this.lbKontrastProz.ForeColor = System.Drawing.Color.White;
            this.lbKontrastProz.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbKontrastProz.Name = "lbKontrastProz";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Depth = 0;
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Depth = 0;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label4.Name = "label4";
            // 
            // tabPrintFormatParameters
            // 
            this.tabPrintFormatParameters.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabPrintFormatParameters.Controls.Add(this.lvVariables);
            resources.ApplyResources(this.tabPrintFormatParameters, "tabPrintFormatParameters");
            this.tabPrintFormatParameters.Name = "tabPrintFormatParameters";
            // 
            // lvVariables
            // 
            this.lvVariables.AdvancedLabelPropertieses = ((System.Collections.Generic.List<PrinterDriverDLL.PrinterDriver.strucAdvancedLabelProperties>)(resources.GetObject("lvVariables.AdvancedLabelPropertieses")));
            this.lvVariables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            resources.ApplyResources(this.lvVariables, "lvVariables");
            this.lvVariables.FullRowSelect = true;
            this.lvVariables.GridLines = true;
            this.lvVariables.Name = "lvVariables";
            this.lvVariables.UseCompatibleStateImageBehavior = false;
            this.lvVariables.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Depth = 0;
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label6.Name = "label6";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Depth = 0;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label3.Name = "label3";
            // 
            // cmdPCDate
            // 
            resources.ApplyResources(this.cmdPCDate, "cmdPCDate");
            this.cmdPCDate.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdPCDate.BorderRadius = 6;
            this.cmdPCDate.BorderThickness = 0;
            this.cmdPCDate.Depth = 0;
            this.cmdPCDate.Icon = null;
            this.cmdPCDate.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdPCDate.Name = "cmdPCDate";
            this.cmdPCDate.Primary = false;
            this.cmdPCDate.UseVisualStyleBackColor = true;
            this.cmdPCDate.Click += new System.EventHandler(this.cmdPCDate_Click);
            // 
            // cmdPCTime
            // 
            resources.ApplyResources(this.cmdPCTime, "cmdPCTime");
            this.cmdPCTime.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdPCTime.BorderRadius = 6;
            this.cmdPCTime.BorderThickness = 0;
            this.cmdPCTime.Depth = 0;
            this.cmdPCTime.Icon = null;
            this.cmdPCTime.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdPCTime.Name = "cmdPCTime";
            this.cmdPCTime.Primary = false;
            this.cmdPCTime.UseVisualStyleBackColor = true;
            this.cmdPCTime.Click += new System.EventHandler(this.cmdPCTime_Click);
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabPageAdvanced.Controls.Add(this.btnFirmwareUpdate);
            this.tabPageAdvanced.Controls.Add(this.cmdFonts);
            this.tabPageAdvanced.Controls.Add(this.pnlTPExtra2);
            this.tabPageAdvanced.Controls.Add(this.ckUseRibbon);
            this.tabPageAdvanced.Controls.Add(this.cbSaveInPrinterMemory);
            this.tabPageAdvanced.Controls.Add(this.label18);
            this.tabPageAdvanced.Controls.Add(this.label2);
            this.tabPageAdvanced.Controls.Add(this.gbSetDefault);
            this.tabPageAdvanced.Controls.Add(this.nmLateralAdvance);
            this.tabPageAdvanced.Controls.Add(this.lbNA);
            this.tabPageAdvanced.Controls.Add(this.lbLA);
            this.tabPageAdvanced.Controls.Add(this.nmSideSteps);
            resources.ApplyResources(this.tabPageAdvanced, "tabPageAdvanced");
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            // 
            // btnFirmwareUpdate
            // 
            resources.ApplyResources(this.btnFirmwareUpdate, "btnFirmwareUpdate");
            this.btnFirmwareUpdate.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.btnFirmwareUpdate.BorderRadius = 6;
            this.btnFirmwareUpdate.BorderThickness = 0;
            this.btnFirmwareUpdate.Depth = 0;
            this.btnFirmwareUpdate.Icon = null;
            this.btnFirmwareUpdate.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.btnFirmwareUpdate.Name = "btnFirmwareUpdate";
            this.btnFirmwareUpdate.Primary = false;
            this.btnFirmwareUpdate.UseVisualStyleBackColor = true;
            this.btnFirmwareUpdate.Click += new System.EventHandler(this.btnFirmwareUpdate_Click);
            // 
            // cmdFonts
            // 
            resources.ApplyResources(this.cmdFonts, "cmdFonts");
            this.cmdFonts.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdFonts.BorderRadius = 6;
            this.cmdFonts.BorderThickness = 0;
            this.cmdFonts.Depth = 0;
            this.cmdFonts.Icon = null;
            this.cmdFonts.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdFonts.Name = "cmdFonts";
            this.cmdFonts.Primary = false;
            this.cmdFonts.UseVisualStyleBackColor = true;
            this.cmdFonts.Click += new System.EventHandler(this.cmdFonts_Click);
            // 
            // pnlTPExtra2
            // 
            this.pnlTPExtra2.Controls.Add(this.lblRibbonSpeed);
            this.pnlTPExtra2.Controls.Add(this.MechanicalLengthMM);
            this.pnlTPExtra2.Controls.Add(this.nmRibbonSpeed);
            this.pnlTPExtra2.Controls.Add(this.nmMechanicalLength);
            this.pnlTPExtra2.Controls.Add(this.lblRibbonSpeedMM);
            this.pnlTPExtra2.Controls.Add(this.lblMechanicalLength);
            resources.ApplyResources(this.pnlTPExtra2, "pnlTPExtra2");
            this.pnlTPExtra2.Name = "pnlTPExtra2";
            // 
            // lblRibbonSpeed
            // 
            resources.ApplyResources(this.lblRibbonSpeed, "lblRibbonSpeed");
            this.lblRibbonSpeed.Depth = 0;
            this.lblRibbonSpeed.ForeColor = System.Drawing.Color.White;
            this.lblRibbonSpeed.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblRibbonSpeed.Name = "lblRibbonSpeed";
            // 
            // MechanicalLengthMM
            // 
            resources.ApplyResources(this.MechanicalLengthMM, "MechanicalLengthMM");
            this.MechanicalLengthMM.Depth = 0;
            this.MechanicalLengthMM.ForeColor = System.Drawing.Color.White;
            this.MechanicalLengthMM.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.MechanicalLengthMM.Name = "MechanicalLengthMM";
            // 
            // nmRibbonSpeed
            // 
            resources.ApplyResources(this.nmRibbonSpeed, "nmRibbonSpeed");
            this.nmRibbonSpeed.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nmRibbonSpeed.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nmRibbonSpeed.Name = "nmRibbonSpeed";
            this.nmRibbonSpeed.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // nmMechanicalLength
            // 
            resources.ApplyResources(this.nmMechanicalLength, "nmMechanicalLength");
            this.nmMechanicalLength.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nmMechanicalLength.Minimum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nmMechanicalLength.Name = "nmMechanicalLength";
            this.nmMechanicalLength.Value = new decimal(new int[] {
            600,
            0,
            0,
            0});
            // 
            // lblRibbonSpeedMM
            // 
            resources.ApplyResources(this.lblRibbonSpeedMM, "lblRibbonSpeedMM");
            this.lblRibbonSpeedMM.Depth = 0;
            this.lblRibbonSpeedMM.ForeColor = System.Drawing.Color.White;
            this.lblRibbonSpeedMM.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblRibbonSpeedMM.Name = "lblRibbonSpeedMM";
            // 
            // lblMechanicalLength
            // 
            resources.ApplyResources(this.lblMechanicalLength, "lblMechanicalLength");
            this.lblMechanicalLength.Depth = 0;
            this.lblMechanicalLength.ForeColor = System.Drawing.Color.White;
            this.lblMechanicalLength.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lblMechanicalLength.Name = "lblMechanicalLength";
            // 
            // ckUseRibbon
            // 
            resources.ApplyResources(this.ckUseRibbon, "ckUseRibbon");
            this.ckUseRibbon.Depth = 0;
            this.ckUseRibbon.MouseLocation = new System.Drawing.Point(-1, -1);
            this.ckUseRibbon.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.ckUseRibbon.Name = "ckUseRibbon";
            this.ckUseRibbon.Ripple = true;
            this.ckUseRibbon.UseVisualStyleBackColor = true;
            this.ckUseRibbon.WordWrap = false;
            // 
            // cbSaveInPrinterMemory
            // 
            resources.ApplyResources(this.cbSaveInPrinterMemory, "cbSaveInPrinterMemory");
            this.cbSaveInPrinterMemory.Depth = 0;
            this.cbSaveInPrinterMemory.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbSaveInPrinterMemory.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cbSaveInPrinterMemory.Name = "cbSaveInPrinterMemory";
            this.cbSaveInPrinterMemory.Ripple = true;
            this.cbSaveInPrinterMemory.UseVisualStyleBackColor = true;
            this.cbSaveInPrinterMemory.WordWrap = false;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Depth = 0;
            this.label18.ForeColor = System.Drawing.Color.White;
            this.label18.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label18.Name = "label18";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Depth = 0;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label2.Name = "label2";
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
            this.cbTimingParamter.WordWrap = false;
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
            this.cbSpezParameter.WordWrap = false;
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
            this.cbGeneralParamter.WordWrap = false;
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
            this.cbRestoreFactoryConfiguration.WordWrap = false;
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
            this.cbDeleteAllFormats.WordWrap = false;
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
            this.cbSetupParameter.WordWrap = false;
            // 
            // cmdSetDefault
            // 
            resources.ApplyResources(this.cmdSetDefault, "cmdSetDefault");
            this.cmdSetDefault.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdSetDefault.BorderRadius = 6;
            this.cmdSetDefault.BorderThickness = 0;
            this.cmdSetDefault.Depth = 0;
            this.cmdSetDefault.Icon = null;
            this.cmdSetDefault.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSetDefault.Name = "cmdSetDefault";
            this.cmdSetDefault.Primary = false;
            this.cmdSetDefault.UseVisualStyleBackColor = true;
            this.cmdSetDefault.Click += new System.EventHandler(this.cmdSetDefault_Click);
            // 
            // nmLateralAdvance
            // 
            resources.ApplyResources(this.nmLateralAdvance, "nmLateralAdvance");
            this.nmLateralAdvance.Maximum = new decimal(new int[] {
            22,
            0,
            0,
            0});
            this.nmLateralAdvance.Name = "nmLateralAdvance";
            // 
            // lbNA
            // 
            resources.ApplyResources(this.lbNA, "lbNA");
            this.lbNA.Depth = 0;
            this.lbNA.ForeColor = System.Drawing.Color.White;
            this.lbNA.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbNA.Name = "lbNA";
            // 
            // lbLA
            // 
            resources.ApplyResources(this.lbLA, "lbLA");
            this.lbLA.Depth = 0;
            this.lbLA.ForeColor = System.Drawing.Color.White;
            this.lbLA.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbLA.Name = "lbLA";
            // 
            // nmSideSteps
            // 
            resources.ApplyResources(this.nmSideSteps, "nmSideSteps");
            this.nmSideSteps.Maximum = new decimal(new int[] {
            17,
            0,
            0,
            0});
            this.nmSideSteps.Name = "nmSideSteps";
            // 
            // tabCommonVariables
            // 
            this.tabCommonVariables.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabCommonVariables.Controls.Add(this.materialTabSelector2);
            this.tabCommonVariables.Controls.Add(this.tabCommon);
            this.tabCommonVariables.Controls.Add(this.groupBox5);
            this.tabCommonVariables.Controls.Add(this.groupBox4);
            this.tabCommonVariables.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.tabCommonVariables, "tabCommonVariables");
            this.tabCommonVariables.Name = "tabCommonVariables";
            // 
            // materialTabSelector2
            // 
            this.materialTabSelector2.BaseTabControl = this.tabCommon;
            this.materialTabSelector2.Depth = 0;
            resources.ApplyResources(this.materialTabSelector2, "materialTabSelector2");
            this.materialTabSelector2.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.materialTabSelector2.Name = "materialTabSelector2";
            // 
            // tabCommon
            // 
            resources.ApplyResources(this.tabCommon, "tabCommon");
            this.tabCommon.Controls.Add(this.tabVar);
            this.tabCommon.Controls.Add(this.tabYear);
            this.tabCommon.Controls.Add(this.tabMonth);
            this.tabCommon.Depth = 0;
            this.tabCommon.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tabCommon.Name = "tabCommon";
            this.tabCommon.SelectedIndex = 0;
            this.tabCommon.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            // 
            // tabVar
            // 
            this.tabVar.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabVar.Controls.Add(this.txtCommonVariable5);
            this.tabVar.Controls.Add(this.txtCommonVariable1);
            this.tabVar.Controls.Add(this.label26);
            this.tabVar.Controls.Add(this.label28);
            this.tabVar.Controls.Add(this.txtCommonVariable3);
            this.tabVar.Controls.Add(this.label24);
            this.tabVar.Controls.Add(this.txtCommonVariable2);
            this.tabVar.Controls.Add(this.txtCommonVariable4);
            this.tabVar.Controls.Add(this.label27);
            this.tabVar.Controls.Add(this.label25);
            resources.ApplyResources(this.tabVar, "tabVar");
            this.tabVar.Name = "tabVar";
            // 
            // txtCommonVariable5
            // 
            this.txtCommonVariable5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCommonVariable5.Depth = 0;
            resources.ApplyResources(this.txtCommonVariable5, "txtCommonVariable5");
            this.txtCommonVariable5.Hint = "";
            this.txtCommonVariable5.MaxLength = 32767;
            this.txtCommonVariable5.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtCommonVariable5.Name = "txtCommonVariable5";
            this.txtCommonVariable5.PasswordChar = '\0';
            this.txtCommonVariable5.SelectedText = "";
            this.txtCommonVariable5.SelectionLength = 0;
            this.txtCommonVariable5.SelectionStart = 0;
            this.txtCommonVariable5.TabStop = false;
            this.txtCommonVariable5.UseSystemPasswordChar = false;
            // 
            // txtCommonVariable1
            // 
            this.txtCommonVariable1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCommonVariable1.Depth = 0;
            resources.ApplyResources(this.txtCommonVariable1, "txtCommonVariable1");
            this.txtCommonVariable1.Hint = "";
            this.txtCommonVariable1.MaxLength = 32767;
            this.txtCommonVariable1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtCommonVariable1.Name = "txtCommonVariable1";
            this.txtCommonVariable1.PasswordChar = '\0';
            this.txtCommonVariable1.SelectedText = "";
            this.txtCommonVariable1.SelectionLength = 0;
            this.txtCommonVariable1.SelectionStart = 0;
            this.txtCommonVariable1.TabStop = false;
            this.txtCommonVariable1.UseSystemPasswordChar = false;
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Depth = 0;
            this.label26.ForeColor = System.Drawing.Color.White;
            this.label26.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label26.Name = "label26";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Depth = 0;
            this.label28.ForeColor = System.Drawing.Color.White;
            this.label28.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label28.Name = "label28";
            // 
            // txtCommonVariable3
            // 
            this.txtCommonVariable3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCommonVariable3.Depth = 0;
            resources.ApplyResources(this.txtCommonVariable3, "txtCommonVariable3");
            this.txtCommonVariable3.Hint = "";
            this.txtCommonVariable3.MaxLength = 32767;
            this.txtCommonVariable3.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtCommonVariable3.Name = "txtCommonVariable3";
            this.txtCommonVariable3.PasswordChar = '\0';
            this.txtCommonVariable3.SelectedText = "";
            this.txtCommonVariable3.SelectionLength = 0;
            this.txtCommonVariable3.SelectionStart = 0;
            this.txtCommonVariable3.TabStop = false;
            this.txtCommonVariable3.UseSystemPasswordChar = false;
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Depth = 0;
            this.label24.ForeColor = System.Drawing.Color.White;
            this.label24.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label24.Name = "label24";
            // 
            // txtCommonVariable2
            // 
            this.txtCommonVariable2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCommonVariable2.Depth = 0;
            resources.ApplyResources(this.txtCommonVariable2, "txtCommonVariable2");
            this.txtCommonVariable2.Hint = "";
            this.txtCommonVariable2.MaxLength = 32767;
            this.txtCommonVariable2.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtCommonVariable2.Name = "txtCommonVariable2";
            this.txtCommonVariable2.PasswordChar = '\0';
            this.txtCommonVariable2.SelectedText = "";
            this.txtCommonVariable2.SelectionLength = 0;
            this.txtCommonVariable2.SelectionStart = 0;
            this.txtCommonVariable2.TabStop = false;
            this.txtCommonVariable2.UseSystemPasswordChar = false;
            // 
            // txtCommonVariable4
            // 
            this.txtCommonVariable4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCommonVariable4.Depth = 0;
            resources.ApplyResources(this.txtCommonVariable4, "txtCommonVariable4");
            this.txtCommonVariable4.Hint = "";
            this.txtCommonVariable4.MaxLength = 32767;
            this.txtCommonVariable4.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtCommonVariable4.Name = "txtCommonVariable4";
            this.txtCommonVariable4.PasswordChar = '\0';
            this.txtCommonVariable4.SelectedText = "";
            this.txtCommonVariable4.SelectionLength = 0;
            this.txtCommonVariable4.SelectionStart = 0;
            this.txtCommonVariable4.TabStop = false;
            this.txtCommonVariable4.UseSystemPasswordChar = false;
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Depth = 0;
            this.label27.ForeColor = System.Drawing.Color.White;
            this.label27.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label27.Name = "label27";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Depth = 0;
            this.label25.ForeColor = System.Drawing.Color.White;
            this.label25.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label25.Name = "label25";
            // 
            // tabYear
            // 
            this.tabYear.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabYear.Controls.Add(this.label51);
            this.tabYear.Controls.Add(this.nmWeek);
            this.tabYear.Controls.Add(this.label37);
            this.tabYear.Controls.Add(this.label36);
            this.tabYear.Controls.Add(this.label35);
            this.tabYear.Controls.Add(this.label34);
            this.tabYear.Controls.Add(this.label33);
            this.tabYear.Controls.Add(this.label19);
            this.tabYear.Controls.Add(this.label12);
            this.tabYear.Controls.Add(this.tdia6);
            this.tabYear.Controls.Add(this.tdia5);
            this.tabYear.Controls.Add(this.tdia4);
            this.tabYear.Controls.Add(this.tdia3);
            this.tabYear.Controls.Add(this.tdia2);
            this.tabYear.Controls.Add(this.tdia1);
            this.tabYear.Controls.Add(this.tdia0);
            resources.ApplyResources(this.tabYear, "tabYear");
            this.tabYear.Name = "tabYear";
            // 
            // label51
            // 
            resources.ApplyResources(this.label51, "label51");
            this.label51.Depth = 0;
            this.label51.ForeColor = System.Drawing.Color.White;
            this.label51.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label51.Name = "label51";
            // 
            // nmWeek
            // 
            resources.ApplyResources(this.nmWeek, "nmWeek");
            this.nmWeek.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nmWeek.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmWeek.Name = "nmWeek";
            this.nmWeek.ReadOnly = true;
            this.nmWeek.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmWeek.ValueChanged += new System.EventHandler(this.nmWeek_ValueChanged);
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Depth = 0;
            this.label37.ForeColor = System.Drawing.Color.White;
            this.label37.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label37.Name = "label37";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Depth = 0;
            this.label36.ForeColor = System.Drawing.Color.White;
            this.label36.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label36.Name = "label36";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Depth = 0;
            this.label35.ForeColor = System.Drawing.Color.White;
            this.label35.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label35.Name = "label35";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Depth = 0;
            this.label34.ForeColor = System.Drawing.Color.White;
            this.label34.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label34.Name = "label34";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Depth = 0;
            this.label33.ForeColor = System.Drawing.Color.White;
            this.label33.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label33.Name = "label33";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Depth = 0;
            this.label19.ForeColor = System.Drawing.Color.White;
            this.label19.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label19.Name = "label19";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Depth = 0;
            this.label12.ForeColor = System.Drawing.Color.White;
            this.label12.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label12.Name = "label12";
            // 
            // tdia6
            // 
            this.tdia6.Depth = 0;
            resources.ApplyResources(this.tdia6, "tdia6");
            this.tdia6.ForeColor = System.Drawing.Color.Navy;
            this.tdia6.Hint = "";
            this.tdia6.MaxLength = 32767;
            this.tdia6.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tdia6.Name = "tdia6";
            this.tdia6.PasswordChar = '\0';
            this.tdia6.SelectedText = "";
            this.tdia6.SelectionLength = 0;
            this.tdia6.SelectionStart = 0;
            this.tdia6.TabStop = false;
            this.tdia6.Tag = "6";
            this.tdia6.UseSystemPasswordChar = false;
            // 
            // tdia5
            // 
            this.tdia5.Depth = 0;
            resources.ApplyResources(this.tdia5, "tdia5");
            this.tdia5.ForeColor = System.Drawing.Color.Navy;
            this.tdia5.Hint = "";
            this.tdia5.MaxLength = 32767;
            this.tdia5.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tdia5.Name = "tdia5";
            this.tdia5.PasswordChar = '\0';
            this.tdia5.SelectedText = "";
            this.tdia5.SelectionLength = 0;
            this.tdia5.SelectionStart = 0;
            this.tdia5.TabStop = false;
            this.tdia5.Tag = "5";
            this.tdia5.UseSystemPasswordChar = false;
            // 
            // tdia4
            // 
            this.tdia4.Depth = 0;
            resources.ApplyResources(this.tdia4, "tdia4");
            this.tdia4.ForeColor = System.Drawing.Color.Navy;
            this.tdia4.Hint = "";
            this.tdia4.MaxLength = 32767;
            this.tdia4.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tdia4.Name = "tdia4";
            this.tdia4.PasswordChar = '\0';
            this.tdia4.SelectedText = "";
            this.tdia4.SelectionLength = 0;
            this.tdia4.SelectionStart = 0;
            this.tdia4.TabStop = false;
            this.tdia4.Tag = "4";
            this.tdia4.UseSystemPasswordChar = false;
            // 
            // tdia3
            // 
            this.tdia3.Depth = 0;
            resources.ApplyResources(this.tdia3, "tdia3");
            this.tdia3.ForeColor = System.Drawing.Color.Navy;
            this.tdia3.Hint = "";
            this.tdia3.MaxLength = 32767;
            this.tdia3.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tdia3.Name = "tdia3";
            this.tdia3.PasswordChar = '\0';
            this.tdia3.SelectedText = "";
            this.tdia3.SelectionLength = 0;
            this.tdia3.SelectionStart = 0;
            this.tdia3.TabStop = false;
            this.tdia3.Tag = "3";
            this.tdia3.UseSystemPasswordChar = false;
            // 
            // tdia2
            // 
            this.tdia2.Depth = 0;
            resources.ApplyResources(this.tdia2, "tdia2");
            this.tdia2.ForeColor = System.Drawing.Color.Navy;
            this.tdia2.Hint = "";
            this.tdia2.MaxLength = 32767;
            this.tdia2.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tdia2.Name = "tdia2";
            this.tdia2.PasswordChar = '\0';
            this.tdia2.SelectedText = "";
            this.tdia2.SelectionLength = 0;
            this.tdia2.SelectionStart = 0;
            this.tdia2.TabStop = false;
            this.tdia2.Tag = "2";
            this.tdia2.UseSystemPasswordChar = false;
            // 
            // tdia1
            // 
            this.tdia1.Depth = 0;
            resources.ApplyResources(this.tdia1, "tdia1");
            this.tdia1.ForeColor = System.Drawing.Color.Navy;
            this.tdia1.Hint = "";
            this.tdia1.MaxLength = 32767;
            this.tdia1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tdia1.Name = "tdia1";
            this.tdia1.PasswordChar = '\0';
            this.tdia1.SelectedText = "";
            this.tdia1.SelectionLength = 0;
            this.tdia1.SelectionStart = 0;
            this.tdia1.TabStop = false;
            this.tdia1.Tag = "1";
            this.tdia1.UseSystemPasswordChar = false;
            // 
            // tdia0
            // 
            this.tdia0.Depth = 0;
            resources.ApplyResources(this.tdia0, "tdia0");
            this.tdia0.ForeColor = System.Drawing.Color.Navy;
            this.tdia0.Hint = "";
            this.tdia0.MaxLength = 32767;
            this.tdia0.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tdia0.Name = "tdia0";
            this.tdia0.PasswordChar = '\0';
            this.tdia0.SelectedText = "";
            this.tdia0.SelectionLength = 0;
            this.tdia0.SelectionStart = 0;
            this.tdia0.TabStop = false;
            this.tdia0.Tag = "0";
            this.tdia0.UseSystemPasswordChar = false;
            // 
            // tabMonth
            // 
            this.tabMonth.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.tabMonth.Controls.Add(this.label50);
            this.tabMonth.Controls.Add(this.nmMonth);
            this.tabMonth.Controls.Add(this.label49);
            this.tabMonth.Controls.Add(this.label45);
            this.tabMonth.Controls.Add(this.label46);
            this.tabMonth.Controls.Add(this.label47);
            this.tabMonth.Controls.Add(this.label48);
            this.tabMonth.Controls.Add(this.label38);
            this.tabMonth.Controls.Add(this.label39);
            this.tabMonth.Controls.Add(this.label40);
            this.tabMonth.Controls.Add(this.label41);
            this.tabMonth.Controls.Add(this.label42);
            this.tabMonth.Controls.Add(this.label43);
            this.tabMonth.Controls.Add(this.label44);
            this.tabMonth.Controls.Add(this.tmes11);
            this.tabMonth.Controls.Add(this.tmes10);
            this.tabMonth.Controls.Add(this.tmes9);
            this.tabMonth.Controls.Add(this.tmes8);
            this.tabMonth.Controls.Add(this.tmes7);
            this.tabMonth.Controls.Add(this.tmes6);
            this.tabMonth.Controls.Add(this.tmes5);
            this.tabMonth.Controls.Add(this.tmes4);
            this.tabMonth.Controls.Add(this.tmes3);
            this.tabMonth.Controls.Add(this.tmes2);
            this.tabMonth.Controls.Add(this.tmes1);
            this.tabMonth.Controls.Add(this.tmes0);
            resources.ApplyResources(this.tabMonth, "tabMonth");
            this.tabMonth.Name = "tabMonth";
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Depth = 0;
            this.label50.ForeColor = System.Drawing.Color.White;
            this.label50.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label50.Name = "label50";
            // 
            // nmMonth
            // 
            resources.ApplyResources(this.nmMonth, "nmMonth");
            this.nmMonth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nmMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmMonth.Name = "nmMonth";
            this.nmMonth.ReadOnly = true;
            this.nmMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmMonth.ValueChanged += new System.EventHandler(this.nmMonth_ValueChanged);
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.Depth = 0;
            this.label49.ForeColor = System.Drawing.Color.White;
            this.label49.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label49.Name = "label49";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Depth = 0;
            this.label45.ForeColor = System.Drawing.Color.White;
            this.label45.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label45.Name = "label45";
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Depth = 0;
            this.label46.ForeColor = System.Drawing.Color.White;
            this.label46.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label46.Name = "label46";
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Depth = 0;
            this.label47.ForeColor = System.Drawing.Color.White;
            this.label47.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label47.Name = "label47";
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Depth = 0;
            this.label48.ForeColor = System.Drawing.Color.White;
            this.label48.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label48.Name = "label48";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Depth = 0;
            this.label38.ForeColor = System.Drawing.Color.White;
            this.label38.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label38.Name = "label38";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Depth = 0;
            this.label39.ForeColor = System.Drawing.Color.White;
            this.label39.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label39.Name = "label39";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Depth = 0;
            this.label40.ForeColor = System.Drawing.Color.White;
            this.label40.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label40.Name = "label40";
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Depth = 0;
            this.label41.ForeColor = System.Drawing.Color.White;
            this.label41.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label41.Name = "label41";
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Depth = 0;
            this.label42.ForeColor = System.Drawing.Color.White;
            this.label42.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label42.Name = "label42";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Depth = 0;
            this.label43.ForeColor = System.Drawing.Color.White;
            this.label43.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label43.Name = "label43";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Depth = 0;
            this.label44.ForeColor = System.Drawing.Color.White;
            this.label44.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label44.Name = "label44";
            // 
            // tmes11
            // 
            this.tmes11.Depth = 0;
            resources.ApplyResources(this.tmes11, "tmes11");
            this.tmes11.ForeColor = System.Drawing.Color.Navy;
            this.tmes11.Hint = "";
            this.tmes11.MaxLength = 32767;
            this.tmes11.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes11.Name = "tmes11";
            this.tmes11.PasswordChar = '\0';
            this.tmes11.SelectedText = "";
            this.tmes11.SelectionLength = 0;
            this.tmes11.SelectionStart = 0;
            this.tmes11.TabStop = false;
            this.tmes11.Tag = "18";
            this.tmes11.UseSystemPasswordChar = false;
            // 
            // tmes10
            // 
            this.tmes10.Depth = 0;
            resources.ApplyResources(this.tmes10, "tmes10");
            this.tmes10.ForeColor = System.Drawing.Color.Navy;
            this.tmes10.Hint = "";
            this.tmes10.MaxLength = 32767;
            this.tmes10.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes10.Name = "tmes10";
            this.tmes10.PasswordChar = '\0';
            this.tmes10.SelectedText = "";
            this.tmes10.SelectionLength = 0;
            this.tmes10.SelectionStart = 0;
            this.tmes10.TabStop = false;
            this.tmes10.Tag = "17";
            this.tmes10.UseSystemPasswordChar = false;
            // 
            // tmes9
            // 
            this.tmes9.Depth = 0;
            resources.ApplyResources(this.tmes9, "tmes9");
            this.tmes9.ForeColor = System.Drawing.Color.Navy;
            this.tmes9.Hint = "";
            this.tmes9.MaxLength = 32767;
            this.tmes9.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes9.Name = "tmes9";
            this.tmes9.PasswordChar = '\0';
            this.tmes9.SelectedText = "";
            this.tmes9.SelectionLength = 0;
            this.tmes9.SelectionStart = 0;
            this.tmes9.TabStop = false;
            this.tmes9.Tag = "16";
            this.tmes9.UseSystemPasswordChar = false;
            // 
            // tmes8
            // 
            this.tmes8.Depth = 0;
            resources.ApplyResources(this.tmes8, "tmes8");
            this.tmes8.ForeColor = System.Drawing.Color.Navy;
            this.tmes8.Hint = "";
            this.tmes8.MaxLength = 32767;
            this.tmes8.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes8.Name = "tmes8";
            this.tmes8.PasswordChar = '\0';
            this.tmes8.SelectedText = "";
            this.tmes8.SelectionLength = 0;
            this.tmes8.SelectionStart = 0;
            this.tmes8.TabStop = false;
            this.tmes8.Tag = "15";
            this.tmes8.UseSystemPasswordChar = false;
            // 
            // tmes7
            // 
            this.tmes7.Depth = 0;
            resources.ApplyResources(this.tmes7, "tmes7");
            this.tmes7.ForeColor = System.Drawing.Color.Navy;
            this.tmes7.Hint = "";
            this.tmes7.MaxLength = 32767;
            this.tmes7.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes7.Name = "tmes7";
            this.tmes7.PasswordChar = '\0';
            this.tmes7.SelectedText = "";
            this.tmes7.SelectionLength = 0;
            this.tmes7.SelectionStart = 0;
            this.tmes7.TabStop = false;
            this.tmes7.Tag = "14";
            this.tmes7.UseSystemPasswordChar = false;
            // 
            // tmes6
            // 
            this.tmes6.Depth = 0;
            resources.ApplyResources(this.tmes6, "tmes6");
            this.tmes6.ForeColor = System.Drawing.Color.Navy;
            this.tmes6.Hint = "";
            this.tmes6.MaxLength = 32767;
            this.tmes6.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes6.Name = "tmes6";
            this.tmes6.PasswordChar = '\0';
            this.tmes6.SelectedText = "";
            this.tmes6.SelectionLength = 0;
            this.tmes6.SelectionStart = 0;
            this.tmes6.TabStop = false;
            this.tmes6.Tag = "13";
            this.tmes6.UseSystemPasswordChar = false;
            // 
            // tmes5
            // 
            this.tmes5.Depth = 0;
            resources.ApplyResources(this.tmes5, "tmes5");
            this.tmes5.ForeColor = System.Drawing.Color.Navy;
            this.tmes5.Hint = "";
            this.tmes5.MaxLength = 32767;
            this.tmes5.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes5.Name = "tmes5";
            this.tmes5.PasswordChar = '\0';
            this.tmes5.SelectedText = "";
            this.tmes5.SelectionLength = 0;
            this.tmes5.SelectionStart = 0;
            this.tmes5.TabStop = false;
            this.tmes5.Tag = "12";
            this.tmes5.UseSystemPasswordChar = false;
            // 
            // tmes4
            // 
            this.tmes4.Depth = 0;
            resources.ApplyResources(this.tmes4, "tmes4");
            this.tmes4.ForeColor = System.Drawing.Color.Navy;
            this.tmes4.Hint = "";
            this.tmes4.MaxLength = 32767;
            this.tmes4.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes4.Name = "tmes4";
            this.tmes4.PasswordChar = '\0';
            this.tmes4.SelectedText = "";
            this.tmes4.SelectionLength = 0;
            this.tmes4.SelectionStart = 0;
            this.tmes4.TabStop = false;
            this.tmes4.Tag = "11";
            this.tmes4.UseSystemPasswordChar = false;
            // 
            // tmes3
            // 
            this.tmes3.Depth = 0;
            resources.ApplyResources(this.tmes3, "tmes3");
            this.tmes3.ForeColor = System.Drawing.Color.Navy;
            this.tmes3.Hint = "";
            this.tmes3.MaxLength = 32767;
            this.tmes3.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes3.Name = "tmes3";
            this.tmes3.PasswordChar = '\0';
            this.tmes3.SelectedText = "";
            this.tmes3.SelectionLength = 0;
            this.tmes3.SelectionStart = 0;
            this.tmes3.TabStop = false;
            this.tmes3.Tag = "10";
            this.tmes3.UseSystemPasswordChar = false;
            // 
            // tmes2
            // 
            this.tmes2.Depth = 0;
            resources.ApplyResources(this.tmes2, "tmes2");
            this.tmes2.ForeColor = System.Drawing.Color.Navy;
            this.tmes2.Hint = "";
            this.tmes2.MaxLength = 32767;
            this.tmes2.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes2.Name = "tmes2";
            this.tmes2.PasswordChar = '\0';
            this.tmes2.SelectedText = "";
            this.tmes2.SelectionLength = 0;
            this.tmes2.SelectionStart = 0;
            this.tmes2.TabStop = false;
            this.tmes2.Tag = "9";
            this.tmes2.UseSystemPasswordChar = false;
            // 
            // tmes1
            // 
            this.tmes1.Depth = 0;
            resources.ApplyResources(this.tmes1, "tmes1");
            this.tmes1.ForeColor = System.Drawing.Color.Navy;
            this.tmes1.Hint = "";
            this.tmes1.MaxLength = 32767;
            this.tmes1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes1.Name = "tmes1";
            this.tmes1.PasswordChar = '\0';
            this.tmes1.SelectedText = "";
            this.tmes1.SelectionLength = 0;
            this.tmes1.SelectionStart = 0;
            this.tmes1.TabStop = false;
            this.tmes1.Tag = "8";
            this.tmes1.UseSystemPasswordChar = false;
            // 
            // tmes0
            // 
            this.tmes0.Depth = 0;
            resources.ApplyResources(this.tmes0, "tmes0");
            this.tmes0.ForeColor = System.Drawing.Color.Navy;
            this.tmes0.Hint = "";
            this.tmes0.MaxLength = 32767;
            this.tmes0.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.tmes0.Name = "tmes0";
            this.tmes0.PasswordChar = '\0';
            this.tmes0.SelectedText = "";
            this.tmes0.SelectionLength = 0;
            this.tmes0.SelectionStart = 0;
            this.tmes0.TabStop = false;
            this.tmes0.Tag = "7";
            this.tmes0.UseSystemPasswordChar = false;
            // 
            // groupBox5
            // 
            this.groupBox5.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox5.Controls.Add(this.txtAuditSite);
            this.groupBox5.Controls.Add(this.label32);
            this.groupBox5.Controls.Add(this.txtAuditCustomer);
            this.groupBox5.Controls.Add(this.label31);
            this.groupBox5.Controls.Add(this.txtAuditLine);
            this.groupBox5.Controls.Add(this.label21);
            this.groupBox5.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // txtAuditSite
            // 
            this.txtAuditSite.BackColor = System.Drawing.SystemColors.Control;
            this.txtAuditSite.Depth = 0;
            this.txtAuditSite.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.txtAuditSite, "txtAuditSite");
            this.txtAuditSite.Hint = "";
            this.txtAuditSite.MaxLength = 1;
            this.txtAuditSite.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtAuditSite.Name = "txtAuditSite";
            this.txtAuditSite.PasswordChar = '\0';
            this.txtAuditSite.SelectedText = "";
            this.txtAuditSite.SelectionLength = 0;
            this.txtAuditSite.SelectionStart = 0;
            this.txtAuditSite.TabStop = false;
            this.txtAuditSite.UseSystemPasswordChar = false;
            this.txtAuditSite.TextChanged += new System.EventHandler(this.txtAuditSite_TextChanged);
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.BackColor = System.Drawing.Color.Transparent;
            this.label32.Depth = 0;
            this.label32.ForeColor = System.Drawing.Color.White;
            this.label32.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label32.Name = "label32";
            // 
            // txtAuditCustomer
            // 
            this.txtAuditCustomer.BackColor = System.Drawing.SystemColors.Control;
            this.txtAuditCustomer.Depth = 0;
            this.txtAuditCustomer.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.txtAuditCustomer, "txtAuditCustomer");
            this.txtAuditCustomer.Hint = "";
            this.txtAuditCustomer.MaxLength = 1;
            this.txtAuditCustomer.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtAuditCustomer.Name = "txtAuditCustomer";
            this.txtAuditCustomer.PasswordChar = '\0';
            this.txtAuditCustomer.SelectedText = "";
            this.txtAuditCustomer.SelectionLength = 0;
            this.txtAuditCustomer.SelectionStart = 0;
            this.txtAuditCustomer.TabStop = false;
            this.txtAuditCustomer.UseSystemPasswordChar = false;
            this.txtAuditCustomer.TextChanged += new System.EventHandler(this.txtAuditCustomer_TextChanged);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.BackColor = System.Drawing.Color.Transparent;
            this.label31.Depth = 0;
            this.label31.ForeColor = System.Drawing.Color.White;
            this.label31.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label31.Name = "label31";
            // 
            // txtAuditLine
            // 
            this.txtAuditLine.BackColor = System.Drawing.SystemColors.Control;
            this.txtAuditLine.Depth = 0;
            this.txtAuditLine.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.txtAuditLine, "txtAuditLine");
            this.txtAuditLine.Hint = "";
            this.txtAuditLine.MaxLength = 1;
            this.txtAuditLine.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.txtAuditLine.Name = "txtAuditLine";
            this.txtAuditLine.PasswordChar = '\0';
            this.txtAuditLine.SelectedText = "";
            this.txtAuditLine.SelectionLength = 0;
            this.txtAuditLine.SelectionStart = 0;
            this.txtAuditLine.TabStop = false;
            this.txtAuditLine.UseSystemPasswordChar = false;
            this.txtAuditLine.TextChanged += new System.EventHandler(this.txtAuditLine_TextChanged);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.BackColor = System.Drawing.Color.Transparent;
            this.label21.Depth = 0;
            this.label21.ForeColor = System.Drawing.Color.White;
            this.label21.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label21.Name = "label21";
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox4.Controls.Add(this.label29);
            this.groupBox4.Controls.Add(this.nmTimeOffsetMinute);
            this.groupBox4.Controls.Add(this.label30);
            this.groupBox4.Controls.Add(this.nmTimeOffsetHour);
            this.groupBox4.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.BackColor = System.Drawing.Color.Transparent;
            this.label29.Depth = 0;
            this.label29.ForeColor = System.Drawing.Color.White;
            this.label29.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label29.Name = "label29";
            // 
            // nmTimeOffsetMinute
            // 
            this.nmTimeOffsetMinute.BackColor = System.Drawing.SystemColors.Control;
            this.nmTimeOffsetMinute.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.nmTimeOffsetMinute, "nmTimeOffsetMinute");
            this.nmTimeOffsetMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nmTimeOffsetMinute.Name = "nmTimeOffsetMinute";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.BackColor = System.Drawing.Color.Transparent;
            this.label30.Depth = 0;
            this.label30.ForeColor = System.Drawing.Color.White;
            this.label30.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label30.Name = "label30";
            // 
            // nmTimeOffsetHour
            // 
            this.nmTimeOffsetHour.BackColor = System.Drawing.SystemColors.Control;
            this.nmTimeOffsetHour.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.nmTimeOffsetHour, "nmTimeOffsetHour");
            this.nmTimeOffsetHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.nmTimeOffsetHour.Name = "nmTimeOffsetHour";
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox3.Controls.Add(this.label23);
            this.groupBox3.Controls.Add(this.nmSevenDayMinute);
            this.groupBox3.Controls.Add(this.label22);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.cboSevenDay);
            this.groupBox3.Controls.Add(this.nmSevenDayHour);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.BackColor = System.Drawing.Color.Transparent;
            this.label23.Depth = 0;
            this.label23.ForeColor = System.Drawing.Color.White;
            this.label23.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label23.Name = "label23";
            // 
            // nmSevenDayMinute
            // 
            this.nmSevenDayMinute.BackColor = System.Drawing.SystemColors.Control;
            this.nmSevenDayMinute.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.nmSevenDayMinute, "nmSevenDayMinute");
            this.nmSevenDayMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nmSevenDayMinute.Name = "nmSevenDayMinute";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.BackColor = System.Drawing.Color.Transparent;
            this.label22.Depth = 0;
            this.label22.ForeColor = System.Drawing.Color.White;
            this.label22.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label22.Name = "label22";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.BackColor = System.Drawing.Color.Transparent;
            this.label20.Depth = 0;
            this.label20.ForeColor = System.Drawing.Color.White;
            this.label20.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.label20.Name = "label20";
            // 
            // cboSevenDay
            // 
            this.cboSevenDay.BackColor = System.Drawing.SystemColors.Control;
            this.cboSevenDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSevenDay.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboSevenDay.FormattingEnabled = true;
            this.cboSevenDay.Items.AddRange(new object[] {
            resources.GetString("cboSevenDay.Items"),
            resources.GetString("cboSevenDay.Items1"),
            resources.GetString("cboSevenDay.Items2"),
            resources.GetString("cboSevenDay.Items3"),
            resources.GetString("cboSevenDay.Items4"),
            resources.GetString("cboSevenDay.Items5"),
            resources.GetString("cboSevenDay.Items6")});
            resources.ApplyResources(this.cboSevenDay, "cboSevenDay");
            this.cboSevenDay.Name = "cboSevenDay";
            // 
            // nmSevenDayHour
            // 
            this.nmSevenDayHour.BackColor = System.Drawing.SystemColors.Control;
            this.nmSevenDayHour.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.nmSevenDayHour, "nmSevenDayHour");
            this.nmSevenDayHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.nmSevenDayHour.Name = "nmSevenDayHour";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // materialTabSelector1
            // 
            resources.ApplyResources(this.materialTabSelector1, "materialTabSelector1");
            this.materialTabSelector1.BaseTabControl = this.tabControlNG;
            this.materialTabSelector1.Depth = 0;
            this.materialTabSelector1.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.materialTabSelector1.Name = "materialTabSelector1";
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
            // $this
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.materialTabSelector1);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdSchließen);
            this.Controls.Add(this.cmdAuslesen);
            this.Controls.Add(this.cmdSpeichern);
            this.Controls.Add(this.tabControlNG);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LorbeLiaForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LorbeLiaForm_FormClosing);
            this.Load += new System.EventHandler(this.LorbeLiaForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NWPrinterForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.nmBackwardSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmRewindSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmPrintCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmPrintSep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmMotors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmECD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmEValveOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmEValve)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmPrintDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmResistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmPrintSpeed)).EndInit();
            this.tabPageStatus.ResumeLayout(false);
            this.tabPageStatus.PerformLayout();
            this.tabControlNG.ResumeLayout(false);
            this.tabPreview.ResumeLayout(false);
            this.tabPreview.PerformLayout();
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
            this.pnlParameter.PerformLayout();
            this.pnlTPExtra.ResumeLayout(false);
            this.pnlTPExtra.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmHeadReturnDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmDelayBetweenPrintheads)).EndInit();
            this.tabPrintFormatParameters.ResumeLayout(false);
            this.tabPageAdvanced.ResumeLayout(false);
            this.tabPageAdvanced.PerformLayout();
            this.pnlTPExtra2.ResumeLayout(false);
            this.pnlTPExtra2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmRibbonSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmMechanicalLength)).EndInit();
            this.gbSetDefault.ResumeLayout(false);
            this.gbSetDefault.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmLateralAdvance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmSideSteps)).EndInit();
            this.tabCommonVariables.ResumeLayout(false);
            this.tabCommon.ResumeLayout(false);
            this.tabVar.ResumeLayout(false);
            this.tabVar.PerformLayout();
            this.tabYear.ResumeLayout(false);
            this.tabYear.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmWeek)).EndInit();
            this.tabMonth.ResumeLayout(false);
            this.tabMonth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmMonth)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmTimeOffsetMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmTimeOffsetHour)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmSevenDayMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmSevenDayHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
