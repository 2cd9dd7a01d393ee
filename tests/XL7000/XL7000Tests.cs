/*
 * Drives the XL7000 print form against a printer server that runs in this process, checking the
 * status, post view, formats, settings and advanced tabs. xUnit builds a new instance for each
 * test. The constructor writes two label files into the server's label folder and connects the
 * driver. Dispose undoes that and resets the SettingsProxy values the tests change, because that
 * instance is shared between tests. Each step that may open a modal window goes through
 * Modals.Run, whose timer answers it from queued answers and records message texts. Get, Call and
 * Edit reach the form's private members by name, so renaming a control or handler breaks these
 * tests at run time, not at compile time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrinterDriverDLL;
using PrinterDriverDLL.Components.Forms;
using PrinterDriverDLL.Components.Settings;
using SLIcPrinter;
using Tests.PrinterDriverDLL;
using XL7000;
using XL7000.XL7000_Models;
using XL7000.XL7000_Resources.HelpWrappers;
using Xunit;
using static Quavedex.SLIcAPI.SLIcAPI;

namespace Tests.XL7000
{
    /// <summary>
    /// The XL7000 service dialog through its driver against the SLIc stand-in printer (a free port on
    /// 127.0.0.1, labels Box.sla and Carton.sla). Handlers are called as the controls call them; the
    /// modal windows they open are answered by Modals.
    /// </summary>
    public class XL7000Tests : IDisposable
    {
        /// <summary>
        /// Covers private and public instance members, so designer fields and event handlers are
        /// found whatever their access.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly SLIcPrinterServer _printer = new SLIcPrinterServer();
        readonly XL7000_PrinterDriver _driver = new XL7000_PrinterDriver();
        readonly Modals _modals = new Modals();
        XL7000PrintForm _form;

        public XL7000Tests()
        {
            // The value is discarded; only the read matters, and it happens before the driver or
            // form runs. Later tests save files under this folder.
            _ = AppData.Root;
            File.WriteAllText(Path.Combine(_printer.LabelFolder, "Box.sla"), "box");
            File.WriteAllText(Path.Combine(_printer.LabelFolder, "Carton.sla"), "carton");
            // The connection string comes from the server's port. If this fails, every test fails
            // in construction.
            Assert.True(_driver.CreateConnection("Netzwerk", _printer.ConnectionString));
        }

        public void Dispose()
        {
            // _form is still null when a test never called Open.
            _form?.Dispose();
            _driver.DestroyConnection();
            _printer.Dispose();
            // The recursive delete removes Box.sla, Carton.sla and any other file left in the
            // folder.
            Directory.Delete(_printer.LabelFolder, true);
            // The passwords and advanced properties set by a test would otherwise gate or fill the
            // next test's form.
            SettingsProxy.GetInst().SetupPassword = "";
            SettingsProxy.GetInst().MasterPassword = "";
            SettingsProxy.GetInst().AdvancedLabelProperties_InDoc = new List<PrinterDriver.strucAdvancedLabelProperties>();
        }

        void Open()
        {
            // Show runs inside Run, so a modal window opened while the form loads is answered
            // instead of blocking.
            _form = new XL7000PrintForm(_driver);
            _modals.Run(_form.Show);
        }

        /// <summary>
        /// GetField returns null for an unknown name, which here ends in a NullReferenceException
        /// rather than an assertion message.
        /// </summary>
        T Get<T>(string name) => (T)typeof(XL7000PrintForm).GetField(name, Members).GetValue(_form);

        /// <summary>
        /// Passes the form as sender with EventArgs.Empty, as a click would. It runs inside Run so
        /// any message box the handler shows gets answered.
        /// </summary>
        void Call(string handler) =>
            _modals.Run(() => typeof(XL7000PrintForm).GetMethod(handler, Members).Invoke(_form, new object[] { _form, EventArgs.Empty }));

        string Text(string label) => Get<Label>(label).Text;

        /// <summary>
        /// Each item becomes its text, "=" and its second column, for example "Density=5".
        /// </summary>
        static string[] Rows(ListView grid) => grid.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).ToArray();

        /// <summary>Types value into the row's value and leaves the editor, as the grid does.</summary>
        void Edit(string row, string value)
        {
            var grid = Get<EditableProperties>("lvEdit");
            var item = grid.Items.Cast<ListViewItem>().Single(i => i.Text == row);
            grid.LI = item;
            // Clearing first leaves exactly this row selected when the handler looks at the
            // selection.
            grid.SelectedItems.Clear();
            item.Selected = true;
            item.SubItems[1].Text = value;
            // The editor's lost-focus handler is called with grid.EditBox as sender. Range checks
            // and their messages run there, inside Run.
            _modals.Run(() => typeof(XL7000PrintForm).GetMethod("lvEdit_Editbox_LostFocus", Members).Invoke(_form, new object[] { grid.EditBox, EventArgs.Empty }));
        }

        [Fact]
        public void OpensThroughTheDriverOnlineAndOffline()
        {
            // The connected driver's dialog and a fresh, unconnected driver's dialog are both
            // recorded by title and closed by Answer.
            _modals.Run(() => _driver.ShowPrinterDialog(PrinterDriver.PrinterAction.Default));
            _modals.Run(() => new XL7000_PrinterDriver().ShowPrinterDialog(PrinterDriver.PrinterAction.Default));

            Assert.Equal(new[] { "XL7000", "XL7000 (Offline)" }, _modals.Texts);
        }

        [Fact]
        public void StatusTabShowsThePrinterClearsErrorsAndTriggersPrints()
        {
            Open();
            // These values are the server's initial state: language EN, firmware 1.0, status code
            // 00.
            Assert.Equal(new[] { "EN", "1.0", "[00] - " }, new[] { Text("lbStLanguage"), Text("lbStFirmwareVersion"), Text("lblStatus") });

            // With no label set, triggering leaves the printer in error 04, which the status label
            // and pending-errors box show once the read handler has run.
            Call("btnTriggerPrint_Click");
            Call("cmdAuslesen_Click");
            Assert.Equal("[04] - ", Text("lblStatus"));
            Assert.Equal("[04] Machine: No label loaded", Get<TextBox>("txtPendingErrors").Text);

            // Clearing brings the code back to 00 and empties the pending-errors box.
            Call("btnClearErrors_Click");
            Assert.Equal("[00] - ", Text("lblStatus"));
            Assert.Equal("", Get<TextBox>("txtPendingErrors").Text);

            // The label is set straight through the driver's API. Two triggers then give a count
            // of 2 and no message box.
            _driver.Api.Methods.Label_Set(new LabelInfo { LabelName = "Box.sla" });
            Call("btnTriggerPrint_Click");
            Call("btnTriggerPrint_Click");
            Assert.Equal(new[] { "Box.sla", "2" }, new[] { Text("lbStFormat"), Text("lbStCount") });
            Assert.Empty(_modals.Texts);
        }

        [Fact]
        public void PostViewTabShowsTheLabelImageAndSavesIt()
        {
            _driver.Api.Methods.Label_Set(new LabelInfo { LabelName = "Box.sla" });
            Open();
            // Changing the tab runs the form's tab handlers, so it also goes through Run.
            _modals.Run(() => Get<TabControl>("tabControl").SelectedIndex = 1);
            Assert.Equal(new Size(400, 200), Get<PictureBox>("picPostView").Image.Size);

            var file = Path.Combine(AppData.Root, "Box.bmp");
            // Queued before the click; Answer dequeues it when the save dialog appears. An empty
            // queue would make Dequeue throw.
            _modals.Files.Enqueue(file);
            Call("cmdSaveBmp_Click");

            using (var saved = Image.FromFile(file))
                Assert.Equal(new Size(400, 200), saved.Size);
            // The assertion shows that saving the bitmap also leaves the form hidden.
            Assert.False(_form.Visible);
        }

        [Fact]
        public void FormatsTabListsLoadsSavesAndDeletesFormats()
        {
            // With five prints to perform, the label for no quantity restriction is expected to
            // stay hidden.
            _driver.Api.Methods.Label_Set(new LabelInfo { LabelName = "Box.sla", PrintsToPerform = 5 });
            Open();
            _modals.Run(() => Get<TabControl>("tabControl").SelectedIndex = 2);
            Assert.False(Get<Label>("lblNoQtyRestriction").Visible);
            var list = Get<ListBox>("lstFormats");
            // Formats are listed as a three-digit position and the file name.
            Assert.Equal(new[] { "001: Box.sla", "002: Carton.sla" }, list.Items.Cast<string>());

            // Index 1 is "002: Carton.sla", so the load and save below act on Carton.sla.
            list.SelectedIndex = 1;
            Call("cmdLoadPrintFormat_Click");
            Assert.Equal("Carton.sla", Text("lbStFormat"));

            var copy = Path.Combine(AppData.Root, "Carton-copy.sla");
            _modals.Files.Enqueue(copy);
            // The copy holds the printer file's content "carton", written to the path taken from
            // the file dialog.
            Call("cmdSavePrintFormat_Click");
            Assert.Equal("carton", File.ReadAllText(copy));

            // The delete asks exactly one question, which Answer confirms. The entry and the file
            // in the label folder are then gone.
            Call("cmdDeletePrintFormat_Click");
            Assert.Single(_modals.Texts);
            Assert.Equal(new[] { "001: Box.sla" }, list.Items.Cast<string>());
            Assert.False(File.Exists(Path.Combine(_printer.LabelFolder, "Carton.sla")));
        }

        [Fact]
        public void SettingsOpenBehindTheManagementPasswordAndSaveInRangeValuesToThePrinter()
        {
            SettingsProxy.GetInst().SetupPassword = "mgmt";
            // AddConfig is private, so it is invoked by reflection. It adds an int8 entry whose
            // raw byte 0xFB reads as -5 in two's complement, the value the grid shows.
            typeof(SLIcPrinterServer).GetMethod("AddConfig", Members).Invoke(_printer, new object[] { "Offset", "int8[10,-10]", new byte[] { 0xFB } });
            Open();
            _modals.Run(() => Get<TabControl>("tabControl").SelectedIndex = 3);
            var subTabs = Get<TabControl>("tabControl1");
            var grid = Get<EditableProperties>("lvEdit");

            // Answer types the password and presses Accept. When that is refused, it presses
            // Cancel, the sub-tab falls back to tabParameters and the grid stays empty.
            _modals.Passwords.Enqueue("wrong");
            _modals.Run(() => subTabs.SelectedTab = Get<TabPage>("tabExpert"));
            Assert.Same(Get<TabPage>("tabParameters"), subTabs.SelectedTab);
            Assert.Empty(grid.Items);

            _modals.Passwords.Enqueue("mgmt");
            _modals.Run(() => subTabs.SelectedTab = Get<TabPage>("tabExpert"));
            // With the right password, the grid lists the five settings in this order.
            Assert.Equal(new[] { "Density=5", "LanguageSet=EN", "Locale=en", "PrintLength=100", "Offset=-5" }, Rows(grid));
            Assert.Equal("#00", grid.InputVariables.Single(c => c.Name == "Offset").Mask);

            // "11" is above 1..10 and gives the first message. The empty value gives the second,
            // with nothing before " not in range". In both cases the row keeps 5.
            Edit("Density", "11");
            Edit("Density", "");
            Assert.Equal(2, _modals.Texts.Count);
            Assert.Contains("( not in range 1..10)", _modals.Texts[1]);
            Assert.Equal("Density=5", Rows(grid)[0]);
            Edit("Density", "7");
            Edit("Offset", "-3");
            // Saving adds no message (the count stays 2) and writes 7 and -3; -3 is 0xFD as a
            // signed byte.
            Call("cmdSpeichern_Click");

            Assert.Equal(2, _modals.Texts.Count);
            Assert.Equal(new byte[] { 7 }, _driver.RequestConfiguration("Density"));
            Assert.Equal(new byte[] { 0xFD }, _driver.RequestConfiguration("Offset"));
        }

        [Fact]
        public void PrintFormatParametersAreCheckedAndGoToTheDriverSettings()
        {
            // Mirror is alphanumeric with value "1", which the grid shows as "On".
            SettingsProxy.GetInst().AdvancedLabelProperties_InDoc = new List<PrinterDriver.strucAdvancedLabelProperties>
            {
                new PrinterDriver.strucAdvancedLabelProperties { Key = "XOffset", Name = "X offset", Min = 0, Max = 100, Value = "10" },
                new PrinterDriver.strucAdvancedLabelProperties { Key = "Mirror", Name = "Mirrored", Alphanumeric = true, Min = 0, Max = 1, Value = "1" }
            };
            Open();
            _modals.Run(() => Get<TabControl>("tabControl").SelectedIndex = 3);
            _modals.Run(() => Get<TabControl>("tabControl1").SelectedTab = Get<TabPage>("tabPrintFormatParameters"));
            var grid = Get<EditableProperties>("lvEdit");
            Assert.Equal(new[] { "X offset=10", "Mirrored=On" }, Rows(grid));

            // The out-of-range value is quoted in the single message, and the row keeps 10.
            Edit("X offset", "150");
            Assert.Contains("(150 not in range 0..100)", Assert.Single(_modals.Texts));
            Assert.Equal("X offset=10", Rows(grid)[0]);
            Edit("X offset", "20");
            // "Off" is stored back as "0", as the saved values show.
            Edit("Mirrored", "Off");
            Call("cmdSpeichern_Click");

            var saved = SettingsProxy.GetInst().AdvancedLabelProperties_InDoc;
            Assert.Equal(new[] { "20", "0" }, saved.Select(p => p.Value));
            // The saved list is the same instance the driver now holds, and the settings file on
            // disk names the property.
            Assert.Same(saved, _driver.AdvancedLabelProperties);
            Assert.Contains("AdvancedLabelProperties_InDoc", File.ReadAllText(SettingsProxy.FileName));
        }

        [Fact]
        public void AClickInTheUnitColumnPicksThatColumn()
        {
            SettingsProxy.GetInst().AdvancedLabelProperties_InDoc = new List<PrinterDriver.strucAdvancedLabelProperties>
            {
                new PrinterDriver.strucAdvancedLabelProperties { Key = "XOffset", Name = "X offset", Min = 0, Max = 100, Value = "10" }
            };
            Open();
            _modals.Run(() => Get<TabControl>("tabControl").SelectedIndex = 3);
            _modals.Run(() => Get<TabControl>("tabControl1").SelectedTab = Get<TabPage>("tabPrintFormatParameters"));
            var grid = Get<EditableProperties>("lvEdit");

            // The x position is ten pixels past the first two columns, so it lies in column index
            // 2; y is two pixels inside the first row. The double-click that follows reports that
            // column as SubItemSelected.
            grid.SMKMouseDown(grid, new MouseEventArgs(MouseButtons.Left, 1, grid.Columns[0].Width + grid.Columns[1].Width + 10, grid.Items[0].Bounds.Y + 2, 0));
            grid.Items[0].Selected = true;
            _modals.Run(() => grid.SMKDoubleClick(grid, EventArgs.Empty));
            Assert.Equal(2, grid.SubItemSelected);
        }

        [Fact]
        public void AdvancedTabOpensBehindTheServicePasswordAndSetsThePrinterClock()
        {
            SettingsProxy.GetInst().MasterPassword = "svc";
            Open();
            var tabs = Get<TabControl>("tabControl");
            // With a master password set, the management password does not open tab 4, and the
            // selection returns to 0.
            _modals.Passwords.Enqueue("mgmt");
            _modals.Run(() => tabs.SelectedIndex = 4);
            Assert.Equal(0, tabs.SelectedIndex);

            _modals.Passwords.Enqueue("svc");
            _modals.Run(() => tabs.SelectedIndex = 4);
            Assert.Equal(4, tabs.SelectedIndex);
            var date = Get<DateTimePicker>("pickerDate");
            var time = Get<DateTimePicker>("pickerTime");
            // The pickers start at the current local time, within one minute either way.
            Assert.InRange((DateTime.Now - date.Value.Date.Add(time.Value.TimeOfDay)).TotalMinutes, -1, 1);
            // The clock is set directly first. Saving with unchanged pickers leaves it as it was;
            // the 12-character prefix of the 14-digit string compares down to the minute.
            _driver.SetPrinterDateTime("20290304060000");
            Call("cmdSpeichern_Click");
            Assert.StartsWith("202903040600", _driver.RequestPrinterDateTime());

            // The date picker gives the day and the time picker the time of day; saving writes
            // both, so the prefix matches to the minute.
            date.Value = new DateTime(2030, 1, 2);
            time.Value = new DateTime(2030, 1, 2, 3, 4, 5);
            Call("cmdSpeichern_Click");

            Assert.StartsWith("203001020304", _driver.RequestPrinterDateTime());
            Assert.Empty(_modals.Texts);
        }
    }

    /// <summary>
    /// Runs an action and, from a timer on this thread, answers the modal windows it opens: message
    /// boxes are noted in Texts and answered Yes or OK, password dialogs get the next of Passwords
    /// (Cancel when it is refused or none is left), file dialogs choose the next of Files, and a
    /// modal XL7000 or MLi dialog is noted by its title and closed; Other answers the rest. Message and file dialogs are Mono's own
    /// forms; their fields are set by reflection.
    /// </summary>
    sealed class Modals
    {
        public readonly Queue<string> Passwords = new Queue<string>();
        public readonly Queue<string> Files = new Queue<string>();
        public readonly List<string> Texts = new List<string>();
        /// <summary>Answers the windows that none of the cases below takes.</summary>
        public Action<Form> Other;

        /// <summary>
        /// The timer belongs to the calling thread, so its ticks are handled while a modal loop
        /// started by action pumps messages. It is disposed once action returns.
        /// </summary>
        public void Run(Action action)
        {
            // A form is answered at most once per Run. HashSet.Add returns false for a form
            // already seen, so the filter skips it.
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                // Each window is answered once, posted to the message loop, so that a window
                // opened while answering (e.g. an overwrite prompt) is answered by a later tick.
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, because answering closes forms and would change
                    // OpenForms while it is enumerated.
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && answered.Add(f)).ToList())
                        form.BeginInvoke((Action)(() => Answer(form)));
                };
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Walks up the base types because DeclaredOnly with NonPublic does not return a base
        /// class's private fields. Returns null when no type declares the name.
        /// </summary>
        static object Field(object o, string name)
        {
            for (var type = o.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field.GetValue(o);
            }
            return null;
        }

        void Answer(Form form)
        {
            // The type is matched by name because it is not referenced directly.
            if (form.GetType().Name == "MessageBoxForm")
            {
                Texts.Add((string)Field(form, "msgbox_text"));
                // Yes/No boxes get Yes and all others OK, so every confirmation is accepted.
                form.DialogResult = (MessageBoxButtons)Field(form, "msgbox_buttons") == MessageBoxButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
            }
            else if (form is DriverPasswordDialog password)
            {
                if (Passwords.Count > 0)
                {
                    // The dialog must hold exactly one TextBox; otherwise Single throws.
                    password.Controls.OfType<TextBox>().Single().Text = Passwords.Dequeue();
                    password.AcceptButton.PerformClick();
                }
                // DialogResult is still None when no password was queued or Accept was refused.
                // Cancel then closes the dialog.
                if (password.DialogResult == DialogResult.None)
                    password.CancelButton.PerformClick();
            }
            else if (form is XL7000PrintForm || form is global::LorbeLia.PDMLIPrintForm)
            {
                Texts.Add(form.Text);
                form.Close();
            }
            else if (Field(form, "owner") is FileDialog file)
            {
                // Setting fileNames makes the dialog report the queued path as its chosen file.
                typeof(FileDialog).GetField("fileNames", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(file, new[] { Files.Dequeue() });
                typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(file, true);
                form.DialogResult = DialogResult.OK;
            }
            else
                Other?.Invoke(form);
        }
    }
}
