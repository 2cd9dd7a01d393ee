/*
 * Builds an owner-drawn list box that offers every installed font family, each entry painted in
 * its own typeface. The constructor creates one 12-point Font per usable family and keeps it both
 * in Items and in a private list, so Dispose can release them all. The text brush is created on
 * first draw and cached until ForeColor changes.
 */
namespace WELBEVEX.WELBEVEXResources.HelpWrappers {

    using System;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Tortalin.Common.Logging;

    public sealed class FontListBox : ListBox {                
        #region Instance Members
        private Brush _foreBrush;
        private List<Font> _fonts = new List<Font>();
        #endregion
        /// <summary>
        /// List all system fonts
        /// </summary>
        public FontListBox() {
            // defaults
            DrawMode = DrawMode.OwnerDrawFixed;
            // Each row is a fixed 20 pixels, sized for the 12-point fonts; with OwnerDrawFixed
            // every row is painted by OnDrawItem.
            ItemHeight = 20;
            // styles to check
            var styles = (FontStyle[])Enum.GetValues(
                typeof(FontStyle));
            // default font of each family
            foreach (FontFamily family in FontFamily.Families) {
                // Styles are tried in Enum.GetValues order, which is sorted by value, so Regular
                // comes first; a family offering only Italic gets Italic, and a family with no
                // style at all is skipped.
                FontStyle? style = null;

                // find a valid style for this family
                foreach (FontStyle s in styles) {
                    if (family.IsStyleAvailable(s)) {
                        // found one
                        style = s;
                        // no need to check other styles
                        break;
                    }
                }
                // if no valid style, skip this family
                if (!style.HasValue) continue;


                Font f = null;
                // If creating the font throws, the error is logged and the family is left out, so
                // one bad family does not stop the rest of the list.
                try {
                    f = new Font(
                        family,
                        12,
                        style.Value);
                }
                catch (Exception ex) { Logger.Log(ex, "", this); };
                if (f != null) {
                    _fonts.Add(f);
                    Items.Add(f);
                }
            }
        }
        /// <summary>
        /// Color of text
        /// </summary>
        public override Color ForeColor {
            get { return base.ForeColor; }
            set {
                base.ForeColor = value;

                // erase cache
                _foreBrush?.Dispose();
                // Clearing the cache makes ForeBrush build a new brush in the new colour on the
                // next draw.
                _foreBrush = null;
            }
        }
        /// <summary>
        /// Also runs when the colour is inherited from the parent and the parent's colour changes
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e) {
            _foreBrush?.Dispose();
            _foreBrush = null;
            base.OnForeColorChanged(e);
        }
        #region Helpers
        Brush ForeBrush {
            get {
                if (_foreBrush == null) {
                    _foreBrush = new
                         SolidBrush(ForeColor);
                }
                return _foreBrush;
            }
        }
        #endregion
        #region Base Class Overrides
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);

            // do not forget to erase disposable objects
            if (_fonts != null) {
                foreach (Font font in _fonts) {
                    font.Dispose();
                }
                // A null list makes a second Dispose call skip the fonts.
                _fonts = null;
            }
            if (_foreBrush != null) {
                _foreBrush.Dispose();
                _foreBrush = null;
            }
        }
        /// <summary>
        /// Draws an item in its own font
        /// </summary>
        /// <param name="e">Data</param>
        protected override void OnDrawItem(DrawItemEventArgs e) {
            base.OnDrawItem(e);
            // An index of -1 means there is no item to paint, for example when the list is empty.
            if (e.Index < 0)
                return;

            e.DrawBackground();
            e.DrawFocusRectangle();

            var r = e.Bounds;
            // The cast holds only while Items contains just the Font objects added by the
            // constructor.
            var f = (Font)Items[e.Index];
            e.Graphics.DrawString(
                 f.Name, f, ForeBrush, r.Left, r.Top);
        }
        #endregion
    }
}
