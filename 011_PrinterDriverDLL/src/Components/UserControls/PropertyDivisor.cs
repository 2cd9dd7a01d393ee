/*
 * Paints a section heading: the text at the top-left corner and a line at half the text height,
 * from just past the text to the right edge. Every property setter invalidates, and ResizeRedraw
 * repaints on resize so that the line follows the new width.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrinterDriverDLL.Components.UserControls
{
    /// <summary>
    /// Section heading of a settings dialog: its Text in TextFont, followed by a horizontal line in
    /// LineColor to the right edge.
    /// </summary>
    public class PropertyDivisor : UserControl
    {
        private Color _lineColor = Color.Silver;
        private Font _textFont;

        public PropertyDivisor()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// UserControl hides Text from the designer; Browsable(true) shows it again.
        /// </summary>
        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
                Invalidate();
            }
        }

        public Font TextFont
        {
            // A null TextFont falls back to the control's Font, so setting null restores the
            // default.
            get { return _textFont ?? Font; }
            set
            {
                _textFont = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size textSize = TextRenderer.MeasureText(Text, TextFont);
            TextRenderer.DrawText(e.Graphics, Text, TextFont, Point.Empty, ForeColor);
            // Example: text measuring 80 by 16 puts the line at y 8, running from x 82 to Width.
            int y = textSize.Height / 2;
            using (Pen pen = new Pen(LineColor))
                e.Graphics.DrawLine(pen, textSize.Width + 2, y, Width, y);
        }
    }
}
