/*
 * Command-line start of the SLIc stand-in printer (a device stand-in, see SLIcPrinter.cs):
 *   mono SLIcPrinter.exe [port] [label folder]
 * Port 0 or none takes a free port; the connection string for SLIcAPI.Open is printed.
 */
using System;
using System.Threading;

namespace SLIcPrinter
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 0;
            using (var printer = new SLIcPrinterServer(port, args.Length > 1 ? args[1] : null))
            {
                Console.WriteLine("SLIc stand-in printer on " + printer.ConnectionString + ", labels in " + printer.LabelFolder);
                Console.WriteLine("Enter ends it.");
                if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
