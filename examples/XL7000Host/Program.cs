/*
 * The host's part for the XL7000 service dialog: creates the driver, connects it to the SLIc
 * connection string given (e.g. tcpip://127.0.0.1:9300) or to no printer, and opens the dialog.
 *   mono XL7000Host.exe [connection string]
 */
using System.Windows.Forms;
using PrinterDriverDLL;
using XL7000.XL7000_Models;

namespace XL7000Host
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var driver = new XL7000_PrinterDriver();
            if (args.Length > 0)
                driver.CreateConnection("Netzwerk", args[0]);
            driver.ShowPrinterDialog(PrinterDriver.PrinterAction.Default);
            driver.DestroyConnection();
        }
    }
}
