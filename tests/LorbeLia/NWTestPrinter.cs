using System;
using LorbeLia;
using NWPrinter;
using Xunit;

namespace Tests.LorbeLia
{
    /// <summary>
    /// The NW stand-in printer (stubs/NWPrinter) on a free loopback port, and a driver of a model made
    /// by the factory and connected to it the way the host connects it ("Netzwerk", "ip:port").
    /// </summary>
    sealed class NWTestPrinter : IDisposable
    {
        public NWTestPrinter(string model, string protocol, string printerName = null)
        {
            Printer = new NWPrinterServer(0, protocol);
            Printer.Start();
            Driver = LorbeLiaDriver.Create(model, printerName ?? model);
            Assert.True(Driver.CreateConnection("Netzwerk", "127.0.0.1:" + Printer.Port));
        }

        public NWPrinterServer Printer { get; }

        public NWPrinterDriver Driver { get; }

        /// <summary>Builds the example's label and sends it (the printer keeps it as NWDEMO).</summary>
        public void SendExampleLabel()
        {
            NWDriverHost.Program.FillDocument(Driver);
            Assert.Equal(1, Driver.CreateDocument());
            Assert.Equal(1, Driver.SendDocument(null));
        }

        public void Dispose()
        {
            if (Driver.PrinterCon != null) Driver.DestroyConnection();
            Printer.Dispose();
        }
    }
}
