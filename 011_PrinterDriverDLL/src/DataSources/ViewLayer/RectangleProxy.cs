using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    public class RectangleProxy : PrintableObject
    {
        public float LineWidth { get; set; }

        public override string ToString()
        {
            return "Rectangle";
        }

        public override Bitmap ObjectToBitmap(float fPixelsPerDot)
        {
            // Width is rounded down to a multiple of 8 dots. Height is not rounded and is
            // bumped up to one pixel when it is zero.
            int iWidth = (int)((Width) * fPixelsPerDot / 8) * 8;
            int iHeight = (int)((Height) * fPixelsPerDot);
            int iPenWidth = (int)(PenWidth * fPixelsPerDot);

            if (iWidth <= 0) iWidth += 8;
            if (iHeight <= 0) iHeight = 1;

            setConvertedImageBounds(iWidth, iHeight);

            Pen oPen = new Pen(BorderColor, iPenWidth);
            oPen.DashStyle = DStyle;

            Bitmap oBitmap = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            Graphics g = Graphics.FromImage(oBitmap);
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.Clear(Color.White);
            // Inset keeps the border inside the bitmap so the edges are not clipped.
            oPen.Alignment = PenAlignment.Inset;

            // The fill is drawn first so the border stays on top of it.
            if (HasBorder && IsFilled)
            {
                using (SolidBrush oBrush = new SolidBrush(FillColor))
                    g.FillRectangle(oBrush, 0, 0, iWidth, iHeight);
                g.DrawRectangle(oPen, 0, 0,iWidth,iHeight);
            }
            else if (HasBorder)
            {
                g.DrawRectangle(oPen, 0, 0, iWidth, iHeight);
            }
            else if (IsFilled)
            {
                using (SolidBrush oBrush = new SolidBrush(FillColor))
                    g.FillRectangle(oBrush, 0, 0, iWidth, iHeight);
            }
            else
            {
                g.DrawRectangle(oPen,0, 0, iWidth, iHeight);
            }


            g.Dispose();
            oPen.Dispose();
            oPen = null;

            return oBitmap;
        }
    }
}
