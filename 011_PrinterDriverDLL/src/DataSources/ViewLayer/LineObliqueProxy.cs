using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    public class LineObliqueProxy : PrintableObject
    {
        public PointF StartPoint
        {
            get;
            set;
        }

        public PointF EndPoint
        {
            get;
            set;
        }

        public override string ToString()
        {
            return "LineOblique";
        }

        // convert width, height & color of object
        public override Bitmap ObjectToBitmap(float fPixelsPerDot)

        {
            // Width is rounded to a multiple of 8 dots; height is not rounded.
            int iWidth = (int)((Width)*fPixelsPerDot/8)*8;
            int iHeight = (int)((Height) * fPixelsPerDot);
            int iPenWidth = (int)(PenWidth * fPixelsPerDot);

            // A line drawn right-to-left or upward gives a negative size, which is made positive
            // before the bitmap is created.
            if (iWidth < 0) iWidth *= -1;
            if (iHeight < 0) iHeight *= -1;
            // After negation the value can fail to be a multiple of 8 (for example -123 becomes
            // 123), so it is rounded down again.
            if (iWidth % 8 != 0) iWidth = (int)(iWidth / 8) * 8;
            if (iWidth == 0) iWidth = 8;
            if (iHeight == 0) iHeight = 1;

            setConvertedImageBounds(iWidth, iHeight);
            Pen oPen = new Pen(BorderColor, iPenWidth);
            oPen.DashStyle = DStyle;
            Bitmap oBitmap = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            Graphics g = Graphics.FromImage(oBitmap);
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.Clear(Color.White);
            oPen.Alignment = PenAlignment.Inset;
            // The start and end points are scaled by the same factor as the bitmap, so they must
            // be relative to the object's origin.
            PointF StPoint = new PointF(StartPoint.X * fPixelsPerDot, StartPoint.Y * fPixelsPerDot);
            PointF EdPoint = new PointF(EndPoint.X * fPixelsPerDot, EndPoint.Y * fPixelsPerDot);
            g.DrawLine(oPen, StPoint.X, StPoint.Y, EdPoint.X, EdPoint.Y);

            oPen.Dispose();
            g.Dispose();

            return oBitmap;
        }
    }
}
