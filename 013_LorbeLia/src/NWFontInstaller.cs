using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Tortalin.Common.Logging;
using LorbeLia.HelpWrappers;
using LorbeLia.LorbeLiaResources;
using LorbeLia.TPModels;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using PrinterDriverDLL.Components.UserControls;
using MaterialSkinPlus.Controls;
using MaterialSkin.Controls;
using static PrinterDriverDLL.Components.PrivateFont;
using WELBEVEX.WELBEVEXResources.HelpWrappers;

namespace LorbeLia
{
    public class NWFontInstaller : CustomMaterialRoundedForm
    {
        #region Construction and Destruction

        public NWFontInstaller()
        {
            InitializeComponent();
        }

        public NWFontInstaller(PrinterDriver driver)
        {
            try
            {
                InitializeComponent();
                // Printer-side buttons start hidden and are shown only once a connected driver is
                // confirmed below.
                cmdFontUpload.Visible = false;
                cmdGetFonts.Visible = false;
                cmdDelAllFonts.Visible = false;
                cmdActivateFont.Visible = false;
                _driver = driver;
                _printerConfig = new PrinterConfig(SettingsProxy.GetInst().PrinterName);
                // The exact type is compared, so a subclass of NWIMMLIPD takes the general path.
                if (driver.GetType() == typeof(NWIMMLIPD))
                {
                    cmdActivateFont.Visible = true;
                    // NWIMMLIPD allows numbers from 6; the designer default range is 8 to 99. The
                    // reset in SetTxtBoxes follows whichever minimum is set here.
                    nmFontNr.Minimum = 6;
                    nmFontNr.Value = 6;
                    // Activation talks to the printer, so the button stays disabled without a live
                    // connection.
                    cmdActivateFont.Enabled = _driver != null && _driver.IsConnected;
                }
                if (_driver != null && _driver.IsConnected)
                {
                    cmdFontUpload.Visible = true;
                    cmdGetFonts.Visible = true;
                    cmdDelAllFonts.Visible = true;
                }
                LoadFonts();
                // If the saved configuration holds no fonts, the list is read from the printer
                // instead, quietly so no message box appears while the dialog opens.
                if (lstViewFonts.Items.Count < 1)
                {
                    LoadPrinterFonts(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(LorbeLiaRes.MsgErrorFontInstallerLoad, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Construction and Destruction

        #region Properties

        public List<InstalledFontObj> Fonts { get; private set; } = new List<InstalledFontObj>();

        #endregion Properties

        #region Methods

        /// <summary>
        /// Clears the input fields for the next entry. The number goes back to the current minimum:
        /// 6 for NWIMMLIPD, otherwise 8.
        /// </summary>
        private void SetTxtBoxes()
        {
            try
            {
                nmFontNr.Value = nmFontNr.Minimum;
                txtFontname.Text = "";
                txtFontname.Focus();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        /// <summary>
        /// ShowFonts runs in finally, so the list view is rebuilt even when loading the
        /// configuration fails.
        /// </summary>
        private void LoadFonts()
        {
            try
            {
                _printerConfig.LoadPrinterConfig();
                Fonts = _printerConfig.InstalledFonts;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(LorbeLiaRes.MsgErrorFontInstallerLoad, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                ShowFonts();
            }
        }

        private void ChangeFont()
        {
            try
            {
                if (IsFontItemSelected())
                {
                    // The entry is left out while its own number is checked, so keeping it is no duplicate.
                    var font = Fonts[_indexFont];
                    Fonts.RemoveAt(_indexFont);
                    try
                    {
                        if (CheckFont())
                        {
                            font.Nr = nmFontNr.Value.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                            font.Fontname = txtFontname.Text;
                            SetTxtBoxes();
                        }
                    }
                    finally
                    {
                        Fonts.Insert(_indexFont, font);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(LorbeLiaRes.MsgErrorFontInstallerChangeFont, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                ShowFonts();
            }
        }

        private void DeleteFont()
        {
            try
            {
                if (!IsFontItemSelected())
                    return;
                var i = Convert.ToInt32(Fonts[_indexFont].Nr);
                // Low numbers are kept: below 5 on NWIMMLIPD, below 8 on other drivers. Such
                // entries silently stay in the list.
                if (_driver.GetType() == typeof(NWIMMLIPD) && i < 5) return;
                if (_driver.GetType() != typeof(NWIMMLIPD) && i < 8) return;
                if (IsFontItemSelected())
                {
                    Fonts.RemoveAt(_indexFont);
                    SetTxtBoxes();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(LorbeLiaRes.MsgErrorFontInstallerDeleteFont, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                ShowFonts();
            }
        }

        /// <summary>
        /// Copies the focused entry into the input fields. Any failure, such as a number outside
        /// the NumericUpDown range, is ignored, so the fields keep their old values.
        /// </summary>
        private void ShowFont()
        {
            try
            {
                if (IsFontItemSelected())
                {
                    nmFontNr.Value = Convert.ToInt32(Fonts[_indexFont].Nr);
                    txtFontname.Text = Fonts[_indexFont].Fontname;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true only for a non-empty trimmed name whose number is not already in use. The
        /// trimmed text is written back to the box, so callers read the cleaned name.
        /// </summary>
        private bool CheckFont()
        {
            try
            {
                var bOK = true;
                txtFontname.Text = txtFontname.Text.Trim();

                if (txtFontname.Text == "")
                {
                    MessageBox.Show(LorbeLiaRes.MsgInfoNoName, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtFontname.Focus();
                    return false;
                }

                // The number is padded to two digits to match how AddFont stores Nr, for example 8
                // becomes "08". Stored numbers are padded the same way before comparing.
                var sNr = nmFontNr.Value.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                foreach (InstalledFontObj font in Fonts)
                {
                    if (font.Nr.PadLeft(2, '0') == sNr)
                    {
                        bOK = false;
                    }
                }

                if (!bOK)
                {
                    MessageBox.Show(LorbeLiaRes.MsgInfoFontInstallerNrExist + "\n" + LorbeLiaRes.MsgInfoFontInstallerNrChooseAnother, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    nmFontNr.Focus();
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                return false;
            }
        }

        /// <summary>
        /// Stores the focused row in _indexFont as a side effect. The row must also exist in Fonts,
        /// because the view and the list can differ after a failed rebuild.
        /// </summary>
        private bool IsFontItemSelected()
        {
            try
            {
                bool bIsSelected = false;
                if (lstViewFonts.FocusedItem != null)
                {
                    _indexFont = lstViewFonts.FocusedItem.Index;
                    if ((_indexFont + 1) <= Fonts.Count)
                    {
                        bIsSelected = true;
                    }
                }
                else
                {
                    // With nothing focused, the input fields are reset.
                    SetTxtBoxes();
                }
                return bIsSelected;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the whole list view from Fonts. The row whose file name is a case-insensitive
        /// prefix of the printer's current font is preselected.
        /// </summary>
        private void ShowFonts()
        {
            try
            {
                string sCurrentFontFileName = "";
                // Only a connected NWIMMLIPD driver reports a current font. Otherwise the name
                // stays empty and no row is preselected by it.
                if (_driver != null && _driver.GetType() == typeof(NWIMMLIPD) && _driver.IsConnected)
                {
                    sCurrentFontFileName = ((NWPrinterDriver)_driver).CurrentPrinterFont;
                }
                // Clear removes the column headers as well as the items, so the three columns are
                // added back before filling.
                lstViewFonts.Clear();

                lstViewFonts.Columns.Add(colNr);
                lstViewFonts.Columns.Add(colFontname);
                lstViewFonts.Columns.Add(colFontfile);

                if (Fonts != null)
                {
                    if (Fonts.Count > 0)
                    {
                        foreach (InstalledFontObj font in Fonts)
                        {
                            try
                            {
                                // The key keeps the raw Nr, while the shown text is padded to two
                                // digits, for example "8" shows as "08".
                                var item = new ListViewItem(font.Nr.PadLeft(2, '0')) { Name = font.Nr };
                                item.SubItems.Add(font.Fontname);
                                if (sCurrentFontFileName.ToLower().StartsWith(font.Fontfile.ToLower(), StringComparison.Ordinal))
                                {
                                    item.Selected = true;
                                }

                                // The third column holds the file name without ".ttf".
                                // cmdActivateFont_Click reads this column back.
                                item.SubItems.Add(font.Fontfile.Replace(".ttf", ""));
                                item.ImageIndex = 2;
                                item.ToolTipText = font.Fontname;
                                lstViewFonts.Items.Add(item);
                            }
                            catch (Exception x)
                            {
                                // A bad entry is logged and skipped, so the remaining fonts still
                                // appear.
                                Logger.LogInfo(x + ": ", new Dictionary<string, object> { { "type", ToString() }, { "topic", x } });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(LorbeLiaRes.MsgErrorFontInstallerShowFonts, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void fontListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            Font selected = (Font)fontListBox1.SelectedItem;
            txtFontname.Text = selected.Name;
        }

        /// <summary>
        /// The dialog closes whether the save succeeds or not. On failure an error is shown first.
        /// </summary>
        private void SaveFonts()
        {
            try
            {
                _printerConfig.InstalledFonts = Fonts;
                _printerConfig.SavePrinterConfig();
                // Resets the driver's font list after the new configuration is saved.
                _driver.SupportedFonts = null;
                Close();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(LorbeLiaRes.MsgErrorFontInstallerSaveFonts, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        #endregion Methods

        #region EventHandlers

        private void lstViewFonts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ShowFont();
        }

        private void cmdAddFont_Click(object sender, EventArgs e)
        {
            AddFont();
        }

        private void cmdChangeFont_Click(object sender, EventArgs e)
        {
            ChangeFont();
        }

        private void cmdDeleteFont_Click(object sender, EventArgs e)
        {
            DeleteFont();
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            SaveFonts();
        }

        private void cmdAbort_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Escape closes without saving, and Return saves and closes.
        /// </summary>
        private void NGFontInstaller_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
            else if (e.KeyData == Keys.Return)
            {
                SaveFonts();
            }
        }

        private void btnFontUpload_Click(object sender, EventArgs e)
        {
            // The upload starts only after the user confirms the warning and picks an existing
            // .ttf file. It uses the number currently in nmFontNr.
            if (MessageBox.Show(LorbeLiaRes.txtFontUploadMessage, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                string sFontFile = ShowOpenFileDialog("ttf");
                if (sFontFile != "" && File.Exists(sFontFile))
                {
                    // The form is disabled while the font is sent, so no other command can start
                    // during the transfer.
                    Enabled = false;
                    try
                    {
                        ((NWPrinterDriver)_driver).SendFont((int)nmFontNr.Value, sFontFile);
                    }
                    finally
                    {
                        Enabled = true;
                    }
                    MessageBox.Show(this, @"Upload ok", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The list is read back from the printer so the uploaded font shows up. This
                    // path shows the "list updated" message.
                    cmdGetFonts_Click(this, null);
                }
            }
        }

        private string ShowOpenFileDialog(string sExt)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog { AddExtension = true, FileName = "" };
                if (sExt == "ttf")
                {
                    openFileDialog.DefaultExt = "ttf";
                    openFileDialog.Filter = "True Type Font (*.ttf)|*.ttf";
                }
                return openFileDialog.ShowDialog() == DialogResult.OK && openFileDialog.FileName.Length > 0 ? (openFileDialog.FileName) : ("");
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                return "";
            }
        }

        private void cmdGetFonts_Click(object sender, EventArgs e)
        {
            LoadPrinterFonts();
        }

        /// <summary>
        /// Replaces Fonts with what the printer reports. It does nothing to the list when the
        /// driver is missing or disconnected, but still shows the message unless quiet is set.
        /// </summary>
        private void LoadPrinterFonts(bool quiet = false)
        {
            if (_driver != null)
            {
                if (_driver.IsConnected)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Fonts.Clear();
                    if (_driver.GetType() == typeof(NWIMMLIPD))
                    {
                        Dictionary<string, string> fontoverview = ((NWPrinterDriver)_driver).InternalFontNames();
                        // On NWIMMLIPD, fonts are numbered from 1 in the order the printer returns
                        // them. Display names come from InternalFontNames when the file is listed
                        // there, otherwise from the file name without ".ttf".
                        int i = 1;
                        foreach (string s in ((NWPrinterDriver)_driver).RequestYL())
                        {
                            InstalledFontObj installedFont = new InstalledFontObj
                            {
                                Fontfile = s,
                                Fontname = s.Replace(".ttf", ""),
                                Nr = i.ToString()
                            };
                            if (fontoverview.ContainsKey(installedFont.Fontfile))
                            {
                                installedFont.Fontname = fontoverview[installedFont.Fontfile];
                            }
                            Fonts.Add(installedFont);
                            i++;
                        }
                    }
                    else
                    {
                        int iAll = 0;
                        // On other drivers, only every second reply entry (positions 1, 3, 5, ...)
                        // is taken as a font, numbered from 8. Example: a reply of a, b, c, d
                        // gives b as 8 and d as 9.
                        int i = 8;
                        foreach (string s in ((NWPrinterDriver)_driver).RequestYL())
                        {
                            if (iAll > 0 && iAll % 2 != 0)
                            {
                                InstalledFontObj installedFont = new InstalledFontObj
                                {
                                    Fontfile = s,
                                    Fontname = s,
                                    Nr = i.ToString()
                                };
                                Fonts.Add(installedFont);
                                i++;
                            }
                            iAll++;
                        }
                    }
                    ShowFonts();
                }
            }
            Cursor.Current = Cursors.Default;
            if (!quiet)
            {
                MessageBox.Show(this, LorbeLiaRes.txtFontlistActualized);
            }
        }

        /// <summary>
        /// After confirmation, the fonts on the printer are deleted and the list is read back
        /// quietly. Fonts is cleared first, so the view stays empty if the printer returns nothing.
        /// </summary>
        private void DelAllFonts_Click(object sender, EventArgs e)
        {
            if (_driver != null)
            {
                if (_driver.IsConnected)
                {
                    if (MessageBox.Show(LorbeLiaRes.txtDeleteAllFonts, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        Enabled = false;
                        try
                        {
                            ((NWPrinterDriver)_driver).RequestYD();
                            Fonts.Clear();
                        }
                        finally
                        {
                            Enabled = true;
                            Cursor.Current = Cursors.Default;
                        }
                        LoadPrinterFonts(true);
                        ShowFonts();
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        #endregion EventHandlers

        private void AddFont()
        {
            try
            {
                if (CheckFont())
                {
                    // The name entered in the box is used as both display name and file name
                    // unless the driver-specific conversion below replaces the file name.
                    InstalledFontObj font = new InstalledFontObj { Nr = nmFontNr.Value.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), Fontname = txtFontname.Text, Fontfile = txtFontname.Text };

                    if (_driver != null && _driver.GetType() == typeof(NWIMMLIPD))
                    {
                        Font newFont = FontChecker.GetFont(txtFontname.Text, 10, FontStyle.Regular);
                        font.Fontfile = newFont.FontFamily.Name; //** Konvert font name to Internal PrinterFontName!
                    }
                    Fonts.Add(font);
                    SetTxtBoxes();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(LorbeLiaRes.MsgErrorFontInstallerAddFont, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                ShowFonts();
            }
        }

        /// <summary>
        /// The file name comes from the third column of the focused row, not from Fonts. A missing
        /// column, no selection, or a false result from the driver shows the error and leaves the
        /// list unchanged.
        /// </summary>
        private void cmdActivateFont_Click(object sender, EventArgs e)
        {
            var bSet = false;
            Cursor.Current = Cursors.WaitCursor;
            if (_driver != null && _driver.IsConnected && IsFontItemSelected() && lstViewFonts.FocusedItem != null)
            {
                if (lstViewFonts.FocusedItem.SubItems.Count > 2)
                    bSet = ((NWPrinterDriver)_driver).ActivateFont(lstViewFonts.FocusedItem.SubItems[2].Text);
            }
            if (!bSet)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(LorbeLiaRes.MsgErrorFontInstallerChangeFont, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The list is rebuilt so the newly active font becomes the preselected row.
            ShowFonts();
            Cursor.Current = Cursors.Default;
            MessageBox.Show(LorbeLiaRes.MsgInfoFontSetted, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #region Designer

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWFontInstaller));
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
            this.cmdDelAllFonts = new MaterialSkinPlus.Controls.MaterialFlatButton();
            this.cmdActivateFont = new MaterialSkinPlus.Controls.MaterialFlatButton();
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
            this.lbFontname.Depth = 0;
            this.lbFontname.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lbFontname.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbFontname.Name = "lbFontname";
            // 
            // lbDisplayFont
            // 
            resources.ApplyResources(this.lbDisplayFont, "lbDisplayFont");
            this.lbDisplayFont.Depth = 0;
            this.lbDisplayFont.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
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
            this.lbFontNr.Depth = 0;
            this.lbFontNr.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lbFontNr.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.lbFontNr.Name = "lbFontNr";
            // 
            // nmFontNr
            // 
            resources.ApplyResources(this.nmFontNr, "nmFontNr");
            this.nmFontNr.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nmFontNr.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nmFontNr.Name = "nmFontNr";
            this.nmFontNr.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // cmdAbort
            // 
            resources.ApplyResources(this.cmdAbort, "cmdAbort");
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
            resources.GetObject("fontListBox1.Items"),
            resources.GetObject("fontListBox1.Items1"),
            resources.GetObject("fontListBox1.Items2"),
            resources.GetObject("fontListBox1.Items3"),
            resources.GetObject("fontListBox1.Items4"),
            resources.GetObject("fontListBox1.Items5"),
            resources.GetObject("fontListBox1.Items6"),
            resources.GetObject("fontListBox1.Items7"),
            resources.GetObject("fontListBox1.Items8"),
            resources.GetObject("fontListBox1.Items9"),
            resources.GetObject("fontListBox1.Items10"),
            resources.GetObject("fontListBox1.Items11"),
            resources.GetObject("fontListBox1.Items12"),
            resources.GetObject("fontListBox1.Items13"),
            resources.GetObject("fontListBox1.Items14"),
            resources.GetObject("fontListBox1.Items15"),
            resources.GetObject("fontListBox1.Items16"),
            resources.GetObject("fontListBox1.Items17"),
            resources.GetObject("fontListBox1.Items18"),
            resources.GetObject("fontListBox1.Items19"),
            resources.GetObject("fontListBox1.Items20"),
            resources.GetObject("fontListBox1.Items21"),
            resources.GetObject("fontListBox1.Items22"),
            resources.GetObject("fontListBox1.Items23"),
            resources.GetObject("fontListBox1.Items24"),
            resources.GetObject("fontListBox1.Items25"),
            resources.GetObject("fontListBox1.Items26"),
            resources.GetObject("fontListBox1.Items27"),
            resources.GetObject("fontListBox1.Items28"),
            resources.GetObject("fontListBox1.Items29"),
            resources.GetObject("fontListBox1.Items30"),
            resources.GetObject("fontListBox1.Items31"),
            resources.GetObject("fontListBox1.Items32"),
            resources.GetObject("fontListBox1.Items33"),
            resources.GetObject("fontListBox1.Items34"),
            resources.GetObject("fontListBox1.Items35"),
            resources.GetObject("fontListBox1.Items36"),
            resources.GetObject("fontListBox1.Items37"),
            resources.GetObject("fontListBox1.Items38"),
            resources.GetObject("fontListBox1.Items39"),
            resources.GetObject("fontListBox1.Items40"),
            resources.GetObject("fontListBox1.Items41"),
            resources.GetObject("fontListBox1.Items42"),
            resources.GetObject("fontListBox1.Items43"),
            resources.GetObject("fontListBox1.Items44"),
            resources.GetObject("fontListBox1.Items45"),
            resources.GetObject("fontListBox1.Items46"),
            resources.GetObject("fontListBox1.Items47"),
            resources.GetObject("fontListBox1.Items48"),
            resources.GetObject("fontListBox1.Items49"),
            resources.GetObject("fontListBox1.Items50"),
            resources.GetObject("fontListBox1.Items51"),
            resources.GetObject("fontListBox1.Items52"),
            resources.GetObject("fontListBox1.Items53"),
            resources.GetObject("fontListBox1.Items54"),
            resources.GetObject("fontListBox1.Items55"),
            resources.GetObject("fontListBox1.Items56"),
            resources.GetObject("fontListBox1.Items57"),
            resources.GetObject("fontListBox1.Items58"),
            resources.GetObject("fontListBox1.Items59"),
            resources.GetObject("fontListBox1.Items60"),
            resources.GetObject("fontListBox1.Items61"),
            resources.GetObject("fontListBox1.Items62"),
            resources.GetObject("fontListBox1.Items63"),
            resources.GetObject("fontListBox1.Items64"),
            resources.GetObject("fontListBox1.Items65"),
            resources.GetObject("fontListBox1.Items66"),
            resources.GetObject("fontListBox1.Items67"),
            resources.GetObject("fontListBox1.Items68"),
            resources.GetObject("fontListBox1.Items69"),
            resources.GetObject("fontListBox1.Items70"),
            resources.GetObject("fontListBox1.Items71"),
            resources.GetObject("fontListBox1.Items72"),
            resources.GetObject("fontListBox1.Items73"),
            resources.GetObject("fontListBox1.Items74"),
            resources.GetObject("fontListBox1.Items75"),
            resources.GetObject("fontListBox1.Items76"),
            resources.GetObject("fontListBox1.Items77"),
            resources.GetObject("fontListBox1.Items78"),
            resources.GetObject("fontListBox1.Items79"),
            resources.GetObject("fontListBox1.Items80"),
            resources.GetObject("fontListBox1.Items81"),
            resources.GetObject("fontListBox1.Items82"),
            resources.GetObject("fontListBox1.Items83"),
            resources.GetObject("fontListBox1.Items84"),
            resources.GetObject("fontListBox1.Items85"),
            resources.GetObject("fontListBox1.Items86"),
            resources.GetObject("fontListBox1.Items87"),
            resources.GetObject("fontListBox1.Items88"),
            resources.GetObject("fontListBox1.Items89"),
            resources.GetObject("fontListBox1.Items90"),
            resources.GetObject("fontListBox1.Items91"),
            resources.GetObject("fontListBox1.Items92"),
            resources.GetObject("fontListBox1.Items93"),
            resources.GetObject("fontListBox1.Items94"),
            resources.GetObject("fontListBox1.Items95"),
            resources.GetObject("fontListBox1.Items96"),
            resources.GetObject("fontListBox1.Items97"),
            resources.GetObject("fontListBox1.Items98"),
            resources.GetObject("fontListBox1.Items99"),
            resources.GetObject("fontListBox1.Items100"),
            resources.GetObject("fontListBox1.Items101"),
            resources.GetObject("fontListBox1.Items102"),
            resources.GetObject("fontListBox1.Items103"),
            resources.GetObject("fontListBox1.Items104"),
            resources.GetObject("fontListBox1.Items105"),
            resources.GetObject("fontListBox1.Items106"),
            resources.GetObject("fontListBox1.Items107"),
            resources.GetObject("fontListBox1.Items108"),
            resources.GetObject("fontListBox1.Items109"),
            resources.GetObject("fontListBox1.Items110"),
            resources.GetObject("fontListBox1.Items111"),
            resources.GetObject("fontListBox1.Items112"),
            resources.GetObject("fontListBox1.Items113"),
            resources.GetObject("fontListBox1.Items114"),
            resources.GetObject("fontListBox1.Items115"),
            resources.GetObject("fontListBox1.Items116"),
            resources.GetObject("fontListBox1.Items117"),
            resources.GetObject("fontListBox1.Items118"),
            resources.GetObject("fontListBox1.Items119"),
            resources.GetObject("fontListBox1.Items120"),
            resources.GetObject("fontListBox1.Items121"),
            resources.GetObject("fontListBox1.Items122"),
            resources.GetObject("fontListBox1.Items123"),
            resources.GetObject("fontListBox1.Items124"),
            resources.GetObject("fontListBox1.Items125"),
            resources.GetObject("fontListBox1.Items126"),
            resources.GetObject("fontListBox1.Items127"),
            resources.GetObject("fontListBox1.Items128"),
            resources.GetObject("fontListBox1.Items129"),
            resources.GetObject("fontListBox1.Items130"),
            resources.GetObject("fontListBox1.Items131"),
            resources.GetObject("fontListBox1.Items132"),
            resources.GetObject("fontListBox1.Items133"),
            resources.GetObject("fontListBox1.Items134"),
            resources.GetObject("fontListBox1.Items135"),
            resources.GetObject("fontListBox1.Items136"),
            resources.GetObject("fontListBox1.Items137"),
            resources.GetObject("fontListBox1.Items138"),
            resources.GetObject("fontListBox1.Items139"),
            resources.GetObject("fontListBox1.Items140"),
            resources.GetObject("fontListBox1.Items141"),
            resources.GetObject("fontListBox1.Items142"),
            resources.GetObject("fontListBox1.Items143"),
            resources.GetObject("fontListBox1.Items144"),
            resources.GetObject("fontListBox1.Items145"),
            resources.GetObject("fontListBox1.Items146"),
            resources.GetObject("fontListBox1.Items147"),
            resources.GetObject("fontListBox1.Items148"),
            resources.GetObject("fontListBox1.Items149"),
            resources.GetObject("fontListBox1.Items150"),
            resources.GetObject("fontListBox1.Items151"),
            resources.GetObject("fontListBox1.Items152"),
            resources.GetObject("fontListBox1.Items153"),
            resources.GetObject("fontListBox1.Items154"),
            resources.GetObject("fontListBox1.Items155"),
            resources.GetObject("fontListBox1.Items156"),
            resources.GetObject("fontListBox1.Items157"),
            resources.GetObject("fontListBox1.Items158"),
            resources.GetObject("fontListBox1.Items159"),
            resources.GetObject("fontListBox1.Items160"),
            resources.GetObject("fontListBox1.Items161"),
            resources.GetObject("fontListBox1.Items162"),
            resources.GetObject("fontListBox1.Items163"),
            resources.GetObject("fontListBox1.Items164"),
            resources.GetObject("fontListBox1.Items165"),
            resources.GetObject("fontListBox1.Items166"),
            resources.GetObject("fontListBox1.Items167"),
            resources.GetObject("fontListBox1.Items168"),
            resources.GetObject("fontListBox1.Items169"),
            resources.GetObject("fontListBox1.Items170"),
            resources.GetObject("fontListBox1.Items171"),
            resources.GetObject("fontListBox1.Items172"),
            resources.GetObject("fontListBox1.Items173"),
            resources.GetObject("fontListBox1.Items174"),
            resources.GetObject("fontListBox1.Items175"),
            resources.GetObject("fontListBox1.Items176"),
            resources.GetObject("fontListBox1.Items177"),
            resources.GetObject("fontListBox1.Items178"),
            resources.GetObject("fontListBox1.Items179"),
            resources.GetObject("fontListBox1.Items180"),
            resources.GetObject("fontListBox1.Items181"),
            resources.GetObject("fontListBox1.Items182"),
            resources.GetObject("fontListBox1.Items183"),
            resources.GetObject("fontListBox1.Items184"),
            resources.GetObject("fontListBox1.Items185"),
            resources.GetObject("fontListBox1.Items186"),
            resources.GetObject("fontListBox1.Items187"),
            resources.GetObject("fontListBox1.Items188"),
            resources.GetObject("fontListBox1.Items189"),
            resources.GetObject("fontListBox1.Items190"),
            resources.GetObject("fontListBox1.Items191"),
            resources.GetObject("fontListBox1.Items192"),
            resources.GetObject("fontListBox1.Items193"),
            resources.GetObject("fontListBox1.Items194"),
            resources.GetObject("fontListBox1.Items195"),
            resources.GetObject("fontListBox1.Items196"),
            resources.GetObject("fontListBox1.Items197"),
            resources.GetObject("fontListBox1.Items198"),
            resources.GetObject("fontListBox1.Items199"),
            resources.GetObject("fontListBox1.Items200"),
            resources.GetObject("fontListBox1.Items201"),
            resources.GetObject("fontListBox1.Items202"),
            resources.GetObject("fontListBox1.Items203"),
            resources.GetObject("fontListBox1.Items204"),
            resources.GetObject("fontListBox1.Items205"),
            resources.GetObject("fontListBox1.Items206"),
            resources.GetObject("fontListBox1.Items207"),
            resources.GetObject("fontListBox1.Items208"),
            resources.GetObject("fontListBox1.Items209"),
            resources.GetObject("fontListBox1.Items210"),
            resources.GetObject("fontListBox1.Items211"),
            resources.GetObject("fontListBox1.Items212"),
            resources.GetObject("fontListBox1.Items213"),
            resources.GetObject("fontListBox1.Items214"),
            resources.GetObject("fontListBox1.Items215"),
            resources.GetObject("fontListBox1.Items216"),
            resources.GetObject("fontListBox1.Items217"),
            resources.GetObject("fontListBox1.Items218"),
            resources.GetObject("fontListBox1.Items219"),
            resources.GetObject("fontListBox1.Items220"),
            resources.GetObject("fontListBox1.Items221"),
            resources.GetObject("fontListBox1.Items222"),
            resources.GetObject("fontListBox1.Items223"),
            resources.GetObject("fontListBox1.Items224"),
            resources.GetObject("fontListBox1.Items225"),
            resources.GetObject("fontListBox1.Items226"),
            resources.GetObject("fontListBox1.Items227"),
            resources.GetObject("fontListBox1.Items228"),
            resources.GetObject("fontListBox1.Items229"),
            resources.GetObject("fontListBox1.Items230"),
            resources.GetObject("fontListBox1.Items231"),
            resources.GetObject("fontListBox1.Items232"),
            resources.GetObject("fontListBox1.Items233"),
            resources.GetObject("fontListBox1.Items234"),
            resources.GetObject("fontListBox1.Items235"),
            resources.GetObject("fontListBox1.Items236"),
            resources.GetObject("fontListBox1.Items237"),
            resources.GetObject("fontListBox1.Items238"),
            resources.GetObject("fontListBox1.Items239"),
            resources.GetObject("fontListBox1.Items240"),
            resources.GetObject("fontListBox1.Items241"),
            resources.GetObject("fontListBox1.Items242"),
            resources.GetObject("fontListBox1.Items243"),
            resources.GetObject("fontListBox1.Items244"),
            resources.GetObject("fontListBox1.Items245"),
            resources.GetObject("fontListBox1.Items246"),
            resources.GetObject("fontListBox1.Items247"),
            resources.GetObject("fontListBox1.Items248"),
            resources.GetObject("fontListBox1.Items249"),
            resources.GetObject("fontListBox1.Items250"),
            resources.GetObject("fontListBox1.Items251"),
            resources.GetObject("fontListBox1.Items252"),
            resources.GetObject("fontListBox1.Items253"),
            resources.GetObject("fontListBox1.Items254"),
            resources.GetObject("fontListBox1.Items255"),
            resources.GetObject("fontListBox1.Items256"),
            resources.GetObject("fontListBox1.Items257"),
            resources.GetObject("fontListBox1.Items258"),
            resources.GetObject("fontListBox1.Items259"),
            resources.GetObject("fontListBox1.Items260"),
            resources.GetObject("fontListBox1.Items261"),
            resources.GetObject("fontListBox1.Items262"),
            resources.GetObject("fontListBox1.Items263"),
            resources.GetObject("fontListBox1.Items264"),
            resources.GetObject("fontListBox1.Items265"),
            resources.GetObject("fontListBox1.Items266"),
            resources.GetObject("fontListBox1.Items267"),
            resources.GetObject("fontListBox1.Items268"),
            resources.GetObject("fontListBox1.Items269"),
            resources.GetObject("fontListBox1.Items270"),
            resources.GetObject("fontListBox1.Items271"),
            resources.GetObject("fontListBox1.Items272"),
            resources.GetObject("fontListBox1.Items273"),
            resources.GetObject("fontListBox1.Items274"),
            resources.GetObject("fontListBox1.Items275"),
            resources.GetObject("fontListBox1.Items276"),
            resources.GetObject("fontListBox1.Items277"),
            resources.GetObject("fontListBox1.Items278"),
            resources.GetObject("fontListBox1.Items279"),
            resources.GetObject("fontListBox1.Items280"),
            resources.GetObject("fontListBox1.Items281"),
            resources.GetObject("fontListBox1.Items282"),
            resources.GetObject("fontListBox1.Items283"),
            resources.GetObject("fontListBox1.Items284"),
            resources.GetObject("fontListBox1.Items285"),
            resources.GetObject("fontListBox1.Items286"),
            resources.GetObject("fontListBox1.Items287"),
            resources.GetObject("fontListBox1.Items288"),
            resources.GetObject("fontListBox1.Items289"),
            resources.GetObject("fontListBox1.Items290"),
            resources.GetObject("fontListBox1.Items291"),
            resources.GetObject("fontListBox1.Items292"),
            resources.GetObject("fontListBox1.Items293"),
            resources.GetObject("fontListBox1.Items294"),
            resources.GetObject("fontListBox1.Items295"),
            resources.GetObject("fontListBox1.Items296"),
            resources.GetObject("fontListBox1.Items297"),
            resources.GetObject("fontListBox1.Items298"),
            resources.GetObject("fontListBox1.Items299"),
            resources.GetObject("fontListBox1.Items300"),
            resources.GetObject("fontListBox1.Items301"),
            resources.GetObject("fontListBox1.Items302"),
            resources.GetObject("fontListBox1.Items303"),
            resources.GetObject("fontListBox1.Items304"),
            resources.GetObject("fontListBox1.Items305"),
            resources.GetObject("fontListBox1.Items306"),
            resources.GetObject("fontListBox1.Items307"),
            resources.GetObject("fontListBox1.Items308"),
            resources.GetObject("fontListBox1.Items309"),
            resources.GetObject("fontListBox1.Items310"),
            resources.GetObject("fontListBox1.Items311"),
            resources.GetObject("fontListBox1.Items312"),
            resources.GetObject("fontListBox1.Items313"),
            resources.GetObject("fontListBox1.Items314"),
            resources.GetObject("fontListBox1.Items315"),
            resources.GetObject("fontListBox1.Items316"),
            resources.GetObject("fontListBox1.Items317"),
            resources.GetObject("fontListBox1.Items318"),
            resources.GetObject("fontListBox1.Items319"),
            resources.GetObject("fontListBox1.Items320"),
            resources.GetObject("fontListBox1.Items321"),
            resources.GetObject("fontListBox1.Items322"),
            resources.GetObject("fontListBox1.Items323"),
            resources.GetObject("fontListBox1.Items324"),
            resources.GetObject("fontListBox1.Items325"),
            resources.GetObject("fontListBox1.Items326"),
            resources.GetObject("fontListBox1.Items327"),
            resources.GetObject("fontListBox1.Items328"),
            resources.GetObject("fontListBox1.Items329"),
            resources.GetObject("fontListBox1.Items330"),
            resources.GetObject("fontListBox1.Items331"),
            resources.GetObject("fontListBox1.Items332"),
            resources.GetObject("fontListBox1.Items333"),
            resources.GetObject("fontListBox1.Items334"),
            resources.GetObject("fontListBox1.Items335"),
            resources.GetObject("fontListBox1.Items336"),
            resources.GetObject("fontListBox1.Items337"),
            resources.GetObject("fontListBox1.Items338"),
            resources.GetObject("fontListBox1.Items339"),
            resources.GetObject("fontListBox1.Items340"),
            resources.GetObject("fontListBox1.Items341"),
            resources.GetObject("fontListBox1.Items342"),
            resources.GetObject("fontListBox1.Items343"),
            resources.GetObject("fontListBox1.Items344"),
            resources.GetObject("fontListBox1.Items345"),
            resources.GetObject("fontListBox1.Items346"),
            resources.GetObject("fontListBox1.Items347"),
            resources.GetObject("fontListBox1.Items348"),
            resources.GetObject("fontListBox1.Items349"),
            resources.GetObject("fontListBox1.Items350"),
            resources.GetObject("fontListBox1.Items351"),
            resources.GetObject("fontListBox1.Items352"),
            resources.GetObject("fontListBox1.Items353"),
            resources.GetObject("fontListBox1.Items354"),
            resources.GetObject("fontListBox1.Items355"),
            resources.GetObject("fontListBox1.Items356"),
            resources.GetObject("fontListBox1.Items357"),
            resources.GetObject("fontListBox1.Items358"),
            resources.GetObject("fontListBox1.Items359"),
            resources.GetObject("fontListBox1.Items360"),
            resources.GetObject("fontListBox1.Items361"),
            resources.GetObject("fontListBox1.Items362"),
            resources.GetObject("fontListBox1.Items363"),
            resources.GetObject("fontListBox1.Items364"),
            resources.GetObject("fontListBox1.Items365"),
            resources.GetObject("fontListBox1.Items366"),
            resources.GetObject("fontListBox1.Items367"),
            resources.GetObject("fontListBox1.Items368"),
            resources.GetObject("fontListBox1.Items369"),
            resources.GetObject("fontListBox1.Items370"),
            resources.GetObject("fontListBox1.Items371"),
            resources.GetObject("fontListBox1.Items372"),
            resources.GetObject("fontListBox1.Items373"),
            resources.GetObject("fontListBox1.Items374"),
            resources.GetObject("fontListBox1.Items375"),
            resources.GetObject("fontListBox1.Items376"),
            resources.GetObject("fontListBox1.Items377"),
            resources.GetObject("fontListBox1.Items378"),
            resources.GetObject("fontListBox1.Items379"),
            resources.GetObject("fontListBox1.Items380"),
            resources.GetObject("fontListBox1.Items381"),
            resources.GetObject("fontListBox1.Items382"),
            resources.GetObject("fontListBox1.Items383"),
            resources.GetObject("fontListBox1.Items384"),
            resources.GetObject("fontListBox1.Items385"),
            resources.GetObject("fontListBox1.Items386"),
            resources.GetObject("fontListBox1.Items387"),
            resources.GetObject("fontListBox1.Items388"),
            resources.GetObject("fontListBox1.Items389"),
            resources.GetObject("fontListBox1.Items390"),
            resources.GetObject("fontListBox1.Items391"),
            resources.GetObject("fontListBox1.Items392"),
            resources.GetObject("fontListBox1.Items393"),
            resources.GetObject("fontListBox1.Items394"),
            resources.GetObject("fontListBox1.Items395"),
            resources.GetObject("fontListBox1.Items396"),
            resources.GetObject("fontListBox1.Items397"),
            resources.GetObject("fontListBox1.Items398"),
            resources.GetObject("fontListBox1.Items399"),
            resources.GetObject("fontListBox1.Items400"),
            resources.GetObject("fontListBox1.Items401"),
            resources.GetObject("fontListBox1.Items402"),
            resources.GetObject("fontListBox1.Items403"),
            resources.GetObject("fontListBox1.Items404"),
            resources.GetObject("fontListBox1.Items405"),
            resources.GetObject("fontListBox1.Items406"),
            resources.GetObject("fontListBox1.Items407"),
            resources.GetObject("fontListBox1.Items408"),
            resources.GetObject("fontListBox1.Items409"),
            resources.GetObject("fontListBox1.Items410"),
            resources.GetObject("fontListBox1.Items411"),
            resources.GetObject("fontListBox1.Items412"),
            resources.GetObject("fontListBox1.Items413"),
            resources.GetObject("fontListBox1.Items414"),
            resources.GetObject("fontListBox1.Items415"),
            resources.GetObject("fontListBox1.Items416"),
            resources.GetObject("fontListBox1.Items417"),
            resources.GetObject("fontListBox1.Items418"),
            resources.GetObject("fontListBox1.Items419"),
            resources.GetObject("fontListBox1.Items420"),
            resources.GetObject("fontListBox1.Items421"),
            resources.GetObject("fontListBox1.Items422"),
            resources.GetObject("fontListBox1.Items423"),
            resources.GetObject("fontListBox1.Items424"),
            resources.GetObject("fontListBox1.Items425"),
            resources.GetObject("fontListBox1.Items426"),
            resources.GetObject("fontListBox1.Items427"),
            resources.GetObject("fontListBox1.Items428"),
            resources.GetObject("fontListBox1.Items429"),
            resources.GetObject("fontListBox1.Items430"),
            resources.GetObject("fontListBox1.Items431"),
            resources.GetObject("fontListBox1.Items432"),
            resources.GetObject("fontListBox1.Items433"),
            resources.GetObject("fontListBox1.Items434"),
            resources.GetObject("fontListBox1.Items435"),
            resources.GetObject("fontListBox1.Items436"),
            resources.GetObject("fontListBox1.Items437"),
            resources.GetObject("fontListBox1.Items438"),
            resources.GetObject("fontListBox1.Items439"),
            resources.GetObject("fontListBox1.Items440"),
            resources.GetObject("fontListBox1.Items441"),
            resources.GetObject("fontListBox1.Items442"),
            resources.GetObject("fontListBox1.Items443"),
            resources.GetObject("fontListBox1.Items444"),
            resources.GetObject("fontListBox1.Items445"),
            resources.GetObject("fontListBox1.Items446"),
            resources.GetObject("fontListBox1.Items447"),
            resources.GetObject("fontListBox1.Items448"),
            resources.GetObject("fontListBox1.Items449"),
            resources.GetObject("fontListBox1.Items450"),
            resources.GetObject("fontListBox1.Items451"),
            resources.GetObject("fontListBox1.Items452"),
            resources.GetObject("fontListBox1.Items453"),
            resources.GetObject("fontListBox1.Items454"),
            resources.GetObject("fontListBox1.Items455"),
            resources.GetObject("fontListBox1.Items456"),
            resources.GetObject("fontListBox1.Items457"),
            resources.GetObject("fontListBox1.Items458"),
            resources.GetObject("fontListBox1.Items459"),
            resources.GetObject("fontListBox1.Items460"),
            resources.GetObject("fontListBox1.Items461"),
            resources.GetObject("fontListBox1.Items462"),
            resources.GetObject("fontListBox1.Items463"),
            resources.GetObject("fontListBox1.Items464"),
            resources.GetObject("fontListBox1.Items465"),
            resources.GetObject("fontListBox1.Items466"),
            resources.GetObject("fontListBox1.Items467"),
            resources.GetObject("fontListBox1.Items468"),
            resources.GetObject("fontListBox1.Items469"),
            resources.GetObject("fontListBox1.Items470"),
            resources.GetObject("fontListBox1.Items471"),
            resources.GetObject("fontListBox1.Items472"),
            resources.GetObject("fontListBox1.Items473"),
            resources.GetObject("fontListBox1.Items474"),
            resources.GetObject("fontListBox1.Items475"),
            resources.GetObject("fontListBox1.Items476"),
            resources.GetObject("fontListBox1.Items477"),
            resources.GetObject("fontListBox1.Items478"),
            resources.GetObject("fontListBox1.Items479"),
            resources.GetObject("fontListBox1.Items480"),
            resources.GetObject("fontListBox1.Items481"),
            resources.GetObject("fontListBox1.Items482"),
            resources.GetObject("fontListBox1.Items483"),
            resources.GetObject("fontListBox1.Items484"),
            resources.GetObject("fontListBox1.Items485"),
            resources.GetObject("fontListBox1.Items486"),
            resources.GetObject("fontListBox1.Items487"),
            resources.GetObject("fontListBox1.Items488"),
            resources.GetObject("fontListBox1.Items489"),
            resources.GetObject("fontListBox1.Items490"),
            resources.GetObject("fontListBox1.Items491"),
            resources.GetObject("fontListBox1.Items492"),
            resources.GetObject("fontListBox1.Items493"),
            resources.GetObject("fontListBox1.Items494"),
            resources.GetObject("fontListBox1.Items495"),
            resources.GetObject("fontListBox1.Items496"),
            resources.GetObject("fontListBox1.Items497"),
            resources.GetObject("fontListBox1.Items498"),
            resources.GetObject("fontListBox1.Items499"),
            resources.GetObject("fontListBox1.Items500"),
            resources.GetObject("fontListBox1.Items501"),
            resources.GetObject("fontListBox1.Items502"),
            resources.GetObject("fontListBox1.Items503"),
            resources.GetObject("fontListBox1.Items504"),
            resources.GetObject("fontListBox1.Items505"),
            resources.GetObject("fontListBox1.Items506"),
            resources.GetObject("fontListBox1.Items507"),
            resources.GetObject("fontListBox1.Items508"),
            resources.GetObject("fontListBox1.Items509"),
            resources.GetObject("fontListBox1.Items510"),
            resources.GetObject("fontListBox1.Items511"),
            resources.GetObject("fontListBox1.Items512"),
            resources.GetObject("fontListBox1.Items513"),
            resources.GetObject("fontListBox1.Items514"),
            resources.GetObject("fontListBox1.Items515"),
            resources.GetObject("fontListBox1.Items516"),
            resources.GetObject("fontListBox1.Items517"),
            resources.GetObject("fontListBox1.Items518"),
            resources.GetObject("fontListBox1.Items519"),
            resources.GetObject("fontListBox1.Items520"),
            resources.GetObject("fontListBox1.Items521"),
            resources.GetObject("fontListBox1.Items522"),
            resources.GetObject("fontListBox1.Items523"),
            resources.GetObject("fontListBox1.Items524"),
            resources.GetObject("fontListBox1.Items525"),
            resources.GetObject("fontListBox1.Items526"),
            resources.GetObject("fontListBox1.Items527"),
            resources.GetObject("fontListBox1.Items528"),
            resources.GetObject("fontListBox1.Items529"),
            resources.GetObject("fontListBox1.Items530"),
            resources.GetObject("fontListBox1.Items531"),
            resources.GetObject("fontListBox1.Items532"),
            resources.GetObject("fontListBox1.Items533"),
            resources.GetObject("fontListBox1.Items534"),
            resources.GetObject("fontListBox1.Items535"),
            resources.GetObject("fontListBox1.Items536"),
            resources.GetObject("fontListBox1.Items537"),
            resources.GetObject("fontListBox1.Items538"),
            resources.GetObject("fontListBox1.Items539"),
            resources.GetObject("fontListBox1.Items540"),
            resources.GetObject("fontListBox1.Items541"),
            resources.GetObject("fontListBox1.Items542"),
            resources.GetObject("fontListBox1.Items543"),
            resources.GetObject("fontListBox1.Items544"),
            resources.GetObject("fontListBox1.Items545"),
            resources.GetObject("fontListBox1.Items546"),
            resources.GetObject("fontListBox1.Items547"),
            resources.GetObject("fontListBox1.Items548"),
            resources.GetObject("fontListBox1.Items549"),
            resources.GetObject("fontListBox1.Items550"),
            resources.GetObject("fontListBox1.Items551"),
            resources.GetObject("fontListBox1.Items552"),
            resources.GetObject("fontListBox1.Items553"),
            resources.GetObject("fontListBox1.Items554"),
            resources.GetObject("fontListBox1.Items555"),
            resources.GetObject("fontListBox1.Items556"),
            resources.GetObject("fontListBox1.Items557"),
            resources.GetObject("fontListBox1.Items558"),
            resources.GetObject("fontListBox1.Items559"),
            resources.GetObject("fontListBox1.Items560"),
            resources.GetObject("fontListBox1.Items561"),
            resources.GetObject("fontListBox1.Items562"),
            resources.GetObject("fontListBox1.Items563"),
            resources.GetObject("fontListBox1.Items564"),
            resources.GetObject("fontListBox1.Items565"),
            resources.GetObject("fontListBox1.Items566"),
            resources.GetObject("fontListBox1.Items567"),
            resources.GetObject("fontListBox1.Items568"),
            resources.GetObject("fontListBox1.Items569"),
            resources.GetObject("fontListBox1.Items570"),
            resources.GetObject("fontListBox1.Items571"),
            resources.GetObject("fontListBox1.Items572"),
            resources.GetObject("fontListBox1.Items573"),
            resources.GetObject("fontListBox1.Items574"),
            resources.GetObject("fontListBox1.Items575"),
            resources.GetObject("fontListBox1.Items576"),
            resources.GetObject("fontListBox1.Items577"),
            resources.GetObject("fontListBox1.Items578"),
            resources.GetObject("fontListBox1.Items579"),
            resources.GetObject("fontListBox1.Items580"),
            resources.GetObject("fontListBox1.Items581"),
            resources.GetObject("fontListBox1.Items582"),
            resources.GetObject("fontListBox1.Items583"),
            resources.GetObject("fontListBox1.Items584"),
            resources.GetObject("fontListBox1.Items585"),
            resources.GetObject("fontListBox1.Items586"),
            resources.GetObject("fontListBox1.Items587"),
            resources.GetObject("fontListBox1.Items588"),
            resources.GetObject("fontListBox1.Items589"),
            resources.GetObject("fontListBox1.Items590"),
            resources.GetObject("fontListBox1.Items591"),
            resources.GetObject("fontListBox1.Items592"),
            resources.GetObject("fontListBox1.Items593"),
            resources.GetObject("fontListBox1.Items594"),
            resources.GetObject("fontListBox1.Items595"),
            resources.GetObject("fontListBox1.Items596"),
            resources.GetObject("fontListBox1.Items597"),
            resources.GetObject("fontListBox1.Items598"),
            resources.GetObject("fontListBox1.Items599"),
            resources.GetObject("fontListBox1.Items600"),
            resources.GetObject("fontListBox1.Items601"),
            resources.GetObject("fontListBox1.Items602"),
            resources.GetObject("fontListBox1.Items603"),
            resources.GetObject("fontListBox1.Items604"),
            resources.GetObject("fontListBox1.Items605"),
            resources.GetObject("fontListBox1.Items606"),
            resources.GetObject("fontListBox1.Items607"),
            resources.GetObject("fontListBox1.Items608"),
            resources.GetObject("fontListBox1.Items609"),
            resources.GetObject("fontListBox1.Items610"),
            resources.GetObject("fontListBox1.Items611"),
            resources.GetObject("fontListBox1.Items612"),
            resources.GetObject("fontListBox1.Items613"),
            resources.GetObject("fontListBox1.Items614"),
            resources.GetObject("fontListBox1.Items615"),
            resources.GetObject("fontListBox1.Items616"),
            resources.GetObject("fontListBox1.Items617"),
            resources.GetObject("fontListBox1.Items618"),
            resources.GetObject("fontListBox1.Items619"),
            resources.GetObject("fontListBox1.Items620"),
            resources.GetObject("fontListBox1.Items621"),
            resources.GetObject("fontListBox1.Items622"),
            resources.GetObject("fontListBox1.Items623"),
            resources.GetObject("fontListBox1.Items624"),
            resources.GetObject("fontListBox1.Items625"),
            resources.GetObject("fontListBox1.Items626"),
            resources.GetObject("fontListBox1.Items627"),
            resources.GetObject("fontListBox1.Items628"),
            resources.GetObject("fontListBox1.Items629"),
            resources.GetObject("fontListBox1.Items630"),
            resources.GetObject("fontListBox1.Items631"),
            resources.GetObject("fontListBox1.Items632"),
            resources.GetObject("fontListBox1.Items633"),
            resources.GetObject("fontListBox1.Items634"),
            resources.GetObject("fontListBox1.Items635"),
            resources.GetObject("fontListBox1.Items636"),
            resources.GetObject("fontListBox1.Items637"),
            resources.GetObject("fontListBox1.Items638"),
            resources.GetObject("fontListBox1.Items639"),
            resources.GetObject("fontListBox1.Items640"),
            resources.GetObject("fontListBox1.Items641"),
            resources.GetObject("fontListBox1.Items642"),
            resources.GetObject("fontListBox1.Items643"),
            resources.GetObject("fontListBox1.Items644"),
            resources.GetObject("fontListBox1.Items645"),
            resources.GetObject("fontListBox1.Items646"),
            resources.GetObject("fontListBox1.Items647"),
            resources.GetObject("fontListBox1.Items648"),
            resources.GetObject("fontListBox1.Items649"),
            resources.GetObject("fontListBox1.Items650"),
            resources.GetObject("fontListBox1.Items651"),
            resources.GetObject("fontListBox1.Items652"),
            resources.GetObject("fontListBox1.Items653"),
            resources.GetObject("fontListBox1.Items654"),
            resources.GetObject("fontListBox1.Items655"),
            resources.GetObject("fontListBox1.Items656"),
            resources.GetObject("fontListBox1.Items657"),
            resources.GetObject("fontListBox1.Items658"),
            resources.GetObject("fontListBox1.Items659"),
            resources.GetObject("fontListBox1.Items660"),
            resources.GetObject("fontListBox1.Items661"),
            resources.GetObject("fontListBox1.Items662"),
            resources.GetObject("fontListBox1.Items663"),
            resources.GetObject("fontListBox1.Items664"),
            resources.GetObject("fontListBox1.Items665"),
            resources.GetObject("fontListBox1.Items666"),
            resources.GetObject("fontListBox1.Items667"),
            resources.GetObject("fontListBox1.Items668"),
            resources.GetObject("fontListBox1.Items669"),
            resources.GetObject("fontListBox1.Items670"),
            resources.GetObject("fontListBox1.Items671"),
            resources.GetObject("fontListBox1.Items672"),
            resources.GetObject("fontListBox1.Items673"),
            resources.GetObject("fontListBox1.Items674"),
            resources.GetObject("fontListBox1.Items675"),
            resources.GetObject("fontListBox1.Items676"),
            resources.GetObject("fontListBox1.Items677"),
            resources.GetObject("fontListBox1.Items678"),
            resources.GetObject("fontListBox1.Items679"),
            resources.GetObject("fontListBox1.Items680"),
            resources.GetObject("fontListBox1.Items681"),
            resources.GetObject("fontListBox1.Items682"),
            resources.GetObject("fontListBox1.Items683"),
            resources.GetObject("fontListBox1.Items684"),
            resources.GetObject("fontListBox1.Items685"),
            resources.GetObject("fontListBox1.Items686"),
            resources.GetObject("fontListBox1.Items687"),
            resources.GetObject("fontListBox1.Items688"),
            resources.GetObject("fontListBox1.Items689"),
            resources.GetObject("fontListBox1.Items690"),
            resources.GetObject("fontListBox1.Items691"),
            resources.GetObject("fontListBox1.Items692"),
            resources.GetObject("fontListBox1.Items693"),
            resources.GetObject("fontListBox1.Items694"),
            resources.GetObject("fontListBox1.Items695"),
            resources.GetObject("fontListBox1.Items696"),
            resources.GetObject("fontListBox1.Items697"),
            resources.GetObject("fontListBox1.Items698"),
            resources.GetObject("fontListBox1.Items699"),
            resources.GetObject("fontListBox1.Items700"),
            resources.GetObject("fontListBox1.Items701"),
            resources.GetObject("fontListBox1.Items702"),
            resources.GetObject("fontListBox1.Items703"),
            resources.GetObject("fontListBox1.Items704"),
            resources.GetObject("fontListBox1.Items705"),
            resources.GetObject("fontListBox1.Items706"),
            resources.GetObject("fontListBox1.Items707"),
            resources.GetObject("fontListBox1.Items708"),
            resources.GetObject("fontListBox1.Items709"),
            resources.GetObject("fontListBox1.Items710"),
            resources.GetObject("fontListBox1.Items711"),
            resources.GetObject("fontListBox1.Items712"),
            resources.GetObject("fontListBox1.Items713"),
            resources.GetObject("fontListBox1.Items714"),
            resources.GetObject("fontListBox1.Items715"),
            resources.GetObject("fontListBox1.Items716"),
            resources.GetObject("fontListBox1.Items717"),
            resources.GetObject("fontListBox1.Items718"),
            resources.GetObject("fontListBox1.Items719"),
            resources.GetObject("fontListBox1.Items720"),
            resources.GetObject("fontListBox1.Items721"),
            resources.GetObject("fontListBox1.Items722"),
            resources.GetObject("fontListBox1.Items723"),
            resources.GetObject("fontListBox1.Items724"),
            resources.GetObject("fontListBox1.Items725"),
            resources.GetObject("fontListBox1.Items726"),
            resources.GetObject("fontListBox1.Items727"),
            resources.GetObject("fontListBox1.Items728"),
            resources.GetObject("fontListBox1.Items729"),
            resources.GetObject("fontListBox1.Items730"),
            resources.GetObject("fontListBox1.Items731"),
            resources.GetObject("fontListBox1.Items732"),
            resources.GetObject("fontListBox1.Items733"),
            resources.GetObject("fontListBox1.Items734"),
            resources.GetObject("fontListBox1.Items735"),
            resources.GetObject("fontListBox1.Items736"),
            resources.GetObject("fontListBox1.Items737"),
            resources.GetObject("fontListBox1.Items738"),
            resources.GetObject("fontListBox1.Items739"),
            resources.GetObject("fontListBox1.Items740"),
            resources.GetObject("fontListBox1.Items741"),
            resources.GetObject("fontListBox1.Items742"),
            resources.GetObject("fontListBox1.Items743"),
            resources.GetObject("fontListBox1.Items744"),
            resources.GetObject("fontListBox1.Items745"),
            resources.GetObject("fontListBox1.Items746"),
            resources.GetObject("fontListBox1.Items747"),
            resources.GetObject("fontListBox1.Items748"),
            resources.GetObject("fontListBox1.Items749"),
            resources.GetObject("fontListBox1.Items750"),
            resources.GetObject("fontListBox1.Items751"),
            resources.GetObject("fontListBox1.Items752"),
            resources.GetObject("fontListBox1.Items753"),
            resources.GetObject("fontListBox1.Items754"),
            resources.GetObject("fontListBox1.Items755"),
            resources.GetObject("fontListBox1.Items756"),
            resources.GetObject("fontListBox1.Items757"),
            resources.GetObject("fontListBox1.Items758"),
            resources.GetObject("fontListBox1.Items759"),
            resources.GetObject("fontListBox1.Items760"),
            resources.GetObject("fontListBox1.Items761"),
            resources.GetObject("fontListBox1.Items762"),
            resources.GetObject("fontListBox1.Items763"),
            resources.GetObject("fontListBox1.Items764"),
            resources.GetObject("fontListBox1.Items765"),
            resources.GetObject("fontListBox1.Items766"),
            resources.GetObject("fontListBox1.Items767"),
            resources.GetObject("fontListBox1.Items768"),
            resources.GetObject("fontListBox1.Items769"),
            resources.GetObject("fontListBox1.Items770"),
            resources.GetObject("fontListBox1.Items771"),
            resources.GetObject("fontListBox1.Items772"),
            resources.GetObject("fontListBox1.Items773"),
            resources.GetObject("fontListBox1.Items774"),
            resources.GetObject("fontListBox1.Items775"),
            resources.GetObject("fontListBox1.Items776"),
            resources.GetObject("fontListBox1.Items777"),
            resources.GetObject("fontListBox1.Items778"),
            resources.GetObject("fontListBox1.Items779"),
            resources.GetObject("fontListBox1.Items780"),
            resources.GetObject("fontListBox1.Items781"),
            resources.GetObject("fontListBox1.Items782"),
            resources.GetObject("fontListBox1.Items783"),
            resources.GetObject("fontListBox1.Items784"),
            resources.GetObject("fontListBox1.Items785"),
            resources.GetObject("fontListBox1.Items786"),
            resources.GetObject("fontListBox1.Items787"),
            resources.GetObject("fontListBox1.Items788"),
            resources.GetObject("fontListBox1.Items789"),
            resources.GetObject("fontListBox1.Items790"),
            resources.GetObject("fontListBox1.Items791"),
            resources.GetObject("fontListBox1.Items792"),
            resources.GetObject("fontListBox1.Items793"),
            resources.GetObject("fontListBox1.Items794"),
            resources.GetObject("fontListBox1.Items795"),
            resources.GetObject("fontListBox1.Items796"),
            resources.GetObject("fontListBox1.Items797"),
            resources.GetObject("fontListBox1.Items798"),
            resources.GetObject("fontListBox1.Items799"),
            resources.GetObject("fontListBox1.Items800"),
            resources.GetObject("fontListBox1.Items801"),
            resources.GetObject("fontListBox1.Items802"),
            resources.GetObject("fontListBox1.Items803"),
            resources.GetObject("fontListBox1.Items804"),
            resources.GetObject("fontListBox1.Items805"),
            resources.GetObject("fontListBox1.Items806"),
            resources.GetObject("fontListBox1.Items807"),
            resources.GetObject("fontListBox1.Items808"),
            resources.GetObject("fontListBox1.Items809"),
            resources.GetObject("fontListBox1.Items810"),
            resources.GetObject("fontListBox1.Items811"),
            resources.GetObject("fontListBox1.Items812"),
            resources.GetObject("fontListBox1.Items813"),
            resources.GetObject("fontListBox1.Items814"),
            resources.GetObject("fontListBox1.Items815"),
            resources.GetObject("fontListBox1.Items816"),
            resources.GetObject("fontListBox1.Items817"),
            resources.GetObject("fontListBox1.Items818"),
            resources.GetObject("fontListBox1.Items819"),
            resources.GetObject("fontListBox1.Items820"),
            resources.GetObject("fontListBox1.Items821"),
            resources.GetObject("fontListBox1.Items822"),
            resources.GetObject("fontListBox1.Items823"),
            resources.GetObject("fontListBox1.Items824"),
            resources.GetObject("fontListBox1.Items825"),
            resources.GetObject("fontListBox1.Items826"),
            resources.GetObject("fontListBox1.Items827"),
            resources.GetObject("fontListBox1.Items828"),
            resources.GetObject("fontListBox1.Items829"),
            resources.GetObject("fontListBox1.Items830"),
            resources.GetObject("fontListBox1.Items831"),
            resources.GetObject("fontListBox1.Items832"),
            resources.GetObject("fontListBox1.Items833"),
            resources.GetObject("fontListBox1.Items834"),
            resources.GetObject("fontListBox1.Items835"),
            resources.GetObject("fontListBox1.Items836"),
            resources.GetObject("fontListBox1.Items837"),
            resources.GetObject("fontListBox1.Items838"),
            resources.GetObject("fontListBox1.Items839"),
            resources.GetObject("fontListBox1.Items840"),
            resources.GetObject("fontListBox1.Items841"),
            resources.GetObject("fontListBox1.Items842"),
            resources.GetObject("fontListBox1.Items843"),
            resources.GetObject("fontListBox1.Items844"),
            resources.GetObject("fontListBox1.Items845"),
            resources.GetObject("fontListBox1.Items846"),
            resources.GetObject("fontListBox1.Items847"),
            resources.GetObject("fontListBox1.Items848"),
            resources.GetObject("fontListBox1.Items849"),
            resources.GetObject("fontListBox1.Items850"),
            resources.GetObject("fontListBox1.Items851"),
            resources.GetObject("fontListBox1.Items852"),
            resources.GetObject("fontListBox1.Items853"),
            resources.GetObject("fontListBox1.Items854"),
            resources.GetObject("fontListBox1.Items855"),
            resources.GetObject("fontListBox1.Items856"),
            resources.GetObject("fontListBox1.Items857"),
            resources.GetObject("fontListBox1.Items858"),
            resources.GetObject("fontListBox1.Items859"),
            resources.GetObject("fontListBox1.Items860"),
            resources.GetObject("fontListBox1.Items861"),
            resources.GetObject("fontListBox1.Items862"),
            resources.GetObject("fontListBox1.Items863"),
            resources.GetObject("fontListBox1.Items864"),
            resources.GetObject("fontListBox1.Items865"),
            resources.GetObject("fontListBox1.Items866"),
            resources.GetObject("fontListBox1.Items867"),
            resources.GetObject("fontListBox1.Items868"),
            resources.GetObject("fontListBox1.Items869"),
            resources.GetObject("fontListBox1.Items870"),
            resources.GetObject("fontListBox1.Items871"),
            resources.GetObject("fontListBox1.Items872"),
            resources.GetObject("fontListBox1.Items873"),
            resources.GetObject("fontListBox1.Items874"),
            resources.GetObject("fontListBox1.Items875"),
            resources.GetObject("fontListBox1.Items876"),
            resources.GetObject("fontListBox1.Items877"),
            resources.GetObject("fontListBox1.Items878"),
            resources.GetObject("fontListBox1.Items879"),
            resources.GetObject("fontListBox1.Items880"),
            resources.GetObject("fontListBox1.Items881"),
            resources.GetObject("fontListBox1.Items882"),
            resources.GetObject("fontListBox1.Items883"),
            resources.GetObject("fontListBox1.Items884"),
            resources.GetObject("fontListBox1.Items885"),
            resources.GetObject("fontListBox1.Items886"),
            resources.GetObject("fontListBox1.Items887"),
            resources.GetObject("fontListBox1.Items888"),
            resources.GetObject("fontListBox1.Items889"),
            resources.GetObject("fontListBox1.Items890"),
            resources.GetObject("fontListBox1.Items891"),
            resources.GetObject("fontListBox1.Items892"),
            resources.GetObject("fontListBox1.Items893"),
            resources.GetObject("fontListBox1.Items894"),
            resources.GetObject("fontListBox1.Items895"),
            resources.GetObject("fontListBox1.Items896"),
            resources.GetObject("fontListBox1.Items897"),
            resources.GetObject("fontListBox1.Items898"),
            resources.GetObject("fontListBox1.Items899"),
            resources.GetObject("fontListBox1.Items900"),
            resources.GetObject("fontListBox1.Items901"),
            resources.GetObject("fontListBox1.Items902"),
            resources.GetObject("fontListBox1.Items903"),
            resources.GetObject("fontListBox1.Items904"),
            resources.GetObject("fontListBox1.Items905"),
            resources.GetObject("fontListBox1.Items906"),
            resources.GetObject("fontListBox1.Items907"),
            resources.GetObject("fontListBox1.Items908"),
            resources.GetObject("fontListBox1.Items909"),
            resources.GetObject("fontListBox1.Items910"),
            resources.GetObject("fontListBox1.Items911"),
            resources.GetObject("fontListBox1.Items912"),
            resources.GetObject("fontListBox1.Items913"),
            resources.GetObject("fontListBox1.Items914"),
            resources.GetObject("fontListBox1.Items915"),
            resources.GetObject("fontListBox1.Items916"),
            resources.GetObject("fontListBox1.Items917"),
            resources.GetObject("fontListBox1.Items918"),
            resources.GetObject("fontListBox1.Items919"),
            resources.GetObject("fontListBox1.Items920"),
            resources.GetObject("fontListBox1.Items921"),
            resources.GetObject("fontListBox1.Items922"),
            resources.GetObject("fontListBox1.Items923"),
            resources.GetObject("fontListBox1.Items924"),
            resources.GetObject("fontListBox1.Items925"),
            resources.GetObject("fontListBox1.Items926"),
            resources.GetObject("fontListBox1.Items927"),
            resources.GetObject("fontListBox1.Items928"),
            resources.GetObject("fontListBox1.Items929"),
            resources.GetObject("fontListBox1.Items930"),
            resources.GetObject("fontListBox1.Items931"),
            resources.GetObject("fontListBox1.Items932"),
            resources.GetObject("fontListBox1.Items933"),
            resources.GetObject("fontListBox1.Items934"),
            resources.GetObject("fontListBox1.Items935"),
            resources.GetObject("fontListBox1.Items936"),
            resources.GetObject("fontListBox1.Items937"),
            resources.GetObject("fontListBox1.Items938"),
            resources.GetObject("fontListBox1.Items939"),
            resources.GetObject("fontListBox1.Items940"),
            resources.GetObject("fontListBox1.Items941"),
            resources.GetObject("fontListBox1.Items942"),
            resources.GetObject("fontListBox1.Items943"),
            resources.GetObject("fontListBox1.Items944"),
            resources.GetObject("fontListBox1.Items945"),
            resources.GetObject("fontListBox1.Items946"),
            resources.GetObject("fontListBox1.Items947"),
            resources.GetObject("fontListBox1.Items948"),
            resources.GetObject("fontListBox1.Items949"),
            resources.GetObject("fontListBox1.Items950"),
            resources.GetObject("fontListBox1.Items951"),
            resources.GetObject("fontListBox1.Items952"),
            resources.GetObject("fontListBox1.Items953"),
            resources.GetObject("fontListBox1.Items954"),
            resources.GetObject("fontListBox1.Items955"),
            resources.GetObject("fontListBox1.Items956"),
            resources.GetObject("fontListBox1.Items957"),
            resources.GetObject("fontListBox1.Items958"),
            resources.GetObject("fontListBox1.Items959"),
            resources.GetObject("fontListBox1.Items960"),
            resources.GetObject("fontListBox1.Items961"),
            resources.GetObject("fontListBox1.Items962"),
            resources.GetObject("fontListBox1.Items963"),
            resources.GetObject("fontListBox1.Items964"),
            resources.GetObject("fontListBox1.Items965"),
            resources.GetObject("fontListBox1.Items966"),
            resources.GetObject("fontListBox1.Items967"),
            resources.GetObject("fontListBox1.Items968"),
            resources.GetObject("fontListBox1.Items969"),
            resources.GetObject("fontListBox1.Items970"),
            resources.GetObject("fontListBox1.Items971"),
            resources.GetObject("fontListBox1.Items972"),
            resources.GetObject("fontListBox1.Items973"),
            resources.GetObject("fontListBox1.Items974"),
            resources.GetObject("fontListBox1.Items975"),
            resources.GetObject("fontListBox1.Items976"),
            resources.GetObject("fontListBox1.Items977"),
            resources.GetObject("fontListBox1.Items978"),
            resources.GetObject("fontListBox1.Items979"),
            resources.GetObject("fontListBox1.Items980"),
            resources.GetObject("fontListBox1.Items981"),
            resources.GetObject("fontListBox1.Items982"),
            resources.GetObject("fontListBox1.Items983"),
            resources.GetObject("fontListBox1.Items984"),
            resources.GetObject("fontListBox1.Items985"),
            resources.GetObject("fontListBox1.Items986"),
            resources.GetObject("fontListBox1.Items987"),
            resources.GetObject("fontListBox1.Items988"),
            resources.GetObject("fontListBox1.Items989"),
            resources.GetObject("fontListBox1.Items990"),
            resources.GetObject("fontListBox1.Items991"),
            resources.GetObject("fontListBox1.Items992"),
            resources.GetObject("fontListBox1.Items993"),
            resources.GetObject("fontListBox1.Items994"),
            resources.GetObject("fontListBox1.Items995"),
            resources.GetObject("fontListBox1.Items996"),
            resources.GetObject("fontListBox1.Items997"),
            resources.GetObject("fontListBox1.Items998"),
            resources.GetObject("fontListBox1.Items999"),
            resources.GetObject("fontListBox1.Items1000"),
            resources.GetObject("fontListBox1.Items1001"),
            resources.GetObject("fontListBox1.Items1002"),
            resources.GetObject("fontListBox1.Items1003"),
            resources.GetObject("fontListBox1.Items1004"),
            resources.GetObject("fontListBox1.Items1005"),
            resources.GetObject("fontListBox1.Items1006"),
            resources.GetObject("fontListBox1.Items1007"),
            resources.GetObject("fontListBox1.Items1008"),
            resources.GetObject("fontListBox1.Items1009"),
            resources.GetObject("fontListBox1.Items1010"),
            resources.GetObject("fontListBox1.Items1011"),
            resources.GetObject("fontListBox1.Items1012"),
            resources.GetObject("fontListBox1.Items1013"),
            resources.GetObject("fontListBox1.Items1014"),
            resources.GetObject("fontListBox1.Items1015"),
            resources.GetObject("fontListBox1.Items1016"),
            resources.GetObject("fontListBox1.Items1017"),
            resources.GetObject("fontListBox1.Items1018"),
            resources.GetObject("fontListBox1.Items1019"),
            resources.GetObject("fontListBox1.Items1020"),
            resources.GetObject("fontListBox1.Items1021"),
            resources.GetObject("fontListBox1.Items1022"),
            resources.GetObject("fontListBox1.Items1023"),
            resources.GetObject("fontListBox1.Items1024"),
            resources.GetObject("fontListBox1.Items1025"),
            resources.GetObject("fontListBox1.Items1026"),
            resources.GetObject("fontListBox1.Items1027"),
            resources.GetObject("fontListBox1.Items1028"),
            resources.GetObject("fontListBox1.Items1029"),
            resources.GetObject("fontListBox1.Items1030"),
            resources.GetObject("fontListBox1.Items1031"),
            resources.GetObject("fontListBox1.Items1032"),
            resources.GetObject("fontListBox1.Items1033"),
            resources.GetObject("fontListBox1.Items1034"),
            resources.GetObject("fontListBox1.Items1035"),
            resources.GetObject("fontListBox1.Items1036"),
            resources.GetObject("fontListBox1.Items1037"),
            resources.GetObject("fontListBox1.Items1038"),
            resources.GetObject("fontListBox1.Items1039"),
            resources.GetObject("fontListBox1.Items1040"),
            resources.GetObject("fontListBox1.Items1041"),
            resources.GetObject("fontListBox1.Items1042"),
            resources.GetObject("fontListBox1.Items1043")});
#endif
            this.fontListBox1.Name = "fontListBox1";
            this.fontListBox1.SelectedIndexChanged += new System.EventHandler(this.fontListBox1_SelectedIndexChanged);
            // 
            // cmdFontUpload
            // 
            resources.ApplyResources(this.cmdFontUpload, "cmdFontUpload");
            this.cmdFontUpload.Depth = 0;
            this.cmdFontUpload.Icon = null;
            this.cmdFontUpload.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdFontUpload.Name = "cmdFontUpload";
            this.cmdFontUpload.Primary = false;
            this.cmdFontUpload.UseVisualStyleBackColor = true;
            this.cmdFontUpload.Click += new System.EventHandler(this.btnFontUpload_Click);
            // 
            // cmdDelAllFonts
            // 
            resources.ApplyResources(this.cmdDelAllFonts, "cmdDelAllFonts");
            this.cmdDelAllFonts.Depth = 0;
            this.cmdDelAllFonts.Icon = null;
            this.cmdDelAllFonts.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdDelAllFonts.Name = "cmdDelAllFonts";
            this.cmdDelAllFonts.Primary = false;
            this.cmdDelAllFonts.UseVisualStyleBackColor = true;
            this.cmdDelAllFonts.Click += new System.EventHandler(this.DelAllFonts_Click);
            // 
            // cmdActivateFont
            // 
            resources.ApplyResources(this.cmdActivateFont, "cmdActivateFont");
            this.cmdActivateFont.Depth = 0;
            this.cmdActivateFont.Icon = null;
            this.cmdActivateFont.MouseState = MaterialSkinPlus.MouseState.HOVER;
            this.cmdActivateFont.Name = "cmdActivateFont";
            this.cmdActivateFont.Primary = false;
            this.cmdActivateFont.UseVisualStyleBackColor = true;
            this.cmdActivateFont.Click += new System.EventHandler(this.cmdActivateFont_Click);
            // 
            // NWFontInstaller
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdActivateFont);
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
            this.Controls.Add(this.cmdFontUpload);
            this.Controls.Add(this.cmdDelAllFonts);
            this.Controls.Add(this.cmdGetFonts);
            this.Controls.Add(this.lstViewFonts);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NWFontInstaller";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Sizable = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NGFontInstaller_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.nmFontNr)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private ListView lstViewFonts;
        private ColumnHeader colNr;
        private ColumnHeader colFontname;
        private ColumnHeader colFontfile;
        private MaterialFlatButton cmdGetFonts;
        private MaterialFlatButton cmdAddFont;
        private ImageList imageList1;
        private MaterialLabel lbFontname;
        private MaterialLabel lbDisplayFont;
        private TextBox txtFontname;
        private MaterialLabel lbFontNr;
        private NumericUpDown nmFontNr;
        private PropertyDivisor pdFontlist;
        private MaterialFlatButton cmdAbort;
        private PropertyDivisor pdFont;
        private MaterialFlatButton cmdChangeFont;
        private MaterialFlatButton cmdDeleteFont;
        private MaterialFlatButton cmdSave;
        private FontListBox fontListBox1;
        private MaterialFlatButton cmdFontUpload;
        private MaterialFlatButton cmdDelAllFonts;
        private MaterialFlatButton cmdActivateFont;


        #endregion Designer

        private readonly PrinterDriver _driver;
        private readonly PrinterConfig _printerConfig;
        /// <summary>
        /// Index into Fonts of the focused row. It is updated only by IsFontItemSelected.
        /// </summary>
        private int _indexFont;
    }
}
