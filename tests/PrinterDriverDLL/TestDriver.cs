using System;
using System.IO;
using PrinterDriverDLL;

namespace Tests.PrinterDriverDLL
{
    /// <summary>
    /// The base driver with nothing overridden (its constructor is protected), as a concrete
    /// driver that derives from it.
    /// </summary>
    class TestDriver : PrinterDriver
    {
    }

    /// <summary>
    /// Points the user's local application data (where the host keeps DriverSettings.xml and the
    /// AI list) at a fresh folder for this test run, with the shipped AI list installed.
    /// </summary>
    static class AppData
    {
        static AppData()
        {
            Root = Path.Combine(Path.GetTempPath(), "pdd-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
            Directory.CreateDirectory(Path.Combine(Root, "Tortalin", "aDesign"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIListe_en.xml"),
                Path.Combine(Root, "Tortalin", "aDesign", "AIListe_en.xml"));
        }

        public static string Root { get; }
    }
}
