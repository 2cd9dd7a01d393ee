/*
 * Short host example for the NW printer drivers (013 LorbeLia). It does the label designer host's
 * part and no more: it creates the driver of a model through LorbeLiaDriver.Create, connects it to
 * the printer address when one is given (none: offline), fills DocumentFactory with a text, a
 * barcode, a line, a picture, a counter and a date, then runs its command:
 *   mono NWDriverHost.exe <model> [<ip:port>] print | save <file> | dialog | fonts
 * print: CreateDocument, SendDocument, ReadyToPrint, TriggerPrint; save: SaveDocumentToFile;
 * dialog: ShowPrinterDialog; fonts: ShowFontInstallerDialog. Exit code 0 when the command worked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorbeLia;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;
using PrinterDriverDLL.Encoders;

namespace NWDriverHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();
            int next = 1;
            string address = args.Length > 2 && args[1].Contains(":") ? args[next++] : null;
            string command = args.Length > next ? args[next] : "";
            if (args.Length < 2 || command == "save" && args.Length <= next + 1)
            {
                Console.Error.WriteLine("usage: NWDriverHost <model> [<ip:port>] print | save <file> | dialog | fonts");
                return 2;
            }

            NWPrinterDriver driver = LorbeLiaDriver.Create(args[0], args[0]);
            // A new document takes the printer's label properties with their defaults.
            SettingsProxy.GetInst().AdvancedLabelProperties_InDoc = driver.AdvancedLabelProperties;
            if (address != null && !driver.CreateConnection("Netzwerk", address))
            {
                Console.Error.WriteLine("No connection to " + address + ": " + MyConnection.LastConnectionError);
                return 1;
            }

            try
            {
                FillDocument(driver);
                switch (command)
                {
                    case "print":
                        bool printed = driver.CreateDocument() == 1 && driver.SendDocument(null) == 1;
                        // ReadyToPrint selects the label; its answer is left aside (the APC model answers false after a load).
                        if (printed) driver.ReadyToPrint();
                        printed = printed && driver.TriggerPrint();
                        Console.WriteLine(printed ? "Printed " + driver.CurrentFormat : "Not printed (offline or no answer)");
                        return printed ? 0 : 1;
                    case "save":
                        bool saved = driver.SaveDocumentToFile(args[next + 1], "overwrite?", true) == 1 && driver.SavedNativeFile != null && driver.SavedNativeFile.Exists;
                        Console.WriteLine(saved ? "Saved " + driver.SavedNativeFile.FullName : "Not saved");
                        return saved ? 0 : 1;
                    case "dialog":
                        driver.ShowPrinterDialog(PrinterDriver.PrinterAction.Default);
                        return 0;
                    case "fonts":
                        driver.ShowFontInstallerDialog(null);
                        return 0;
                    default:
                        Console.Error.WriteLine("Unknown command: " + command);
                        return 2;
                }
            }
            finally
            {
                if (driver.PrinterCon != null) driver.DestroyConnection();
            }
        }

        /// <summary>
        /// The label of the example, 53 x 30 mm (positions in mm): a text, a Code 128 barcode, a
        /// line, a picture, a counter and a date, each the way the designer hands it to the driver.
        /// </summary>
        public static void FillDocument(PrinterDriver driver)
        {
            DocumentFactory document = DocumentFactory.GetInstance();
            document.DeleteAll();
            document.DocumentName = "NWDEMO";
            document.DocumentBounds = new Size(53, 30);
            document.OptimizedDocumentBounds = new Rectangle(0, 0, 53, 30);
            InternalFont font = Array.Find(driver.SupportedFonts, f => f != null && f.IsDefaultInternalFont);
            ProxyCreator proxies = ProxyCreator.GetInstance();

            Counter counter = new Counter { Name = "serial", StartValue = "0001", StepValue = "1", StopValue = "9999", Duration = "1", PadChar = "0", UsePadding = true, Value = "0001" };
            DateTimeSource date = proxies.CreateDateTimeProxy("date", false, "0", 1, "", "", true, "[D:2],[.],[M:2],[.],[A:2]");
            document.AddNewDataSource(counter);
            document.AddNewDataSource(date);

            document.AddNewPrintableObject(Text("text", "Hello NW", 2, 2, font, null));
            BarcodeProxy barcode = proxies.GetBarcodeProxy("barcode", 0, null, "Code 128", (int)BarcodeProxy.eBarcodeType.Code_128, true, 8f, font,
                false, false, false, false, false, 8f, 2f, 1, 3, 2f, "NW12345", "NW12345", 30f);
            barcode.X = 2;
            barcode.Y = 8;
            document.AddNewPrintableObject(barcode);
            document.AddNewPrintableObject(new LineProxy { Name = "line", X = 2, Y = 19, Width = 49, Height = 0.3f, PenWidth = 0.3f, DStyle = DashStyle.Solid });
            Bitmap logo = new Bitmap(80, 80);
            using (Graphics g = Graphics.FromImage(logo))
            {
                g.Clear(Color.White);
                g.FillEllipse(Brushes.Black, 8, 8, 64, 64);
            }

            document.AddNewPrintableObject(new ImageProxy { Name = "logo", X = 42, Y = 2, Width = 8, Height = 8, ProxyBitmap = logo });
            // The designer hands the driver its drawing of the label too, whole and per print head
            // region (the APC model sends it as pictures when asked); here the picture alone at 12
            // dots per mm, one region.
            Bitmap drawing = new Bitmap(53 * 12, 30 * 12);
            using (Graphics g = Graphics.FromImage(drawing))
            {
                g.Clear(Color.White);
                g.DrawImage(logo, 42 * 12, 2 * 12, 8 * 12, 8 * 12);
            }

            driver.RawBitmap = drawing;
            driver.RawRegionBitmaps = new List<Image> { drawing };
            document.AddNewPrintableObject(Text("counter", "0001", 2, 22, font, counter));
            document.AddNewPrintableObject(Text("datetext", "01.01.25", 25, 22, font, date));
        }

        private static TextProxy Text(string name, string text, float x, float y, InternalFont font, DataSourceProxy source)
        {
            return new TextProxy
            {
                Name = name, Text = text, X = x, Y = y, Width = 20, Height = 4, InternalFont = font, RealLines = new[] { text },
                LinePositionList = new[] { y }, LinePositionList_X = new[] { x }, LineDistance = 100, DataSource = source,
                DataSourceName = source != null ? source.Name : ""
            };
        }
    }
}
