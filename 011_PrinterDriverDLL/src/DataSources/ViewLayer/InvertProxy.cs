using System.Drawing;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    /// <summary>
    /// Holds a placeholder 10x10 bitmap until a real inversion image is assigned.
    /// </summary>
    public class InvertProxy : PrintableObject
    {
        public InvertProxy()
        {
            ProxyInvert = new Bitmap(10, 10, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        }

        public Bitmap ProxyInvert { get; set; }

        public override string ToString()
        {
            return "Invert";
        }
    }
}
