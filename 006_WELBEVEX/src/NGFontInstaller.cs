/*
 * Edits the list of fonts stored in the printer configuration for the current printer, keeping the
 * working copy in Fonts and mirroring it row for row in lstViewFonts. The driver constructor loads
 * the list, and add, change and delete then edit Fonts in memory and rebuild the view. Save writes
 * the list back, resets the driver's SupportedFonts and closes the form. Each font's Nr is held as
 * a zero-based, zero-padded string, while nmFontNr and the list view show it one-based. A
 * connected driver can also replace the list with the fonts it reports, or receive a TTF file
 * under the chosen number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Tortalin.Common.Logging;
using MaterialSkin.Controls;
using WELBEVEX.WELBEVEXResources;
using WELBEVEX.NGModels;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;

namespace WELBEVEX
{
    /// <summary>
    /// Übersicht der installierten Fonts
    /// </summary>
    public partial class NGFontInstaller : CustomMaterialRoundedForm
    {
        /// <summary>
        /// Set only by the driver constructor; the parameterless constructor leaves this and
        /// _printerConfig null and loads nothing.
        /// </summary>
        private readonly PrinterDriver _driver;
        private readonly PrinterConfig _printerConfig;

        /// <summary>
        /// Kept in the same order as the rows of lstViewFonts, so a row index is also an index into
        /// this list.
        /// </summary>
        public List<InstalledFontObj> Fonts { get; private set; } = new List<InstalledFontObj>();
        /// <summary>
        /// Index of the focused row, written only by IsFontItemSelected; ChangeFont, DeleteFont and
        /// ShowFont read it only after that call has returned true.
        /// </summary>
        private int _indexFont;

        public NGFontInstaller()
        {
            InitializeComponent();
        }

        public NGFontInstaller(PrinterDriver driver)
        {
            InitializeComponent();

            _driver = driver;
            // The configuration is bound to the printer name held in the settings at the moment
            // the form is built.
            _printerConfig = new PrinterConfig(SettingsProxy.GetInst().PrinterName);

            // Runs after InitializeComponent because it fills lstViewFonts.
            LoadFonts();
        }

        #region Methods

        /// <summary>
        /// Resets the input fields to number 1, which is stored as "00", and an empty name, ready
        /// for the next entry.
        /// </summary>
        private void SetTxtBoxes()
        {
            try
            {
                nmFontNr.Value = 1;

                txtFontname.Text = "";

                txtFontname.Focus();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }


        /// <summary>
        /// ShowFonts runs in finally, so the view is rebuilt even when loading fails; it then shows
        /// whatever Fonts still holds, initially an empty list.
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

                MessageBox.Show(WELBEVEXRes.MsgErrorFontInstallerLoad, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                ShowFonts();
            }
        }


        private void AddFont()
        {
            try
            {
                if (CheckFont())
                {
                    // Appends at the end. The displayed number is shifted down by one and padded,
                    // so 5 in nmFontNr becomes Nr "04"; the same text goes into both Fontname and
                    // Fontfile.
                    InstalledFontObj newFont = new InstalledFontObj
                    {
                        Nr = (nmFontNr.Value - 1).ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'),
                        Fontname = txtFontname.Text, //Fontname sowohl für den Druckernamen, als auch für die TTF Datei
                        Fontfile = txtFontname.Text
                    };

                    Fonts.Add(newFont);

                    SetTxtBoxes();
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);

                MessageBox.Show(WELBEVEXRes.MsgErrorFontInstallerAddFont, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                ShowFonts();
            }
        }


        /// <summary>
        /// The font is taken out of Fonts before CheckFont so that its own number does not count as
        /// a duplicate, letting a font keep its number while its name changes.
        /// </summary>
        private void ChangeFont()
        {
            try
            {
                if (IsFontItemSelected())
                {
                    int index = _indexFont;
                    InstalledFontObj font = Fonts[index];
                    Fonts.RemoveAt(index);

                    try
                    {
                        if (CheckFont())
                        {
                            // The fields are changed on the same object that is put back, so no
                            // new entry is created.
                            font.Nr = (nmFontNr.Value - 1).ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                            font.Fontname = txtFontname.Text;
                            font.Fontfile = txtFontname.Text;

                            SetTxtBoxes();
                        }
                    }
                    finally
                    {
                        // Runs even when CheckFont fails or throws, so the font always returns to
                        // its old position and the rows stay aligned with Fonts.
                        Fonts.Insert(index, font);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);

                MessageBox.Show(WELBEVEXRes.MsgErrorFontInstallerChangeFont, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                ShowFonts();
            }
        }


        /// <summary>
        /// Removes the focused row's font and clears the inputs; the rebuilt view then has one row
        /// less.
        /// </summary>
        private void DeleteFont()
        {
            try
            {
                if (IsFontItemSelected())
                {
                    Fonts.RemoveAt(_indexFont);

                    SetTxtBoxes();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);

                MessageBox.Show(WELBEVEXRes.MsgErrorFontInstallerDeleteFont, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                ShowFonts();
            }
        }


        /// <summary>
        /// Fills the inputs from the focused font, turning Nr back into the one-based value, e.g.
        /// "04" gives 5; a Nr that is not an integer throws and shows the error message.
        /// </summary>
        private void ShowFont()
        {
            try
            {
                if (IsFontItemSelected())
                {
                    nmFontNr.Value = Convert.ToInt32(Fonts[_indexFont].Nr) + 1;
                    txtFontname.Text = Fonts[_indexFont].Fontname;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);

                MessageBox.Show(WELBEVEXRes.MsgErrorFontInstallerShowFont, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }


        /// <summary>
        /// Rejects an empty name and any number already used by a font in Fonts. The name itself
        /// may repeat, and the trimmed name is written back into the text box.
        /// </summary>
        private bool CheckFont()
        {
            try
            {
                bool isValid = true;

                txtFontname.Text = txtFontname.Text.Trim();

                if (txtFontname.Text == "")
                {
                    MessageBox.Show(WELBEVEXRes.MsgInfoNoName, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    txtFontname.Focus();

                    return false;
                }

                // Formatted exactly as in AddFont and ChangeFont, because the duplicate test
                // compares strings: "4" would not match a stored "04".
                var newNumber = (nmFontNr.Value - 1).ToString((CultureInfo.InvariantCulture)).PadLeft(2, '0');

                foreach (var item in Fonts)
                    if (item.Nr == newNumber)
                        isValid = false;

                if (!isValid)
                {
                    MessageBox.Show($"{WELBEVEXRes.MsgInfoFontInstallerNrExist}\n{WELBEVEXRes.MsgInfoFontInstallerNrChooseAnother}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    nmFontNr.Focus();

                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);

                return false;
            }
        }


        /// <summary>
        /// Uses the focused item, not the selection, and records its index in _indexFont as a side
        /// effect. With no focused item the inputs are cleared. The count check is index &lt;
        /// Fonts.Count, e.g. index 2 is valid only with three or more fonts.
        /// </summary>
        private bool IsFontItemSelected()
        {
            try
            {
                bool isFontItemSelected = false;

                if (lstViewFonts.FocusedItem != null)
                {
                    _indexFont = lstViewFonts.FocusedItem.Index;

                    if (_indexFont + 1 <= Fonts.Count)
                        isFontItemSelected = true;
                }
                else 
                    SetTxtBoxes();

                return isFontItemSelected;
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);

                return false;
            }
        }


        private void ShowFonts()
        {
            try
            {
                // Clear removes the columns as well as the items, so the designer's three column
                // headers are added back.
                lstViewFonts.Clear();
                lstViewFonts.Columns.Add(colNr);
                lstViewFonts.Columns.Add(colFontname);
                lstViewFonts.Columns.Add(colFontfile);

                if (Fonts.Count > 0)
                    foreach (InstalledFontObj font in Fonts)
                    {
                        // The first column shows Nr plus one, matching the value nmFontNr uses.
                        ListViewItem item = new ListViewItem((Convert.ToInt32(font.Nr) + 1).ToString())
                        {
                            // Third image in imageList1, the one keyed "PrinterTypeList16x16.png"
                            // in the designer.
                            ImageIndex = 2,
                            ToolTipText = font.Fontname
                        };
                        item.SubItems.Add(font.Fontname ?? "");
                        item.SubItems.Add(font.Fontfile ?? "");

                        lstViewFonts.Items.Add(item);
                    }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);

                MessageBox.Show(WELBEVEXRes.MsgErrorFontInstallerShowFonts, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        #endregion

        /// <summary>
        /// Copies the name of the font picked in the font list box into the name field; it does not
        /// add the font until Add or Change is used.
        /// </summary>
        private void fontListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Drawing.Font selectedFont = (System.Drawing.Font)fontListBox1.SelectedItem;
            txtFontname.Text = selectedFont.Name;
        }
        #region EventHandlers

        /// <summary>
        /// Writes Fonts into the configuration and sets the driver's SupportedFonts to null. The
        /// form closes whether saving succeeds or fails; after a failure the error is shown first
        /// and the edits are lost.
        /// </summary>
        private void SaveFonts()
        {
            try
            {
                _printerConfig.InstalledFonts = Fonts;
                _printerConfig.SavePrinterConfig();

                _driver.SupportedFonts = null;

                Close();
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);

                MessageBox.Show(WELBEVEXRes.MsgErrorFontInstallerSaveFonts, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                Close();
            }
        }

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
                return;
            }

            if (e.KeyData == Keys.Return) SaveFonts();
        }

        /// <summary>
        /// The form is disabled with a wait cursor during the request; with no driver or no
        /// connection nothing happens and no message is shown.
        /// </summary>
        private void cmdGetFonts_Click(object sender, EventArgs e)
        {
            Enabled = false;
            Cursor.Current = Cursors.WaitCursor;

            if (_driver != null && _driver.IsConnected)
            {
                // The list is emptied only after the request succeeds. If the request throws, Fonts
                // and the view keep the old rows.
                try
                {
                    var list = _driver.RequestFontList();
                    Fonts.Clear();

                    foreach (InstalledFontObj font in list)
                    {
                        Fonts.Add(font);
                    }
                    ShowFonts();
                }

                catch (Exception exception)
                {
                    Logger.Log(exception, "", this);
                }
            }

            Cursor.Current = Cursors.Default;
            Enabled = true;
        }

        /// <summary>
        /// Asks for confirmation, lets the user pick a TTF file and sends it with the value of
        /// nmFontNr as shown, the one-based number, not the zero-based Nr. Send errors are only
        /// logged. Without a connected driver the load error message is shown instead.
        /// </summary>
        private void cmdFontUpload_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Enabled = false;

            if ((_driver != null) && (_driver.IsConnected))
            {
                if (MessageBox.Show(WELBEVEXRes.txtFontUploadMessage, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    Enabled = false;
                    Cursor.Current = Cursors.WaitCursor;

                    string filename = ShowOpenFileDialog("ttf");

                    // An empty name means the dialog was cancelled or failed.
                    if (filename != "" && File.Exists(filename))
                    {
                        try
                        {
                            ((NGPrinterDriver)_driver).SendFont((int)nmFontNr.Value, filename);
                        }
                        catch (Exception exception)
                        {
                            Logger.Log(exception, "", this);
                        }
                    }

                    Cursor.Current = Cursors.Default;
                    Enabled = true;
                }
            }
            else

            {
                MessageBox.Show(WELBEVEXRes.MsgErrorFontInstallerLoad);
            }
            Cursor.Current = Cursors.Default;
            Enabled = true;
        }

        /// <summary>
        /// Returns the full path of the chosen file, or "" on cancel or error. Only "ttf" sets a
        /// filter and default extension; any other value opens the dialog with no filter.
        /// </summary>
        private string ShowOpenFileDialog(string sExt)   //return: filename with whole path
        {
            try
            {
                using (OpenFileDialog openFile = new OpenFileDialog
                {
                    AddExtension = true,
                    FileName = ""
                })
                {
                    switch (sExt)
                    {
                        case "ttf":
                            openFile.DefaultExt = "ttf";
                            openFile.Filter = "True Type Font (*.ttf)|*.ttf";
                            break;

                    }

                    if (openFile.ShowDialog(this) == DialogResult.OK && openFile.FileName.Length > 0)
                    {
                        return openFile.FileName;
                    }
                    else
                        return "";
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, "", this);
                return "";
            }
        }

        #endregion
    }
}
