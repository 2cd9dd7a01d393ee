using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    public class CircleProxy : PrintableObject
    {
        public override string ToString()
        {
            return "CircleElipse";
        }

        /// <summary>
        /// Renders the ellipse into a white 24-bit bitmap whose size is in printer dots.
        /// </summary>
        public override Bitmap ObjectToBitmap(float fPixelsPerDot)
        {
            float fScaleFactorX;

            fScaleFactorX = 1;

            // Width is rounded down to a multiple of 8 so each row fills whole bytes. For example,
            // Width 10 at 12 dots gives 120, and Width 10.5 gives 126, which becomes 120.
            int iWidth = (int)((Width * fScaleFactorX) * fPixelsPerDot / 8) * 8;
            int iHeight = (int)((Height * fScaleFactorX) * fPixelsPerDot / 8) * 8;
            int iPenWidth = (int)(PenWidth * fPixelsPerDot);

            // If the size rounds to zero, it is bumped to 8 so the Bitmap constructor never gets a
            // zero dimension.
            if (iWidth <= 0) iWidth += 8;
            if (iHeight <= 0) iHeight += 8;
            setConvertedImageBounds(iWidth, iHeight);

            Pen oPen = new Pen(BorderColor, iPenWidth);
            oPen.DashStyle = DStyle;
            Bitmap oBitmap = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            Graphics g = Graphics.FromImage(oBitmap);
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.Clear(Color.White);
            oPen.Alignment = PenAlignment.Inset;

            if (HasBorder && IsFilled)
            {
                using (SolidBrush oBrush = new SolidBrush(FillColor))
                    g.FillEllipse(oBrush, 0, 0, iWidth, iHeight);
                g.DrawEllipse(oPen, 0, 0, iWidth, iHeight);
            }
            else if (HasBorder)
            {
                g.DrawEllipse(oPen, 0, 0, iWidth, iHeight);
            }
            else if (IsFilled)
            {
                using (SolidBrush oBrush = new SolidBrush(FillColor))
                    g.FillEllipse(oBrush, 0, 0, iWidth, iHeight);
            }
            else
            {
                g.DrawEllipse(oPen, 0, 0, iWidth, iHeight);
            }

            oPen.Dispose();
            g.Dispose();

            return oBitmap;
        }
    }
}
