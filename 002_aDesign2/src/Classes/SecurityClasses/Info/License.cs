/*
 * Printer-seat licences of the designer ("aDesign", see ac.Licensing.aDesign): the request text for
 * seats, installing a signed licence and counting the seats of the valid installed ones. Installed
 * licences are kept, one a line, in the encrypted file <Personal>/adesign2/PrinterLicenses.key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ac.Licensing;
using QLicense;

namespace aDesign2.Classes.SecurityClasses.Info
{
    public class License
    {
        private static readonly License instance = new License();

        public static License GetInstance
        {
            get { return instance; }
        }

        private static string KeyFile
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar +
                    "adesign2" + Path.DirectorySeparatorChar + "PrinterLicenses.key";
            }
        }

        /// <summary>
        /// Text the user sends to get a licence: this machine's id for the application followed by the
        /// wanted values (the seat count), separated by '-'. A licence issued for it carries it as UID,
        /// which starts with the id (see ac.Licensing.aDesign.DoExtraValidation).
        /// </summary>
        public string CreateLicenseRequest(string appName, List<string> values)
        {
            return LicenseHandler.GenerateUID(appName) + "-" + string.Join("-", values);
        }

        /// <summary>Seats of all installed licences that verify and are valid on this machine; 0 without one.</summary>
        public static int RegisteredPrinterLicenses()
        {
            int seats = 0;
            foreach (string text in InstalledLicenses())
            {
                aDesign licence = Verify(text);
                string msg;
                if (licence != null && licence.DoExtraValidation(out msg) == LicenseStatus.Valid)
                    seats += licence.PrinterLicenses;
            }
            return seats;
        }

        /// <summary>Installs a signed licence; false, and nothing stored, when it doesn't verify.</summary>
        public static bool InstallLicense(string licenseText)
        {
            if (Verify(licenseText) == null)
                return false;

            List<string> all = InstalledLicenses().ToList();
            all.Add(licenseText.Trim());
            Directory.CreateDirectory(Path.GetDirectoryName(KeyFile));
            using (StreamWriter writer = new StreamWriter(new SecStreamCryptor().EncryptStream(KeyFile)))
                writer.Write(string.Join(Environment.NewLine, all));
            return true;
        }

        private static string[] InstalledLicenses()
        {
            if (!File.Exists(KeyFile))
                return new string[0];
            using (StreamReader reader = new StreamReader(new SecStreamCryptor().DecryptStream(KeyFile)))
                return reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The licence's payload once its signature is checked. The signature is checked with the
        /// owner's public certificate, which is not in the code: no licence verifies, null for each.
        /// </summary>
        private static aDesign Verify(string licenseText)
        {
            return null;
        }
    }
}
