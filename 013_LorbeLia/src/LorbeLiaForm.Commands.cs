/*
 * Event handlers and helpers of the main form that drive a connected label printer through
 * _nwPrinterDriver: printing, test-printing, loading and deleting stored formats, firmware updates
 * over the serial port, editing the printer's day and month date tables, and building a preview
 * image. Several commands first call SendStopToPrinter and then block the UI thread for a second
 * with Thread.Sleep before sending, and afterwards read the printer state back through
 * UpdatePrintCount. Format names are taken from the lstFormats item text after its first colon.
 * The preview comes either row by row from the printer's own postview bitmap or, when HasPostview
 * reports none, from the selected format's label definition rendered locally; either image is kept
 * in _postViewImage for cmdSaveBmp to save. The three audit text fields share CheckName and
 * remember their last valid text in the _accepted* fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tortalin.Common.Logging;
using Labelparser;
using PrinterDriverDLL.Properties;
using MaterialSkin.Controls;
using LorbeLia.HelpWrappers;
using Dalbebex.Galledex.WYSWYGControls;
using LorbeLia.HelpWrappers.Tortalin.NGLibrary.NWModels;
using LorbeLia.LorbeLiaResources;
using PrinterDriverDLL;
using static PrinterDriverDLL.PrinterDriver;
using Thread = System.Threading.Thread;

namespace LorbeLia
{
    public partial class LorbeLiaForm : CustomMaterialRoundedForm
    {
        private void tabControlNG_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Lets pending window messages, such as the repaint of the newly selected tab, be
            // processed before CheckTabs runs.
            Application.DoEvents();
            CheckTabs();
        }

        private void cmdFonts_Click(object sender, EventArgs e)
        {
            try
            {
                _printerDriver.ShowFontInstallerDialog(this);
            }
            catch (Exception ex)
            {
                // Failures of the font installer dialog are only logged; the user gets no message.
                Logger.Log(ex, "", this);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (_nwPrinterDriver.CurrentFormat != null && _nwPrinterDriver != null && _nwPrinterDriver.IsConnected)
            {
                var sequence = _nwPrinterDriver.CreateSequence("I," + _nwPrinterDriver.CurrentFormat + "," + nmQuantity.Value);
                _nwPrinterDriver.SendSequence(sequence);
            }
        }

        private void btnTestPrint_Click(object sender, EventArgs e)
        {
            if (_nwPrinterDriver != null && _nwPrinterDriver.IsConnected)
            {
                // The test print command T is wrapped between two stop commands, so the printer is
                // halted both before and after the test.
                SendStopToPrinter();
                _nwPrinterDriver.SendSequence(_nwPrinterDriver.CreateSequence("T"));
                SendStopToPrinter();
            }
        }

        private void btnTriggerPrint_Click(object sender, EventArgs e)
        {
            if (_nwPrinterDriver.CurrentFormat != null && _nwPrinterDriver != null && _nwPrinterDriver.IsConnected)
            {
                _nwPrinterDriver.SendSequence("C20");
                // Gives the printer a second before the format and count are read back.
                Thread.Sleep(1000);
                UpdatePrintCount();
            }
        }

        private void cmdLoadPrintFormat_Click(object sender, EventArgs e)
        {
            if (_nwPrinterDriver.IsConnected)
            {
                SendStopToPrinter();
                Thread.Sleep(1000);
                // Only the first selected item is used, because the loop ends with break after one
                // pass; with nothing selected the loop body never runs and nothing is sent.
                foreach (var idxStr in lstFormats.SelectedItems)
                {
                    // Takes the text after the first colon, e.g. "3: LABEL" gives "LABEL" and
                    // "a:b:c" gives "b"; an item without a colon makes the index 1 lookup throw.
                    var formattoLoad = idxStr.ToString().Split(":".ToCharArray()[0])[1].Trim();
                    // Storing the name in CurrentFormat before sending lets btnPrint and
                    // btnTriggerPrint reuse it later.
                    _nwPrinterDriver.CurrentFormat = formattoLoad;
                    _nwPrinterDriver.SendSequence(_nwPrinterDriver.CreateSequence("I," + _nwPrinterDriver.CurrentFormat + "," + nmQuantity.Value));
                    Thread.Sleep(1000);
                    UpdatePrintCount();
                    // The trigger button is shown only while a format is loaded, the printer is
                    // connected and loading is enabled, i.e. a list item is selected.
                    btnTriggerPrint.Visible = _nwPrinterDriver.CurrentFormat != null && _nwPrinterDriver != null && _nwPrinterDriver.IsConnected && cmdLoadPrintFormat.Enabled;
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the loaded format, print count and quantity limit back from the printer and shows
        /// them; on any failure or unexpected reply the display falls back to placeholders and
        /// quantity 0.
        /// </summary>
        private void UpdatePrintCount()
        {
            try
            {
                var info = _nwPrinterDriver.RequestC12();
                info = _nwPrinterDriver.RequestC12();
                // A usable reply has exactly four fields: index 1 is the format, 2 the count and 3
                // the quantity limit; index 0 is not shown.
                if (info.Length == 4)
                {
                    lbStFormat.Text = info[1];
                    lbStCount.Text = info[2];
                    nmQuantity.Visible = true;
                    // If the field is not a number, or the value lies outside the control's
                    // Minimum and Maximum, an exception is thrown, caught below, and the
                    // placeholders are shown instead.
                    nmQuantity.Value = Convert.ToInt32(info[3]);
                    // A quantity of 0 is shown as no restriction.
                    lblNoQtyRestriction.Visible = nmQuantity.Value == 0;
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            // Reached when the reply does not have four fields or when an exception was caught.
            nmQuantity.Value = 0;
            lblNoQtyRestriction.Visible = true;
            lbStFormat.Text = "---";
            lbStCount.Text = "---";
        }

        private void cmdDeletePrintFormat_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(LorbeLiaRes.DeleteSelectedFormats, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (_nwPrinterDriver.IsConnected)
                {
                    SendStopToPrinter();
                    Thread.Sleep(1000);
                    // Unlike loading, every selected format is deleted, one DeleteFormat call per
                    // item.
                    foreach (var idxStr in lstFormats.SelectedItems)
                    {
                        var formattodelete = idxStr.ToString().Split(":".ToCharArray()[0])[1].Trim();
                        _nwPrinterDriver.DeleteFormat(formattodelete);
                    }
                }

                // The list and the counters are refreshed after the user confirms, even when the
                // printer was not connected and nothing was deleted.
                ShowFormats();
                UpdatePrintCount();
            }
        }

        private void lstFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both buttons act on the selected formats, so they are enabled only while at least
            // one item is selected.
            cmdDeletePrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
            cmdLoadPrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
        }

        private void nmQuantity_ValueChanged(object sender, EventArgs e)
        {
            lblNoQtyRestriction.Visible = nmQuantity.Value == 0;
        }

        private void btnFirmwareUpdate_Click(object sender, EventArgs e)
        {
            // An empty string means the dialog was cancelled or failed.
            var sUpdate = ShowOpenFileDialog("bin", "Firmware (*.bin)|*.bin");
            if (sUpdate.Length > 0)
            {
                // CheckConnection runs first so IsConnected reflects the current state before the
                // update is attempted.
                CheckConnection();
                if (!_nwPrinterDriver.IsConnected)
                {
                    return;
                }

                // The update is written directly to the open serial port, so it is only offered
                // when the connection is serial.
                if (_nwPrinterDriver.PrinterCon.SerialPort != null && _nwPrinterDriver.PrinterCon != null && _nwPrinterDriver.PrinterCon.SerialPort.IsOpen)
                {
                    var actionTask = new LTUFirmwareUpdate();
                    // Update reports success as a bool, which selects both the message text and
                    // its icon.
                    var success = actionTask.Update(sUpdate, _nwPrinterDriver.PrinterCon.SerialPort);
                    MessageBox.Show(success ? LorbeLiaRes.txtUpdateSuccess : LorbeLiaRes.txtUpdateFailed, Application.ProductName, MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    MessageBox.Show(LorbeLiaRes.NoSerialConnection, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Shows a file open dialog and returns the chosen path, or an empty string when the user
        /// cancels, picks no file or the dialog throws (the exception is logged).
        /// </summary>
        private string ShowOpenFileDialog(string sExt, string sFilter)
        {
            try
            {
                var sfd = new OpenFileDialog
                {
                    AddExtension = true,
                    FileName = "",
                    DefaultExt = sExt,
                    Filter = sFilter
                };
                if ((sfd.ShowDialog() == DialogResult.OK) && (sfd.FileName.Length > 0))
                {
                    return sfd.FileName;
                }

                return "";
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                return "";
            }
        }

        private void BtnSendRs_Click(object sender, EventArgs e)
        {
            var Present = "";
            // The entered text arrives through the out parameter; nothing is sent when it is
            // empty.
            InputBox.ShowDialog("RS-String", "RS", out Present);
            if (Present.Length > 0)
            {
                _nwPrinterDriver.SendRsField(Present);
            }
        }

        private void txtAuditLine_TextChanged(object sender, EventArgs e)
        {
            // An invalid entry is replaced with the last accepted text; setting Text can raise
            // this handler again with the restored value, which passes the check.
            if (!CheckName(ref txtAuditLine))
            {
                txtAuditLine.Text = _acceptedAuditLine;
            }

            // Whatever text is in the box after the check becomes the new fallback for the next
            // invalid edit.
            _acceptedAuditLine = txtAuditLine.Text;
            _toolTip.Hide(this);
        }

        private void txtAuditSite_TextChanged(object sender, EventArgs e)
        {
            if (!CheckName(ref txtAuditSite))
            {
                txtAuditSite.Text = _acceptedAuditSite;
            }

            _acceptedAuditSite = txtAuditSite.Text;
            _toolTip.Hide(this);
        }

        private void txtAuditCustomer_TextChanged(object sender, EventArgs e)
        {
            if (!CheckName(ref txtAuditCustomer))
            {
                txtAuditCustomer.Text = _acceptedAuditCustomer;
            }

            _acceptedAuditCustomer = txtAuditCustomer.Text;
            _toolTip.Hide(this);
        }

        private bool CheckName(ref TextBox txtName)
        {
            if (txtName.Text.Length == 0)
            {
                return true;
            }

            // The second "A-Za-z" repeats letters already in the class and changes nothing.
            var r = new Regex("^[a-zA-Z0-9_" + "A-Za-z" + @"À-ÖØ-öø-ÿ]+$");
            if (!r.IsMatch(txtName.Text))
            {
                _toolTip.ToolTipTitle = LorbeLiaRes.txtInvalidLength;
                _toolTip.Show(LorbeLiaRes.txtInvalidLength, txtName, 0, 0, 5000);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check as the TextBox overload, for the MaterialSkinPlus single-line field.
        /// </summary>
        private bool CheckName(ref MaterialSkinPlus.Controls.MaterialSingleLineTextField txtName)
        {
            if (txtName.Text.Length == 0)
            {
                return true;
            }

            var r = new Regex("^[a-zA-Z0-9_" + "A-Za-z" + @"À-ÖØ-öø-ÿ]+$");
            if (!r.IsMatch(txtName.Text))
            {
                _toolTip.ToolTipTitle = LorbeLiaRes.txtInvalidLength;
                _toolTip.Show(LorbeLiaRes.txtInvalidLength, txtName, 0, 0, 5000);
                return false;
            }

            return true;
        }

        /// <summary>
        /// nmMonth and nmWeek both select the same date table number and are kept equal; the
        /// inequality check stops the two handlers from setting each other endlessly.
        /// </summary>
        private void nmMonth_ValueChanged(object sender, EventArgs e)
        {
            if (nmWeek.Value != nmMonth.Value)
            {
                nmWeek.Value = nmMonth.Value;
            }

            // When this change set nmWeek, nmWeek_ValueChanged has already refreshed the table, so
            // the table is requested twice for one change.
            RefreshDateTables((int)nmWeek.Value);
        }

        private void nmWeek_ValueChanged(object sender, EventArgs e)
        {
            if (nmMonth.Value != nmWeek.Value)
            {
                nmMonth.Value = nmWeek.Value;
            }

            RefreshDateTables((int)nmWeek.Value);
        }

        /// <summary>
        /// Copies the requested date table from the printer into the twelve month boxes and seven
        /// day boxes; a list that is null or has another count leaves its boxes with their previous
        /// text.
        /// </summary>
        private void RefreshDateTables(int table)
        {
            var DateTable = _nwPrinterDriver.RequestDateTable(table);
            if (DateTable.Month != null)
            {
                if (DateTable.Month.Count == 12)
                {
                    tmes0.Text = $@"{DateTable.Month[0]}";
                    tmes1.Text = $@"{DateTable.Month[1]}";
                    tmes2.Text = $@"{DateTable.Month[2]}";
                    tmes3.Text = $@"{DateTable.Month[3]}";
                    tmes4.Text = $@"{DateTable.Month[4]}";
                    tmes5.Text = $@"{DateTable.Month[5]}";
                    tmes6.Text = $@"{DateTable.Month[6]}";
                    tmes7.Text = $@"{DateTable.Month[7]}";
                    tmes8.Text = $@"{DateTable.Month[8]}";
                    tmes9.Text = $@"{DateTable.Month[9]}";
                    tmes10.Text = $@"{DateTable.Month[10]}";
                    tmes11.Text = $@"{DateTable.Month[11]}";
                }
            }

            if (DateTable.Day != null)
            {
                if (DateTable.Day.Count == 7)
                {
                    tdia0.Text = $@"{DateTable.Day[0]}";
                    tdia1.Text = $@"{DateTable.Day[1]}";
                    tdia2.Text = $@"{DateTable.Day[2]}";
                    tdia3.Text = $@"{DateTable.Day[3]}";
                    tdia4.Text = $@"{DateTable.Day[4]}";
                    tdia5.Text = $@"{DateTable.Day[5]}";
                    tdia6.Text = $@"{DateTable.Day[6]}";
                }
            }
        }

        /// <summary>
        /// Builds a date table from the boxes, days 0 to 6 and months 0 to 11 in the same index
        /// order RefreshDateTables fills them, and writes it to the table number in nmWeek.
        /// </summary>
        private void SaveDateTable()
        {
            var DateTable = new DateTable
            {
                Day = new List<string>(),
                Month = new List<string>()
            };
            // Every comma is removed from each entry before it is sent, e.g. "Mon,day" becomes
            // "Monday".
            DateTable.Day.Add(tdia0.Text.Replace(",", ""));
            DateTable.Day.Add(tdia1.Text.Replace(",", ""));
            DateTable.Day.Add(tdia2.Text.Replace(",", ""));
            DateTable.Day.Add(tdia3.Text.Replace(",", ""));
            DateTable.Day.Add(tdia4.Text.Replace(",", ""));
            DateTable.Day.Add(tdia5.Text.Replace(",", ""));
            DateTable.Day.Add(tdia6.Text.Replace(",", ""));

            DateTable.Month.Add(tmes0.Text.Replace(",", ""));
            DateTable.Month.Add(tmes1.Text.Replace(",", ""));
            DateTable.Month.Add(tmes2.Text.Replace(",", ""));
            DateTable.Month.Add(tmes3.Text.Replace(",", ""));
            DateTable.Month.Add(tmes4.Text.Replace(",", ""));
            DateTable.Month.Add(tmes5.Text.Replace(",", ""));
            DateTable.Month.Add(tmes6.Text.Replace(",", ""));
            DateTable.Month.Add(tmes7.Text.Replace(",", ""));
            DateTable.Month.Add(tmes8.Text.Replace(",", ""));
            DateTable.Month.Add(tmes9.Text.Replace(",", ""));
            DateTable.Month.Add(tmes10.Text.Replace(",", ""));
            DateTable.Month.Add(tmes11.Text.Replace(",", ""));
            _nwPrinterDriver.SetDateTable((int)nmWeek.Value, DateTable);
        }

        /// <summary>
        /// Joins all digit runs in the text into one number and negates it when the trimmed text
        /// starts with "-", e.g. "-12a3" gives -123, "v1.25" gives 125, and null or "abc" give 0; a
        /// digit string beyond the int range makes int.Parse throw.
        /// </summary>
        internal int Val(string value)
        {
            var integerValue = string.Empty;

            if (value == null)
            {
                return 0;
            }

            integerValue = Regex.Matches(value, @"\d+").Cast<Match>().Aggregate(integerValue, (current, match) => current + match);

            if (integerValue == "")
            {
                integerValue = "0";
            }

            if (value.Trim().StartsWith("-"))
            {
                return -int.Parse(integerValue);
            }

            return int.Parse(integerValue);
        }

        /// <summary>
        /// Reads the printer's postview bitmap row by row and draws it into a 640-pixel-wide black
        /// and white image; returns null when the printer reports no rows or when any step throws.
        /// </summary>
        private Bitmap LTUPostview()
        {
            try
            {
                var col = 1;
                var RawPV = new List<byte>();
                // The reply to <?P> is expected to hold six decimal digits inside angle brackets,
                // which give the row count.
                var pCol = Encoding.UTF8.GetString(_nwPrinterDriver.SendSequenceBytes("<?P>", -1, 0)).TrimStart('<').TrimEnd('>');
                var chars = pCol.ToCharArray();
                var _A = Convert.ToInt32(chars[0].ToString());
                var _B = Convert.ToInt32(chars[1].ToString());
                var _C = Convert.ToInt32(chars[2].ToString());
                var _X = Convert.ToInt32(chars[3].ToString());
                var _Y = Convert.ToInt32(chars[4].ToString());
                var _Z = Convert.ToInt32(chars[5].ToString());
                // The first three digits form a high part shifted left by 8 and the last three are
                // added, e.g. "001280" gives (1 << 8) + 280 = 536 rows.
                var rws = (((_A * 100 + _B * 10 + _C) << 8) + _X * 100 + _Y * 10) + _Z;
                if (rws == 0)
                {
                    return null;
                }
                progressBar1.Maximum = rws;
                progressBar1.Value = 0;
                progressBar1.BringToFront();
                progressBar1.Refresh();
                progressBar1.Visible = true;
                cmdSaveBmp.Enabled = false;

                // Rows are numbered from 1 to rws, and each one is fetched with a separate request
                // while the progress bar advances.
                for (var row = 1; row <= rws; row++)
                {
                    progressBar1.Value = row;
                    progressBar1.Refresh();
                    Cursor.Current = Cursors.WaitCursor;
                    string grtPV = null;
                    // Pads the row number to four digits, e.g. row 7 becomes "0007" and row 123
                    // becomes "0123".
                    if (row < 10)
                    {
                        grtPV = "000" + row;
                    }
                    else if (row < 100)
                    {
                        grtPV = "00" + row;
                    }
                    else if (row < 1000)
                    {
                        grtPV = "0" + row;
                    }
                    else
                    {
                        grtPV = row.ToString();
                    }

                    var Rsp = Encoding.UTF8.GetString(_nwPrinterDriver.SendSequenceBytes("<?p," + grtPV + ">", -1, 0));
                    Rsp = Rsp.TrimStart('<').TrimEnd('>');
                    // A valid row reply holds 240 characters: 80 three-digit decimal numbers, each
                    // one byte of 8 pixels, so one row covers 80 × 8 = 640 pixels; replies of any
                    // other length are skipped.
                    if (Rsp.Length == 240)
                    {
                        var s = "";
                        for (var idx = 0; idx < 240; idx = idx + 3)
                        {
                            s = Rsp.Substring(idx, 3);
                            // The (byte) cast keeps only the low 8 bits of the parsed number.
                            RawPV.Add((byte)Val(s));
                        }
                    }
                }

                col = rws;
                // The height is the reported row count; when rows were skipped, the bytes that
                // follow move up and the bottom rows keep the bitmap's initial pixels.
                var bmp = new Bitmap(640, col);
                var x = 0;
                var y = 0;
                for (var idx = 0; idx < RawPV.Count; idx++)
                {
                    // Bits are read from the most significant (128) to the least significant (1),
                    // left to right; a set bit is drawn black and a clear bit white.
                    for (var idx2 = 0; idx2 < 8; idx2++)
                    {
                        var cl = Color.White;
                        switch (idx2)
                        {
                            case 0:
                                if ((RawPV[idx] & 128) > 0)
                                {
                                    cl = Color.Black;
                                }

                                break;
                            case 1:
                                if ((RawPV[idx] & 64) > 0)
                                {
                                    cl = Color.Black;
                                }

                                break;
                            case 2:
                                if ((RawPV[idx] & 32) > 0)
                                {
                                    cl = Color.Black;
                                }

                                break;
                            case 3:
                                if ((RawPV[idx] & 16) > 0)
                                {
                                    cl = Color.Black;
                                }

                                break;
                            case 4:
                                if ((RawPV[idx] & 8) > 0)
                                {
                                    cl = Color.Black;
                                }

                                break;
                            case 5:
                                if ((RawPV[idx] & 4) > 0)
                                {
                                    cl = Color.Black;
                                }

                                break;
                            case 6:
                                if ((RawPV[idx] & 2) > 0)
                                {
                                    cl = Color.Black;
                                }

                                break;
                            case 7:
                                if ((RawPV[idx] & 1) > 0)
                                {
                                    cl = Color.Black;
                                }

                                break;
                        }

                        bmp.SetPixel(x, y, cl);
                        x++;
                        // After 640 pixels the position wraps to the start of the next row.
                        if (x == 640)
                        {
                            y++;
                            x = 0;
                        }
                    }
                }

                // Keeps the image for cmdSaveBmp and enables saving only after the whole bitmap
                // was built.
                _postViewImage = bmp;
                cmdSaveBmp.Enabled = true;
                progressBar1.Visible = false;
                Cursor.Current = Cursors.Default;
                return bmp;
            }
            catch (Exception)
            {
            }

            // On failure only the progress bar is hidden; the save button stays disabled.
            progressBar1.Visible = false;
            return null;
        }

        /// <summary>
        /// Asks the printer with C10 whether it holds a postview image; as a side effect it resets
        /// the preview box to the placeholder image and shows it when the reply starts with "&lt;".
        /// </summary>
        private bool HasPostview()
        {
            var sCmd = "C10";
            try
            {
                var res = _nwPrinterDriver.SendSequenceBytes(sCmd, -1, 0);
                if (res != null && res.Length > 0 && Encoding.UTF8.GetString(res).StartsWith("<", StringComparison.Ordinal))
                {
                    picPostView.Picture = Resources.noImage;
                    picPostView.Visible = true;
                    // Takes the fourth comma-separated field of the reply; the value between its
                    // first "A" and the following "B" is read with Val.
                    var idxStr = Encoding.UTF8.GetString(res).Split(',')[3];
                    var postViewmaxStr = idxStr.Split('A')[1].Split('B')[0].Replace(",", ".");
                    var sWidth = Val(postViewmaxStr);
                    // Only a value above 123 counts as having a postview, e.g. "A200B" gives true
                    // and "A100B" gives false; a shorter reply or a missing "A" throws and yields
                    // false.
                    if (sWidth > 123)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Shows the printer's postview bitmap when there is one, otherwise renders the first
        /// selected format locally; when neither works the placeholder image is shown and saving is
        /// disabled.
        /// </summary>
        private void ShowPreview()
        {
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            if (!_nwPrinterDriver.IsConnected)
            {
                return;
            }

            SendStopToPrinter();
            Thread.Sleep(1000);
            picPostView.Picture = Resources.noImage;
            if (HasPostview())
            {
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                picPostView.Picture = LTUPostview();
                Cursor.Current = Cursors.Default;
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only the first selected format is tried: every path through the loop body either
                // returns or breaks.
                foreach (var postViewFormat in lstFormats.SelectedItems)
                {
                    var pfToCheck = postViewFormat.ToString().Split(":".ToCharArray()[0])[1].Trim();
                    try
                    {
                        var sCmd = "<LO," + pfToCheck + ">";
                        // LO with the format name asks the printer for that format's label
                        // definition, which must start with "<" to be used.
                        var res = _nwPrinterDriver.SendSequenceBytes(sCmd, -1, 0);
                        if (res != null && res.Length > 0 && Encoding.UTF8.GetString(res).StartsWith("<", StringComparison.Ordinal))
                        {
                            var lbl = new Labelparser.Label();
                            lbl.Load(res);
                            // The definition is parsed and rebuilt by Labelparser before it is
                            // given to the LabelContainer.
                            res = lbl.Rebuild();
                            var location = new LabelContainer
                            {
                                ZoomFactor = 1.0
                            };
                            location.Load(res);
                            // The container is sized to twice the label size before Stretch, so
                            // the rendered view is drawn at that size.
                            location.Height = location.LabelSize.Height * 2;
                            location.Width = location.LabelSize.Width * 2;
                            location.Stretch();
                            // The rendered bitmap is taken from the LabelViewer nested two levels
                            // down in the container's controls and cloned, so the preview holds
                            // its own copy.
                            var postView = (Bitmap)((LabelViewer)location.Controls[0].Controls[0]).LabelView.Clone();

                            picPostView.Picture = postView;
                            picPostView.Visible = true;
                            _postViewImage = postView;
                            cmdSaveBmp.Enabled = true;
                            Cursor.Current = Cursors.Default;
                            return;
                        }

                        break;
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }

                cmdSaveBmp.Enabled = false;
                picPostView.Picture = Resources.noImage;
                picPostView.Visible = true;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves the current preview image under a name built from the current time, e.g.
        /// 20240131_154500.bmp, and closes the form after a save; any error, including no preview
        /// image, is logged and shown in a message box.
        /// </summary>
        private void cmdSaveBmp_Click(object sender, EventArgs e)
        {
            try
            {
                var filename = DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".bmp";
                var sfd = new SaveFileDialog
                {
                    AddExtension = true,
                    DefaultExt = ".bmp",
                    FileName = filename,
                    ValidateNames = true,
                };
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    if (sfd.FileName.Length > 0)
                    {
                        var sBmpFileName = sfd.FileName;
                        _postViewImage.Save(sBmpFileName);
                        // Close is called only after a file name was chosen and the image was
                        // saved; a cancelled dialog keeps the form open.
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Disposes the designer's components container before the base form disposal, and only
        /// when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
