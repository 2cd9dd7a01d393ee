/*
 * Opens a zipped solution archive named on the command line. It first calls aDesign2's entry
 * point, then extracts each entry into a fresh temporary folder, opens every .acc entry as a
 * document, and runs the first .acm entry as the solution form in the main window. Entries that
 * would resolve outside that folder are skipped. If the argument is not an existing file, a usage
 * message is shown instead.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Ionic.Zip;

namespace aDesignForms
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] argv)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Arguments are joined with spaces, so an unquoted path split by the shell, such as
            // "C:\My" and "Sol.acs", becomes "C:\My Sol.acs" again.
            string param = "";
            foreach (string s in argv) param += " " + s;
            param = param.Trim();
            if (File.Exists(param))
            {
                aDesign2.Program.Main(new string[] { "aDesignForms" });

                Cursor.Current = Cursors.WaitCursor;

                // The temporary file is created and deleted only to learn the system temp
                // directory's path.
                string tempName = Path.GetTempFileName();
                File.Delete(tempName);
                FileInfo fi = new FileInfo(tempName);
                string path = fi.DirectoryName;
                string tempDirectory = path + Path.DirectorySeparatorChar + "aDesign_SolutionRunner";
                // A folder left by an earlier run is deleted recursively so that its files don't
                // mix with this archive's files.
                if (Directory.Exists(tempDirectory))
                    Directory.Delete(tempDirectory, true);
                Directory.CreateDirectory(tempDirectory);

                string ACM = "";
                using (ZipFile zip = ZipFile.Read(param))
                {
                    foreach (ZipEntry ze in zip)
                    {
                        try
                        {
                            if (!IsInsideDirectory(tempDirectory, ze.FileName))
                                continue;
                            ze.Extract(tempDirectory);
                            string fileName = tempDirectory + Path.DirectorySeparatorChar + ze.FileName;
                            FileInfo fi1 = new FileInfo(ze.FileName);
                            // The ACM check keeps the first .acm entry; later .acm entries are
                            // extracted but not used.
                            if (fi1.Extension.ToLower() == ".acm" && ACM == "")
                            {
                                ACM = fileName;
                            }
                            else if (fi1.Extension.ToLower() == ".acc")
                            {
                                aDesign2.MainForm.DefInstance.OpenACCDocument(fileName, true, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing entry is reported, and the loop goes on with the next one.
                            System.Windows.Forms.MessageBox.Show(ze.FileName + ": " + ex.Message);
                        }
                    }
                    Form solutionForm = aDesign2.Dialoge.Solution.LoadDocument(ACM, true);
                    Cursor.Current = Cursors.Default;
                    Application.Run(solutionForm);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Usage: aDesignForms.exe <PathTo *.acs>");
            }
        }

        private static bool IsInsideDirectory(string baseDirectory, string entryName)
        {
            // The root gets exactly one trailing separator, so "C:\tmp\x" is not a prefix match
            // for "C:\tmp\xy\a". An entry such as "..\a.txt" resolves above the root, and the
            // method returns false.
            string root = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(root, entryName));
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
