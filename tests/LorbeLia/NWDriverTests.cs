/*
 * Tests the NW driver with no printer attached. LorbeLiaDriver.Create builds a driver for a model
 * name, NWDriverHost.Program.FillDocument fills the DocumentFactory singleton with a sample
 * document, and CreateDocument renders that document into PrintFormat, whose records the tests
 * read back as text. DocumentFactory and SettingsProxy are singletons shared by every test, so
 * each test creates its driver and fills the document before it reads them. Other tests cover
 * saving the format to a file, the save dialog filter, the date encoder's expression and record
 * conversions, and what a failed network connection leaves behind.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LorbeLia;
using LorbeLia.HelpWrappers;
using LorbeLia.LorbeLiaResources;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.Sources.Helpers;
using PrinterDriverDLL.DataSources.ViewLayer;
using Xunit;

namespace Tests.LorbeLia
{
    /// <summary>The NW driver offline: its factory, the formats it builds and saves, its date encoder.</summary>
    public class NWDriverTests
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        public NWDriverTests()
        {
            // xUnit builds a new instance for each test, so every test runs under the invariant
            // culture. Expected numbers are compared as text, so a decimal separator must stay "."
            // (for example "2.5", never "2,5").
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Each row gives the model, its expected format height, one font and one barcode it must
        /// list, and the expected IsIM result. The width is 53 in every row, and only the NWCM
        /// model expects IsIM to be false.
        /// </summary>
        [Theory]
        [InlineData("NWIM53LTiPD", 30, "News Gothic Bold", "Databar", true)]
        [InlineData("NWCM53LTiPD", 30, "Swiss Bold", "Databar", false)]
        [InlineData("NWIM53XL80UPD", 80, "Swiss Roman", "QR-Code", true)]
        [InlineData("NWIMTP4000PD", 200, "Special (Fast)", "Databar", true)]
        public void FactoryCreatesTheModel(string model, int height, string font, string barcode, bool im)
        {
            // The model name is passed as the printer name too, so the check against SettingsProxy
            // below shows that Create stores that name in the shared settings.
            NWPrinterDriver driver = LorbeLiaDriver.Create(model, model);

            Assert.Equal(model, driver.ToString());
            Assert.Equal(model, SettingsProxyPrinterName());
            Assert.Equal(53, driver.FormatSize.Width);
            Assert.Equal(height, driver.FormatSize.Height);
            Assert.Contains(driver.SupportedFonts, f => f.PrinterFontName == font);
            Assert.Contains(driver.SupportedBarcodes, b => b.BarcodeName == barcode);
            // Every model must list EAN-13 alongside its model-specific barcode.
            Assert.Contains(driver.SupportedBarcodes, b => b.BarcodeName == "EAN-13");
            Assert.Equal(im, driver.IsIM());
        }

        [Fact]
        public void FactoryRefusesAnUnknownModel()
        {
            // A model name that Create does not know must raise ArgumentException.
            Assert.Throws<ArgumentException>(() => LorbeLiaDriver.Create("NWIM99XX", "x"));
        }

        [Theory]
        [InlineData("NWIM53LTiPD", "{FI,NWDEMO,0;6,30,53,0,0,300,1;\r")]
        [InlineData("NWIMTP4000PD", "{FI,NWDEMO,\u0001,30,53,0,0,0,0,0,128,")]
        [InlineData("NWIM53XL80UPD", "<LI,NWDEMO,")]
        public void CreateDocumentBuildsTheFormat(string model, string header)
        {
            NWPrinterDriver driver = LorbeLiaDriver.Create(model, model);
            NWDriverHost.Program.FillDocument(driver);
            // PrintToFile is a property of the factory singleton, so its value carries over to any
            // later test that uses the same factory.
            DocumentFactory.GetInstance().PrintToFile = true;

            // CreateDocument reports 1 here. It reports 1 offline as well, in the connection test
            // below.
            Assert.Equal(1, driver.CreateDocument());
            // Models whose name contains "UPD" emit UTF-8; all others are decoded byte for byte.
            string format = (model.Contains("UPD") ? Encoding.UTF8 : Latin1).GetString(driver.PrintFormat);
            // Records end with a carriage return. Splitting on it lets a test check a single
            // record's start and end, such as the text record that starts with "T," and ends with
            // ";Hello NW".
            string[] records = format.Split('\r');

            Assert.Contains(header, format);
            Assert.Contains(records, r => r.StartsWith("T,", StringComparison.Ordinal) && r.EndsWith(";Hello NW", StringComparison.Ordinal));
            // Its Y is the line top plus the font's ascent in points times 3: the baseline.
            using (Font font = ((TextProxy)DocumentFactory.GetInstance().PrintableObjectList.GetObjByName("text")).Font)
                Assert.Contains("T,0020," + (20 + font.FontFamily.GetCellAscent(FontStyle.Regular) * font.Size / font.FontFamily.GetEmHeight(FontStyle.Regular) * 3).ToString("0000") + ",", format);
            Assert.Contains("B,0020,0160,1,2,1,0,4,2,2,80;NW12345\r", format);
            Assert.Contains("L,0020,0190,1,003,0490,0000,1\r", format);
            Assert.Contains("D,1,0,0,0,0,0,.;D:2,M:2,A:2", format);
            Assert.Contains("C,1,2,0001,1,1,4\r", format);
            // The model name chooses between the unicode label script and the standard format.
            if (model.Contains("UPD"))
            {
                // The unicode format is the label script: the parser reads back each record.
                var label = new global::Labelparser.Label(driver.PrintFormat);
                Assert.Equal("NWDEMO", label.LabelName);
                var graphic = Assert.Single(label.GetPrintableElements().OfType<global::Labelparser.PrintableElements.PrintableGraphic>());
                Assert.Equal("BM", Encoding.ASCII.GetString(graphic.ContentInByteOfThePicture, 0, 2));
                Assert.Single(label.GetPrintableElements().OfType<global::Labelparser.PrintableElements.PrintableBarcode>());
                Assert.Equal(3, label.GetPrintableElements().OfType<global::Labelparser.PrintableElements.PrintableText>().Count());
                // Counters are referenced as "[|C,1|]" in the unicode format and as "[|i,1|]" in
                // the standard one.
                Assert.Contains(records, r => r.EndsWith(";[|C,1|]", StringComparison.Ordinal));
            }
            else
            {
                // The standard format sends the picture first and names it in its "G" record.
                string name = driver.Make8CharsName("NWDEMO", DocumentFactory.GetInstance().GetPrintableObjectIndex("logo"));
                Assert.StartsWith("{GI," + name + ",", format);
                // The graphic definition must come before the format definition, because the
                // format's "G" record refers to it by name.
                Assert.True(format.IndexOf("{GI,", StringComparison.Ordinal) < format.IndexOf("{FI,", StringComparison.Ordinal));
                Assert.Contains("G,0427,0024,1," + name + "\r", format);
                Assert.Contains(records, r => r.EndsWith(";[|i,1|]", StringComparison.Ordinal));
                Assert.EndsWith("}", format);
            }
        }

        [Fact]
        public void SavesTheFormatToAFile()
        {
            NWPrinterDriver driver = LorbeLiaDriver.Create("NWIM53LTiPD", "NWIM53LTiPD");
            NWDriverHost.Program.FillDocument(driver);
            // A fresh GUID gives every run its own empty folder.
            string folder = Path.Combine(Path.GetTempPath(), "nw-save-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            // The call is given "label.imp", yet the file checked below is "NWDEMO.imp". The saved
            // file takes the document's name and is placed in the folder of the path given.
            Assert.Equal(1, driver.SaveDocumentToFile(Path.Combine(folder, "label.imp"), "", true));

            string file = Path.Combine(folder, "NWDEMO.imp");
            Assert.Equal(file, driver.SavedNativeFile.FullName);
            Assert.Equal(driver.PrintFormat, File.ReadAllBytes(file));
            // After the save, the factory's PrintToFile flag is false.
            Assert.False(DocumentFactory.GetInstance().PrintToFile);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SaveDialogFilterIsAFileDialogFilter()
        {
            NWPrinterDriver driver = LorbeLiaDriver.Create("NWIM53LTiPD", "NWIM53LTiPD");

            using (var dialog = new SaveFileDialog())
            {
                // Assigning Filter on a SaveFileDialog throws ArgumentException for a string that
                // is not made of description|pattern pairs, so this assignment is itself the
                // check; the next line pins the exact text.
                dialog.Filter = driver.Filter;
                Assert.Equal(".imp (*.imp)|*.imp", dialog.Filter);
            }
        }

        [Fact]
        public void DateEncoderTurnsFieldsIntoExpressionAndPrinterSequence()
        {
            NWPrinterDriver driver = LorbeLiaDriver.Create("NWIM53LTiPD", "NWIM53LTiPD");
            // IsType checks the exact runtime type and returns the encoder already cast.
            var encoder = Assert.IsType<NWDateEncoder>(driver.DateEncoder);
            const string expression = "[D:2],[.],[M:3],[.],[A:4]";

            // The field list keeps one delimiter, which the expression names first.
            string fromFields = encoder.ConvertFieldsToExpression(encoder.ConvertToDateFieldList(expression));
            // The delimiter "[.]" moves to the front and its second occurrence is dropped.
            Assert.Equal("[.],[D:2],[M:3],[A:4]", fromFields);
            // Converting the normalized form again returns it unchanged, so a single pass is
            // enough.
            Assert.Equal(fromFields, encoder.ConvertFieldsToExpression(encoder.ConvertToDateFieldList(fromFields)));

            DateTimeSource date = ProxyCreator.GetInstance().CreateDateTimeProxy("d", false, "0", 1, "", "", true, expression);
            // Number 2 shows up both in the reference tag "[|D,2|]" and in the definition record
            // "D,2,...".
            date.Number = 2;
            Assert.Equal("[|D,2|]\rD,2,0,0,0,0,0,.;d:2,m:3,a:4", encoder.GetPrinterSequence(expression, date));
            // The raw expression and its normalized form must produce the same printer sequence.
            Assert.Equal(encoder.GetPrinterSequence(expression, date), encoder.GetPrinterSequence(fromFields, date));
            Assert.Equal("[|D,2|]\rD,2,0,0,0,0,0,.;D:2,M:3,A:4", encoder.GetPrinterSequence(expression, date, true));
            // A time uses the text command; minutes go as "M:" to these printers.
            Assert.Equal("[|W,2|]\rW,2,0,:;h:2,m:2", encoder.GetPrinterSequence("[H:2],[:],[MM:2]", date));
        }

        /// <summary>The weekday table runs from Monday to Sunday and the hour table from 0 to 23.</summary>
        [Fact]
        public void DatePreviewLooksUpWeekdayAndHourTables()
        {
            // No document is needed here, only the driver's date encoder.
            var encoder = (NWDateEncoder)LorbeLiaDriver.Create("NWIM53LTiPD", "NWIM53LTiPD").DateEncoder;
            // Now is read once, and the offset below takes both its hour and its weekday from it.
            // At 09:00 on a Wednesday (DayOfWeek 3) the offset is 15 - 9 = 6 hours and (7 - 3) % 7
            // = 4 days, which lands on Sunday at 15:00. On a Sunday the day part is 7 % 7 = 0.
            DateTime now = DateTime.Now;
            // Moves the preview to 15 o'clock of the next Sunday (or today, on a Sunday).
            var date = new DateTimeSource { HasSubstitutionRules = true, TableNumber = 1,
                                            SpecialOffset = "0;" + (15 - now.Hour) + ";" + (7 - (int)now.DayOfWeek) % 7 + ";0;0" };
            date.DateProperties.Add(new DatePropertyProxy("SUBSTI_weekDayCode", "MTWHFAU"));
            date.DateProperties.Add(new DatePropertyProxy("SUBSTI_hourCode", "abcdefghijklmnopqrstuvwx"));

            // Sunday is the seventh weekday code, "U".
            Assert.Equal("U", encoder.GetFieldPreview(new DateFieldProxy(12, "", false, false), date));
            // Hour 15 is the sixteenth letter of the hour table, "p".
            Assert.Equal("p", encoder.GetFieldPreview(new DateFieldProxy(24, "", false, false), date));
        }

        [Fact]
        public void ConnectionToAClosedPortFailsIntoTheOfflinePath()
        {
            // Port 0 lets the system choose a free port. Stopping the listener leaves nothing
            // listening on that port, so the connection attempt below fails.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            NWPrinterDriver driver = LorbeLiaDriver.Create("NWIM53XL80UPD", "NWIM53XL80UPD");
            NWDriverHost.Program.FillDocument(driver);

            Assert.False(driver.CreateConnection("Netzwerk", "127.0.0.1:" + port));
            Assert.Equal("Network connection failed.", MyConnection.LastConnectionError);
            Assert.False(driver.IsConnected);
            // After the failed connect, no formats have been read, the error status holds the
            // read-error text and the hardware status stays None.
            Assert.Empty(((PrinterDriver)driver).Formats);
            Assert.Equal(LorbeLiaRes.MsgErrorPrinterStatusRead, driver.ErrorStatus);
            Assert.Equal(NWPrinterDriver.PrinterStatus.None, driver.HardwarePrinterStatus);
            // The document still builds offline, but nothing is sent: SendDocument returns 0, the
            // transmission time stays -1 and TriggerPrint returns false.
            Assert.Equal(1, driver.CreateDocument());
            Assert.Equal(0, driver.SendDocument(null));
            Assert.Equal(-1, driver.LastTransmissionTime);
            Assert.False(driver.TriggerPrint());
        }

        /// <summary>
        /// Reads the shared printer name that Create writes.
        /// </summary>
        private static string SettingsProxyPrinterName() => global::PrinterDriverDLL.Components.Settings.SettingsProxy.GetInst().PrinterName;
    }
}
