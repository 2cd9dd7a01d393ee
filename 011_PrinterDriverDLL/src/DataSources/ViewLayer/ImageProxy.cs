using System.Drawing;
using System.Drawing.Imaging;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    /// <summary>
    /// Image element; starts with a 10x10 placeholder bitmap until the real picture is assigned.
    /// </summary>
    public class ImageProxy : PrintableObject
    {
        public ImageProxy()
        {
            ProxyBitmap = new Bitmap(10, 10, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        }

        public Bitmap ProxyBitmap { get; set; }

        public override string ToString()
        {
            return "Image";
        }
    }
}
