/*
 * An owner-drawn list box that shows every installed font family once, each item drawn in its own
 * 12-point font at a fixed 20-pixel height. The constructor creates one Font per family and keeps
 * it both as the list item and in _fonts, which Dispose releases. The foreground brush is cached
 * and rebuilt after ForeColor changes.
 */
using Tortalin.Common.Logging;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace XL7000.XL7000_Resources.HelpWrappers
{
    public sealed class FontListBox : ListBox
    {
        // owner items should have constant size, regardless of font (ComboBox2 / ComboBox2 looks horrible otherwise)

        private Brush _foreBrush;

        private List<Font> _fonts = new List<Font>();

        public FontListBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = 20;

            foreach (FontFamily ff in FontFamily.Families)
            {
                var style = null as FontStyle?;
                // FontStyle values come back in ascending order, so Regular is tried first and a
                // family lacking it gets its next available style, for example Bold. Families with
                // no available style are skipped.
                foreach (FontStyle fs in System.Enum.GetValues(typeof(FontStyle)))
                {
                    if (ff.IsStyleAvailable(fs))
                    {
                        style = fs;
                        break;
                    }
                }
                if (style == null)
                    continue;

                var font = (Font)null;
                try
                {
                    font = new Font(ff, 12, style.Value);
                }
                catch (System.Exception ex)
                {
                    // A font that cannot be created is logged and left out of the list.
                    Logger.Log(ex, "",this);
                }
                if (font == null)
                    continue;

                _fonts.Add(font);

                Items.Add(font);
            }
        }

        public override Color ForeColor
        {
            get => base.ForeColor;
            set
            {
                base.ForeColor = value;

                // Dropping the cached brush makes the next draw create one in the new colour.
                _foreBrush?.Dispose();
                _foreBrush = null;
            }
        }

        protected override void OnForeColorChanged(System.EventArgs e)
        {
            // Also runs when the colour is inherited from the parent and the parent's colour changes.
            _foreBrush?.Dispose();
            _foreBrush = null;

            base.OnForeColorChanged(e);
        }

        private Brush ForeBrush
        {
            get
            {
                if (_foreBrush == null)
                    _foreBrush = new SolidBrush(ForeColor);

                return _foreBrush;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_fonts != null)
            {
                foreach (var font in _fonts)
                {
                    font.Dispose();
                }
                _fonts = null;
            }

            if (_foreBrush != null)
            {
                _foreBrush.Dispose();
                _foreBrush = null;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            // Index is -1 when there is no item to draw, for example in an empty list.
            if (e.Index < 0)
                return;

            e.DrawBackground();
            e.DrawFocusRectangle();

            var bounds = e.Bounds;
            var font = (Font)Items[e.Index];

            // Each item's text is its font's family name, rendered in that same font.
            e.Graphics.DrawString(font.Name, font, ForeBrush, bounds.Left, bounds.Top);
        }
    }
}
