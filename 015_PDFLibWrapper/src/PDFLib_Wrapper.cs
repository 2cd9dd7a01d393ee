/*
 * Renders the first page of a PDF file to a PNG from the command line. Main checks the arguments,
 * gets a bitmap from createBitmapFromPDF and saves it. The render step draws page 1 onto a white
 * bitmap scaled from 72 points per inch to a fixed DPI, and turns any failure into null.
 */
using System.IO;

using TallComponents.PDF.Rasterizer;
using System.Drawing;
using System.Drawing.Imaging;

namespace PDFLib_Wrapper
{
    public class PDFLib_Wrapper
    {

        /// <summary>
        /// Output resolution: the scale is 304 / 72 ≈ 4.22, so a 612×792 point page becomes
        /// 2584×3344 pixels.
        /// </summary>
        private const int mvarDPI = 304;

        public PDFLib_Wrapper()
        {

        }

        // PDFLib_Wrapper.exe "<in.pdf>" "<out.png>": page 1 as PNG; exit code 0, or 1 when the PDF can't be rendered
        public static int Main(string[] args)
        {
            // With fewer than two arguments the program exits with code 2.
            if (args.Length < 2)
                return 2;
            using (Bitmap bmp = new PDFLib_Wrapper().createBitmapFromPDF(args[0]))
            {
                // A null bitmap means rendering failed.
                if (bmp == null)
                    return 1;
                bmp.Save(args[1], ImageFormat.Png);
            }
            return 0;
        }

        private Bitmap createBitmapFromPDF(string sPDF_Path)
        {
            try
            {
                string cmapFolder = System.Windows.Forms.Application.StartupPath + "/CMAPS/";
                TallComponents.PDF.Rasterizer.Configuration.RenderSettings.CMapFolder = cmapFolder;

                // FileShare.Delete allows other processes to delete the file while it is open.
                using (Stream pdfStream = File.Open(sPDF_Path, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    Document document = new Document(pdfStream);
                    Page page = document.Pages[0];

                    // Create a bitmap with the desired DPI

                    int DPI = mvarDPI;
                    float scale = DPI / 72f;


                    // Create bitmap for the document

                    using (Bitmap bmp = new Bitmap((int)(scale * page.Width), (int)(scale * page.Height)))
                    {
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                        g.ScaleTransform(scale, scale);
                        g.Clear(Color.White);

                        // Draw the page
                        page.Draw(g);
                        page = null;
                        document = null;
                        // A clone is returned because the using block disposes bmp when it exits.
                        return (Bitmap)bmp.Clone();
                        }
                    }
                }
            }
            catch
            {
                
            }

            // This is reached only after an exception was caught, such as a missing file, an
            // unreadable PDF or no pages.
            return null;
        }

    }
}
