/*
 * The NG printer driver, as far as this DLL's own code (NG_BCEncoder, NGFontInstaller,
 * WELBEVEXDriver) and 011's loader (PrinterDriver.CreatePrinterDriver) use it. The NG printer's
 * command set is not in the code: no NG label builder is written, and SendFont reports that the
 * printer's font upload command is not available (see README).
 */
using System.IO;
using System.Windows.Forms;
using PrinterDriverDLL;

namespace WELBEVEX.NGModels
{
    public class NGPrinterDriver : PrinterDriver
    {
        /// <summary>
        /// Raised by SendFont through RaiseMessage.
        /// </summary>
        public const string MsgFontUploadNotAvailable = "The NG printer's font upload command is not available.";

        /// <summary>
        /// Designer symbols and the printer escapes that the job parser (010, DefinitionFormula)
        /// turns back into them.
        /// </summary>
        private static readonly string[,] BarcodeSymbols =
        {
            { "{FNC1}", @"\<FNC1>" },
            { "{FNC2}", @"\<C128_FNC1>" },
            { "{FNC3}", @"\<C128_FNC3>" },
            { "{FNC4}", @"\<C128_FNC4>" }
        };

        /// <summary>
        /// Replaces the designer's function symbols in a fixed barcode text with the printer's
        /// escapes; other text stays as it is.
        /// </summary>
        public static string Replace_BarcodeSymbols(string value)
        {
            for (int i = 0; i < BarcodeSymbols.GetLength(0); i++)
                value = value.Replace(BarcodeSymbols[i, 0], BarcodeSymbols[i, 1]);
            return value;
        }

        /// <summary>
        /// Returns false for an empty or missing file; otherwise reports that the upload command is
        /// not available and returns false, as nothing was sent.
        /// </summary>
        public virtual bool SendFont(int fontNr, string fontPath)
        {
            if (fontPath == "" || !File.Exists(fontPath))
                return false;

            RaiseMessage(MsgFontUploadNotAvailable);
            return false;
        }

        public override void ShowFontInstallerDialog(Form form)
        {
            NGFontInstaller oFontInstaller = new NGFontInstaller(this);
            oFontInstaller.ShowDialog(form);
        }
    }
}
