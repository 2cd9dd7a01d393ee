namespace WELBEVEX
{
    partial class NGFontInstaller
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NGFontInstaller));
            this.lstViewFonts = new System.Windows.Forms.ListView();
            this.colNr = new System.Windows.Forms.ColumnHeader();
            this.colFontname = new System.Windows.Forms.ColumnHeader();
            this.colFontfile = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cmdGetFonts = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdAddFont = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.lbFontname = new MaterialSkinPlus.Controls.MaterialLabel();
            this.lbDisplayFont = new MaterialSkinPlus.Controls.MaterialLabel();
            this.txtFontname = new System.Windows.Forms.TextBox();
            this.lbFontNr = new MaterialSkinPlus.Controls.MaterialLabel();
            this.nmFontNr = new System.Windows.Forms.NumericUpDown();
            this.cmdAbort = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdChangeFont = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdDeleteFont = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdSave = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.pdFont = new PrinterDriverDLL.Components.UserControls.PropertyDivisor();
            this.pdFontlist = new PrinterDriverDLL.Components.UserControls.PropertyDivisor();
            this.fontListBox1 = new WELBEVEX.WELBEVEXResources.HelpWrappers.FontListBox();
            this.cmdFontUpload = new MaterialSkinPlus.Controls.MaterialFlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.nmFontNr)).BeginInit();
            this.SuspendLayout();
            // 
            // lstViewFonts
            // 
            this.lstViewFonts.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lstViewFonts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNr,
            this.colFontname,
            this.colFontfile});
            this.lstViewFonts.FullRowSelect = true;
            this.lstViewFonts.HideSelection = false;
            this.lstViewFonts.LargeImageList = this.imageList1;
            resources.ApplyResources(this.lstViewFonts, "lstViewFonts");
            this.lstViewFonts.MultiSelect = false;
            this.lstViewFonts.Name = "lstViewFonts";
            this.lstViewFonts.ShowItemToolTips = true;
            this.lstViewFonts.SmallImageList = this.imageList1;
            this.lstViewFonts.UseCompatibleStateImageBehavior = false;
            this.lstViewFonts.View = System.Windows.Forms.View.Details;
            this.lstViewFonts.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstViewFonts_ItemSelectionChanged);
            // 
            // colNr
            // 
            resources.ApplyResources(this.colNr, "colNr");
            // 
            // colFontname
            // 
            resources.ApplyResources(this.colFontname, "colFontname");
            // 
            // colFontfile
            // 
            resources.ApplyResources(this.colFontfile, "colFontfile");
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "printer.png");
            this.imageList1.Images.SetKeyName(1, "TrueType.ico");
            this.imageList1.Images.SetKeyName(2, "PrinterTypeList16x16.png");
            // 
            // cmdGetFonts
            // 
            resources.ApplyResources(this.cmdGetFonts, "cmdGetFonts");
            this.cmdGetFonts.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdGetFonts.BorderRadius = 6;
            this.cmdGetFonts.BorderThickness = 0;
            this.cmdGetFonts.Depth = 0;
            this.cmdGetFonts.Icon = null;
            this.cmdGetFonts.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdGetFonts.Name = "cmdGetFonts";
            this.cmdGetFonts.Primary = false;
            this.cmdGetFonts.UseVisualStyleBackColor = true;
            this.cmdGetFonts.Click += new System.EventHandler(this.cmdGetFonts_Click);
            // 
            // cmdAddFont
            // 
            resources.ApplyResources(this.cmdAddFont, "cmdAddFont");
            this.cmdAddFont.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdAddFont.BorderRadius = 6;
            this.cmdAddFont.BorderThickness = 0;
            this.cmdAddFont.Depth = 0;
            this.cmdAddFont.Icon = null;
            this.cmdAddFont.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdAddFont.Name = "cmdAddFont";
            this.cmdAddFont.Primary = false;
            this.cmdAddFont.UseVisualStyleBackColor = true;
            this.cmdAddFont.Click += new System.EventHandler(this.cmdAddFont_Click);
            // 
            // lbFontname
            // 
            resources.ApplyResources(this.lbFontname, "lbFontname");
            this.lbFontname.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbFontname.Depth = 0;
            this.lbFontname.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbFontname.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbFontname.Name = "lbFontname";
            // 
            // lbDisplayFont
            // 
            resources.ApplyResources(this.lbDisplayFont, "lbDisplayFont");
            this.lbDisplayFont.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbDisplayFont.Depth = 0;
            this.lbDisplayFont.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbDisplayFont.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbDisplayFont.Name = "lbDisplayFont";
            // 
            // txtFontname
            // 
            this.txtFontname.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.txtFontname, "txtFontname");
            this.txtFontname.Name = "txtFontname";
            // 
            // lbFontNr
            // 
            resources.ApplyResources(this.lbFontNr, "lbFontNr");
            this.lbFontNr.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbFontNr.Depth = 0;
            this.lbFontNr.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lbFontNr.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbFontNr.Name = "lbFontNr";
            // 
            // nmFontNr
            // 
            resources.ApplyResources(this.nmFontNr, "nmFontNr");
            this.nmFontNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmFontNr.Name = "nmFontNr";
            this.nmFontNr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmdAbort
            // 
            resources.ApplyResources(this.cmdAbort, "cmdAbort");
            this.cmdAbort.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdAbort.BorderRadius = 6;
            this.cmdAbort.BorderThickness = 0;
            this.cmdAbort.Depth = 0;
            this.cmdAbort.Icon = null;
            this.cmdAbort.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdAbort.Name = "cmdAbort";
            this.cmdAbort.Primary = false;
            this.cmdAbort.UseVisualStyleBackColor = true;
            this.cmdAbort.Click += new System.EventHandler(this.cmdAbort_Click);
            // 
            // cmdChangeFont
            // 
            resources.ApplyResources(this.cmdChangeFont, "cmdChangeFont");
            this.cmdChangeFont.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdChangeFont.BorderRadius = 6;
            this.cmdChangeFont.BorderThickness = 0;
            this.cmdChangeFont.Depth = 0;
            this.cmdChangeFont.Icon = null;
            this.cmdChangeFont.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdChangeFont.Name = "cmdChangeFont";
            this.cmdChangeFont.Primary = false;
            this.cmdChangeFont.UseVisualStyleBackColor = true;
            this.cmdChangeFont.Click += new System.EventHandler(this.cmdChangeFont_Click);
            // 
            // cmdDeleteFont
            // 
            resources.ApplyResources(this.cmdDeleteFont, "cmdDeleteFont");
            this.cmdDeleteFont.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdDeleteFont.BorderRadius = 6;
            this.cmdDeleteFont.BorderThickness = 0;
            this.cmdDeleteFont.Depth = 0;
            this.cmdDeleteFont.Icon = null;
            this.cmdDeleteFont.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdDeleteFont.Name = "cmdDeleteFont";
            this.cmdDeleteFont.Primary = false;
            this.cmdDeleteFont.UseVisualStyleBackColor = true;
            this.cmdDeleteFont.Click += new System.EventHandler(this.cmdDeleteFont_Click);
            // 
            // cmdSave
            // 
            resources.ApplyResources(this.cmdSave, "cmdSave");
            this.cmdSave.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdSave.BorderRadius = 6;
            this.cmdSave.BorderThickness = 0;
            this.cmdSave.Depth = 0;
            this.cmdSave.Icon = null;
            this.cmdSave.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Primary = false;
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // pdFont
            // 
            resources.ApplyResources(this.pdFont, "pdFont");
            this.pdFont.BackColor = System.Drawing.Color.Transparent;
            this.pdFont.LineColor = System.Drawing.Color.Silver;
            this.pdFont.Name = "pdFont";
            this.pdFont.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // pdFontlist
            // 
            resources.ApplyResources(this.pdFontlist, "pdFontlist");
            this.pdFontlist.BackColor = System.Drawing.Color.Transparent;
            this.pdFontlist.LineColor = System.Drawing.Color.Silver;
            this.pdFontlist.Name = "pdFontlist";
            this.pdFontlist.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // fontListBox1
            // 
            this.fontListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.fontListBox1.FormattingEnabled = true;
            resources.ApplyResources(this.fontListBox1, "fontListBox1");
            // The serialized font items are left out of the .resx: FontListBox fills itself.
#if false
            this.fontListBox1.Items.AddRange(new object[] {
            resources.GetObject("fontListBox1.Items"), resources.GetObject("fontListBox1.Items1"), resources.GetObject("fontListBox1.Items2"), resources.GetObject("fontListBox1.Items3"),
            resources.GetObject("fontListBox1.Items4"), resources.GetObject("fontListBox1.Items5"), resources.GetObject("fontListBox1.Items6"), resources.GetObject("fontListBox1.Items7"),
            resources.GetObject("fontListBox1.Items8"), resources.GetObject("fontListBox1.Items9"), resources.GetObject("fontListBox1.Items10"), resources.GetObject("fontListBox1.Items11"),
            resources.GetObject("fontListBox1.Items12"), resources.GetObject("fontListBox1.Items13"), resources.GetObject("fontListBox1.Items14"), resources.GetObject("fontListBox1.Items15"),
            resources.GetObject("fontListBox1.Items16"), resources.GetObject("fontListBox1.Items17"), resources.GetObject("fontListBox1.Items18"), resources.GetObject("fontListBox1.Items19"),
            resources.GetObject("fontListBox1.Items20"), resources.GetObject("fontListBox1.Items21"), resources.GetObject("fontListBox1.Items22"), resources.GetObject("fontListBox1.Items23"),
            resources.GetObject("fontListBox1.Items24"), resources.GetObject("fontListBox1.Items25"), resources.GetObject("fontListBox1.Items26"), resources.GetObject("fontListBox1.Items27"),
            resources.GetObject("fontListBox1.Items28"), resources.GetObject("fontListBox1.Items29"), resources.GetObject("fontListBox1.Items30"), resources.GetObject("fontListBox1.Items31"),
            resources.GetObject("fontListBox1.Items32"), resources.GetObject("fontListBox1.Items33"), resources.GetObject("fontListBox1.Items34"), resources.GetObject("fontListBox1.Items35"),
            resources.GetObject("fontListBox1.Items36"), resources.GetObject("fontListBox1.Items37"), resources.GetObject("fontListBox1.Items38"), resources.GetObject("fontListBox1.Items39"),
            resources.GetObject("fontListBox1.Items40"), resources.GetObject("fontListBox1.Items41"), resources.GetObject("fontListBox1.Items42"), resources.GetObject("fontListBox1.Items43"),
            resources.GetObject("fontListBox1.Items44"), resources.GetObject("fontListBox1.Items45"), resources.GetObject("fontListBox1.Items46"), resources.GetObject("fontListBox1.Items47"),
            resources.GetObject("fontListBox1.Items48"), resources.GetObject("fontListBox1.Items49"), resources.GetObject("fontListBox1.Items50"), resources.GetObject("fontListBox1.Items51"),
            resources.GetObject("fontListBox1.Items52"), resources.GetObject("fontListBox1.Items53"), resources.GetObject("fontListBox1.Items54"), resources.GetObject("fontListBox1.Items55"),
            resources.GetObject("fontListBox1.Items56"), resources.GetObject("fontListBox1.Items57"), resources.GetObject("fontListBox1.Items58"), resources.GetObject("fontListBox1.Items59"),
            resources.GetObject("fontListBox1.Items60"), resources.GetObject("fontListBox1.Items61"), resources.GetObject("fontListBox1.Items62"), resources.GetObject("fontListBox1.Items63"),
            resources.GetObject("fontListBox1.Items64"), resources.GetObject("fontListBox1.Items65"), resources.GetObject("fontListBox1.Items66"), resources.GetObject("fontListBox1.Items67"),
            resources.GetObject("fontListBox1.Items68"), resources.GetObject("fontListBox1.Items69"), resources.GetObject("fontListBox1.Items70"), resources.GetObject("fontListBox1.Items71"),
            resources.GetObject("fontListBox1.Items72"), resources.GetObject("fontListBox1.Items73"), resources.GetObject("fontListBox1.Items74"), resources.GetObject("fontListBox1.Items75"),
            resources.GetObject("fontListBox1.Items76"), resources.GetObject("fontListBox1.Items77"), resources.GetObject("fontListBox1.Items78"), resources.GetObject("fontListBox1.Items79"),
            resources.GetObject("fontListBox1.Items80"), resources.GetObject("fontListBox1.Items81"), resources.GetObject("fontListBox1.Items82"), resources.GetObject("fontListBox1.Items83"),
            resources.GetObject("fontListBox1.Items84"), resources.GetObject("fontListBox1.Items85"), resources.GetObject("fontListBox1.Items86"), resources.GetObject("fontListBox1.Items87"),
            resources.GetObject("fontListBox1.Items88"), resources.GetObject("fontListBox1.Items89"), resources.GetObject("fontListBox1.Items90"), resources.GetObject("fontListBox1.Items91"),
            resources.GetObject("fontListBox1.Items92"), resources.GetObject("fontListBox1.Items93"), resources.GetObject("fontListBox1.Items94"), resources.GetObject("fontListBox1.Items95"),
            resources.GetObject("fontListBox1.Items96"), resources.GetObject("fontListBox1.Items97"), resources.GetObject("fontListBox1.Items98"), resources.GetObject("fontListBox1.Items99"),
            resources.GetObject("fontListBox1.Items100"), resources.GetObject("fontListBox1.Items101"), resources.GetObject("fontListBox1.Items102"), resources.GetObject("fontListBox1.Items103"),
            resources.GetObject("fontListBox1.Items104"), resources.GetObject("fontListBox1.Items105"), resources.GetObject("fontListBox1.Items106"), resources.GetObject("fontListBox1.Items107"),
            resources.GetObject("fontListBox1.Items108"), resources.GetObject("fontListBox1.Items109"), resources.GetObject("fontListBox1.Items110"), resources.GetObject("fontListBox1.Items111"),
            resources.GetObject("fontListBox1.Items112"), resources.GetObject("fontListBox1.Items113"), resources.GetObject("fontListBox1.Items114"), resources.GetObject("fontListBox1.Items115"),
            resources.GetObject("fontListBox1.Items116"), resources.GetObject("fontListBox1.Items117"), resources.GetObject("fontListBox1.Items118"), resources.GetObject("fontListBox1.Items119"),
            resources.GetObject("fontListBox1.Items120"), resources.GetObject("fontListBox1.Items121"), resources.GetObject("fontListBox1.Items122"), resources.GetObject("fontListBox1.Items123"),
            resources.GetObject("fontListBox1.Items124"), resources.GetObject("fontListBox1.Items125"), resources.GetObject("fontListBox1.Items126"), resources.GetObject("fontListBox1.Items127"),
            resources.GetObject("fontListBox1.Items128"), resources.GetObject("fontListBox1.Items129"), resources.GetObject("fontListBox1.Items130"), resources.GetObject("fontListBox1.Items131"),
            resources.GetObject("fontListBox1.Items132"), resources.GetObject("fontListBox1.Items133"), resources.GetObject("fontListBox1.Items134"), resources.GetObject("fontListBox1.Items135"),
            resources.GetObject("fontListBox1.Items136"), resources.GetObject("fontListBox1.Items137"), resources.GetObject("fontListBox1.Items138"), resources.GetObject("fontListBox1.Items139"),
            resources.GetObject("fontListBox1.Items140"), resources.GetObject("fontListBox1.Items141"), resources.GetObject("fontListBox1.Items142"), resources.GetObject("fontListBox1.Items143"),
            resources.GetObject("fontListBox1.Items144"), resources.GetObject("fontListBox1.Items145"), resources.GetObject("fontListBox1.Items146"), resources.GetObject("fontListBox1.Items147"),
            resources.GetObject("fontListBox1.Items148"), resources.GetObject("fontListBox1.Items149"), resources.GetObject("fontListBox1.Items150"), resources.GetObject("fontListBox1.Items151"),
            resources.GetObject("fontListBox1.Items152"), resources.GetObject("fontListBox1.Items153"), resources.GetObject("fontListBox1.Items154"), resources.GetObject("fontListBox1.Items155"),
            resources.GetObject("fontListBox1.Items156"), resources.GetObject("fontListBox1.Items157"), resources.GetObject("fontListBox1.Items158"), resources.GetObject("fontListBox1.Items159"),
            resources.GetObject("fontListBox1.Items160"), resources.GetObject("fontListBox1.Items161"), resources.GetObject("fontListBox1.Items162"), resources.GetObject("fontListBox1.Items163"),
            resources.GetObject("fontListBox1.Items164"), resources.GetObject("fontListBox1.Items165"), resources.GetObject("fontListBox1.Items166"), resources.GetObject("fontListBox1.Items167"),
            resources.GetObject("fontListBox1.Items168"), resources.GetObject("fontListBox1.Items169"), resources.GetObject("fontListBox1.Items170"), resources.GetObject("fontListBox1.Items171"),
            resources.GetObject("fontListBox1.Items172"), resources.GetObject("fontListBox1.Items173"), resources.GetObject("fontListBox1.Items174"), resources.GetObject("fontListBox1.Items175"),
            resources.GetObject("fontListBox1.Items176"), resources.GetObject("fontListBox1.Items177"), resources.GetObject("fontListBox1.Items178"), resources.GetObject("fontListBox1.Items179"),
            resources.GetObject("fontListBox1.Items180"), resources.GetObject("fontListBox1.Items181"), resources.GetObject("fontListBox1.Items182"), resources.GetObject("fontListBox1.Items183"),
            resources.GetObject("fontListBox1.Items184"), resources.GetObject("fontListBox1.Items185"), resources.GetObject("fontListBox1.Items186"), resources.GetObject("fontListBox1.Items187"),
            resources.GetObject("fontListBox1.Items188"), resources.GetObject("fontListBox1.Items189"), resources.GetObject("fontListBox1.Items190"), resources.GetObject("fontListBox1.Items191"),
            resources.GetObject("fontListBox1.Items192"), resources.GetObject("fontListBox1.Items193"), resources.GetObject("fontListBox1.Items194"), resources.GetObject("fontListBox1.Items195"),
            resources.GetObject("fontListBox1.Items196"), resources.GetObject("fontListBox1.Items197"), resources.GetObject("fontListBox1.Items198"), resources.GetObject("fontListBox1.Items199"),
            resources.GetObject("fontListBox1.Items200"), resources.GetObject("fontListBox1.Items201"), resources.GetObject("fontListBox1.Items202"), resources.GetObject("fontListBox1.Items203"),
            resources.GetObject("fontListBox1.Items204"), resources.GetObject("fontListBox1.Items205"), resources.GetObject("fontListBox1.Items206"), resources.GetObject("fontListBox1.Items207"),
            resources.GetObject("fontListBox1.Items208"), resources.GetObject("fontListBox1.Items209"), resources.GetObject("fontListBox1.Items210"), resources.GetObject("fontListBox1.Items211"),
            resources.GetObject("fontListBox1.Items212"), resources.GetObject("fontListBox1.Items213"), resources.GetObject("fontListBox1.Items214"), resources.GetObject("fontListBox1.Items215"),
            resources.GetObject("fontListBox1.Items216"), resources.GetObject("fontListBox1.Items217"), resources.GetObject("fontListBox1.Items218"), resources.GetObject("fontListBox1.Items219"),
            resources.GetObject("fontListBox1.Items220"), resources.GetObject("fontListBox1.Items221"), resources.GetObject("fontListBox1.Items222"), resources.GetObject("fontListBox1.Items223"),
            resources.GetObject("fontListBox1.Items224"), resources.GetObject("fontListBox1.Items225"), resources.GetObject("fontListBox1.Items226"), resources.GetObject("fontListBox1.Items227"),
            resources.GetObject("fontListBox1.Items228"), resources.GetObject("fontListBox1.Items229"), resources.GetObject("fontListBox1.Items230"), resources.GetObject("fontListBox1.Items231"),
            resources.GetObject("fontListBox1.Items232"), resources.GetObject("fontListBox1.Items233"), resources.GetObject("fontListBox1.Items234"), resources.GetObject("fontListBox1.Items235"),
            resources.GetObject("fontListBox1.Items236"), resources.GetObject("fontListBox1.Items237"), resources.GetObject("fontListBox1.Items238"), resources.GetObject("fontListBox1.Items239"),
            resources.GetObject("fontListBox1.Items240"), resources.GetObject("fontListBox1.Items241"), resources.GetObject("fontListBox1.Items242"), resources.GetObject("fontListBox1.Items243"),
            resources.GetObject("fontListBox1.Items244"), resources.GetObject("fontListBox1.Items245"), resources.GetObject("fontListBox1.Items246"), resources.GetObject("fontListBox1.Items247"),
            resources.GetObject("fontListBox1.Items248"), resources.GetObject("fontListBox1.Items249"), resources.GetObject("fontListBox1.Items250"), resources.GetObject("fontListBox1.Items251"),
            resources.GetObject("fontListBox1.Items252"), resources.GetObject("fontListBox1.Items253"), resources.GetObject("fontListBox1.Items254"), resources.GetObject("fontListBox1.Items255"),
            resources.GetObject("fontListBox1.Items256"), resources.GetObject("fontListBox1.Items257"), resources.GetObject("fontListBox1.Items258"), resources.GetObject("fontListBox1.Items259"),
            resources.GetObject("fontListBox1.Items260"), resources.GetObject("fontListBox1.Items261"), resources.GetObject("fontListBox1.Items262"), resources.GetObject("fontListBox1.Items263"),
            resources.GetObject("fontListBox1.Items264"), resources.GetObject("fontListBox1.Items265"), resources.GetObject("fontListBox1.Items266"), resources.GetObject("fontListBox1.Items267"),
            resources.GetObject("fontListBox1.Items268"), resources.GetObject("fontListBox1.Items269"), resources.GetObject("fontListBox1.Items270"), resources.GetObject("fontListBox1.Items271"),
            resources.GetObject("fontListBox1.Items272"), resources.GetObject("fontListBox1.Items273"), resources.GetObject("fontListBox1.Items274"), resources.GetObject("fontListBox1.Items275"),
            resources.GetObject("fontListBox1.Items276"), resources.GetObject("fontListBox1.Items277"), resources.GetObject("fontListBox1.Items278"), resources.GetObject("fontListBox1.Items279"),
            resources.GetObject("fontListBox1.Items280"), resources.GetObject("fontListBox1.Items281"), resources.GetObject("fontListBox1.Items282"), resources.GetObject("fontListBox1.Items283"),
            resources.GetObject("fontListBox1.Items284"), resources.GetObject("fontListBox1.Items285"), resources.GetObject("fontListBox1.Items286"), resources.GetObject("fontListBox1.Items287"),
            resources.GetObject("fontListBox1.Items288"), resources.GetObject("fontListBox1.Items289"), resources.GetObject("fontListBox1.Items290"), resources.GetObject("fontListBox1.Items291"),
            resources.GetObject("fontListBox1.Items292"), resources.GetObject("fontListBox1.Items293"), resources.GetObject("fontListBox1.Items294"), resources.GetObject("fontListBox1.Items295"),
            resources.GetObject("fontListBox1.Items296"), resources.GetObject("fontListBox1.Items297"), resources.GetObject("fontListBox1.Items298"), resources.GetObject("fontListBox1.Items299"),
            resources.GetObject("fontListBox1.Items300"), resources.GetObject("fontListBox1.Items301"), resources.GetObject("fontListBox1.Items302"), resources.GetObject("fontListBox1.Items303"),
            resources.GetObject("fontListBox1.Items304"), resources.GetObject("fontListBox1.Items305"), resources.GetObject("fontListBox1.Items306"), resources.GetObject("fontListBox1.Items307"),
            resources.GetObject("fontListBox1.Items308"), resources.GetObject("fontListBox1.Items309"), resources.GetObject("fontListBox1.Items310"), resources.GetObject("fontListBox1.Items311"),
            resources.GetObject("fontListBox1.Items312"), resources.GetObject("fontListBox1.Items313"), resources.GetObject("fontListBox1.Items314"), resources.GetObject("fontListBox1.Items315"),
            resources.GetObject("fontListBox1.Items316"), resources.GetObject("fontListBox1.Items317"), resources.GetObject("fontListBox1.Items318"), resources.GetObject("fontListBox1.Items319"),
            resources.GetObject("fontListBox1.Items320"), resources.GetObject("fontListBox1.Items321"), resources.GetObject("fontListBox1.Items322"), resources.GetObject("fontListBox1.Items323"),
            resources.GetObject("fontListBox1.Items324"), resources.GetObject("fontListBox1.Items325"), resources.GetObject("fontListBox1.Items326"), resources.GetObject("fontListBox1.Items327"),
            resources.GetObject("fontListBox1.Items328"), resources.GetObject("fontListBox1.Items329"), resources.GetObject("fontListBox1.Items330"), resources.GetObject("fontListBox1.Items331"),
            resources.GetObject("fontListBox1.Items332"), resources.GetObject("fontListBox1.Items333"), resources.GetObject("fontListBox1.Items334"), resources.GetObject("fontListBox1.Items335"),
            resources.GetObject("fontListBox1.Items336"), resources.GetObject("fontListBox1.Items337"), resources.GetObject("fontListBox1.Items338"), resources.GetObject("fontListBox1.Items339"),
            resources.GetObject("fontListBox1.Items340"), resources.GetObject("fontListBox1.Items341"), resources.GetObject("fontListBox1.Items342"), resources.GetObject("fontListBox1.Items343"),
            resources.GetObject("fontListBox1.Items344"), resources.GetObject("fontListBox1.Items345"), resources.GetObject("fontListBox1.Items346"), resources.GetObject("fontListBox1.Items347"),
            resources.GetObject("fontListBox1.Items348"), resources.GetObject("fontListBox1.Items349"), resources.GetObject("fontListBox1.Items350"), resources.GetObject("fontListBox1.Items351"),
            resources.GetObject("fontListBox1.Items352"), resources.GetObject("fontListBox1.Items353"), resources.GetObject("fontListBox1.Items354"), resources.GetObject("fontListBox1.Items355"),
            resources.GetObject("fontListBox1.Items356"), resources.GetObject("fontListBox1.Items357"), resources.GetObject("fontListBox1.Items358"), resources.GetObject("fontListBox1.Items359"),
            resources.GetObject("fontListBox1.Items360"), resources.GetObject("fontListBox1.Items361"), resources.GetObject("fontListBox1.Items362"), resources.GetObject("fontListBox1.Items363"),
            resources.GetObject("fontListBox1.Items364"), resources.GetObject("fontListBox1.Items365"), resources.GetObject("fontListBox1.Items366"), resources.GetObject("fontListBox1.Items367"),
            resources.GetObject("fontListBox1.Items368"), resources.GetObject("fontListBox1.Items369"), resources.GetObject("fontListBox1.Items370"), resources.GetObject("fontListBox1.Items371"),
            resources.GetObject("fontListBox1.Items372"), resources.GetObject("fontListBox1.Items373"), resources.GetObject("fontListBox1.Items374"), resources.GetObject("fontListBox1.Items375"),
            resources.GetObject("fontListBox1.Items376"), resources.GetObject("fontListBox1.Items377"), resources.GetObject("fontListBox1.Items378"), resources.GetObject("fontListBox1.Items379"),
            resources.GetObject("fontListBox1.Items380"), resources.GetObject("fontListBox1.Items381"), resources.GetObject("fontListBox1.Items382"), resources.GetObject("fontListBox1.Items383"),
            resources.GetObject("fontListBox1.Items384"), resources.GetObject("fontListBox1.Items385"), resources.GetObject("fontListBox1.Items386"), resources.GetObject("fontListBox1.Items387"),
            resources.GetObject("fontListBox1.Items388"), resources.GetObject("fontListBox1.Items389"), resources.GetObject("fontListBox1.Items390"), resources.GetObject("fontListBox1.Items391"),
            resources.GetObject("fontListBox1.Items392"), resources.GetObject("fontListBox1.Items393"), resources.GetObject("fontListBox1.Items394"), resources.GetObject("fontListBox1.Items395"),
            resources.GetObject("fontListBox1.Items396"), resources.GetObject("fontListBox1.Items397"), resources.GetObject("fontListBox1.Items398"), resources.GetObject("fontListBox1.Items399"),
            resources.GetObject("fontListBox1.Items400"), resources.GetObject("fontListBox1.Items401"), resources.GetObject("fontListBox1.Items402"), resources.GetObject("fontListBox1.Items403"),
            resources.GetObject("fontListBox1.Items404"), resources.GetObject("fontListBox1.Items405"), resources.GetObject("fontListBox1.Items406"), resources.GetObject("fontListBox1.Items407"),
            resources.GetObject("fontListBox1.Items408"), resources.GetObject("fontListBox1.Items409"), resources.GetObject("fontListBox1.Items410"), resources.GetObject("fontListBox1.Items411"),
            resources.GetObject("fontListBox1.Items412"), resources.GetObject("fontListBox1.Items413"), resources.GetObject("fontListBox1.Items414"), resources.GetObject("fontListBox1.Items415"),
            resources.GetObject("fontListBox1.Items416"), resources.GetObject("fontListBox1.Items417"), resources.GetObject("fontListBox1.Items418"), resources.GetObject("fontListBox1.Items419"),
            resources.GetObject("fontListBox1.Items420"), resources.GetObject("fontListBox1.Items421"), resources.GetObject("fontListBox1.Items422"), resources.GetObject("fontListBox1.Items423"),
            resources.GetObject("fontListBox1.Items424"), resources.GetObject("fontListBox1.Items425"), resources.GetObject("fontListBox1.Items426"), resources.GetObject("fontListBox1.Items427"),
            resources.GetObject("fontListBox1.Items428"), resources.GetObject("fontListBox1.Items429"), resources.GetObject("fontListBox1.Items430"), resources.GetObject("fontListBox1.Items431"),
            resources.GetObject("fontListBox1.Items432"), resources.GetObject("fontListBox1.Items433"), resources.GetObject("fontListBox1.Items434"), resources.GetObject("fontListBox1.Items435"),
            resources.GetObject("fontListBox1.Items436"), resources.GetObject("fontListBox1.Items437"), resources.GetObject("fontListBox1.Items438"), resources.GetObject("fontListBox1.Items439"),
            resources.GetObject("fontListBox1.Items440"), resources.GetObject("fontListBox1.Items441"), resources.GetObject("fontListBox1.Items442"), resources.GetObject("fontListBox1.Items443"),
            resources.GetObject("fontListBox1.Items444"), resources.GetObject("fontListBox1.Items445"), resources.GetObject("fontListBox1.Items446"), resources.GetObject("fontListBox1.Items447"),
            resources.GetObject("fontListBox1.Items448"), resources.GetObject("fontListBox1.Items449"), resources.GetObject("fontListBox1.Items450"), resources.GetObject("fontListBox1.Items451"),
            resources.GetObject("fontListBox1.Items452"), resources.GetObject("fontListBox1.Items453"), resources.GetObject("fontListBox1.Items454"), resources.GetObject("fontListBox1.Items455"),
            resources.GetObject("fontListBox1.Items456"), resources.GetObject("fontListBox1.Items457"), resources.GetObject("fontListBox1.Items458"), resources.GetObject("fontListBox1.Items459"),
            resources.GetObject("fontListBox1.Items460"), resources.GetObject("fontListBox1.Items461"), resources.GetObject("fontListBox1.Items462"), resources.GetObject("fontListBox1.Items463"),
            resources.GetObject("fontListBox1.Items464"), resources.GetObject("fontListBox1.Items465"), resources.GetObject("fontListBox1.Items466"), resources.GetObject("fontListBox1.Items467"),
            resources.GetObject("fontListBox1.Items468"), resources.GetObject("fontListBox1.Items469"), resources.GetObject("fontListBox1.Items470"), resources.GetObject("fontListBox1.Items471"),
            resources.GetObject("fontListBox1.Items472"), resources.GetObject("fontListBox1.Items473"), resources.GetObject("fontListBox1.Items474"), resources.GetObject("fontListBox1.Items475"),
            resources.GetObject("fontListBox1.Items476"), resources.GetObject("fontListBox1.Items477"), resources.GetObject("fontListBox1.Items478"), resources.GetObject("fontListBox1.Items479"),
            resources.GetObject("fontListBox1.Items480"), resources.GetObject("fontListBox1.Items481"), resources.GetObject("fontListBox1.Items482"), resources.GetObject("fontListBox1.Items483"),
            resources.GetObject("fontListBox1.Items484"), resources.GetObject("fontListBox1.Items485"), resources.GetObject("fontListBox1.Items486"), resources.GetObject("fontListBox1.Items487"),
            resources.GetObject("fontListBox1.Items488"), resources.GetObject("fontListBox1.Items489"), resources.GetObject("fontListBox1.Items490"), resources.GetObject("fontListBox1.Items491"),
            resources.GetObject("fontListBox1.Items492"), resources.GetObject("fontListBox1.Items493"), resources.GetObject("fontListBox1.Items494"), resources.GetObject("fontListBox1.Items495"),
            resources.GetObject("fontListBox1.Items496"), resources.GetObject("fontListBox1.Items497"), resources.GetObject("fontListBox1.Items498"), resources.GetObject("fontListBox1.Items499"),
            resources.GetObject("fontListBox1.Items500"), resources.GetObject("fontListBox1.Items501"), resources.GetObject("fontListBox1.Items502"), resources.GetObject("fontListBox1.Items503"),
            resources.GetObject("fontListBox1.Items504"), resources.GetObject("fontListBox1.Items505"), resources.GetObject("fontListBox1.Items506"), resources.GetObject("fontListBox1.Items507"),
            resources.GetObject("fontListBox1.Items508"), resources.GetObject("fontListBox1.Items509"), resources.GetObject("fontListBox1.Items510"), resources.GetObject("fontListBox1.Items511"),
            resources.GetObject("fontListBox1.Items512"), resources.GetObject("fontListBox1.Items513"), resources.GetObject("fontListBox1.Items514"), resources.GetObject("fontListBox1.Items515"),
            resources.GetObject("fontListBox1.Items516"), resources.GetObject("fontListBox1.Items517"), resources.GetObject("fontListBox1.Items518"), resources.GetObject("fontListBox1.Items519"),
            resources.GetObject("fontListBox1.Items520"), resources.GetObject("fontListBox1.Items521"), resources.GetObject("fontListBox1.Items522"), resources.GetObject("fontListBox1.Items523"),
            resources.GetObject("fontListBox1.Items524"), resources.GetObject("fontListBox1.Items525"), resources.GetObject("fontListBox1.Items526"), resources.GetObject("fontListBox1.Items527")});
#endif
            this.fontListBox1.Name = "fontListBox1";
            this.fontListBox1.SelectedIndexChanged += new System.EventHandler(this.fontListBox1_SelectedIndexChanged);
            // 
            // cmdFontUpload
            // 
            resources.ApplyResources(this.cmdFontUpload, "cmdFontUpload");
            this.cmdFontUpload.BorderColor = System.Drawing.Color.FromArgb(31, 255, 255, 255);
            this.cmdFontUpload.BorderRadius = 6;
            this.cmdFontUpload.BorderThickness = 0;
            this.cmdFontUpload.Depth = 0;
            this.cmdFontUpload.Icon = null;
            this.cmdFontUpload.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdFontUpload.Name = "cmdFontUpload";
            this.cmdFontUpload.Primary = false;
            this.cmdFontUpload.UseVisualStyleBackColor = true;
            this.cmdFontUpload.Click += new System.EventHandler(this.cmdFontUpload_Click);
            // 
            // NGFontInstaller
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdFontUpload);
            this.Controls.Add(this.fontListBox1);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.cmdDeleteFont);
            this.Controls.Add(this.cmdChangeFont);
            this.Controls.Add(this.pdFont);
            this.Controls.Add(this.cmdAbort);
            this.Controls.Add(this.pdFontlist);
            this.Controls.Add(this.nmFontNr);
            this.Controls.Add(this.lbFontNr);
            this.Controls.Add(this.txtFontname);
            this.Controls.Add(this.lbDisplayFont);
            this.Controls.Add(this.lbFontname);
            this.Controls.Add(this.cmdAddFont);
            this.Controls.Add(this.cmdGetFonts);
            this.Controls.Add(this.lstViewFonts);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NGFontInstaller";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Sizable = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NGFontInstaller_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.nmFontNr)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lstViewFonts;
        private System.Windows.Forms.ColumnHeader colNr;
        private System.Windows.Forms.ColumnHeader colFontname;
        private System.Windows.Forms.ColumnHeader colFontfile;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdGetFonts;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdAddFont;
        private System.Windows.Forms.ImageList imageList1;
        private MaterialSkinPlus.Controls.MaterialLabel lbFontname;
        private MaterialSkinPlus.Controls.MaterialLabel lbDisplayFont;
        private System.Windows.Forms.TextBox txtFontname;
        private MaterialSkinPlus.Controls.MaterialLabel lbFontNr;
        private System.Windows.Forms.NumericUpDown nmFontNr;
        private PrinterDriverDLL.Components.UserControls.PropertyDivisor pdFontlist;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdAbort;
        private PrinterDriverDLL.Components.UserControls.PropertyDivisor pdFont;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdChangeFont;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdDeleteFont;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdSave;
        private WELBEVEX.WELBEVEXResources.HelpWrappers.FontListBox fontListBox1;
        private MaterialSkinPlus.Controls.MaterialFlatButton cmdFontUpload;
    }
}
