/*
 * Runs the PDF renderer PDFLib_Wrapper.exe under mono as its own process on a one-page PDF built
 * in memory. The PNG it writes is checked for its size at 304 dpi and for where its dark pixels
 * fall. Pdf() supplies the input and Run() starts the renderer and waits up to a minute. A second
 * test compiles a small host at run time that reaches PDFReader in aDesign2 by reflection, because
 * that reader looks for the renderer beside the running program. A missing or broken PDF must give
 * a non-zero exit and no PNG.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using Xunit;

namespace Tests.PDFLibWrapper
{
    // PDFLib_Wrapper.exe as 002's PDFReader starts it, from the PDFLib folder beside the program (PDFLib.targets).
    public class PDFLibWrapperTests
    {
        // A 2 x 1 inch page (144 x 72 pt) holding one black box at x 10..60 pt, y 10..62 pt (from the bottom).
        static byte[] Pdf()
        {
            // Sets the fill colour to black, then fills a rectangle at x 10, y 10 with width 50
            // and height 52, so the box covers x 10..60 and y 10..62 in PDF units.
            string content = "0 0 0 rg 10 10 50 52 re f\n";
            // Catalog, page tree, one 144 x 72 pt page, and the content stream, whose /Length is
            // the content's character count.
            string[] objs = { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 144 72] /Contents 4 0 R >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "endstream" };
            var pdf = new StringBuilder("%PDF-1.4\n");
            // The xref has five entries: entry 0 heads the free list and each object's entry gives
            // the byte offset where it starts.
            var xref = new StringBuilder("xref\n0 5\n0000000000 65535 f \n");
            for (int i = 0; i < objs.Length; i++)
            {
                // The offset is taken before the object is appended, padded to the ten digits xref
                // requires. Because the text is ASCII, the character count equals the byte offset.
                xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            // startxref must point at the byte where the xref section begins.
            int start = pdf.Length;
            pdf.Append(xref).Append("trailer\n<< /Size 5 /Root 1 0 R >>\nstartxref\n" + start + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        static int Run(string pdf, string png)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDFLib", "PDFLib_Wrapper.exe");
            // The PDF and PNG paths are quoted so temp paths with spaces stay single arguments.
            using (var p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + pdf + "\" \"" + png + "\"") { UseShellExecute = false }))
            {
                // A hung renderer fails the test after 60 seconds instead of blocking the run.
                Assert.True(p.WaitForExit(60000));
                return p.ExitCode;
            }
        }

        [Fact]
        public void RendersPage1At304DpiWithTheContentWhereThePageHasIt()
        {
            string pdf = Path.GetTempFileName(), png = pdf + ".png";
            File.WriteAllBytes(pdf, Pdf());
            try
            {
                Assert.Equal(0, Run(pdf, png));
                using (var bmp = new Bitmap(png))
                {
                    Assert.Equal(new Size(608, 304), bmp.Size); // 2 x 1 inch at 304 dpi
                    // The start values lie outside the image, so the first pixel darker than half
                    // brightness replaces them and the result is the bounding box of all dark
                    // pixels.
                    int left = bmp.Width, right = -1, top = bmp.Height, bottom = -1;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                            if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                            {
                                left = Math.Min(left, x); right = Math.Max(right, x);
                                top = Math.Min(top, y); bottom = Math.Max(bottom, y);
                            }
                    // the box: x 10..60 pt, y 10..62 pt from the top, at 304/72 px per pt
                    Assert.InRange(left, 41, 43); Assert.InRange(right, 252, 254);
                    // At 304/72, about 4.22 px per pt, x 10 and 60 give about 42 and 253. The page
                    // is 72 pt high, so the box's top edge (72 − 62 = 10 pt) maps to about 42 and
                    // its bottom (72 − 10 = 62 pt) to about 262. Each range allows one pixel
                    // either way.
                    Assert.InRange(top, 41, 43); Assert.InRange(bottom, 260, 262);
                }
            }
            finally { File.Delete(pdf); File.Delete(png); }
        }

        [Fact]
        public void DesignersPDFReaderReturnsPage1AsABitmap()
        {
            // PDFReader starts the renderer beside the program (Application.StartupPath), which in a test run is the
            // test host's folder: a small program in the test folder makes the call, as the designer does.
            string dir = AppDomain.CurrentDomain.BaseDirectory, exe = Path.Combine(dir, "pdf-host.exe");
            // The host is written into the test folder, so loading aDesign2 by name and
            // PDFReader's lookup of the renderer both start from there.
            var options = new CompilerParameters(new[] { "System.dll", "System.Drawing.dll" }, exe, false) { GenerateExecutable = true };
            // The host exits with 0 once the bitmap is saved and with 2 when getPDF_Bitmap returns
            // null.
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class Host { static int Main(string[] a) { var reader = System.Type.GetType(\"aDesign2.Classes.HelpWrappers.PDFAccess.PDFReader, aDesign2\");"
                + " var bmp = (System.Drawing.Bitmap)reader.GetMethod(\"getPDF_Bitmap\").Invoke(null, new object[] { a[0] }); if (bmp == null) return 2; bmp.Save(a[1]); return 0; } }");
            // Any compile error fails the test here, before a process is started.
            Assert.Empty(built.Errors);

            string pdf = Path.GetTempFileName(), png = pdf + ".png";
            File.WriteAllBytes(pdf, Pdf());
            try
            {
                using (Process host = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + pdf + "\" \"" + png + "\"") { UseShellExecute = false }))
                    Assert.True(host.WaitForExit(60000) && host.ExitCode == 0);
                using (var bmp = new Bitmap(png))
                {
                    Assert.Equal(new Size(608, 304), bmp.Size);
                    // (150, 150) lies inside the box, which spans about 42..253 by 42..262, and
                    // (400, 150) lies to its right.
                    Assert.True(bmp.GetPixel(150, 150).GetBrightness() < 0.5f); // in the box
                    Assert.True(bmp.GetPixel(400, 150).GetBrightness() > 0.5f);
                }

                // A broken PDF gives no bitmap.
                File.WriteAllText(pdf, "%PDF-1.4\nnot a pdf\n");
                // Exit code 2 shows that PDFReader returned null for the broken file.
                using (Process host = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + pdf + "\" \"" + png + "\"") { UseShellExecute = false }))
                    Assert.True(host.WaitForExit(60000) && host.ExitCode == 2);
            }
            finally { File.Delete(pdf); File.Delete(png); }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("%PDF-1.4\nnot a pdf\n")]
        public void MissingOrBrokenPdfGivesNonZeroExitAndNoPng(string body)
        {
            // A fresh GUID name makes the null case a path with no file. The PNG is not deleted
            // because the test asserts it was never written.
            string pdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf"), png = pdf + ".png";
            if (body != null)
                File.WriteAllText(pdf, body);
            try
            {
                Assert.NotEqual(0, Run(pdf, png));
                Assert.False(File.Exists(png));
            }
            finally { File.Delete(pdf); }
        }
    }
}
