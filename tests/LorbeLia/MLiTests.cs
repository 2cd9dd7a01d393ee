/*
 * These integration tests run the NWIMMLIPD driver model against a DemoServer on a local port.
 * They call the model's API methods directly, run the NWDriverHost.exe example under mono, and
 * drive its PDMLIPrintForm dialog through reflection. Each test gets a new instance. The
 * constructor snapshots the DemoServer's statics and config dictionary, the setting passwords and
 * the document label properties, then connects. Dispose closes the form, disconnects, deletes
 * every stored file listed in _files and writes each snapshot back, so a test can change shared
 * statics without affecting the next one. UI steps go through _modals, which the tests feed with
 * file names and passwords and whose collected Texts they check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using LorbeLia;
using LorbeLia.TPModels;
using PrinterDriverDLL;
using PrinterDriverDLL.Components.Settings;
using Quavedex.APCAPI.DemoServer;
using Quavedex.APCAPI.Messages;
using Tests.PrinterDriverDLL;
using Tests.QuavedexAPCAPI;
using Tests.XL7000;
using Xunit;
using APCAPI = Quavedex.APCAPI.APCAPI;
using EditableProperties = XL7000.XL7000_Resources.HelpWrappers.EditableProperties;

namespace Tests.LorbeLia
{
    /// <summary>
    /// The APC (MLi) model as the example host drives it: created by the factory and connected to
    /// 127.0.0.1 on a free port, where it starts 004's DemoServer itself. In the APCAPI collection:
    /// the client and the DemoServer keep their state in statics.
    /// </summary>
    [Collection("APCAPI")]
    public class MLiTests : IDisposable
    {
        /// <summary>
        /// Reflection lookups on the form and grid need both private and public instance members,
        /// because the tests read designer fields and call event handlers directly.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// The DemoServer's Responses type is looked up by name in the assembly that holds
        /// PacketServer, so the tests can reach its non-public statics.
        /// </summary>
        static readonly Type Responses = typeof(PacketServer).Assembly.GetType("Quavedex.APCAPI.DemoServer.Responses");
        /// <summary>
        /// The folder where files put through FILE_STORAGE_PUT end up; tests read and delete files
        /// there directly.
        /// </summary>
        static readonly string Storage = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "APCAPI");
        /// <summary>
        /// Every test instance takes its own free port, so its connection string differs from the
        /// previous test's.
        /// </summary>
        readonly string _address = "127.0.0.1:" + ApcApiTests.FreePort();
        /// <summary>
        /// The cast relies on the factory returning an NWIMMLIPD for this name; any other type
        /// throws InvalidCastException while the test is being constructed.
        /// </summary>
        readonly NWIMMLIPD _driver = (NWIMMLIPD)LorbeLiaDriver.Create("NWIMMLIPD", "NWIMMLIPD");
        readonly Modals _modals = new Modals();
        /// <summary>
        /// Names are deleted from Storage in Dispose; a name may be listed even if the put failed.
        /// </summary>
        readonly List<string> _files = new List<string>();
        /// <summary>
        /// Only writable value-type and string statics are captured; reference-type fields such as
        /// the config dictionary are saved separately in _demoConfig.
        /// </summary>
        readonly Dictionary<FieldInfo, object> _demoState;
        /// <summary>
        /// A copy of the entries: the dictionary is new, but its byte arrays are the same instances
        /// the server holds.
        /// </summary>
        readonly Dictionary<string, byte[]> _demoConfig;
        readonly SettingsProxy _settings = SettingsProxy.GetInst();
        /// <summary>
        /// Kept in the order setup, master, master2; Dispose restores them by index.
        /// </summary>
        readonly string[] _passwords;
        readonly List<PrinterDriver.strucAdvancedLabelProperties> _inDoc;
        PDMLIPrintForm _form;

        public MLiTests()
        {
            // The value is discarded; the property is read only for the effect of its getter
            // before anything else runs.
            _ = AppData.Root;
            // The DemoServer's state as found (put back in Dispose); the tests start with its three
            // demo errors pending.
            _demoState = Responses.GetFields(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(f => !f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof(string)))
                .ToDictionary(f => f, f => f.GetValue(null));
            // Copied before any test can call SetConfiguration, which changes the live dictionary.
            _demoConfig = new Dictionary<string, byte[]>(DemoConfig);
            // The snapshot above is taken before this write, so Dispose puts back whatever value
            // _errorReset had, not false.
            Responses.GetField("_errorReset", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            _passwords = new[] { _settings.SetupPassword, _settings.MasterPassword, _settings.MasterPassword2 };
            _inDoc = _settings.AdvancedLabelProperties_InDoc;
            // A failed connection fails every test at construction, before its body runs.
            Assert.True(_driver.CreateConnection("Netzwerk", _address));
        }

        public void Dispose()
        {
            // _form stays null unless the test called Open.
            _form?.Dispose();
            // The connection is dropped before the statics are restored, so the server no longer
            // answers while its state is being put back.
            _driver.DestroyConnection();
            // File.Delete does not throw for a missing file, so names whose put failed are
            // harmless here.
            foreach (string file in _files)
                File.Delete(Path.Combine(Storage, file));
            foreach (KeyValuePair<FieldInfo, object> field in _demoState)
                field.Key.SetValue(null, field.Value);
            // The live dictionary is cleared and refilled rather than replaced, so the server
            // keeps the same dictionary instance it already holds.
            DemoConfig.Clear();
            foreach (KeyValuePair<string, byte[]> key in _demoConfig)
                DemoConfig.Add(key.Key, key.Value);
            _settings.SetupPassword = _passwords[0];
            _settings.MasterPassword = _passwords[1];
            _settings.MasterPassword2 = _passwords[2];
            _settings.AdvancedLabelProperties_InDoc = _inDoc;
        }

        /// <summary>
        /// Read afresh on every use and returns the live dictionary, so changes made through it
        /// reach the server.
        /// </summary>
        static Dictionary<string, byte[]> DemoConfig =>
            (Dictionary<string, byte[]>)Responses.GetField("_config", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        /// <summary>Names of the commands the DemoServer answered since the log was cleared.</summary>
        static List<IMessage> DemoLog => (List<IMessage>)Responses.GetField("MessageLog").GetValue(null);

        /// <summary>
        /// Only ResponseMessage entries count. Each COMMAND_ID is cast to COMMANDID and named; for
        /// example, the id of STOP yields "STOP". An id with no enum member comes out as its
        /// number.
        /// </summary>
        static string[] Answered() =>
            DemoLog.OfType<ResponseMessage>().Select(m => ((APCAPI.COMMANDID)m.Response.COMMAND_ID).ToString()).ToArray();

        /// <summary>A label file in the DemoServer's storage, removed again in Dispose.</summary>
        void Store(string name, byte[] content)
        {
            // Recorded before the put, so Dispose deletes the file even if the assert below fails.
            _files.Add(name);
            Assert.True(_driver.Api.Methods.FILE_STORAGE_PUT(name, content));
        }

        void UseDocumentProperties(string key, string value)
        {
            // Builds a new struct only for the entry whose Key matches and keeps all other entries
            // as they are. If no key matches, the result is an unchanged copy of the driver's
            // list.
            var properties = _driver.AdvancedLabelProperties.Select(p => p.Key == key ? new PrinterDriver.strucAdvancedLabelProperties { Key = p.Key, Name = p.Name, Min = p.Min, Max = p.Max, Value = value } : p);
            // ToList materialises the lazy Select, so the settings get a fixed list rather than a
            // query over the driver's properties.
            _settings.AdvancedLabelProperties_InDoc = properties.ToList();
        }

        void Open()
        {
            _form = new PDMLIPrintForm(_driver);
            // Show runs through _modals like every other UI step, so any messages it raises are
            // collected in Texts.
            _modals.Run(_form.Show);
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field throws
        /// NullReferenceException; a wrong T throws InvalidCastException.
        /// </summary>
        T Get<T>(string name) => (T)typeof(PDMLIPrintForm).GetField(name, Members).GetValue(_form);

        string Text(string label) => Get<Control>(label).Text;

        /// <summary>
        /// Handlers are called with the form as sender and EventArgs.Empty, matching the (object,
        /// EventArgs) event signature.
        /// </summary>
        void Call(string handler) =>
            _modals.Run(() => typeof(PDMLIPrintForm).GetMethod(handler, Members).Invoke(_form, new object[] { _form, EventArgs.Empty }));

        void Tab(string control, int index) => _modals.Run(() => Get<TabControl>(control).SelectedIndex = index);

        /// <summary>
        /// Each row becomes "key=value" from its text and second subitem; for example, the contrast
        /// row holding 50 gives "SERVICE_MODE_CONTRAST=50".
        /// </summary>
        static string[] Rows(ListView grid) => grid.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).ToArray();

        /// <summary>Types value into the row's value and leaves the editor, as the grid does.</summary>
        void Edit(string row, string value)
        {
            var grid = Get<EditableProperties>("lvEdit");
            // Single throws unless exactly one row has this text.
            var item = grid.Items.Cast<ListViewItem>().Single(i => i.Text == row);
            // The row is set on LI and made the only selected item before the value text is
            // written, then the lost-focus handler runs with EditBox as sender.
            grid.LI = item;
            grid.SelectedItems.Clear();
            item.Selected = true;
            item.SubItems[1].Text = value;
            _modals.Run(() => typeof(PDMLIPrintForm).GetMethod("lvEdit_Editbox_LostFocus", Members).Invoke(_form, new object[] { grid.EditBox, EventArgs.Empty }));
        }

        [Fact]
        public void ConnectsToItsDemoServerAndDisconnects()
        {
            Assert.True(_driver.IsConnected);
            // Set offline (as the dialog does on a short reply), it stays so until it connects again.
            _driver.IsConnected = false;
            Assert.False(_driver.IsConnected);

            // After DestroyConnection the API reports disconnected; reconnecting uses the same
            // address, whose DemoServer was started by the constructor's connection.
            _driver.DestroyConnection();
            Assert.False(_driver.Api.IsConnected);
            Assert.True(_driver.CreateConnection("Netzwerk", _address));
            Assert.True(_driver.IsConnected);
        }

        /// <summary>
        /// Runs the example host (a program of its own, as the label's header names the program
        /// that made it) and gives its output; it must end with exit code 0.
        /// </summary>
        static string Example(params string[] args)
        {
            // The host executable is expected next to the test assembly and is started through
            // mono.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NWDriverHost.exe");
            // Each argument is passed unquoted, joined by single spaces; output is redirected so
            // it can be returned.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args)) { UseShellExecute = false, RedirectStandardOutput = true };
            // MONO_IOMAP=all makes mono map file paths without regard to case.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process host = Process.Start(start))
            {
                // Reading starts before the wait, so a full output pipe cannot stall the child
                // while the test waits for it to exit.
                Task<string> output = host.StandardOutput.ReadToEndAsync();
                // 120000 ms is two minutes; after that the host is killed and the exit-code assert
                // decides the result.
                if (!host.WaitForExit(120000))
                    host.Kill();
                Assert.Equal(0, host.ExitCode);
                return output.Result;
            }
        }

        [Fact]
        public void CreateDocumentBuildsTheMLiLabel()
        {
            // A unique temp folder per run, so parallel or leftover runs cannot collide.
            string folder = Path.Combine(Path.GetTempPath(), "mli-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The path given ends in x.mli, but the test expects the label under its own name,
                // Nwdemo.mli, in the same folder.
                Example("NWIMMLIPD", "save", Path.Combine(folder, "x.mli"));
                string[] lines = File.ReadAllLines(Path.Combine(folder, "Nwdemo.mli"));
                // The first three lines form the label header, with the label's name on the third
                // line.
                Assert.Equal(new[] { "MLi00", "# ", "# Label name: Nwdemo.mli" }, lines.Take(3));
                Assert.Contains(lines, l => l.StartsWith("TXT * 21 ") && l.EndsWith(" 10 100 0 \"Hello NW\""));
                Assert.Contains(lines, l => l.StartsWith("BARCODE * ") && l.EndsWith(" \"NW12345\""));
                Assert.Contains(lines, l => l.StartsWith("GFX * 508 24 80 80 1 "));
                Assert.Contains("VAR_COUNTER \"COUNTER1\" 2 1 9999 1 1 1 4", lines);
            }
            finally
            {
                // Recursive delete in finally removes the folder even when an assert fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ReadyToPrintStoresAndLoadsTheLabel()
        {
            // Listed for Dispose and deleted first, so a file found afterwards was written by this
            // run.
            _files.Add("Nwdemo.mli");
            File.Delete(Path.Combine(Storage, "Nwdemo.mli"));

            // print: CreateDocument, SendDocument, ReadyToPrint and TriggerPrint, which loads the
            // label once more; the example reports the name the printer has loaded.
            Assert.Contains("Printed Nwdemo.mli", Example("NWIMMLIPD", "127.0.0.1:" + ApcApiTests.FreePort(), "print"));
            // The example uses its own free port, but the stored label is read from the same
            // Storage folder.
            Assert.StartsWith("MLi00", File.ReadAllText(Path.Combine(Storage, "Nwdemo.mli")));
        }

        /// <summary>The NW text commands the model answers through APC commands.</summary>
        [Theory]
        [InlineData("C10", "GET_VERSION_INFORMATION CONFIG_GET", "3,0,37,")]
        [InlineData("C11", "GET_DEVICE_STATUS", "3,0,0,0")]
        [InlineData("C12", "GET_DEVICE_STATUS", "0")]
        [InlineData("C00", "STOP", "")]
        [InlineData("C20", "PRINT_TRIGGER", "")]
        [InlineData("<J,MLITEST.mli,5>", "FILE_STORAGE_PUT STOP LABEL_LOAD GET_PRINT_INFO", "MLITEST.mli")]
        [InlineData("<I,MLITEST,5>", "FILE_STORAGE_DELETE FILE_STORAGE_PUT LABEL_LOAD GET_PRINT_INFO", "MLITEST.mli")]
        [InlineData("<LD,MLITEST.mli>", "FILE_STORAGE_DELETE", "")]
        public void NWCommandsRunAsAPCCommands(string sequence, string commands, string reply)
        {
            // Each case runs with FORMAT_STORE_PERSISTENT set to "1" in the document properties.
            UseDocumentProperties("FORMAT_STORE_PERSISTENT", "1");
            Store("MLITEST.mli", Encoding.UTF8.GetBytes("MLi01"));
            _driver.PrintFormat = Encoding.UTF8.GetBytes("MLi01");
            // Clearing the log leaves Answered with only the replies to this sequence.
            DemoLog.Clear();

            string answer = _driver.SendSequence(sequence, 0);

            string[] expected = commands.Split(' ');
            // The log is filtered to the expected names and deduplicated in first-seen order, then
            // compared in order. For "<I,MLITEST,5>", the filtered log must read
            // FILE_STORAGE_DELETE, FILE_STORAGE_PUT, LABEL_LOAD, GET_PRINT_INFO; other commands in
            // the log are ignored.
            Assert.Equal(expected, Answered().Where(expected.Contains).Distinct());
            // An empty expected reply passes for any answer.
            Assert.StartsWith(reply, answer);
        }

        [Fact]
        public void TriggerAndStopThroughTheNWCommands()
        {
            Store("MLITEST.mli", Encoding.UTF8.GetBytes("MLi01"));
            _driver.SendSequence("<J,MLITEST.mli,5>", 0);

            _driver.SendSequence("C20", 0);
            _driver.SendSequence("C20", 0);
            // The C12 reply as the test expects it: the loaded name, 2 after the two C20 triggers,
            // and 5 as in the <J,...,5> sequence.
            Assert.Equal(new[] { "3", "MLITEST.mli", "2", "5" }, _driver.RequestC12());

            _driver.SendStop();
            Assert.Equal(APCAPI.DEVICE_STATUS.IDLE, _driver.Api.Methods.GET_DEVICE_STATUS());
            // After the stop the device is idle and no format is loaded.
            Assert.Equal("NoFormat!", _driver.FormatName);
        }

        [Fact]
        public void ListsAndDeletesFormats()
        {
            Store("MLITEST.mli", new byte[] { 1 });
            Store("MLITEST.raw", new byte[] { 2 });
            Store("MLITEST.txt", new byte[] { 3 });
            // Formats is read through the base PrinterDriver reference.
            PrinterDriver host = _driver;

            List<string> formats = host.Formats;
            Assert.Contains("MLITEST.mli", formats);
            Assert.Contains("MLITEST.raw", formats);
            // A .txt file in storage is not offered as a format, while .mli and .raw are.
            Assert.DoesNotContain("MLITEST.txt", formats);

            _driver.DeleteFormat("MLITEST.mli");
            // The second file is removed through the LD text command, so both deletion paths are
            // covered.
            _driver.SendSequence("<LD,MLITEST.raw>", 0);
            formats = host.Formats;
            Assert.DoesNotContain("MLITEST.mli", formats);
            Assert.DoesNotContain("MLITEST.raw", formats);
        }

        [Fact]
        public void ListsAndResetsPendingErrors()
        {
            // These errors are pending only because the constructor cleared _errorReset.
            string errors = _driver.GetPrinterErrors();
            Assert.Contains(" - [096] _This is a demo only", errors);
            Assert.Contains("Please insert a new ribbon", errors);

            _driver.ResetErrors();
            Assert.Equal("", _driver.GetPrinterErrors());
        }

        [Fact]
        public void ReadsAndSetsThePrinterClock()
        {
            PrinterDriver host = _driver;
            // The string form is yyyyMMddHHmmss; 20300102030405 is 2030-01-02 03:04:05, the same
            // mapping the Advanced tab test checks.
            host.SetPrinterDateTime("20300102030405");
            Assert.Equal("20300102030405", host.RequestPrinterDateTime());
            // The DateTime overload on the model returns the time the printer now holds.
            Assert.Equal(new DateTime(2031, 5, 6, 7, 8, 9), _driver.SetPrinterDateTime(new DateTime(2031, 5, 6, 7, 8, 9)));
        }

        [Fact]
        public void BrowsesChangesAndSavesConfigurationKeys()
        {
            List<string> keys = _driver.RequestConfigurationKeys();
            Assert.Contains("SERVICE_MODE_CONTRAST", keys);
            Assert.Contains("NETWORK_IP_MODE", keys);
            Assert.Contains("uint8[100]", Encoding.UTF8.GetString(_driver.RequestConfigurationValueType("SERVICE_MODE_CONTRAST")));
            // The demo default for this key is one byte, 50; writes to it are undone in Dispose
            // through _demoConfig.
            Assert.Equal(new byte[] { 50 }, _driver.RequestConfiguration("SERVICE_MODE_CONTRAST"));

            Assert.Equal(new byte[] { 70 }, _driver.SetConfiguration("SERVICE_MODE_CONTRAST", new byte[] { 70 }));
            Assert.Equal(new byte[] { 70 }, _driver.RequestConfiguration("SERVICE_MODE_CONTRAST"));
        }

        [Fact]
        public void SpeedAndDensityAreTheModelsThroughThePrinterDriver()
        {
            PrinterDriver host = _driver;
            // 150 is the demo's speed before the set; density is set first and read back after.
            Assert.Equal("150", host.RequestSpeed());
            Assert.Equal("200", host.SetSpeed("200"));
            Assert.Equal("60", host.SetDensity("60"));
            Assert.Equal("60", host.RequestDensity());
        }

        [Fact]
        public void ListsTheBuiltInFonts()
        {
            PrinterDriver host = _driver;
            // Only the first five fonts are checked, and their order matters.
            Assert.Equal(new[] { "Arial", "OCRb", "News Gothic Bold", "Swiss Bold", "Swiss Roman" },
                host.SupportedFonts.Take(5).Select(f => f.PrinterFontName));
        }

        [Fact]
        public void DialogOpensThroughTheDriverOnlineAndOffline()
        {
            _modals.Run(() => _driver.ShowPrinterDialog(PrinterDriver.PrinterAction.Default));
            // A new driver that never connected, so its dialog title carries the offline suffix;
            // Texts holds both titles in call order.
            _modals.Run(() => new NWIMMLIPD().ShowPrinterDialog(PrinterDriver.PrinterAction.Default));

            Assert.Equal(new[] { "IM-MLi", "IM-MLi (Offline)" }, _modals.Texts);
        }

        [Fact]
        public void StatusTabShowsThePrinterAndClearsItsErrors()
        {
            Open();
            Assert.Equal("37", Text("lbStLanguage"));
            Assert.Equal(typeof(APCAPI).Assembly.GetName().Version.ToString(), Text("lbStFirmwareVersion"));
            Assert.Equal("OnlineFree - No Format!", Text("lblStatus"));
            Assert.Contains("_Hardware failure - Demo", Text("txtPendingErrors"));

            Call("btnClearErrors_Click");
            Assert.Equal("", Text("txtPendingErrors"));
            // Clearing the errors raises no message.
            Assert.Empty(_modals.Texts);
        }

        [Fact]
        public void FormatsTabLoadsWithQuantitySavesToAFileAndDeletes()
        {
            Store("MLITEST.mli", Encoding.UTF8.GetBytes("MLi01 test"));
            Open();
            // Index 2 is the formats tab.
            Tab("tabControl", 2);
            var list = Get<ListBox>("lstFormats");
            // Entries end with ": name"; FindIndex gives -1 if the file is not listed.
            list.SelectedIndex = list.Items.Cast<string>().ToList().FindIndex(i => i.EndsWith(": MLITEST.mli"));

            Get<NumericUpDown>("nmQuantity").Value = 5;
            Call("cmdLoadPrintFormat_Click");
            // Loading shows the format with a count of 0 and leaves the chosen quantity at 5.
            Assert.Equal(new[] { "MLITEST.mli", "0", "5" }, new[] { Text("lbStFormat"), Text("lbStCount"), Get<NumericUpDown>("nmQuantity").Value.ToString() });

            string copy = Path.Combine(Path.GetTempPath(), "mli-copy-" + Guid.NewGuid().ToString("N") + ".mli");
            // Queued as the file the save dialog returns.
            _modals.Files.Enqueue(copy);
            Call("cmdSavePrintFormat_Click");
            Assert.Equal("MLi01 test", File.ReadAllText(copy));
            File.Delete(copy);

            Call("cmdDeletePrintFormat_Click");
            // Deleting produces exactly one message.
            Assert.Single(_modals.Texts);
            Assert.DoesNotContain(list.Items.Cast<string>(), i => i.EndsWith(": MLITEST.mli"));
        }

        [Fact]
        public void SettingsTabEditsUserKeysRefusesOutOfRangeValuesAndSaves()
        {
            Open();
            Tab("tabControl", 3);
            var grid = Get<EditableProperties>("lvEdit");
            Assert.Contains("SERVICE_MODE_CONTRAST=50", Rows(grid));
            Assert.Contains("CHECK_BUFFERED_HEAD=Off", Rows(grid));
            // Expert keys are not shown on the parameters tab.
            Assert.DoesNotContain(Rows(grid), r => r.StartsWith("IM FORWARD HEAD SPEED"));

            Edit("SERVICE_MODE_CONTRAST", "150");
            // 150 is refused because the range is 0..100, and the row keeps 50.
            Assert.Contains("(150 not in range 0..100)", Assert.Single(_modals.Texts));
            Assert.Contains("SERVICE_MODE_CONTRAST=50", Rows(grid));
            // A non-integer such as 1.5 is refused with the same range message.
            Edit("SERVICE_MODE_CONTRAST", "1.5");
            Assert.Contains("(1.5 not in range 0..100)", _modals.Texts.Last());
            Assert.Contains("SERVICE_MODE_CONTRAST=50", Rows(grid));
            Edit("SERVICE_MODE_CONTRAST", "60");
            Call("cmdSpeichern_Click");

            // Only the two refusals were shown; saving added no message.
            Assert.Equal(2, _modals.Texts.Count);
            Assert.Equal(new byte[] { 60 }, _driver.RequestConfiguration("SERVICE_MODE_CONTRAST"));
        }

        [Fact]
        public void EscapeInTheEditorKeepsTheValue()
        {
            Open();
            Tab("tabControl", 3);
            var grid = Get<EditableProperties>("lvEdit");
            var row = grid.Items.Cast<ListViewItem>().Single(i => i.Text == "SERVICE_MODE_CONTRAST");
            // The click lands 10 pixels into the value column and 2 pixels below the row's top, so
            // it hits the row's value cell.
            grid.SMKMouseDown(grid, new MouseEventArgs(MouseButtons.Left, 1, grid.Columns[0].Width + 10, row.Bounds.Y + 2, 0));
            row.Selected = true;
            _modals.Run(() => grid.SMKDoubleClick(grid, EventArgs.Empty));
            Assert.True(grid.EditBox.Focused);

            grid.EditBox.Text = "60";
            // Char 27 is Escape, sent to the grid's private EditOver handler.
            _modals.Run(() => typeof(EditableProperties).GetMethod("EditOver", Members).Invoke(grid, new object[] { grid.EditBox, new KeyPressEventArgs((char)27) }));
            // Focus returns to the grid after the escape, so the editor closes without committing
            // 60.
            _modals.Run(() => grid.Focus());
            Assert.Contains("SERVICE_MODE_CONTRAST=50", Rows(grid));
        }

        [Fact]
        public void ExpertKeysOpenBehindTheManagementPassword()
        {
            _settings.SetupPassword = "mgmt";
            Open();
            Tab("tabControl", 3);
            var subTabs = Get<TabControl>("tabControl1");
            var grid = Get<EditableProperties>("lvEdit");

            _modals.Passwords.Enqueue("wrong");
            _modals.Run(() => subTabs.SelectedTab = Get<TabPage>("tabExpert"));
            // A wrong password sends the selection back to tabParameters.
            Assert.Same(Get<TabPage>("tabParameters"), subTabs.SelectedTab);

            _modals.Passwords.Enqueue("mgmt");
            _modals.Run(() => subTabs.SelectedTab = Get<TabPage>("tabExpert"));
            Assert.Contains("IM FORWARD HEAD SPEED=150", Rows(grid));
            // The expert tab replaces the user keys with the expert keys.
            Assert.DoesNotContain(Rows(grid), r => r.StartsWith("SERVICE_MODE_CONTRAST"));
        }

        [Fact]
        public void PrintFormatParametersGoToTheDriverSettings()
        {
            UseDocumentProperties("VisualPrintheads", "2");
            Open();
            Tab("tabControl", 3);
            _modals.Run(() => Get<TabControl>("tabControl1").SelectedTab = Get<TabPage>("tabPrintFormatParameters"));
            Assert.Contains("VisualPrintheads=2", Rows(Get<EditableProperties>("lvEdit")));

            Edit("VisualPrintheads", "3");
            Call("cmdSpeichern_Click");

            Assert.Equal("3", _settings.AdvancedLabelProperties_InDoc.Single(p => p.Key == "VisualPrintheads").Value);
            // The driver reads the same list instance the settings hold, not a copy.
            Assert.Same(_settings.AdvancedLabelProperties_InDoc, _driver.AdvancedLabelProperties);
        }

        [Fact]
        public void AdvancedTabOpensBehindTheServicePasswordAndSetsThePrinterClock()
        {
            _settings.MasterPassword = "svc";
            // Set before Open, so the pickers load this time.
            _driver.SetPrinterDateTime("20290304050607");
            Open();
            var tabs = Get<TabControl>("tabControl");
            _modals.Passwords.Enqueue("wrong");
            _modals.Run(() => tabs.SelectedIndex = 4);
            // A wrong password leaves the first tab selected.
            Assert.Equal(0, tabs.SelectedIndex);

            _modals.Passwords.Enqueue("svc");
            _modals.Run(() => tabs.SelectedIndex = 4);
            var date = Get<DateTimePicker>("pickerDate");
            var time = Get<DateTimePicker>("pickerTime");
            Assert.Equal(new DateTime(2029, 3, 4, 5, 6, 7), date.Value.Date.Add(time.Value.TimeOfDay));
            // The printer clock changes after the pickers loaded; saving with untouched pickers
            // must leave the new printer value in place.
            _driver.SetPrinterDateTime("20290304060000");
            Call("cmdSpeichern_Click");
            Assert.Equal("20290304060000", _driver.RequestPrinterDateTime());

            // The picked date and the picked time are joined, giving 20300102030405.
            date.Value = new DateTime(2030, 1, 2);
            time.Value = new DateTime(2030, 1, 2, 3, 4, 5);
            Call("cmdSpeichern_Click");

            Assert.Equal("20300102030405", _driver.RequestPrinterDateTime());
            Assert.Empty(_modals.Texts);
        }
    }
}
