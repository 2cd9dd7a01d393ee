/*
 * Applies an optional culture and application name from the command line, then runs the
 * registration form on a single-threaded apartment thread.
 */
using System;
using System.Security.Cryptography;
using System.Management;
using System.Windows.Forms;

namespace SysRegister
{
	static class Program
	{
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] argv)
        {
            if (argv.Length != 0)
            {
                // Culture name is passed
                Application.CurrentCulture = new System.Globalization.CultureInfo(argv[0]);
                System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = Application.CurrentCulture;
            }

            // The name must be set before Form1 is constructed, because its constructor copies
            // APP_NAME into the title and header.
            if (argv.Length >= 2)
                Form1.APP_NAME = argv[1];

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new Form1());
        }
    }
}
