using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    /// <summary>
    /// Base for every label element; subclasses override ObjectToBitmap to produce a bitmap in
    /// printer dots.
    /// </summary>
    public class PrintableObject
    {
        /// <summary>
        /// Used as the pixels-per-dot scale factor by the parameterless ObjectToBitmap.
        /// </summary>
        public const int DEFAULT_DPI = 12;

        public PrintableObject()
        {
            // -1 marks that no printhead is assigned.
            Printhead = -1;
        }

        public bool IsGraphic { get; set; }

        public bool IsInverted { get; set; }

        public float PenWidth { get; set; } = 2;

        public bool HasBorder { get; set; } = true;

        public Color BorderColor { get; set; } = Color.Black;

        public Color FillColor { get; set; } = Color.Transparent;

        public string Name { get; set; } = string.Empty;

        public Rectangle ConvertedImageBounds { get; set; } = new Rectangle(0, 0, 0, 0);

        public string UniqueName { get; set; } = "";

        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public float Angle { get; set; }

        public int PrintheadRegionWidth { get; set; }

        public int Printhead { get; set; }

        public DashStyle DStyle { get; set; }

        public bool IsFilled { get; set; }

        public bool IsGhost { get; set; }

        /// <summary>
        /// Records the rendered size in dots; the rounded-rectangle drawing reads it back, so it
        /// must be set before that drawing runs.
        /// </summary>
        public void setConvertedImageBounds(int iWidth, int iHeight)
        {
            ConvertedImageBounds = new Rectangle(0, 0, iWidth, iHeight);
        }

        // convert width, height & color of object
        public virtual Bitmap ObjectToBitmap()
        {
            return ObjectToBitmap(DEFAULT_DPI);
        }

        // convert width, height & color of object
        public virtual Bitmap ObjectToBitmap(float fPixelsPerDot)
        {
            // Default for elements without their own rendering: a 10x10 bitmap.
            return new Bitmap(10, 10);
        }

        /// <summary>
        /// Byte order blue, green, red, then a fourth byte, the way 32-bit pixels are laid out in
        /// memory.
        /// </summary>
        public struct PixelData
        {
            public byte Blue;
            public byte Green;
            public byte Red;
            public byte White;
        }
    }
}
