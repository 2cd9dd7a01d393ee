/*
 * Drives the NWFontInstaller dialog through a driver connected to an NWTestPrinter that speaks
 * LTU, with a printer config that exists only for the test. Work opens the dialog through
 * ShowFontInstallerDialog inside Modals.Run, which answers message boxes and file dialogs. A
 * WinForms timer polls the open forms until the dialog shows, then posts the test's steps to it
 * and closes it if the steps did not. Tests seed the config with SaveConfig, act through named
 * controls, and check the rows, the answered message texts, the saved config, the driver's
 * SupportedFonts or the fonts stored on the test printer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LorbeLia;
using LorbeLia.LorbeLiaResources;
using NWPrinter;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using Tests.XL7000;
using Xunit;

namespace Tests.LorbeLia
{
    /// <summary>
    /// The font table dialog (NWFontInstaller) as the driver's ShowFontInstallerDialog opens it, for a
    /// connected LTU driver (its SupportedFonts lists the installed fonts) with a printer config of its own; the steps run on the dialog once it shows,
    /// and the message boxes and file dialog it opens are answered by Modals (Yes, OK, the file given).
    /// </summary>
    public class NWFontInstallerTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the printer name from
        /// before NWTestPrinter is created. Dispose writes it back to the shared settings.
        /// </summary>
        readonly string _sharedPrinter = SettingsProxy.GetInst().PrinterName;
        /// <summary>
        /// A fresh GUID gives each test its own printer name and so its own config.
        /// </summary>
        readonly string _printer = "nw-fonts-" + Guid.NewGuid().ToString("N");
        readonly string _font = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorbeLia", "ocrb-nw.otf");
        readonly NWTestPrinter _nw;

        public NWFontInstallerTests()
        {
            // The test printer serves the NWIM53XL25PD model over LTU under this test's printer
            // name.
            _nw = new NWTestPrinter("NWIM53XL25PD", NWPrinterServer.LTU, _printer);
        }

        public void Dispose()
        {
            _nw.Dispose();
            File.Delete(Path.Combine("/home/share/formatconverter/Config", _printer + ".xml"));
            SettingsProxy.GetInst().PrinterName = _sharedPrinter;
        }

        void SaveConfig(params string[] fonts)
        {
            // An entry such as "08 Alpha" becomes Nr "08", with "Alpha" as both Fontname and
            // Fontfile. The entry must contain a space, and only the first two words are read.
            var config = new PrinterConfig(_printer, "NWIM53XL25PD");
            config.InstalledFonts.AddRange(fonts.Select(f => new InstalledFontObj { Nr = f.Split(' ')[0], Fontname = f.Split(' ')[1], Fontfile = f.Split(' ')[1] }));
            config.SavePrinterConfig();
        }

        /// <summary>Opens the dialog through the driver, runs the steps on it and closes it unless a step did;
        /// returns the texts of the message boxes answered.</summary>
        static List<string> Work(PrinterDriver driver, Action<Form> steps, params string[] files)
        {
            var modals = new Modals();
            // Queued paths answer the file dialogs in order.
            foreach (string file in files) modals.Files.Enqueue(file);
            // This is the WinForms Timer, whose Tick runs on the UI thread's message loop. That
            // loop keeps running while the modal dialog shows, so the polling keeps going every 50
            // ms.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.OfType<NWFontInstaller>().FirstOrDefault();
                    if (dialog == null) return;
                    // Stopping the timer first makes the steps run only once.
                    timer.Stop();
                    // BeginInvoke queues the steps on the dialog's thread, so they run after this
                    // tick handler returns.
                    dialog.BeginInvoke((Action)(() =>
                    {
                        steps(dialog);
                        // Save closes the dialog itself. Otherwise it is closed here so that
                        // ShowFontInstallerDialog, and with it Modals.Run, returns.
                        if (dialog.Visible) dialog.Close();
                    }));
                };
                timer.Start();
                modals.Run(() => driver.ShowFontInstallerDialog(null));
            }
            return modals.Texts;
        }

        /// <summary>
        /// The search covers nested controls, and Single throws unless exactly one control has the
        /// name.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Each row reads as its sub-items joined by spaces, for example "08 Alpha Alpha" for
        /// number, name and file.
        /// </summary>
        static string[] Rows(Form dialog) => Find<ListView>(dialog, "lstViewFonts").Items.Cast<ListViewItem>()
            .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))).ToArray();

        static void Select(Form dialog, int row)
        {
            ListViewItem item = Find<ListView>(dialog, "lstViewFonts").Items[row];
            // Both Focused and Selected are set so that the row counts as the current selection.
            item.Focused = true;
            item.Selected = true;
        }

        static void Add(Form dialog, int nr, string name)
        {
            Find<NumericUpDown>(dialog, "nmFontNr").Value = nr;
            Find<TextBox>(dialog, "txtFontname").Text = name;
            Find<Button>(dialog, "cmdAddFont").PerformClick();
        }

        [Fact]
        public void LoadsTheTableOfThePrinterConfig()
        {
            SaveConfig("08 Alpha", "09 Beta");
            string[] rows = null;

            Work(_nw.Driver, d => rows = Rows(d));

            // The config's entries appear as rows, in the config's order.
            Assert.Equal(new[] { "08 Alpha Alpha", "09 Beta Beta" }, rows);
        }

        [Fact]
        public void LoadsTheFontsOfThePrinterWhenTheConfigHasNone()
        {
            // With no fonts in the config, the dialog lists the printer's fonts, named after the
            // file without its extension, and shows no message box.
            Assert.True(_nw.Driver.SendFont(8, _font));
            string[] rows = null;

            List<string> texts = Work(_nw.Driver, d => rows = Rows(d));

            Assert.Equal(new[] { "08 ocrb-nw ocrb-nw" }, rows);
            Assert.Empty(texts);
        }

        [Fact]
        public void AddsAFontUnderAFreeNumberOnly()
        {
            SaveConfig("08 Alpha");
            string[] rows = null;

            List<string> texts = Work(_nw.Driver, d =>
            {
                // Number 8 is taken, so this add produces one message box and no row. The name "
                // Mine " is stored trimmed, as "Mine".
                Add(d, 8, "Taken");
                Add(d, 12, " Mine ");
                rows = Rows(d);
            });

            Assert.Equal(new[] { "08 Alpha Alpha", "12 Mine Mine" }, rows);
            Assert.StartsWith(LorbeLiaRes.MsgInfoFontInstallerNrExist, Assert.Single(texts));
        }

        [Fact]
        public void DeletesAFontButKeepsTheBuiltInNumbers()
        {
            SaveConfig("07 Builtin", "09 Beta");
            string[] rows = null;

            Work(_nw.Driver, d =>
            {
                Select(d, 0);
                Find<Button>(d, "cmdDeleteFont").PerformClick();
                // After the first delete both rows remain, since 07 is kept, so row 1 is still
                // Beta, and deleting it succeeds.
                Select(d, 1);
                Find<Button>(d, "cmdDeleteFont").PerformClick();
                rows = Rows(d);
            });

            Assert.Equal(new[] { "07 Builtin Builtin" }, rows);
        }

        [Fact]
        public void PicksASystemFont()
        {
            SaveConfig("08 Alpha");
            string picked = null;
            string[] rows = null;

            Work(_nw.Driver, d =>
            {
                var systemFonts = Find<ListBox>(d, "fontListBox1");
                // The last system font is used, and its Name fills both the name and the file
                // columns.
                systemFonts.SelectedIndex = systemFonts.Items.Count - 1;
                picked = ((System.Drawing.Font)systemFonts.SelectedItem).Name;
                Find<NumericUpDown>(d, "nmFontNr").Value = 9;
                Find<Button>(d, "cmdAddFont").PerformClick();
                rows = Rows(d);
            });

            Assert.Equal("09 " + picked + " " + picked, rows[1]);
        }

        [Fact]
        public void SavesTheTableToTheConfigAndTheDriversFonts()
        {
            SaveConfig("08 Alpha");
            Assert.Contains(_nw.Driver.SupportedFonts, f => f.PrinterFontName == "Alpha");
            bool closed = false;

            Work(_nw.Driver, d =>
            {
                Add(d, 9, "Beta");
                Find<Button>(d, "cmdSave").PerformClick();
                // The dialog is no longer visible once Save has run, so Save closed it.
                closed = !d.Visible;
            });

            Assert.True(closed);
            var config = new PrinterConfig(_printer);
            config.LoadPrinterConfig();
            Assert.Equal(new[] { "08 Alpha Alpha", "09 Beta Beta" }, config.InstalledFonts.Select(f => f.Nr + " " + f.Fontname + " " + f.Fontfile));
            // The saved fonts follow the first three entries of SupportedFonts.
            Assert.Equal(new[] { "Alpha", "Beta" }, _nw.Driver.SupportedFonts.Skip(3).Select(f => f.PrinterFontName));
        }

        [Fact]
        public void OnTheMLiModelKeepsOnlyTheNumbersBelow5AndAddsASystemFont()
        {
            SaveConfig("04 Builtin", "07 Extra");
            // This driver is created under the same printer name, so it reads the config seeded
            // above.
            PrinterDriver mli = LorbeLiaDriver.Create("NWIMMLIPD", _printer);
            string picked = null;
            string[] rows = null;

            Work(mli, d =>
            {
                // Row 0 (04) survives its delete and row 1 (07) does not. The system font then
                // added under number 6 is named by its family name.
                Select(d, 0);
                Find<Button>(d, "cmdDeleteFont").PerformClick();
                Select(d, 1);
                Find<Button>(d, "cmdDeleteFont").PerformClick();
                var systemFonts = Find<ListBox>(d, "fontListBox1");
                systemFonts.SelectedIndex = 0;
                picked = ((System.Drawing.Font)systemFonts.SelectedItem).FontFamily.Name;
                Find<NumericUpDown>(d, "nmFontNr").Value = 6;
                Find<Button>(d, "cmdAddFont").PerformClick();
                rows = Rows(d);
            });

            Assert.Equal(new[] { "04 Builtin Builtin", "06 " + picked + " " + picked }, rows);
        }

        [Fact]
        public void ReadsTheListFromThePrinter()
        {
            // The config lists Alpha, but fetching from the printer replaces the rows with the
            // printer's own list.
            SaveConfig("08 Alpha");
            Assert.True(_nw.Driver.SendFont(8, _font));
            string[] rows = null;

            List<string> texts = Work(_nw.Driver, d =>
            {
                Find<Button>(d, "cmdGetFonts").PerformClick();
                rows = Rows(d);
            });

            Assert.Equal(new[] { "08 ocrb-nw ocrb-nw" }, rows);
            Assert.Equal(new[] { LorbeLiaRes.txtFontlistActualized }, texts);
        }

        [Fact]
        public void UploadsAFontFile()
        {
            SaveConfig("08 Alpha");
            string[] rows = null;

            List<string> texts = Work(_nw.Driver, d =>
            {
                Find<Button>(d, "cmdFontUpload").PerformClick();
                rows = Rows(d);
            }, _font);

            // The printer received exactly the bytes of the queued file. The three messages arrive
            // in the order asserted below.
            Assert.Equal(File.ReadAllBytes(_font), Assert.Single(_nw.Printer.Fonts).Data);
            Assert.Equal(new[] { "08 ocrb-nw ocrb-nw" }, rows);
            Assert.Equal(new[] { LorbeLiaRes.txtFontUploadMessage, "Upload ok", LorbeLiaRes.txtFontlistActualized }, texts);
        }

        [Fact]
        public void DeletesAllFontsOnThePrinter()
        {
            Assert.True(_nw.Driver.SendFont(8, _font));
            string[] rows = null;

            List<string> texts = Work(_nw.Driver, d =>
            {
                Find<Button>(d, "cmdDelAllFonts").PerformClick();
                rows = Rows(d);
            });

            // Delete all empties both the printer's font store and the dialog's list.
            Assert.Empty(_nw.Printer.Fonts);
            Assert.Empty(rows);
            Assert.Equal(new[] { LorbeLiaRes.txtDeleteAllFonts }, texts);
        }
    }
}
