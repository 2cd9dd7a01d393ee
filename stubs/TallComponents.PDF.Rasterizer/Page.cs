// Stand-in for the commercial TallComponents.PDF.Rasterizer (not served): a page that draws itself
// into a Graphics in points; PDFium (Docnet.Core) renders it at the Graphics' scale.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;

namespace TallComponents.PDF.Rasterizer
{
    public class Page
    {
        private readonly byte[] data;
        private readonly int index;

        internal Page(byte[] data, int index, double width, double height)
        {
            this.data = data;
            this.index = index;
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }

        public void Draw(Graphics g)
        {
            float[] m = g.Transform.Elements;
            RenderFlags flags = RenderFlags.RenderAnnotations;
            if (g.SmoothingMode == SmoothingMode.None)
                flags |= RenderFlags.DisablePathAntialiasing | RenderFlags.DisableTextAntialiasing | RenderFlags.DisableImageAntialiasing;
            using (var reader = DocLib.Instance.GetDocReader(data, new PageDimensions((double)m[0])))
            using (var page = reader.GetPageReader(index))
            using (var bmp = new Bitmap(page.GetPageWidth(), page.GetPageHeight(), PixelFormat.Format32bppArgb))
            {
                var bits = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(page.GetImage(flags), 0, bits.Scan0, bmp.Width * bmp.Height * 4);
                bmp.UnlockBits(bits);
                // draw pixel for pixel at the Graphics' offset
                Matrix saved = g.Transform;
                g.ResetTransform();
                g.DrawImage(bmp, new Rectangle((int)m[4], (int)m[5], bmp.Width, bmp.Height));
                g.Transform = saved;
            }
        }
    }
}
