/*
 * Command-line start of the NW stand-in printer (a device stand-in, see NWPrinterServer.cs):
 *   mono NWPrinter.exe [port] [LTI|LTU|TP]
 * Port 0 or none takes a free port; the address for the driver's "Netzwerk" connection is printed.
 */
using System;
using System.Threading;

namespace NWPrinter
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 0;
            using (var printer = new NWPrinterServer(port, args.Length > 1 ? args[1].ToUpperInvariant() : NWPrinterServer.LTI) { Log = Console.Out })
            {
                printer.Start();
                Console.WriteLine("NW stand-in printer (" + printer.Protocol + ") on 127.0.0.1:" + printer.Port);
                Console.WriteLine("Enter ends it.");
                if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
