/*
 * Checks the NG printer drivers end to end. Each test writes a printer config under a fresh name,
 * builds a driver from it and deletes the config in a finally block, so a failed assertion leaves
 * no file behind. The first test runs every model code through WELBEVEXDriver.Create. The second
 * compiles a small host program and runs it under Mono, so the driver is loaded through
 * PrinterDriver.CreatePrinterDriver from that program's folder. The third drives the modal font
 * dialog from a timer and reads the saved font table back.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using Microsoft.CSharp;
using Tests.PrinterDriverDLL;
using WELBEVEX;
using WELBEVEX.NGModels;
using Xunit;

namespace Tests.NG
{
    /// <summary>
    /// The NG drivers, their printer configs and the font dialog (Windows Forms, one after another).
    /// </summary>
    public class NGDriverTests
    {
        /// <summary>
        /// Builds a config with speed "120" and the given fonts under a random name, so each call
        /// gets its own file. It saves the config and returns the name that WELBEVEXDriver.Create
        /// and Delete take.
        /// </summary>
        static string NewPrinter(string model, params InstalledFontObj[] fonts)
        {
            // The value is discarded; the read is kept only so that AppData's static state is set
            // up before PrinterConfig is built and saved.
            _ = AppData.Root;
            string name = "ng-test-" + Guid.NewGuid().ToString("N");
            var config = new PrinterConfig(name, model) { Speed = "120" };
            config.InstalledFonts.AddRange(fonts);
            config.SavePrinterConfig();
            return name;
        }

        /// <summary>
        /// Removes the XML file named after the printer. File.Delete does nothing if the file is
        /// already gone, so the finally blocks can call it even after a failed Create.
        /// </summary>
        static void Delete(string printer) => File.Delete(Path.Combine("/home/share/formatconverter/Config", printer + ".xml"));

        [Fact]
        public void CreatesTheDriverOfEachModelCode()
        {
            // Pairs each model code with the driver type it must yield. The lower-case "ng8im" is
            // expected to give NG6PrinterDriver rather than the NG8 driver, so the match on the
            // code is case-sensitive.
            var models = new (string Code, Type Driver)[]
            {
                ("NG2IM", typeof(NG2PrinterDriver)), ("NG2CM", typeof(NG2CMPrinterDriver)), ("NG4IM", typeof(NG4PrinterDriver)),
                ("NG4CM", typeof(NG4CMPrinterDriver)), ("NG6IM", typeof(NG6PrinterDriver)), ("NG6CM", typeof(NG6CMPrinterDriver)),
                ("NG6E", typeof(NG6EPrinterDriver)), ("NG8IM", typeof(NG8PrinterDriver)), ("NG8CM", typeof(NG8CMPrinterDriver)),
                ("NG8E", typeof(NG8EPrinterDriver)), ("NG2XXL", typeof(NG2XXL_PD)), ("NG4XXL", typeof(NG4XXL_PD)),
                ("NG6XXL", typeof(NG6XXL_PD)), ("NG8XXL", typeof(NG8XXL_PD)), ("ng8im", typeof(NG6PrinterDriver))
            };
            foreach (var model in models)
            {
                string printer = NewPrinter(model.Code);
                try
                {
                    PrinterDriver driver = WELBEVEXDriver.Create(model.Code, printer);

                    Assert.IsType(model.Driver, driver);
                    // Create also sets the printer name on the shared SettingsProxy instance,
                    // which is checked beside the driver's own config.
                    Assert.Equal(printer, SettingsProxy.GetInst().PrinterName);
                    Assert.Equal(model.Code, driver.oPrinterConfig.PrinterModel);
                    Assert.Equal("120", driver.oPrinterConfig.Speed);
                }
                finally
                {
                    Delete(printer);
                }
            }
        }

        [Fact]
        public void CreatePrinterDriverLoadsTheNGDriverBesideTheProgram()
        {
            // Application.StartupPath is the folder of the process's program, which in a test run is
            // the test host's: a small program in the test folder makes the call, as the host does.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string exe = Path.Combine(dir, "ng-host.exe");
            // Links System.dll and the driver library from the test folder and writes ng-host.exe
            // beside them, so the host's startup folder is the one that holds the driver
            // assemblies.
            var options = new CompilerParameters(new[] { "System.dll", Path.Combine(dir, "PrinterDriverDLL.dll") }, exe, false) { GenerateExecutable = true };
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class Host { static void Main(string[] a) { var d = PrinterDriverDLL.PrinterDriver.CreatePrinterDriver(\"NG\", a[0]);"
                + " System.Console.Write(d.GetType().FullName + \" \" + d.oPrinterConfig.PrinterName); } }");
            Assert.Empty(built.Errors);

            // Runs the host under Mono with NG8IM as its only argument. MONO_IOMAP=all makes
            // Mono's file lookups ignore case and path-separator differences.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" NG8IM") { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process host = Process.Start(start))
            {
                // All output is read before WaitForExit, so a full output pipe cannot stall the
                // host while the test waits for it.
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Equal("WELBEVEX.NGModels.NGPrinterDriver Test", output);
            }
        }

        [Fact]
        public void FontDialogEditsAndSavesTheFontTableOfThePrinterConfig()
        {
            string printer = NewPrinter("NG4IM",
                new InstalledFontObj { Nr = "04", Fontname = "Swiss", Fontfile = "Swiss" },
                new InstalledFontObj { Nr = "07", Fontname = "Old", Fontfile = "Old" });
            try
            {
                PrinterDriver driver = WELBEVEXDriver.Create("NG4IM", printer);
                string[] loaded = null;
                string picked = null;
                // The dialog call below returns only when the dialog closes. A Windows Forms timer
                // ticks on the UI thread while the dialog's message loop runs, so it looks for the
                // open dialog every 50 ms and drives it from there.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    NGFontInstaller dialog = Application.OpenForms.OfType<NGFontInstaller>().FirstOrDefault();
                    if (dialog == null) return;
                    // Stopped at once so the edits run a single time, even if the dialog stays
                    // open across later ticks.
                    timer.Stop();
                    var list = Find<ListView>(dialog, "lstViewFonts");
                    loaded = list.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();

                    // Both focus and selection are set on the second row, "Old", before the delete
                    // button is clicked.
                    list.Items[1].Focused = true;
                    list.Items[1].Selected = true;
                    Find<Button>(dialog, "cmdDeleteFont").PerformClick();

                    // A new font goes in as number 3 in the dialog's numbering, using the last
                    // system font in the list; its name is kept so the saved entry can be checked.
                    Find<NumericUpDown>(dialog, "nmFontNr").Value = 3;
                    var systemFonts = Find<ListBox>(dialog, "fontListBox1");
                    systemFonts.SelectedIndex = systemFonts.Items.Count - 1;
                    picked = ((Font)systemFonts.SelectedItem).Name;
                    Find<Button>(dialog, "cmdAddFont").PerformClick();
                    Find<Button>(dialog, "cmdSave").PerformClick();
                };
                timer.Start();

                driver.ShowFontInstallerDialog(null);

                // The dialog lists the stored two-digit numbers one higher, so "04" shows as 5 and
                // "07" as 8.
                Assert.Equal(new[] { "5 Swiss", "8 Old" }, loaded);
                // A fresh installer reads the saved table back. "Old" is gone, Swiss keeps "04",
                // and the font entered as 3 is stored one lower with two digits, as "02".
                Assert.Equal(new[] { "04 Swiss", "02 " + picked }, new NGFontInstaller(driver).Fonts.Select(f => f.Nr + " " + f.Fontname));
            }
            finally
            {
                Delete(printer);
            }
        }

        /// <summary>
        /// Searches the form's whole control tree by name. Single throws unless exactly one control
        /// matches, and the cast throws if that control is of another type.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();
    }
}
