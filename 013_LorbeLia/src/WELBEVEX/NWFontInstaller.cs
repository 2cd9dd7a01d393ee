/*
 * Edits a printer's font table in a dialog, each entry holding a number, a display name and a file
 * name. The list starts from the saved printer configuration, or is read from a connected printer
 * when that is empty; add, delete and upload change it, and save writes it back. Every change ends
 * with ShowFonts rebuilding the list view from Fonts in list order, so a row's index is meant to
 * match its index in Fonts. IsFontItemSelected is the only place that sets _indexFont. Exact-type
 * checks against NWIMMLIPD pick the numbering scheme and which printer buttons show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using PrinterDriverDLL;
using LorbeLia.HelpWrappers;
using LorbeLia.PrinterModels;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.HelpWrappers;
using PrinterDriverDLL.Components.PrivateFont;
using PrinterDriverDLL.Components.Settings;
using LorbeLiaResources = LorbeLia.LorbeLiaResources;

namespace WELBEVEX
{
    /// <summary>
    /// Form that holds the in-memory font list and the driver it talks to; the driver constructor
    /// is the working entry point, while the parameterless one only builds the controls.
    /// </summary>
    public class NWFontInstaller : Form
    {
        #region Properties
        /// <summary>
        /// Object to save the fonts
        /// </summary>
        private readonly PrinterDriver _driver;
        /// <summary>
        /// Printer config
        /// </summary>
        private readonly PrinterConfig _printerConfig;
        /// <summary>
        /// Index of the selected font listview item
        /// </summary>
        private int _indexFont;
        /// <summary>
        /// List with the installed fonts.
        /// </summary>
        public List<InstalledFontObj> Fonts { get; private set; } = new List<InstalledFontObj>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the NWFontInstaller class
        /// </summary>
        public NWFontInstaller()
        {
            // Builds only the controls and leaves _driver and _printerConfig null.
            InitializeComponent();
        }

        public NWFontInstaller(PrinterDriver driver)
        {
            try
            {
                InitializeComponent();

                // The four printer buttons start hidden; below, three are shown only for a
                // connected driver and the activate button only for an NWIMMLIPD driver.
                cmdFontUpload.Visible = false;
                cmdGetFonts.Visible = false;
                cmdDelAllFonts.Visible = false;
                cmdActivateFont.Visible = false;
                _driver = driver;
                _printerConfig = new PrinterConfig(SettingsProxy.GetInst().PrinterName);
                // GetType() == typeof matches NWIMMLIPD itself and not types derived from it; the
                // same exact test recurs throughout the form.
                if (driver.GetType() == typeof(NWIMMLIPD))
                {
                    // für IM the commands for uploading and upgrading fonts are avaiable
                    cmdActivateFont.Visible = true;

                    // Minimum is lowered before Value is set, because assigning 6 while the
                    // designer minimum of 8 still applies would throw.
                    nmFontNr.Minimum = 6;
                    nmFontNr.Value = 6;
                    // The button is visible but disabled when the printer is offline, since
                    // activation goes through the driver.
                    cmdActivateFont.Enabled = _driver != null && _driver.IsConnected;
                }

                if (_driver != null && _driver.IsConnected)
                {
                    cmdFontUpload.Visible = true;
                    cmdGetFonts.Visible = true;
                    cmdDelAllFonts.Visible = true;
                }


                // Saved entries load first; the printer is queried only when that yields no rows,
                // and quietly, so no message appears while the dialog opens.
                LoadFonts();

                if (lstViewFonts.Items.Count < 1)
                {
                    // Font list is empty, load the list of fonts from the printer
                    LoadPrinterFonts(true);
                }
            }
            catch (Exception exception)
            {
                // Any failure during setup is logged and reported, and the dialog still opens with
                // whatever state was reached.
                Logger.Log(exception, "", this);
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgErrorFontInstallerLoad,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }

        #endregion

        #region Low Level

        /// <summary>
        /// Set textboxes with a default value.
        /// </summary>
        private void SetTxtBoxes()
        {
            try
            {
                // Resets the number to the current Minimum, which is 6 for NWIMMLIPD and 8
                // otherwise, ready for a new entry.
                nmFontNr.Value = nmFontNr.Minimum;
                txtFontname.Text = "";
                txtFontname.Focus();
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
            }
        }

        /// <summary>
        /// Load fonts from the printer config to the Fonts list
        /// </summary>
        private void LoadFonts()
        {
            try
            {
                // Reads the configuration again so Fonts reflects the stored state rather than an
                // earlier in-memory list.
                _printerConfig.LoadPrinterConfig();
                Fonts = _printerConfig.InstalledFonts;
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgErrorFontInstallerLoad,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
            finally
            {
                // Runs in finally so the list view is rebuilt even after a load error.
                ShowFonts();
            }
        }

        /// <summary>
        /// Change the font entry.
        /// </summary>
        private void ChangeFont()
        {
            try
            {
                // The inputs are reset only when a row is focused and CheckFont accepts the name
                // and number; otherwise they are kept for correction.
                if (IsFontItemSelected() && CheckFont())
                {
                    SetTxtBoxes();
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgErrorFontInstallerChangeFont,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
            finally
            {
                ShowFonts();
            }
        }
  
        /// <summary>
        /// Delete the selected font entry.
        /// </summary>
        private void DeleteFont()
        {
            try
            {
                // Reads the entry at _indexFont as set by the selection check just above; Nr text
                // such as "03" converts to 3.
                if (!IsFontItemSelected())
                    return;
                int selectedNr = Convert.ToInt32(Fonts[_indexFont].Nr);
                // Low numbers are protected: below 5 on NWIMMLIPD and below 8 elsewhere the method
                // returns, e.g. 3 returns on both; finally still runs, so the view is rebuilt.
                if (_driver.GetType() == typeof(NWIMMLIPD) && selectedNr < 5)
                    return;               
                else if (_driver.GetType() != typeof(NWIMMLIPD) && selectedNr < 8)
                    return;
                if (IsFontItemSelected())
                {
                    // This changes Fonts only; the printer configuration changes when the list is
                    // saved.
                    Fonts.RemoveAt(_indexFont);
                    SetTxtBoxes();
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgErrorFontInstallerDeleteFont,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
            finally
            {
                ShowFonts();
            }
        }
        /// <summary>
        /// Show the selected font in the input fields.
        /// </summary>
        private void ShowFont()
        {
            try
            {

                if (IsFontItemSelected())
                {
                    // Nr is stored as text such as "08", which Convert.ToInt32 turns into 8. A
                    // number outside nmFontNr's range, such as 1 read from an NWIMMLIPD printer
                    // whose minimum is 6, makes the Value setter throw, and the empty catch leaves
                    // both fields unchanged.
                    nmFontNr.Value = Convert.ToInt32(Fonts[_indexFont].Nr);
                    txtFontname.Text = Fonts[_indexFont].Fontname;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Check if the values are valid.
        /// </summary>
        /// <returns>True if the values are correct.</returns>
        private bool CheckFont()
        {
            try
            {
                // foundNr stays true while no entry uses the chosen number and turns false on a
                // match, which is the failing case.
                bool foundNr = true;
                // Check input of fontname
                txtFontname.Text = txtFontname.Text.Trim();
                // The name is trimmed and written back first, so AddFont stores it without
                // surrounding spaces.
                if (txtFontname.Text == "")
                {
                    MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgInfoNoName,
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1);
                    txtFontname.Focus();
                    return false;
                }
               
                // Check input of font number.
                string nrFont = nmFontNr.Value.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                // The number is compared as two-digit text, so 8 becomes "08" and matches an
                // entry whose Nr is "08" or "8".
                foreach (InstalledFontObj font in Fonts)
                {
                    if (font.Nr.PadLeft(2, '0') == nrFont)
                    {
                        foundNr = false;
                    }
                }
                if (!foundNr)
                {
                    MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgInfoFontInstallerNrExist + "\n"
                        + LorbeLiaResources.LorbeLiaRes.MsgInfoFontInstallerNrChooseAnother,
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1);
                    nmFontNr.Focus();
                    return false;
                }
                
                return true;
            }
            catch (Exception exception)
            {
                // Any error counts as invalid input, so the caller adds nothing.
                Logger.Log(exception, "", this);
                return false;
            }
        }

        /// <summary>
        /// Checks if an font item is selected.
        /// </summary>
        /// <returns>True if a font item is selected.</returns>
        private bool IsFontItemSelected()
        {
            try
            {
                bool fontItemIsSelected = false;
                // The focused row decides, not the selected items.
                if (lstViewFonts.FocusedItem != null)
                {
                    // Side effect: _indexFont is updated here and then read by ShowFont and
                    // DeleteFont.
                    _indexFont = lstViewFonts.FocusedItem.Index;
                    // Guards against a row beyond the end of Fonts; for example, index 3 with 3
                    // entries gives 4 <= 3, which is false.
                    if (_indexFont + 1 <= Fonts.Count)
                        fontItemIsSelected = true;
                }
                else
                {
                    // With no focused row, the inputs are reset as a side effect of the check.
                    SetTxtBoxes();
                }
                return fontItemIsSelected;
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                return false;

            }
        }

        /// <summary>
        /// Show the font entries in the listview.
        /// </summary>
        private void ShowFonts()
        {
            try
            {
                // Stays empty unless an NWIMMLIPD printer is connected, in which case it holds the
                // printer's current font.
                var fontFile = "";

                // get the font which is set as current font on the printer
                if (_driver != null && _driver.GetType() == typeof(NWIMMLIPD) && _driver.IsConnected)
                    fontFile = ((NWIMMLIPD)_driver).CurrentPrinterFont;

				// Clear() removes the column headers as well as the items, so the three columns
				// are added back before any row.
				lstViewFonts.Clear();
				lstViewFonts.Columns.Add(colNr);
				lstViewFonts.Columns.Add(colFontname);
				lstViewFonts.Columns.Add(colFontfile);

                // A null or empty Fonts leaves only the headers.
                if (Fonts != null && Fonts.Count > 0)
                {
                    foreach (InstalledFontObj font in Fonts)
                    {
                        // Each entry has its own try, so a bad entry is logged and skipped while
                        // the rest are still shown.
                        try
                        {
                            // The first column shows the number padded to two digits, e.g. "8" as
                            // "08", while Name keeps the stored text.
                            ListViewItem item = new ListViewItem(font.Nr.PadLeft(2, '0'))
                            {
                                Name = font.Nr
                            };

                            // Next, the row whose file name the printer's current font begins
                            // with, compared in lower case, is marked selected; for example,
                            // current "Demo.ttf" matches entry file "Demo".
                            item.SubItems.Add(font.Fontname);
                            // check current set font
                            if (fontFile.ToLower().StartsWith(font.Fontfile.ToLower(), StringComparison.Ordinal))
                                item.Selected = true;

                            // The third column holds the file name without ".ttf"; the activate
                            // handler sends this text to the printer.
                            item.SubItems.Add(font.Fontfile.Replace(".ttf", ""));

                            // Image 2 in imageList1 is the list-type icon registered in the
                            // designer.
                            item.ImageIndex = 2;
                            item.ToolTipText = font.Fontname;
                            lstViewFonts.Items.Add(item);
                        }
                        catch (Exception exception)
                        {
                            Logger.Log(exception, "", this);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgErrorFontInstallerShowFonts,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }
        #endregion

        #region Event Trigger

        /// <summary>
        /// Takes the name of the selected font into the font name field.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void fontListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies only the Name of the chosen Font object into the name field; the number and
            // the font list are unchanged.
            Font font = (Font)fontListBox1.SelectedItem;
            txtFontname.Text = font.Name;
        }

        /// <summary>
        /// Save fonts.
        /// </summary>
        private void SaveFonts()
        {
            try
            {
                // Writes the whole in-memory list, including additions and deletions, to the
                // configuration in one step.
                _printerConfig.InstalledFonts = Fonts;
                _printerConfig.SavePrinterConfig();
                // Because the fontcollection is static the printer object should renew the fonts.
				_driver.SupportedFonts = null;

                // The dialog closes after saving, and also after a failed save once the error has
                // been shown.
                Close();
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgErrorFontInstallerSaveFonts,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                Close();
            }
        }

        /// <summary>
        /// Shows the selected font item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ListViewItemSelectionChangedEventArgs"/> instance containing the event data.</param>
        private void lstViewFonts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ShowFont();
        }

        /// <summary>
        /// Called if the Addbutton is pressed. Add a new font.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmdAddFont_Click(object sender, EventArgs e)
        {
            AddFont();
        }

        /// <summary>
        /// Called if the Changebutton is pressed. Changes a font.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmdChangeFont_Click(object sender, EventArgs e)
        {
            ChangeFont();
        }

        /// <summary>
        /// Called if the Deletebutton is pressed. Deletes a font.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmdDeleteFont_Click(object sender, EventArgs e)
        {
            DeleteFont();
        }

        /// <summary>
        /// Called if the Savebutton is pressed. Saves the fonts.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmdSave_Click(object sender, EventArgs e)
        {
            SaveFonts();
        }

        /// <summary>
        /// Called if the Cancelbutton is pressed. Close the form.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmdAbort_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Called if a key is pressed. Return start saving. Escape closes the form.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void NGFontInstaller_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so these keys reach the form even while a child
            // control has focus; Escape closes without saving, and Return saves and closes.
            if (e.KeyData == Keys.Escape)
            {
                this.Close();
            }
            else if (e.KeyData == Keys.Return)
            {
                SaveFonts();
            }
        }
        #endregion

        private void btnFontUpload_Click(object sender, EventArgs e)
        {
            // The upload starts only after Yes to the warning and a chosen .ttf file that exists
            // on disk.
            if (MessageBox.Show(LorbeLiaResources.LorbeLiaRes.txtFontUploadMessage,
                    Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                string fontName = ShowOpenFileDialog("ttf");
                if (!fontName.Equals(string.Empty) && File.Exists(fontName))
                {
                    // The form is disabled while the file is sent, so no other command can be
                    // started; the current number box value is passed along with the file.
                    Enabled = false;
                    ((NWPrinterDriver)_driver).SendFont((int)nmFontNr.Value, fontName);
                    Enabled = true;
                    MessageBox.Show(this, "Upload ok", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Reloads the list from the printer in non-quiet mode, so a second message
                    // confirms the refresh.
                    cmdGetFonts_Click(this, null);
                }
            }
        }

        private string ShowOpenFileDialog(string sExt)
        {
            try
            {
                OpenFileDialog OpenTemplateFile = new OpenFileDialog();
                OpenTemplateFile.AddExtension = true;

                OpenTemplateFile.FileName = "";

                // Only "ttf" sets a filter; any other value opens an unfiltered dialog.
                if (sExt == "ttf")
                {
                    OpenTemplateFile.DefaultExt = "ttf";
                    OpenTemplateFile.Filter = "True Type Font (*.ttf)|*.ttf";
                }

                // Cancel, an empty name or an error all give "", which the caller treats as
                // nothing chosen.
                if (OpenTemplateFile.ShowDialog() == DialogResult.OK && OpenTemplateFile.FileName.Length > 0)
                {
                    return OpenTemplateFile.FileName;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                return "";
            }
        }

        private void cmdGetFonts_Click(object sender, EventArgs e)
        {
            LoadPrinterFonts();
        }

        private void LoadPrinterFonts(bool quiet = false)
        {
            // for the IM the data of the fonts is saved in the printer
            if (_driver != null && _driver.IsConnected)
            {
                Cursor.Current = Cursors.WaitCursor;

                // Clears the in-memory list first, so entries loaded from the configuration are
                // replaced by what the printer reports.
                Fonts.Clear();

                if (_driver.GetType() == typeof(NWIMMLIPD))
                {
                    // Maps file names to display names; a file missing from the map keeps its own
                    // name without ".ttf", e.g. "Demo.ttf" becomes "Demo".
                    Dictionary<string, string> faceNamesDict = ((NWPrinterDriver)_driver).InternalFontNames();
                    int counterItems = 0, nr = 1;
                    InstalledFontObj font;
                    // Every reported entry is taken as a font file and numbered 1, 2, 3 in the
                    // order received.
                    foreach (string item in ((NWPrinterDriver)_driver).RequestYL())
                    {
                        font = new InstalledFontObj
                        {
                            Fontfile = item,
                            Fontname = item.Replace(".ttf", ""),
                            Nr = nr.ToString()
                        };

                        if (faceNamesDict.ContainsKey(font.Fontfile))
                            font.Fontname = faceNamesDict[font.Fontfile];
                        Fonts.Add(font);
                        nr++;
                        counterItems++;
                    }
                }
                else
                {
                    // for not IM
                    int counterItems = 0, nr = 8;
                    InstalledFontObj font;
                    foreach (var item in ((NWPrinterDriver)_driver).RequestYL())
                    {
                        // Only entries at odd positions become fonts, numbered from 8: for [a, b,
                        // c, d], b becomes 8 and d becomes 9.
                        if (counterItems > 0 && counterItems % 2 != 0)
                        {
                            font = new InstalledFontObj
                            {
                                Fontfile = item,
                                Fontname = item,
                                Nr = nr.ToString()
                            };
                            Fonts.Add(font);
                            nr++;
                        }

                        counterItems++;
                    }
                }

                // The view is rebuilt only when the printer was read.
                ShowFonts();
                
            }
            // The cursor is reset and the message is shown whether or not a printer was connected;
            // quiet suppresses the message for the constructor and the delete-all handler.
            Cursor.Current = Cursors.Default;

            if (!quiet)
                MessageBox.Show(this, LorbeLiaResources.LorbeLiaRes.txtFontlistActualized);
        }

        private void DelAllFonts_Click(object sender, EventArgs e)
        {
            if (_driver != null && _driver.IsConnected)
            {
                // After confirmation this removes every font on the printer, then quietly reloads
                // the list the printer now reports.
                if (MessageBox.Show(LorbeLiaResources.LorbeLiaRes.txtDeleteAllFonts,
                    Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Fonts.Clear();
                    // Input is blocked while the delete command runs.
                    Enabled = false;
                    ((NWPrinterDriver)_driver).RequestYD();
                    Enabled = true;
                    LoadPrinterFonts(true);
                    ShowFonts();
                    Cursor.Current = Cursors.Default;
                }
            }
        }



        /// <summary>
        /// Add a new font.
        /// </summary>
        private void AddFont()
        {
            try
            {
                // CheckFont rejects an empty name or a number already listed before anything is
                // added.
                if (CheckFont())
                {
                    // The number is stored as two-digit text, e.g. 9 as "09", the same form
                    // CheckFont compares against.
                    InstalledFontObj font = new InstalledFontObj
                    {
                        Nr = nmFontNr.Value.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'),
                        Fontname = txtFontname.Text,
                        Fontfile = txtFontname.Text
                    };

                    // For an exact NWIMMLIPD driver, the file name becomes the family name of the
                    // Font that FontChecker.GetFont returns for the typed name at size 10,
                    // regular.
                    if (_driver != null && _driver.GetType() == typeof(NWIMMLIPD))
                    { 
                        // for IM without font upgrade
                        var f = FontChecker.GetFont(txtFontname.Text, 10, FontStyle.Regular);
                        font.Fontfile = f.FontFamily.Name;
                    }

                    // The entry exists only in memory until the list is saved.
                    Fonts.Add(font);
                    SetTxtBoxes();
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, "", this);
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgErrorFontInstallerAddFont,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
            finally
            {
                ShowFonts();
            }
        }

        private void cmdActivateFont_Click(object sender, EventArgs e)
        {
            bool success = false;
            Cursor.Current = Cursors.WaitCursor;
            // Needs a connected driver and a focused row with all three columns; SubItems[2] is
            // the file name shown without ".ttf".
            if (_driver != null && _driver.IsConnected && IsFontItemSelected() && lstViewFonts.FocusedItem != null && lstViewFonts.FocusedItem.SubItems.Count > 2)
                success = ((NWPrinterDriver)_driver).ActivateFont(lstViewFonts.FocusedItem.SubItems[2].Text);

            // A false result, including any unmet condition above, shows the error message.
            if (!success)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgErrorFontInstallerChangeFont,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
            else
            {
                 // if font is activated, no changes are done by saving in the connfig
                ShowFonts();
                // ShowFonts has already run, so the newly current font is marked before the
                // message box opens.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(LorbeLiaResources.LorbeLiaRes.MsgInfoFontSetted,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1);
            }
        }

        #region Designer

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Rows are rebuilt from Fonts by ShowFonts, in list order.
        /// </summary>
        private System.Windows.Forms.ListView lstViewFonts;
        private System.Windows.Forms.ColumnHeader colNr;
        private System.Windows.Forms.ColumnHeader colFontname;
        private System.Windows.Forms.ColumnHeader colFontfile;
        private System.Windows.Forms.Button cmdGetFonts;
        private System.Windows.Forms.Button cmdAddFont;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label lbFontname;
        private System.Windows.Forms.Label lbDisplayFont;
        private System.Windows.Forms.TextBox txtFontname;
        private System.Windows.Forms.Label lbFontNr;
        /// <summary>
        /// The range is 8 to 99 from the designer; the constructor lowers the minimum to 6 for
        /// NWIMMLIPD.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nmFontNr;
        private PrinterDriverDLL.Components.UserControls.PropertyDivisor pdFontlist;
        private System.Windows.Forms.Button cmdAbort;
        private PrinterDriverDLL.Components.UserControls.PropertyDivisor pdFont;
        private System.Windows.Forms.Button cmdChangeFont;
        private System.Windows.Forms.Button cmdDeleteFont;
        private System.Windows.Forms.Button cmdSave;
        /// <summary>
        /// A list of Font objects whose selection fills the name field.
        /// </summary>
        private LorbeLia.HelpWrappers.FontListBox fontListBox1;
        private System.Windows.Forms.Button cmdFontUpload;
        private System.Windows.Forms.Button cmdDelAllFonts;
        private System.Windows.Forms.Button cmdActivateFont;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: texts and positions come from the form's resources, the list view is
        /// a single-select details view with tooltips, and the Return and Escape handling depends
        /// on the KeyPreview set here.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWFontInstaller));
			this.lstViewFonts = new System.Windows.Forms.ListView();
			this.colNr = new System.Windows.Forms.ColumnHeader();
			this.colFontname = new System.Windows.Forms.ColumnHeader();
			this.colFontfile = new System.Windows.Forms.ColumnHeader();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.cmdGetFonts = new System.Windows.Forms.Button();
			this.cmdAddFont = new System.Windows.Forms.Button();
			this.lbFontname = new System.Windows.Forms.Label();
			this.lbDisplayFont = new System.Windows.Forms.Label();
			this.txtFontname = new System.Windows.Forms.TextBox();
			this.lbFontNr = new System.Windows.Forms.Label();
			this.nmFontNr = new System.Windows.Forms.NumericUpDown();
			this.cmdAbort = new System.Windows.Forms.Button();
			this.cmdChangeFont = new System.Windows.Forms.Button();
			this.cmdDeleteFont = new System.Windows.Forms.Button();
			this.cmdSave = new System.Windows.Forms.Button();
			this.pdFont = new PrinterDriverDLL.Components.UserControls.PropertyDivisor();
			this.pdFontlist = new PrinterDriverDLL.Components.UserControls.PropertyDivisor();
			this.fontListBox1 = new LorbeLia.HelpWrappers.FontListBox();
			this.cmdFontUpload = new System.Windows.Forms.Button();
			this.cmdDelAllFonts = new System.Windows.Forms.Button();
			this.cmdActivateFont = new System.Windows.Forms.Button();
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
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "printer.png");
			this.imageList1.Images.SetKeyName(1, "TrueType.ico");
			this.imageList1.Images.SetKeyName(2, "PrinterTypeList16x16.png");
			// 
			// cmdGetFonts
			// 
			resources.ApplyResources(this.cmdGetFonts, "cmdGetFonts");
			this.cmdGetFonts.Name = "cmdGetFonts";
			this.cmdGetFonts.UseVisualStyleBackColor = true;
			this.cmdGetFonts.Click += new System.EventHandler(this.cmdGetFonts_Click);
			// 
			// cmdAddFont
			// 
			resources.ApplyResources(this.cmdAddFont, "cmdAddFont");
			this.cmdAddFont.Name = "cmdAddFont";
			this.cmdAddFont.UseVisualStyleBackColor = true;
			this.cmdAddFont.Click += new System.EventHandler(this.cmdAddFont_Click);
			// 
			// lbFontname
			// 
			resources.ApplyResources(this.lbFontname, "lbFontname");
			this.lbFontname.Name = "lbFontname";
			// 
			// lbDisplayFont
			// 
			resources.ApplyResources(this.lbDisplayFont, "lbDisplayFont");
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
			this.cmdAbort.Name = "cmdAbort";
			this.cmdAbort.UseVisualStyleBackColor = true;
			this.cmdAbort.Click += new System.EventHandler(this.cmdAbort_Click);
			// 
			// cmdChangeFont
			// 
			resources.ApplyResources(this.cmdChangeFont, "cmdChangeFont");
			this.cmdChangeFont.Name = "cmdChangeFont";
			this.cmdChangeFont.UseVisualStyleBackColor = true;
			this.cmdChangeFont.Click += new System.EventHandler(this.cmdChangeFont_Click);
			// 
			// cmdDeleteFont
			// 
			resources.ApplyResources(this.cmdDeleteFont, "cmdDeleteFont");
			this.cmdDeleteFont.Name = "cmdDeleteFont";
			this.cmdDeleteFont.UseVisualStyleBackColor = true;
			this.cmdDeleteFont.Click += new System.EventHandler(this.cmdDeleteFont_Click);
			// 
			// cmdSave
			// 
			resources.ApplyResources(this.cmdSave, "cmdSave");
			this.cmdSave.Name = "cmdSave";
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
			this.fontListBox1.Name = "fontListBox1";
			this.fontListBox1.SelectedIndexChanged += new System.EventHandler(this.fontListBox1_SelectedIndexChanged);
			// 
			// cmdFontUpload
			// 
			resources.ApplyResources(this.cmdFontUpload, "cmdFontUpload");
			this.cmdFontUpload.Name = "cmdFontUpload";
			this.cmdFontUpload.UseVisualStyleBackColor = true;
			this.cmdFontUpload.Click += new System.EventHandler(this.btnFontUpload_Click);
			// 
			// cmdDelAllFonts
			// 
			resources.ApplyResources(this.cmdDelAllFonts, "cmdDelAllFonts");
			this.cmdDelAllFonts.Name = "cmdDelAllFonts";
			this.cmdDelAllFonts.UseVisualStyleBackColor = true;
			this.cmdDelAllFonts.Click += new System.EventHandler(this.DelAllFonts_Click);
			// 
			// cmdActivateFont
			// 
			resources.ApplyResources(this.cmdActivateFont, "cmdActivateFont");
			this.cmdActivateFont.Name = "cmdActivateFont";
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
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NWFontInstaller";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NGFontInstaller_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.nmFontNr)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion
    }
}
