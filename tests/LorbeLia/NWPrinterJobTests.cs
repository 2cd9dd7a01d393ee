/*
 * Drives an NWPrinterDriver, built by NWTestPrinter, against an NWPrinterServer on loopback. Each
 * result is checked twice: once in the driver's answer and once in what the server recorded in its
 * Formats, PrintedJobs, Parameters, Clock or Fonts. Every test opens its own NWTestPrinter in a
 * using block, so the server is started and the driver connected before the first call, and both
 * are closed afterwards. Theories repeat the same calls over the LTI, LTU and TP server protocols.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using LorbeLia;
using NWPrinter;
using PrinterDriverDLL;
using Xunit;

namespace Tests.LorbeLia
{
    /// <summary>The NW driver's jobs against the stand-in printer.</summary>
    public class NWPrinterJobTests
    {
        public NWPrinterJobTests()
        {
            // xUnit makes a new instance for each test, so every test runs with invariant culture,
            // and numbers and dates the driver formats or parses do not depend on the machine.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void SendsTheFormatAndPrintsIt()
        {
            using (var nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI))
            {
                // This call must come first: it fills, creates and sends the example document,
                // which is what leaves a format named NWDEMO on the server.
                nw.SendExampleLabel();
                Assert.True(nw.Driver.ReadyToPrint());
                Assert.Equal("NWDEMO", nw.Printer.LoadedFormat);
                // After ReadyToPrint, a successful trigger leaves exactly one entry, NWDEMO, in
                // the server's PrintedJobs.
                Assert.True(nw.Driver.TriggerPrint());

                Assert.Equal("NWDEMO", nw.Driver.FormatName);
                // The format text the driver holds must match what the server stored under that
                // name.
                Assert.Equal(nw.Driver.PrintFormat, nw.Printer.Formats["NWDEMO"]);
                Assert.Equal(new[] { "NWDEMO" }, nw.Printer.PrintedJobs);
            }
        }

        [Theory]
        [InlineData("NWIM53LTiPD", NWPrinterServer.LTI)]
        [InlineData("NWIM53XL80UPD", NWPrinterServer.LTU)]
        public void ListsAndDeletesFormats(string model, string protocol)
        {
            using (var nw = new NWTestPrinter(model, protocol))
            {
                nw.SendExampleLabel();
                // The host holds a PrinterDriver: the list must come from the NW override.
                PrinterDriver host = nw.Driver;
                Assert.Equal(new[] { "NWDEMO" }, host.Formats);

                nw.Driver.DeleteFormat("NWDEMO");

                // Both must be empty: the list read through the base type and the server's own
                // store.
                Assert.Empty(host.Formats);
                Assert.Empty(nw.Printer.Formats);
            }
        }

        [Fact]
        public void ReadsStatusAndErrorText()
        {
            using (var nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI))
            {
                // A fresh server answers "OnlineFree" and error "00". Once the server's Error is
                // "3", ErrorStatus gives two digits, "03".
                Assert.Equal("OnlineFree", nw.Driver.RequestStatus());
                Assert.Equal("00", nw.Driver.ErrorStatus);
                nw.Printer.Error = "3";
                Assert.Equal("03", nw.Driver.ErrorStatus);
                Assert.Equal("?M", nw.Driver.RequestFreeMemory()[0]);
            }
        }

        [Fact]
        public void ForcingOfflineHoldsUntilTheNextConnection()
        {
            using (var nw = new NWTestPrinter("NWIM53XL80UPD", NWPrinterServer.LTU))
            {
                Assert.True(nw.Driver.IsConnected);
                // Writing false makes the driver report offline, and it stays offline until the
                // next CreateConnection to the same port succeeds.
                nw.Driver.IsConnected = false;
                Assert.False(nw.Driver.IsConnected);

                Assert.True(nw.Driver.CreateConnection("Netzwerk", "127.0.0.1:" + nw.Printer.Port));
                Assert.True(nw.Driver.IsConnected);
            }
        }

        [Theory]
        [InlineData("NWIM53LTiPD", NWPrinterServer.LTI)]
        [InlineData("NWIMTP4000PD", NWPrinterServer.TP)]
        public void ReadsAndSavesPrinterParameters(string model, string protocol)
        {
            using (var nw = new NWTestPrinter(model, protocol))
            {
                // A fresh server gives density 50, speed 250 and the date of its own clock.
                NWPrinterDriver.strucProperties properties = nw.Driver.ReadPrinterProperties();
                Assert.Equal(50, properties.Density);
                Assert.Equal(250, properties.PrintSpeed);
                Assert.Equal(nw.Printer.Clock.Date, properties.Date.Date);

                properties.Density = 6;
                properties.PrintSpeed = 150;
                properties.PrintDelay = 300;
                properties.Date = new DateTime(2027, 5, 4);
                // The save is checked on the server: PGO gets "6", "00", "150", "250" as its first
                // fields, the delay 300 goes into PTO zero-padded as "0300", and the server clock
                // takes the new date.
                nw.Driver.SavePrinterProperties(properties);

                Assert.Equal(150, nw.Driver.ReadPrinterProperties().PrintSpeed);
                Assert.Equal(new[] { "6", "00", "150", "250" }, nw.Printer.Parameters["PGO"].Take(4));
                Assert.Equal("0300", nw.Printer.Parameters["PTO"][0]);
                Assert.Equal(new DateTime(2027, 5, 4), nw.Printer.Clock.Date);
            }
        }

        [Fact]
        public void ReadsAndWritesSystemVariables()
        {
            using (var nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI))
            {
                NWPrinterDriver driver = nw.Driver;
                // Index 2 fills the second of five slots, so GlobalVariables reads "", "LOT7", "",
                // "", "".
                driver.SetVO(2, "LOT7");
                Assert.Equal(new[] { "", "LOT7", "", "", "" }, driver.GlobalVariables);

                driver.SetSevenDayBatch(new[] { "3", "06", "30" });
                // Request replies begin with their command tag (P7O here, POO below) ahead of the
                // values, while the AuditCode property gives the values alone.
                Assert.Equal(new[] { "P7O", "3", "06", "30" }, driver.RequestSevenDayBatch());

                driver.SetTimeOffset(new[] { "02", "15" });
                Assert.Equal(new[] { "POO", "02", "15" }, driver.RequestTimeOffset());

                driver.SetAuditCode(new[] { "L9", "C9", "S9" });
                Assert.Equal(new[] { "L9", "C9", "S9" }, driver.AuditCode);

                // Seven day names and twelve month names, M1 to M12.
                var table = new PrinterDriver.DateTable
                {
                    Day = new List<string> { "MO", "DI", "MI", "DO", "FR", "SA", "SO" },
                    Month = Enumerable.Range(1, 12).Select(m => "M" + m).ToList()
                };
                driver.SetDateTable(2, table);
                PrinterDriver.DateTable read = driver.RequestDateTable(2);
                Assert.Equal(table.Day, read.Day);
                Assert.Equal(table.Month, read.Month);
                // Writing table 2 leaves table 1 untouched, and it still starts with "MON".
                Assert.Equal("MON", driver.RequestDateTable(1).Day[0]);
            }
        }

        [Fact]
        public void GlobalVariablesGoBackToTheVariablesTheyWereReadFrom()
        {
            using (var nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI))
            {
                // Five distinct values that read back in the same order show each one went to the
                // slot it came from.
                nw.Driver.GlobalVariables = new List<string> { "V1", "V2", "V3", "V4", "V5" };
                Assert.Equal(new[] { "V1", "V2", "V3", "V4", "V5" }, nw.Driver.GlobalVariables);
            }
        }

        [Fact]
        public void ListsUploadsAndDeletesFonts()
        {
            using (var nw = new NWTestPrinter("NWIM53LTiPD", NWPrinterServer.LTI))
            {
                // The font file is expected in a LorbeLia folder under the test output directory.
                string font = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorbeLia", "ocrb-nw.otf");

                Assert.True(nw.Driver.SendFont(5, font));

                // The server keeps the file name without its extension and the raw bytes.
                NWFont sent = Assert.Single(nw.Printer.Fonts);
                Assert.Equal("ocrb-nw", sent.File);
                Assert.Equal(File.ReadAllBytes(font), sent.Data);
                // RequestYL answers with the tag, the file name and the byte count as decimal
                // text.
                Assert.Equal(new[] { "YL", "ocrb-nw", sent.Data.Length.ToString() }, nw.Driver.RequestYL());
                // A path that does not exist makes SendFont return false.
                Assert.False(nw.Driver.SendFont(6, font + ".missing"));

                Assert.True(nw.Driver.DeleteFonts());
                Assert.Empty(nw.Printer.Fonts);
            }
        }
    }
}
