using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.Encoders;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    /// <summary>
    /// Text element; holds the text and the line layout already computed for it.
    /// </summary>
    public class TextProxy : ViewableSource
    {
        public TextProxy()
        {
            Text = "";
        }

        public string Text { get; set; }

        public InternalFont InternalFont { get; set; }

        /// <summary>
        /// Builds a new font on every read and throws if InternalFont is null. Callers own the
        /// returned Font.
        /// </summary>
        public Font Font => new PrivateFont(InternalFont.WindowsFontName, InternalFont.FontSize, FontStyle.Regular).Font;

        public float LineDistance { get; set; }

        /// <summary>
        /// Vertical offsets of each line relative to the text origin. Each LinePositions call adds
        /// a start value.
        /// </summary>
        public float[] LinePositionList { get; set; }

        public float[] LinePositionList_X { get; set; }

        public Size TrimSpace { get; set; }

        public string[] RealLines { get; set; } = new string[0];

        public int WidthPercent { get; set; } = 100;

        public HorizontalAlignment Alignment { get; set; }

        public float Kerning { get; set; }

        // Calculate Line Positions
        public float[] LinePositions(float fYStart)
        {
            if (LinePositionList.Length == 0)
            {
                return new float[0];
            }
            else
            {
                int i = 0;
                int iCount = LinePositionList.Length;
                float[] fRet = new float[iCount];
                for (; i < iCount; i++)
                {
                    fRet[i] = LinePositionList[i] + fYStart;
                }
                return fRet;
            }
        }

        // Calculate Line Positions
        public float[] LinePositions_X(float fxStart)
        {
            if (LinePositionList_X.Length == 0)
            {
                return new float[0];
            }
            else
            {
                int i = 0;
                int iCount = LinePositionList_X.Length;
                float[] fRet = new float[iCount];
                for (; i < iCount; i++)
                {
                    fRet[i] = LinePositionList_X[i] + fxStart;
                }
                return fRet;
            }
        }

        // Calculate position of baseline
        public float GetBaseLineY(float textOriginY)
        {
            Font font = this.Font;

            FontFamily fontFamily = font.FontFamily;
            float emHeight = fontFamily.GetEmHeight(FontStyle.Regular);
            float ascent = fontFamily.GetCellAscent(FontStyle.Regular) * (font.Size / emHeight);

            // If the regular-style metrics give NaN, bold metrics are tried for bold fonts;
            // otherwise no offset is added.
            if (float.IsNaN(ascent))
            {
                if (font.Bold)
                {
                    emHeight = fontFamily.GetEmHeight(FontStyle.Bold);
                    ascent = fontFamily.GetCellAscent(FontStyle.Bold) * (font.Size / emHeight);
                }
                else
                    ascent = 0;
            }

            font.Dispose();
            return textOriginY + ascent;
        }

        public string[] GetRealLines()
        {
            return RealLines;
        }

        public override string ToString()
        {
            return "Text";
        }
    }
}
