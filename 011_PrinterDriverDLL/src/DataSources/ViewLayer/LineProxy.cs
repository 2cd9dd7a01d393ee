using System.Drawing;
using System.Drawing.Drawing2D;


namespace PrinterDriverDLL.DataSources.ViewLayer
{
    public class LineProxy : PrintableObject
    {
        public override string ToString()
        {
            return "Line";
        }

        public override Bitmap ObjectToBitmap(float fPixelsPerDot)

        {
            // Width is rounded down to a multiple of 8 dots; height is left unrounded.
            int iWidth = (int)((Width) * fPixelsPerDot / 8) * 8;
            int iHeight = (int)((Height) * fPixelsPerDot);
            int iPenWidth = (int)(PenWidth * fPixelsPerDot);

            // A zero-height horizontal line gets pen-thick height; a zero-width line gets the pen
            // width rounded up to the next multiple of 8.
            if (iHeight <= 0) iHeight = iPenWidth;
            if (iWidth <= 0) iWidth = (int)(iPenWidth / 8) * 8 + 8;

            Pen oPen = new Pen(BorderColor, iPenWidth);
            oPen.DashStyle = DStyle;
            Bitmap oBitmap = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            setConvertedImageBounds(iWidth, iHeight);

            Graphics g = Graphics.FromImage(oBitmap);
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.Clear(Color.White);
            // The line runs along the longer side and is centred on the shorter one.
            if (iWidth >= iHeight)
            {
                g.DrawLine(oPen, 0, iHeight / 2, iWidth, iHeight / 2);
            }
            else
            {
                g.DrawLine(oPen, iWidth / 2, iHeight, iWidth / 2, 0);
            }

            oPen.Dispose();
            g.Dispose();

            return oBitmap;
        }
    }
}
