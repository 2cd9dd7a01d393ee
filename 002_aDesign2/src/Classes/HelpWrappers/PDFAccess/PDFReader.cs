using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Drawing;


namespace aDesign2.Classes.HelpWrappers.PDFAccess
{
    class PDFReader
    {
        public static Bitmap getPDF_Bitmap(string pdfFile)
        {
            string path = Path.GetTempPath();
            string quotedPngFile = "\"" + path + "" + Guid.NewGuid().ToString().ToUpper() + ".png" + "\"";

            Process process = new Process();
            string executable = Path.Combine(Application.StartupPath, "PDFLib", "PDFLib_Wrapper.exe"); // joined with backslashes, Mono starts it with the wrong folder for its libraries
            process.StartInfo = new ProcessStartInfo() { FileName = executable, Arguments = "\"" + pdfFile + "\"" + " " + quotedPngFile };
            
            process.Start();
            if (!process.WaitForExit(15000))
                process.Kill(); // the converter takes too long: stop it, it gives no image
            process.WaitForExit();
            if (process.ExitCode != 0)
                return null; // the converter wrote no image
            
            string pngFile = quotedPngFile.Replace("\"", "");
            Bitmap bitmap;
            using (Image image = Image.FromFile(pngFile))
            {
                bitmap = new Bitmap(image);
            }

            if (File.Exists(pngFile))
            {
                File.Delete(pngFile);
            }
            return bitmap;
        }
    }
}
