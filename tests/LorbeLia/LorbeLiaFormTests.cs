/*
 * Drives the NW service dialog as a user would, but through reflection: Get reads its private
 * control fields by name, Call invokes a click handler with the form as sender, and Tab switches
 * tabs. Every step that can open a modal window goes through Run. Modals then answers the message
 * boxes, passwords and file dialogs queued beforehand and hands other windows to Answer. Sync
 * sends one request and waits for its answer before a test reads what the test printer received.
 * SettingsProxy and DocumentFactory are shared singletons, so the constructor snapshots what the
 * tests touch and Dispose puts it back after each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LorbeLia;
using LorbeLia.HelpWrappers;
using LorbeLia.LorbeLiaResources;
using LorbeLia.LTIModels;
using NWPrinter;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;
using Tests.XL7000;
using Xunit;

namespace Tests.LorbeLia
{
    /// <summary>
    /// The NW service dialog (LorbeLiaForm) through its handlers, against the NW stand-in printer. The
    /// modal windows that the handlers open are answered by Modals (message boxes, passwords, file
    /// dialogs; see the XL7000 tests) and by Answer here (the RS prompt, a modal service dialog).
    /// </summary>
    public class LorbeLiaFormTests : IDisposable
    {
        /// <summary>
        /// NonPublic reaches the designer's control fields and the click handlers, which the form
        /// does not expose.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly Modals _modals = new Modals();
        /// <summary>
        /// Texts for the RS prompt, taken in order by Answer; a prompt that finds the queue empty
        /// throws from Dequeue.
        /// </summary>
        readonly Queue<string> _inputs = new Queue<string>();
        /// <summary>
        /// Titles of the modal service dialogs that Answer closed, in order of opening.
        /// </summary>
        readonly List<string> _dialogs = new List<string>();
        /// <summary>
        /// GetInst returns the shared instance, so changes made here outlive the test unless
        /// Dispose restores them.
        /// </summary>
        readonly SettingsProxy _settings = SettingsProxy.GetInst();
        readonly string _printerName, _saveInPrinterMemory;
        readonly List<PrinterDriver.strucAdvancedLabelProperties> _labelProperties;
        readonly DocumentFactory _document = DocumentFactory.GetInstance();
        /// <summary>
        /// Name, bounds, optimized bounds and the print-to-file flag, restored in one tuple
        /// assignment.
        /// </summary>
        readonly (string, Size, Rectangle, bool) _documentHead;
        /// <summary>
        /// Copies made with ToList, so DeleteAll in Dispose does not empty them before they are put
        /// back.
        /// </summary>
        readonly List<DataSourceProxy> _sources;
        readonly List<PrintableObject> _objects;
        /// <summary>
        /// These stay null in tests that never create them, hence the null checks in Dispose.
        /// </summary>
        NWTestPrinter _nw;
        LorbeLiaForm _form;

        public LorbeLiaFormTests()
        {
            // Snapshot taken before any test changes the settings; FormatParameters overwrites the
            // label properties, for one.
            _printerName = _settings.PrinterName;
            _saveInPrinterMemory = _settings.SaveInPrinterMemory;
            _labelProperties = _settings.AdvancedLabelProperties_InDoc;
            _documentHead = (_document.DocumentName, _document.DocumentBounds, _document.OptimizedDocumentBounds, _document.PrintToFile);
            _sources = _document.DataSourceList.SourceList.ToList();
            _objects = _document.PrintableObjectList.Cast<PrintableObject>().ToList();
            // Windows that Modals does not recognise go to Answer.
            _modals.Other = Answer;
        }

        public void Dispose()
        {
            // The form goes before the printer it talks to.
            _form?.Dispose();
            _nw?.Dispose();
            _settings.PrinterName = _printerName;
            _settings.SaveInPrinterMemory = _saveInPrinterMemory;
            _settings.AdvancedLabelProperties_InDoc = _labelProperties;
            // DeleteAll empties the document; the saved sources and objects are then put back.
            _document.DeleteAll();
            _document.DataSourceList.SourceList.AddRange(_sources);
            // Inserting at the current Count appends, so the objects keep their saved order.
            _objects.ForEach(o => _document.PrintableObjectList.Insert(_document.PrintableObjectList.Count, o));
            (_document.DocumentName, _document.DocumentBounds, _document.OptimizedDocumentBounds, _document.PrintToFile) = _documentHead;
        }

        /// <summary>The stand-in printer with the example label (NWDEMO) when asked, then the dialog shown.</summary>
        void Open(string model, string protocol, bool label = false, string firmware = null)
        {
            _nw = new NWTestPrinter(model, protocol);
            // Set before the example label and the dialog, so the dialog reads this firmware when
            // it opens.
            if (firmware != null) _nw.Printer.Firmware = firmware;
            if (label) _nw.SendExampleLabel();
            Show(_nw.Driver);
        }

        void Show(PrinterDriver driver) => Run(() =>
        {
            // Created and shown inside Run, so any modal window opened meanwhile is answered.
            _form = new LorbeLiaForm(driver);
            _form.Show();
        });

        /// <summary>Runs the action while Modals answers its windows, and Answer here the others.</summary>
        void Run(Action action) => _modals.Run(action);

        /// <summary>A modal service dialog is noted by its title and closed; the RS prompt (InputBox) gets the next input.</summary>
        void Answer(Form form)
        {
            // A LorbeLiaForm arriving here was shown modally by ShowPrinterDialog.
            if (form is LorbeLiaForm)
            {
                _dialogs.Add(form.Text);
                form.Close();
            }
            else if (form.GetType() == typeof(Form) && form.AcceptButton != null)
            {
                // Only a plain Form, not a subclass, with an AcceptButton is taken for the RS
                // prompt; it must hold exactly one TextBox, or Single throws.
                form.Controls.OfType<TextBox>().Single().Text = _inputs.Dequeue();
                // Confirms the prompt as Enter would.
                form.AcceptButton.PerformClick();
            }
        }

        /// <summary>
        /// A misspelt name gives null from GetField and a NullReferenceException here; a field of
        /// another type fails the cast.
        /// </summary>
        T Get<T>(string name) => (T)typeof(LorbeLiaForm).GetField(name, Members).GetValue(_form);

        /// <summary>
        /// Handlers take (sender, EventArgs), and the form itself is passed as sender.
        /// </summary>
        void Call(string handler) =>
            Run(() => typeof(LorbeLiaForm).GetMethod(handler, Members).Invoke(_form, new object[] { _form, EventArgs.Empty }));

        /// <summary>
        /// Inside Run, because selecting a protected tab asks for a password.
        /// </summary>
        void Tab(int index) => Run(() => Get<TabControl>("tabControlNG").SelectedIndex = index);

        /// <summary>Selects a protected tab and answers the password dialog with the password given.</summary>
        void Tab(int index, string password)
        {
            // Queued first, as the password dialog appears while the tab is being selected.
            _modals.Passwords.Enqueue(password);
            Tab(index);
        }

        string Text(string label) => Get<Label>(label).Text;

        decimal Number(string name) => Get<NumericUpDown>(name).Value;

        void Set(string name, decimal value) => Get<NumericUpDown>(name).Value = value;

        /// <summary>The stand-in answers one request at a time: an answer means the writes before it arrived.</summary>
        void Sync() => _nw.Driver.RequestC10();

        /// <summary>Hands a key to a control as the window system does; the form sees it first when it previews keys.</summary>
        static void Press(Control control, Keys key)
        {
            // 0x0100 is WM_KEYDOWN, with the key code as wParam; reading Handle creates the
            // control's window if it has none yet.
            var message = Message.Create(control.Handle, 0x0100, (IntPtr)(int)key, IntPtr.Zero);
            // ProcessKeyMessage is protected on Control, hence the reflection.
            typeof(Control).GetMethod("ProcessKeyMessage", Members).Invoke(control, new object[] { message });
        }

        [Fact]
        public void OpensOnlineAndOfflineWithTheOfflineSettingsOfThePrinterConfig()
        {
            // An online LTI printer and an offline driver made from a model name alone each open
            // the dialog modally; Answer notes its title and closes it.
            _nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI);
            Run(() => _nw.Driver.ShowPrinterDialog(PrinterDriver.PrinterAction.Default));
            NWPrinterDriver offline = LorbeLiaDriver.Create("NWIMTP4000PD", "NW offline test");
            // Offline settings are strings in the printer config, which the dialog shows as
            // numbers.
            offline.oPrinterConfig.Speed = "120";
            offline.oPrinterConfig.Density = "70";
            Run(() => offline.ShowPrinterDialog(PrinterDriver.PrinterAction.Default));
            // The offline dialog's title carries the (Offline) suffix.
            Assert.Equal(new[] { "NW-Drucker", "NW-Drucker (Offline)" }, _dialogs);

            // Opened non-modally this time, so its controls can be read.
            Show(offline);
            Assert.Equal(new[] { 120m, 70m }, new[] { Number("nmPrintSpeed"), Number("nmDensity") });
            // Tab 3 holds the parameters and asks for the driver's password.
            Tab(3, offline.Password);
            Assert.True(Get<Panel>("pnlParameter").Visible);
            Set("nmPrintSpeed", 150);
            Call("cmdSpeichern_Click");

            // A new PrinterConfig with the same name and model reloads what Save stored, so the
            // value was persisted and not only held in the driver's object.
            var saved = new PrinterConfig("NW offline test", "NWIMTP4000PD");
            saved.LoadPrinterConfig();
            Assert.Equal(new[] { "150", "70" }, new[] { saved.Speed, saved.Density });
        }

        [Fact]
        public void TimeAndDateAsksForTheServicePassword()
        {
            NWPrinterDriver driver = LorbeLiaDriver.Create("NWIM53XL5000UPD", "NW offline test");
            // A wrong password: the dialog closes itself after asking, as no service permission leaves it.
            _modals.Passwords.Enqueue("wrong");
            Run(() => driver.ShowPrinterDialog(PrinterDriver.PrinterAction.TimeAndDate));
            // The empty queue shows the password prompt appeared and took the one answer.
            Assert.Empty(_modals.Passwords);
        }

        [Fact]
        public void StatusTabShowsFirmwareLanguageErrorAndStatus()
        {
            Open("NWIM53LTiPD", NWPrinterServer.LTI);
            // Read when the dialog opens, from the printer's starting values.
            Assert.Equal(new[] { "V1.00", "English", "0", "OnlineFree" },
                new[] { Text("lbStFirmwareVersion"), Text("lbStLanguage"), Text("txtStError"), Text("lblStatus") });

            _nw.Printer.Error = "3";
            // The changed error code shows only after this read button.
            Call("cmdAuslesen_Click");
            Assert.Equal("3", Text("txtStError"));
        }

        [Fact]
        public void PreviewTabShowsTheLtuPostViewAndSavesIt()
        {
            _nw = new NWTestPrinter("NWIM53XL80UPD", NWPrinterServer.LTU);
            // A 5 x 10 mm label (settings: fields, height and width in 0.1 mm, ...): the printer's image has 40 rows.
            const string body = "F;1,50,100,0,0,0,0,0;\r>";
            // The header's size field counts the body from F to '>' inclusive.
            _nw.Driver.SendSequence("<LI,TINY," + body.Length + "," + body, -1);
            Show(_nw.Driver);
            // Druckbild is the tab's title when the printer delivers its own image; compare
            // Vorschau in the next test.
            Assert.Equal("Druckbild", Get<TabPage>("tabPreview").Text);
            Tab(1);

            var image = (Bitmap)Get<ScalablePictureBox>("picPostView").Picture;
            // 40 rows for 5 mm means 8 dots per millimetre, so the 10 mm width spans columns 0 to
            // 79.
            Assert.Equal(new Size(640, 40), image.Size);
            var row = Enumerable.Range(0, 90).Select(x => image.GetPixel(x, 20).ToArgb() == Color.Black.ToArgb()).ToArray();
            // Within the first 90 pixels of row 20, only those two outer columns are black.
            Assert.Equal(new[] { 0, 79 }, Enumerable.Range(0, 90).Where(x => row[x]));

            // A unique temp path, given to the save dialog through Modals.Files.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp");
            _modals.Files.Enqueue(file);
            Call("cmdSaveBmp_Click");
            using (var saved = Image.FromFile(file))
                Assert.Equal(image.Size, saved.Size);
            File.Delete(file);
            // Saving the image also closes the dialog.
            Assert.True(_form.IsDisposed);
        }

        [Fact]
        public void PreviewTabDrawsTheSelectedFormatWhenThePrinterHasNoPostView()
        {
            // Firmware V1.00 is expected to give no printer image, so the dialog draws the format
            // itself.
            Open("NWIM53XL80UPD", NWPrinterServer.LTU, label: true, firmware: "V1.00");
            Assert.Equal("Vorschau", Get<TabPage>("tabPreview").Text);
            Tab(2);
            // The format is chosen on tab 2 before the test returns to the preview, which draws
            // the selection.
            Get<ListBox>("lstFormats").SelectedIndex = 0;
            Tab(1);

            var image = (Bitmap)Get<ScalablePictureBox>("picPostView").Picture;
            Assert.True(Get<Button>("cmdSaveBmp").Enabled);
            // All pixels, column by column; the image must hold both black and white.
            var pixels = Enumerable.Range(0, image.Width).SelectMany(x => Enumerable.Range(0, image.Height).Select(y => image.GetPixel(x, y).ToArgb())).ToList();
            Assert.Contains(Color.Black.ToArgb(), pixels);
            Assert.Contains(Color.White.ToArgb(), pixels);
        }

        [Fact]
        public void FormatsTabListsLoadsPrintsAndDeletesFormats()
        {
            Open("NWIM53LTiPD", NWPrinterServer.LTI, label: true);
            Tab(2);
            var list = Get<ListBox>("lstFormats");
            // The example label is listed with the number 001.
            Assert.Equal(new[] { "001: NWDEMO" }, list.Items.Cast<string>());

            list.SelectedIndex = 0;
            Set("nmQuantity", 5);
            // Loads the selected format with the quantity set, which the printer then reports.
            Call("cmdLoadPrintFormat_Click");
            Assert.Equal(("NWDEMO", 5), (_nw.Printer.LoadedFormat, _nw.Printer.Quantity));
            // The status labels update with the loaded format and a count of 0.
            Assert.Equal(new[] { "NWDEMO", "0" }, new[] { Text("lbStFormat"), Text("lbStCount") });

            Call("btnTriggerPrint_Click");
            // A triggered print raises the count to 1.
            Assert.Equal("1", Text("lbStCount"));
            Call("btnTestPrint_Click");
            // The test print is a separate job after the format's own.
            Assert.Equal(new[] { "NWDEMO", NWPrinterServer.TestPrint }, _nw.Printer.PrintedJobs);

            Call("cmdDeletePrintFormat_Click");
            // Deleting asks for confirmation first, and Modals records the message text.
            Assert.Equal(new[] { LorbeLiaRes.DeleteSelectedFormats }, _modals.Texts);
            Assert.Empty(list.Items);
            // Both the list and the printer's formats are emptied.
            Assert.Empty(_nw.Printer.Formats);
        }

        [Fact]
        public void SendsAnRsString()
        {
            Open("NWIM53LTiPD", NWPrinterServer.LTI);
            // Answer gives this text to the RS prompt the handler opens.
            _inputs.Enqueue("LOT 42");
            Call("BtnSendRs_Click");
            // Waits until the write has reached the printer before its fields are read.
            Sync();
            Assert.Equal(new[] { "LOT 42" }, _nw.Printer.RsFields);
        }

        [Fact]
        public void WrongPasswordsKeepTheProtectedTabsClosed()
        {
            _nw = new NWTestPrinter("NWCM53LTiPD", NWPrinterServer.LTI);
            // The printer's parameters differ from the dialog's initial values, so a save after a
            // failed login would show as a change: 300 stays in the third PGO value.
            _nw.Driver.SetPGI(new[] { "4", "00", "300", "250", "0001", "01", "0" });
            // Variable 1 holds alpha, which must not appear in the dialog without a login.
            _nw.Driver.SetVO(1, "alpha");
            Show(_nw.Driver);
            var tabs = Get<TabControl>("tabControlNG");

            foreach (var index in new[] { 3, 4, 5 })
            {
                // Tabs 3, 4 and 5 each refuse the wrong password and fall back to tab 0.
                Tab(index, "wrong");
                Assert.Equal(0, tabs.SelectedIndex);
            }
            // Saving after the failed logins must leave the printer's values alone.
            Call("cmdSpeichern_Click");

            // Nothing was read: the speed keeps 250, not the printer's 300, and the variable stays
            // empty.
            Assert.Equal(250, Number("nmPrintSpeed"));
            Assert.Equal("", Get<TextBox>("txtCommonVariable1").Text);
            Assert.Equal("300", _nw.Printer.Parameters["PGO"][2]);
        }

        [Fact]
        public void PrinterSettingsTabReadsAndSavesSpeedDensityAndThePcClock()
        {
            _nw = new NWTestPrinter("NWCM53LTiPD", NWPrinterServer.LTI);
            // Day, month, two-digit year, then the time: 01, 02, 28 is read as 1 February 2028.
            _nw.Driver.SetNWPrinterDateTime(new[] { "01", "02", "28", "03", "04", "05" });
            Show(_nw.Driver);
            Tab(3, _nw.Driver.Password);
            // Read on login to tab 3.
            Assert.Equal(new[] { 250m, 50m }, new[] { Number("nmPrintSpeed"), Number("nmDensity") });
            Assert.Equal(new DateTime(2028, 2, 1), Get<DateTimePicker>("pickerDate").Value.Date);

            Call("cmdPCDate_Click");
            // Both buttons take the PC's clock for the pickers that Save then writes.
            Call("cmdPCTime_Click");
            Set("nmPrintSpeed", 300);
            Set("nmDensity", 70);
            Call("cmdSpeichern_Click");
            Sync();

            // Speed 300 lands in the third PGO value.
            Assert.Equal(new[] { "6", "00", "300" }, _nw.Printer.Parameters["PGO"].Take(3));
            // The printer's clock now matches the PC's to within a minute either way.
            Assert.InRange((_nw.Printer.Clock - DateTime.Now).TotalMinutes, -1, 1);
        }

        [Fact]
        public void AdvancedTabReadsAndSavesTheRibbonSettings()
        {
            _nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI);
            // Ribbon off, with 07 and 02 for lateral advance and side steps.
            _nw.Driver.SetATI(new[] { "0", "07", "02" });
            _nw.Driver.SetVO(1, "alpha");
            Show(_nw.Driver);
            // Tab 4 needs the master password, not the ordinary one.
            Tab(4, _nw.Driver.MasterPassword);
            var ribbon = Get<CheckBox>("ckUseRibbon");
            Assert.Equal((false, 7m, 2m), (ribbon.Checked, Number("nmLateralAdvance"), Number("nmSideSteps")));
            // The one login reads the system variables too, so that Save writes back what the printer holds.
            Tab(5);
            Assert.Equal("alpha", Get<TextBox>("txtCommonVariable1").Text);

            ribbon.Checked = true;
            Set("nmLateralAdvance", 5);
            Set("nmSideSteps", 3);
            Call("cmdSpeichern_Click");
            Sync();

            // Written back as 1 for the ribbon and as two-digit values: 5 as 05, 3 as 03.
            Assert.Equal(new[] { "1", "05", "03" }, _nw.Printer.Parameters["ATO"]);
            // Variable 1, read at login, is saved back unchanged.
            Assert.Equal("alpha", _nw.Printer.Variables[1]);
        }

        [Fact]
        public void SystemVariablesTabReadsAndSavesVariablesCodesAndDateTables()
        {
            _nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI);
            _nw.Driver.SetVO(1, "alpha");
            // Date table 2 gets German day names and M1 to M12 as months; table 1 is left as the
            // printer has it.
            _nw.Driver.SetDateTable(2, new PrinterDriver.DateTable
            {
                Day = new List<string> { "MO", "DI", "MI", "DO", "FR", "SA", "SO" },
                Month = Enumerable.Range(1, 12).Select(m => "M" + m).ToList()
            });
            Show(_nw.Driver);
            Tab(5, _nw.Driver.MasterPassword);
            // L1 is the audit line the printer starts with.
            Assert.Equal(new[] { "alpha", "L1" }, new[] { Get<TextBox>("txtCommonVariable1").Text, Get<TextBox>("txtAuditLine").Text });
            // The date table shown (1) is read with the tab, so that Save writes back its names.
            Assert.Equal(new[] { "MON", "JAN" }, new[] { Get<TextBox>("tdia0").Text, Get<TextBox>("tmes0").Text });

            // Switching nmMonth to 2 is expected to move nmWeek along and show date table 2.
            Run(() => Set("nmMonth", 2));
            Assert.Equal(2, Number("nmWeek"));
            Assert.Equal(new[] { "MO", "M1" }, new[] { Get<TextBox>("tdia0").Text, Get<TextBox>("tmes0").Text });

            Get<TextBox>("txtCommonVariable2").Text = "beta";
            Get<ComboBox>("cboSevenDay").SelectedIndex = 3;
            Set("nmSevenDayHour", 7);
            Set("nmSevenDayMinute", 30);
            Set("nmTimeOffsetHour", 2);
            Set("nmTimeOffsetMinute", 15);
            Get<TextBox>("txtAuditLine").Text = "X";
            // Lu,n is expected to reach the printer as Lun, without the comma.
            Get<TextBox>("tdia0").Text = "Lu,n";
            Get<TextBox>("tmes0").Text = "Ene";
            Call("cmdSpeichern_Click");
            Sync();

            var printer = _nw.Printer;
            Assert.Equal(new[] { "alpha", "beta" }, new[] { printer.Variables[1], printer.Variables[2] });
            // The seven-day choice with its hour and minute, the time offset, the audit line, then
            // C1 and S1, which this test never set.
            Assert.Equal(new[] { "3", "7", "30", "2", "15", "X", "C1", "S1" }, printer.Parameters["P7O"].Concat(printer.Parameters["POO"]).Concat(printer.Parameters["PAO"]));
            // The seven day names come first in a table, so index 7 is the first month.
            Assert.Equal(new[] { "Lun", "Ene" }, new[] { printer.DateTables[2][0], printer.DateTables[2][7] });
            // Only table 2, shown when saving, is written; table 1 is not.
            Assert.False(printer.DateTables.ContainsKey(1));
        }

        [Fact]
        public void AuditTextsTakeLettersDigitsAndUnderscoresOnly()
        {
            // A driver with no printer behind it is enough for a text filter.
            Show(new NWIM53LTiPD());
            var line = Get<TextBox>("txtAuditLine");
            foreach (var text in new[] { "a", "Ä", "_", "7", "#", " ", "-" })
                line.Text = text;

            // #, space and - are rejected and leave the 7 assigned before them.
            Assert.Equal("7", line.Text);
        }

        [Fact]
        public void SetsTheDefaultsOfTheCheckedGroups()
        {
            _nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI);
            // Non-default general parameters, plus PTI values that the unchecked group must keep.
            _nw.Driver.SetPGI(new[] { "9", "01", "300", "300", "0002", "02", "1" });
            _nw.Driver.SetPTI(new[] { "0100", "0100", "0100", "0100", "0100" });
            Show(_nw.Driver);
            Tab(4, _nw.Driver.MasterPassword);
            // Only the general group is checked.
            Get<CheckBox>("cbGeneralParamter").Checked = true;
            Call("cmdSetDefault_Click");
            Sync();

            // The one message box confirms with OK!.
            Assert.Equal(new[] { "OK!" }, _modals.Texts);
            // The general parameters are back at their defaults, while PTO keeps 0100.
            Assert.Equal(new[] { "4", "00", "250", "250", "0001", "01", "0" }, _nw.Printer.Parameters["PGO"]);
            Assert.Equal("0100", _nw.Printer.Parameters["PTO"][0]);
        }

        /// <summary>An NW model whose font installer notes the window it is opened over.</summary>
        sealed class FontInstallerDriver : NWIM53LTiPD
        {
            /// <summary>
            /// Holds the form passed in, instead of opening an installer window.
            /// </summary>
            public Form Owner;

            public override void ShowFontInstallerDialog(Form form) => Owner = form;
        }

        [Fact]
        public void FontsButtonOpensTheDriversFontInstaller()
        {
            var driver = new FontInstallerDriver();
            Show(driver);
            Call("cmdFonts_Click");
            // The font installer gets the service dialog as its owner.
            Assert.Same(_form, driver.Owner);
        }

        [Fact]
        public void EnterSavesAndEscCloses()
        {
            _nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI);
            Show(_nw.Driver);
            Tab(3, _nw.Driver.Password);
            var speed = Get<NumericUpDown>("nmPrintSpeed");
            // Set directly, so it is the key press that saves the value.
            speed.Value = 180;

            // Enter saves the page without closing the dialog.
            Run(() => Press(speed, Keys.Enter));
            Sync();
            Assert.Equal("180", _nw.Printer.Parameters["PGO"][2]);
            Assert.False(_form.IsDisposed);

            // Escape closes and disposes the dialog.
            Run(() => Press(speed, Keys.Escape));
            Assert.True(_form.IsDisposed);
        }

        /// <summary>
        /// A property allowing 0 to 100, starting at 10, with no mask.
        /// </summary>
        static PrinterDriver.strucAdvancedLabelProperties OffsetX() =>
            new PrinterDriver.strucAdvancedLabelProperties { Key = "OFFSET_X", Name = "X-Offset", Min = 0, Max = 100, Mask = "", Value = "10" };

        /// <summary>Opens the format parameter grid of the print format tab with the document's label properties given.</summary>
        EditableAdvancedProperties FormatParameters(params PrinterDriver.strucAdvancedLabelProperties[] properties)
        {
            // Writes the shared settings list, which Dispose restores.
            _settings.AdvancedLabelProperties_InDoc = properties.ToList();
            var driver = new NWIM53LTiPD();
            Show(driver);
            Tab(3, driver.Password);
            // The format parameters sit on page 1 of the inner tab control of tab 3.
            Run(() => Get<TabControl>("tabControl1").SelectedIndex = 1);
            return Get<EditableAdvancedProperties>("lvVariables");
        }

        [Fact]
        public void FormatParameterEditorFitsTheValueColumn()
        {
            var grid = FormatParameters(OffsetX());

            // A click 10 pixels past the first column's edge, just inside the first row, picks the
            // value cell that the double click then edits.
            grid.SMKMouseDown(grid, new MouseEventArgs(MouseButtons.Left, 1, grid.Columns[0].Width + 10, grid.Items[0].Bounds.Y + 2, 0));
            grid.SMKDoubleClick(grid, EventArgs.Empty);
            // The editor is exactly as wide as the value column.
            Assert.Equal(grid.Columns[1].Width, grid.EditBox.Width);
        }

        [Fact]
        public void FormatParametersKeepValuesOutsideTheirRange()
        {
            var grid = FormatParameters(OffsetX());
            var row = grid.Items[0];
            // Clicks are placed 10 pixels past this column's width, in the value cell.
            var column = Get<ColumnHeader>("columnHeader3").Width;

            // Clicks the value cell, opens the editor, types the value and ends with key, Enter by
            // default, which EditOver receives as a key press.
            void Edit(string value, char key = '\r')
            {
                grid.SMKMouseDown(grid, new MouseEventArgs(MouseButtons.Left, 1, column + 10, row.Bounds.Y + 2, 0));
                Run(() => grid.SMKDoubleClick(grid, EventArgs.Empty));
                grid.EditBox.Text = value;
                Run(() => typeof(EditableAdvancedProperties).GetMethod("EditOver", Members).Invoke(grid, new object[] { grid.EditBox, new KeyPressEventArgs(key) }));
            }

            // 150 exceeds Max 100, so both the property and the shown cell keep 10.
            Edit("150");
            Assert.Equal(new[] { "10", "10" }, new[] { grid.AdvancedLabelPropertieses[0].Value, row.SubItems[1].Text });
            // 20 lies within 0 to 100 and is taken.
            Edit("20");
            Assert.Equal(new[] { "20", "20" }, new[] { grid.AdvancedLabelPropertieses[0].Value, row.SubItems[1].Text });
            // Nor is what is no whole number: a decimal, or one too long for the value.
            foreach (var value in new[] { "1.5", "12345678901" })
            {
                Edit(value);
                Assert.Equal(new[] { "20", "20" }, new[] { grid.AdvancedLabelPropertieses[0].Value, row.SubItems[1].Text });
            }
            // Escape keeps the value, also when the editor then loses its focus.
            Edit("30", (char)27);
            // Moving the focus back to the grid must not commit the 30 typed before Escape.
            Run(() => grid.Focus());
            Assert.Equal(new[] { "20", "20" }, new[] { grid.AdvancedLabelPropertieses[0].Value, row.SubItems[1].Text });
        }

        [Fact]
        public void FormatParameterEditorTakesTheMaskOfEachRow()
        {
            // HEADS with mask 99 first, then OffsetX with an empty mask.
            var grid = FormatParameters(new PrinterDriver.strucAdvancedLabelProperties { Key = "HEADS", Name = "Heads", Min = 1, Max = 12, Mask = "99", Value = "1" }, OffsetX());
            foreach (ListViewItem row in grid.Items)
            {
                grid.SMKMouseDown(grid, new MouseEventArgs(MouseButtons.Left, 1, grid.Columns[0].Width + 10, row.Bounds.Y + 2, 0));
                grid.SMKDoubleClick(grid, EventArgs.Empty);
            }
            // After the second row, the editor shows OffsetX's empty mask rather than keeping 99
            // from HEADS.
            Assert.Equal("", grid.EditBox.Mask);
        }
    }
}
