/*
 * Describes a text element: its content, font, line spacing, per-line offsets, width percent,
 * alignment and kerning. LinePositions and LinePositions_X shift the stored relative offsets by a
 * start coordinate. GetBaseLineY adds the font's scaled ascent to a top Y to give the baseline.
 */
using System.Drawing;
using System.Windows.Forms;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.HelpWrappers;

namespace PrinterDriverDLL.DataSources
{
    public class TextProxy : ViewableSource
    {
        private int _widthPercent = 100;

        /// <summary>
        /// Starts as an empty array. GetRealLines returns this same array, so changes the caller
        /// makes to it change RealLines too.
        /// </summary>
        public string[] RealLines { get; set; } = new string[0];

        public TextProxy()
        {
            Text = "";
        }

        public string Text { get; set; }

        public InternalFont InternalFont { get; set; }

        public float LineDistance { get; set; }

        public float[] LinePositionList { get; set; }

        public float[] LinePositionList_X { get; set; }

        public int WidthPercent
        {
            get { return _widthPercent; }
            set { _widthPercent = value; }
        }

        public Size TrimSpace { get; set; }

        /// <summary>
        /// Builds a new PrivateFont from InternalFont's name and size on every read, always in
        /// Regular style. A null InternalFont throws, and GetBaseLineY disposes the font it
        /// receives.
        /// </summary>
        public Font Font => new PrivateFont(InternalFont.WindowsFontName, InternalFont.FontSize, FontStyle.Regular).Font;

        public HorizontalAlignment Alignment { get; set; }

        public float Kerning { get; set; }

        /// <summary>
        /// Returns a new array. For example, offsets {0, 12.5} with fYStart 100 give {100, 112.5}.
        /// A null LinePositionList throws.
        /// </summary>
        public float[] LinePositions(float fYStart)
        {
            if (LinePositionList.Length == 0)
            {
                return new float[0];
            }

            int i = 0;
            int num = LinePositionList.Length;
            float[] array = new float[num];
            for (; i < num; i++)
            {
                array[i] = LinePositionList[i] + fYStart;
            }

            return array;
        }

        /// <summary>
        /// Works like LinePositions for X: offsets {2, 4} with fxStart 10 give {12, 14}.
        /// </summary>
        public float[] LinePositions_X(float fxStart)
        {
            if (LinePositionList_X.Length == 0)
            {
                return new float[0];
            }

            int i = 0;
            int num = LinePositionList_X.Length;
            float[] array = new float[num];
            for (; i < num; i++)
            {
                array[i] = LinePositionList_X[i] + fxStart;
            }

            return array;
        }

        /// <summary>
        /// Scales the ascent by size over em height. For example, ascent 1600, em height 2000 and
        /// size 10 add 8 to textOriginY.
        /// </summary>
        public float GetBaseLineY(float textOriginY)
        {
            Font font = Font;
            FontFamily fontFamily = font.FontFamily;
            float emHeight = fontFamily.GetEmHeight(FontStyle.Regular);
            float num = (fontFamily.GetCellAscent(FontStyle.Regular) * (font.Size / emHeight));
            // If the Regular metrics give NaN, a bold font retries with Bold metrics; any other
            // font uses 0, so the method returns textOriginY unchanged.
            if (float.IsNaN(num))
            {
                if (font.Bold)
                {
                    emHeight = fontFamily.GetEmHeight(FontStyle.Bold);
                    num = (fontFamily.GetCellAscent(FontStyle.Bold) * (font.Size / emHeight));
                }
                else
                {
                    num = 0f;
                }
            }

            font.Dispose();
            return textOriginY + num;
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
