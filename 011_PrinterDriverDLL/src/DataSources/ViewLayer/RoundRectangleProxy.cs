using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    public class RoundRectangleProxy : PrintableObject
    {
        /// <summary>
        /// Corner radius in label units; it is scaled by pixels-per-dot before drawing.
        /// </summary>
        public int CornerRadius { get; set; } = 40;

        private Image oImage = null;

        public override string ToString()
        {
            return "RoundRectangle";
        }

        /// <summary>
        /// Draws into the oImage field instead of returning a bitmap; its size comes from
        /// ConvertedImageBounds, so setConvertedImageBounds must run first.
        /// </summary>
        public void DrawRoundedRectangle(int x, int y, int cornerRadius, System.Drawing.SolidBrush fillBrush, System.Drawing.Pen linePen)
        {
            Bitmap oBitmap = null;
            Graphics g = null;
            GraphicsPath oGraphicsPath = new GraphicsPath();
            int iLineWidth = 0;
            int iLineHeight = 0;

            // Ghost elements get their brush and pen recoloured light gray. This changes the
            // objects the caller passed in.
            if (IsGhost == true)
            {
                if (fillBrush != null)
                {
                    fillBrush.Color = Color.LightGray;
                }
                if (linePen != null)
                {
                    linePen.Color = Color.LightGray;
                }
            }
            iLineWidth = ConvertedImageBounds.Width;
            iLineHeight = ConvertedImageBounds.Height;

            // Sizes are made positive and at least 1 so the Bitmap constructor always gets valid
            // dimensions.
            if (iLineWidth < 0) iLineWidth *= -1;
            if (iLineHeight < 0) iLineHeight *= -1;

            if (iLineHeight == 0) iLineHeight = 1;
            if (iLineWidth == 0) iLineWidth = 1;

            // The bitmap is one pixel larger than the shape, so a stroke on the right and bottom
            // edges is not cut off.
            oBitmap = new Bitmap(iLineWidth + 1, iLineHeight + 1);

            linePen.Alignment = PenAlignment.Inset;
            if (oImage != null) oImage.Dispose();
            oImage = oBitmap;
            g = Graphics.FromImage(oImage);

            // 'draws the rounded rectangle
            float fArc = (x + iLineWidth - cornerRadius);
            float fDemi = (y + iLineHeight - cornerRadius);
            // When a side is shorter than the corner radius, the radius is clamped to that side
            // and the arc origins are recomputed so the arcs do not cross.
            if (fArc < fDemi) //Paysage
            {
                if (fArc < cornerRadius && iLineWidth < cornerRadius)
                {
                    if (iLineWidth <= 0) cornerRadius = 5;
                    else cornerRadius = iLineWidth;
                    if (fArc <= fDemi)
                    {
                        fArc = (x + iLineWidth - cornerRadius);
                        fDemi = (y + iLineHeight - cornerRadius);
                    }
                }
            }
            else
            {
                if (fDemi < cornerRadius && iLineHeight < cornerRadius)
                {
                    if (iLineHeight <= 0) cornerRadius = 5;
                    else cornerRadius = iLineHeight;
                    if (fDemi <= fArc)
                    {
                        fDemi = (y + iLineHeight - cornerRadius);
                        fArc = (x + iLineWidth - cornerRadius);
                    }
                }
            }
            //'Arc top right corner
            oGraphicsPath.AddArc(fArc, y, cornerRadius, cornerRadius, 270, 90);
            //'Arc bottom right corner
            oGraphicsPath.AddArc(fArc, fDemi, cornerRadius, cornerRadius, 0, 90);
            //'Arc Bottom Left Corner
            oGraphicsPath.AddArc(x, fDemi, cornerRadius, cornerRadius, 90, 90);
            //'Arc upper left corner
            oGraphicsPath.AddArc(x, y, cornerRadius, cornerRadius, 180, 90);
            oGraphicsPath.CloseFigure();
            //'Fills and draws the path
            if (fillBrush != null)
            {
                g.FillPath(fillBrush, oGraphicsPath);
            }
            if (linePen != null)
            {
                g.DrawPath(linePen, oGraphicsPath);
            }

            oGraphicsPath.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Height here is also rounded to a multiple of 8, unlike RectangleProxy.
        /// </summary>
        public override Bitmap ObjectToBitmap(float fPixelsPerDot)
        {
            int iWidth = (int)((Width) * fPixelsPerDot / 8) * 8;
            int iHeight = (int)((Height) * fPixelsPerDot / 8) * 8;
            int iPenWidth = (int)(PenWidth * fPixelsPerDot);

            if (iWidth <= 0) iWidth += 8;
            if (iHeight <= 0) iHeight += 8;
            // This must come before DrawRoundedRectangle, which sizes its image from these bounds.
            setConvertedImageBounds(iWidth, iHeight);

            Pen oPen = new Pen(BorderColor, iPenWidth);
            oPen.DashStyle = DStyle;
            Bitmap oBitmap = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(oBitmap);
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.Clear(Color.White);

            oPen.Alignment = PenAlignment.Inset;

            SolidBrush oBrush = new SolidBrush(FillColor);
            DrawRoundedRectangle(0, 0, (int)(CornerRadius * fPixelsPerDot), oBrush, oPen);

            // The rounded shape, drawn one pixel larger, is scaled back into the iWidth by iHeight
            // output.
            g.DrawImage(oImage, 0, 0, iWidth, iHeight);
            oPen.Dispose();
            oPen = null;
            oBrush.Dispose();
            g.Dispose();

            return oBitmap;
        }
    }
}
