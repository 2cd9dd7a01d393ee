/*
 * Panel that loads label data from a file path or a byte array, has LabelContentFactory parse it,
 * renders every printable element once into a cached bitmap and paints that bitmap on demand. Load
 * resets all state, decodes the bytes, parses them and then calls DrawLabel, which rebuilds
 * LabelView only when LabelSize and OriginalSize are both nonzero. OnPaint copies the cached
 * bitmap and draws the selection highlight of selected elements on top, so a click handled by
 * OnMouseDown needs only a Refresh, while a zoom change re-renders the bitmap. Lifecycle events
 * bracket each stage, and caught failures are stored in Error and announced through LabelError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Dalbebex.Galledex.WYSWYGControls.Definitions;
using Dalbebex.Galledex.WYSWYGControls.Printables;

namespace Dalbebex.Galledex.WYSWYGControls
{
    public class LabelViewer : Panel
    {

        /// <summary>
        /// Raised from OnMouseDown on every click, carrying the hit element, or null when none was
        /// hit, plus the click coordinates.
        /// </summary>
        public delegate void LabelElementClickedEventHandler(Object sender, LabelElementClickedEventArgs e);

        #region Events

        public event System.EventHandler LabelDataLoaded;

        public event System.EventHandler LabelDataLoading;

        public event System.EventHandler LabelDataParsed;

        public event System.EventHandler LabelDataParsing;

        public event EventHandler LabelDrawed;

        public event EventHandler LabelDrawing;
                   
        public event LabelElementClickedEventHandler LabelElementClicked;

        /// <summary>
        /// The sender is the viewer itself, except when one element fails inside DrawLabel; then
        /// the sender is that element. Handlers read the details from Error.
        /// </summary>
        public event EventHandler LabelError;

        public event EventHandler LabelPainted;

        public event EventHandler LabelPainting;
        #endregion

        /// <summary>
        /// Extra pixel tolerance for the second hit-test pass in OnMouseDown. The setter clamps it
        /// so it is never negative.
        /// </summary>
        private int marginToleranceSelector;

        private Color selectedColor;

        /// <summary>
        /// Starts at 1.0. Because SetZoomFactor ignores a value equal to the current one, assigning
        /// 1.0 first does not recompute LabelSize.
        /// </summary>
        private double zoomFactor;

        public LabelViewer()
        {
            this.PrintableList = new List<IPrintableElement>();

            this.DefinitionList = new List<IDefinitionElement>();

            this.zoomFactor = 1.0;

            this.selectedColor = Color.Red;
        }

        #region Properties
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Encoding CurrentEncoding { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<IDefinitionElement> DefinitionList { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Exception Error { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] ExtraFonts { get; set; }

        /// <summary>
        /// For ByteArray loads this holds the caller's array reference, so later changes the caller
        /// makes to that array show through here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] FileContentByteArray { get; private set; }

        /// <summary>
        /// The same bytes decoded as code page 1252, one byte per character. FileContentUTF8String
        /// below decodes them as UTF-8, so multi-byte sequences can make the two strings differ in
        /// length.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FileContentString { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Enumerations.PrinterType PrinterType { get; internal set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FileContentUTF8String { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FilePath { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Size LabelSize { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Enumerations.LoadBy LoadBy { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Always)]
        public int MarginToleranceSelector
        {
            get
            {
                return this.marginToleranceSelector;
            }
            set
            {
                // Negative input is stored as 0, for example -5 becomes 0, and 0 turns off the
                // tolerance pass in OnMouseDown.
                int tValue = value < 0 ? 0 : value;
                this.marginToleranceSelector = tValue;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Size OriginalSize { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<IPrintableElement> PrintableList { get; set; }
        
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Color SelectedColor
        {
            get
            {
                return this.selectedColor;
            }
            set
            {
                // The new color is only stored, with no Refresh or redraw.
                this.SetSelectedColor(value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        public double ZoomFactor
        {
            get
            {
                return this.zoomFactor;
            }
            set
            {
                this.SetZoomFactor(value);
            }
        }

        /// <summary>
        /// Cached render at LabelSize. DrawLabel replaces it, Clear disposes it, and OnPaint draws
        /// nothing while it is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Bitmap LabelView { get; set; }

        #endregion Properties

        public void Clear()
        {
            // The lists are emptied first so the DrawLabel call below renders a blank surface,
            // provided the sizes are still nonzero.
            this.PrintableList.Clear();

            this.DefinitionList.Clear();

            if (this.LabelView != null)
            {
                this.LabelView.Dispose();

                this.LabelView = null;
            }

            // LabelView is null at this point, so this repaint only clears the control before the
            // bitmap is rebuilt.
            this.Refresh();

            this.DrawLabel();
        }

        #region Private Methods

        private bool DrawLabel()
        {
            try
            {

                // LabelDrawing fires even when the size checks below then return false, and in
                // that case neither LabelDrawed nor LabelError follows.
                if (this.LabelDrawing != null)
                    this.LabelDrawing(this, new EventArgs());

                // The old bitmap is released before the size checks, so a zero size leaves
                // LabelView null and the control paints nothing.
                if (this.LabelView != null) { this.LabelView.Dispose(); this.LabelView = null; }

                if (this.LabelSize.Width == 0)
                {
                    return false;
                }

                if (this.LabelSize.Height == 0)
                {
                    return false;
                }

                if (this.OriginalSize.Width == 0)
                {
                    return false;
                }

                if (this.OriginalSize.Height == 0)
                {
                    return false;
                }

                // The bitmap is sized in display pixels, in other words after zoom, so OnPaint can
                // copy it 1:1.
                this.LabelView = new Bitmap(this.LabelSize.Width, this.LabelSize.Height);

                using (Graphics tGraphics = Graphics.FromImage(this.LabelView))
                {
                    //Limpa a área de desenho

                    tGraphics.Clear(this.BackColor);

                    //Desenha elementos da etiqueta

                    foreach (IPrintableElement tPrintableElement in this.PrintableList)
                    {
                        // A failing element is reported and skipped, and the rest of the elements
                        // are still drawn, so one bad element does not blank the whole label.
                        try
                        {
                            tPrintableElement.Draw(tGraphics);
                        }
                        catch (Exception tException)
                        {
                            this.Error = tException;
                            if (this.LabelError != null)
                                this.LabelError(tPrintableElement, new EventArgs());
                        }
                    }

                    using (Region tMargemRegion = new Region(Rectangle.Ceiling(tGraphics.ClipBounds)))
                    {
                        tGraphics.Clip = tMargemRegion;
                    }
                }

                // Repaints the control so OnPaint shows the new bitmap.
                this.Refresh();

                if (this.LabelDrawed != null)
                    this.LabelDrawed(this, new EventArgs());

                return true;

            }
            catch (Exception ex)
            {
                this.Error = ex;
                if (this.LabelError != null)
                    this.LabelError(this, new EventArgs());
                return false;
            }
        }

        /// <summary>
        /// Walks PrintableList in order, and the first element whose HitTest succeeds becomes the
        /// selection. Every other element, including later hits, is deselected. needRefresh is set
        /// to true whenever any Selected flag changes but is never reset, so two passes can share
        /// it. For example, if elements A and B both contain the point, A is selected, B is cleared
        /// and A is returned. With no hit, all elements end up deselected and null is returned.
        /// </summary>
        private IPrintableElement GetSelectedElement(int posX, int posY, int marginToleranceSelector, ref bool needRefresh)
        {
            IPrintableElement tSelectedElement = null;

            foreach (IPrintableElement tPrintableElement in this.PrintableList)
            {
                if (tPrintableElement.HitTest(posX, posY, marginToleranceSelector) == false || tSelectedElement != null)
                {
                    if (tPrintableElement.Selected)
                    {
                        tPrintableElement.Selected = false;
                        needRefresh = true;
                    }
                    continue;
                }

                if (tPrintableElement.Selected == false)
                {
                    tPrintableElement.Selected = true;
                    needRefresh = true;
                }

                tSelectedElement = tPrintableElement;
            }
            return tSelectedElement;
        }

        public bool Load(string path)
        {
            return this.Load(Enumerations.LoadBy.File, path, null);
        }

        public bool Load(byte[] data)
        {
            return this.Load(Enumerations.LoadBy.ByteArray, null, data);
        }

        /// <summary>
        /// Runs in a fixed order: reset the state, load the bytes, raise LabelDataLoaded, stop on
        /// failure, then parse and draw. The return value is true only when loading succeeds and
        /// DrawLabel also returns true.
        /// </summary>
        private bool Load(Enumerations.LoadBy loadBy, string path, byte[] data)
        {
            this.LoadBy = loadBy;

            bool tLoaded;

            if(this.LabelDataLoading != null)
                this.LabelDataLoading(this, new EventArgs());

            // Everything from a previous load is cleared before validation, so a failed load
            // leaves an empty viewer rather than the old label.
            this.PrintableList.Clear();

            this.DefinitionList.Clear();

            this.FilePath = null;
            this.FileContentByteArray = null;
            this.CurrentEncoding = null;
            this.FileContentString = null;
            this.FileContentUTF8String = null;

            Error = null;

            switch (this.LoadBy)  
            {
                case Enumerations.LoadBy.File:

                    if (String.IsNullOrEmpty(path))
                    {
                        this.Error = new Exception("The label file path is null or empty");
                        tLoaded = false;
                        break;
                    }

                    if (!File.Exists(path))
                    {
                        this.Error = new Exception("The label file not exist");
                        tLoaded = false;
                        break;
                    }

                    try
                    {
                        this.FilePath = path;

                        using (FileStream tFileStream = File.OpenRead(this.FilePath))
                        {
                            data = new byte[tFileStream.Length];

                            // Only this one Read call fills the buffer; its return count is not
                            // checked.
                            tFileStream.Read(data, 0, Convert.ToInt32(tFileStream.Length));

                            this.FileContentByteArray = data;

                            // Code page 1252 maps every byte to one character, so
                            // FileContentString is as long as the data.
                            this.CurrentEncoding = Encoding.GetEncoding(1252);

                            this.FileContentString = this.CurrentEncoding.GetString(data, 0, Convert.ToInt32(tFileStream.Length));

                            this.FileContentUTF8String = Encoding.UTF8.GetString(data, 0, Convert.ToInt32(tFileStream.Length));
                        }

                        Error = null;

                        tLoaded = true;
                    }
                    catch(Exception ex)
                    {
                        this.Error = ex;
                        tLoaded = false;
                    }
                    break;

                case Enumerations.LoadBy.ByteArray:

                    if (data == null)
                    {
                        this.Error = new Exception("The label byte array data is null");
                        tLoaded = false;
                        break;
                    }

                    try
                    {
                        this.FilePath = null;

                        this.FileContentByteArray = data;

                        this.CurrentEncoding = Encoding.GetEncoding(1252);

                        this.FileContentString = this.CurrentEncoding.GetString(data, 0, data.Length);

                        this.FileContentUTF8String = Encoding.UTF8.GetString(data, 0, data.Length);

                        Error = null;

                        tLoaded = true;
                    }
                    catch (Exception ex)
                    {
                        this.Error = ex;
                        tLoaded = false;
                    }
                    break;

                default:

                    {
                        tLoaded = false;
                        this.Error = new Exception("The load type is not valid");
                        break;
                    }
            }

            // Raised after every load attempt, whether it succeeded or failed; handlers must check
            // Error or the Load result.
            if (this.LabelDataLoaded != null)
                this.LabelDataLoaded(this, new EventArgs());

            if (!tLoaded)
            {
                if (this.LabelError != null)
                    this.LabelError(this, new EventArgs());
                return false;
            }

            try
            {
                if (this.LabelDataParsing != null)
                    this.LabelDataParsing(this, new EventArgs());

                // The parser receives the whole viewer, and DrawLabel below relies on LabelSize
                // and OriginalSize being nonzero by the time parsing ends.
                LabelContentFactory.ParseFileContent(this);

                if (this.LabelDataParsed != null)
                    this.LabelDataParsed(this, new EventArgs());

                return this.DrawLabel();
            }
            catch (Exception ex)
            {
                this.Error = ex;
                if (this.LabelError != null)
                    this.LabelError(this, new EventArgs());
                return false;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            bool needRefresh = false;

            // An exact hit with no tolerance is tried first, so an element directly under the
            // cursor wins over a nearby one.
            IPrintableElement tSelectedElement = this.GetSelectedElement(e.X, e.Y, 0, ref needRefresh);

            // The tolerance pass runs only when the exact pass found nothing. The exact pass has
            // already deselected everything, so this pass only picks a new selection.
            if (this.MarginToleranceSelector != 0 && tSelectedElement == null)
            {
                tSelectedElement = this.GetSelectedElement(e.X, e.Y, this.MarginToleranceSelector, ref needRefresh);
            }

            // Selection changes need only a repaint, because highlights are drawn in OnPaint and
            // not baked into LabelView.
            if (needRefresh)
            {
                this.Refresh();
            }

            // Raised for every click, even when no element was hit and the element argument is
            // null.
            if (this.LabelElementClicked != null)
                this.LabelElementClicked(this, new LabelElementClickedEventArgs(tSelectedElement, e.X, e.Y));

            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                if (this.LabelView == null)
                    return;

                if (this.LabelSize.Width == 0)
                    return;

                if (this.LabelSize.Height == 0)
                    return;

                if (this.OriginalSize.Width == 0)
                    return;

                if (this.OriginalSize.Height == 0)
                    return;

                if (this.LabelPainting != null)
                    this.LabelPainting(this, new EventArgs());

                //Draw the label

                e.Graphics.DrawImage(
                    this.LabelView,
                    e.ClipRectangle, e.ClipRectangle,
                    GraphicsUnit.Pixel);




                List<IPrintableElement> tSelectedPrintableElementList = this.PrintableList;

                //Draw the selected element
                foreach (IPrintableElement tSelectedPrintableElement in tSelectedPrintableElementList.Where(element => element.Selected))
                {
                    tSelectedPrintableElement.DrawSelected(e.Graphics);
                }

                if (this.LabelPainted != null)
                    this.LabelPainted(this, new EventArgs());
            }
            catch (Exception ex)
            {
                this.Error = ex;
                if (this.LabelError != null)
                    this.LabelError(this, new EventArgs());
            }
            finally
            {
                // Runs on the early returns too, so Paint handlers attached to the panel still
                // fire when nothing is drawn.
                base.OnPaint(e);
            }
        }

        private void SetSelectedColor(Color value)
        {
            if (this.selectedColor == value)
                return;

            this.selectedColor = value;
        }

        private void SetZoomFactor(double value)
        {
            if (this.zoomFactor == value)
                return;

            // Values of 0 or less and of 10 or more are ignored silently, which keeps the scale in
            // the open range from 0 to 10.
            if (value <= 0.0 || value >= 10.0)
                return;

            this.zoomFactor = value;

            // The size is truncated to whole pixels. For example, with OriginalSize 400 x 300, a
            // hypothetical ResolutionFactor of 2 and zoom 1.5, the result is 1200 x 900.
            this.LabelSize = new Size((int)(this.OriginalSize.Width * PrintableBase.ResolutionFactor * value), (int)(this.OriginalSize.Height * PrintableBase.ResolutionFactor * value));

            // The panel resizes to the bitmap, so the whole label stays reachable at any zoom.
            this.ClientSize = this.LabelSize;

            this.DrawLabel();
        }

        /// <summary>
        /// Draws a grid over graphics. Lines are placed every xSpacing and ySpacing original units
        /// and scaled by ResolutionFactor and ZoomFactor, and each line is numbered with three
        /// digits, so 5 prints as "005".
        /// </summary>
        private void WriteReferenceLines(
            Graphics graphics, Size size,
            int xSpacing,
            Color xColorLine,
            Color xColorNumber,
            int ySpacing,
            Color yColorLine,
            Color yColorNumber)
        {
            int tWidth = size.Width;
            int tHeight = size.Height;

            for (int i = 0; i < tWidth; i += xSpacing)
            {
                int x = (int)(i * PrintableBase.ResolutionFactor * this.ZoomFactor);
                int y = 0;
                int x2 = x;
                int y2 = (int)(tHeight * PrintableBase.ResolutionFactor * this.ZoomFactor);

                graphics.DrawLine(new Pen(xColorLine), x, y, x2, y2);

                using (SolidBrush tBackgroundBrush = new SolidBrush(xColorNumber))
                {
                    // The column number is shifted left and down by 10 units scaled by zoom, which
                    // places it beside its line near the top edge.
                    x = x - (int)(10.0 * this.ZoomFactor);
                    y = (int)(10.0 * this.ZoomFactor);
                    graphics.DrawString(
                        i.ToString("000"),
                        new Font("Arial", (int)(10.0 * this.ZoomFactor), FontStyle.Bold),
                        tBackgroundBrush, x, y,
                        new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip));
                }
            }

            for (int i = 0; i < tHeight; i += ySpacing)
            {
                int x = 0;
                int y = (int)(i * PrintableBase.ResolutionFactor * this.ZoomFactor);
                int x2 = (int)(tWidth * PrintableBase.ResolutionFactor * this.ZoomFactor);
                int y2 = y;

                graphics.DrawLine(new Pen(yColorLine), x, y, x2, y2);

                using (SolidBrush tBackgroundBrush = new SolidBrush(yColorNumber))
                {
                    x = 10;
                    // The row number sits at a fixed 10 pixels from the left and is raised by 5
                    // zoomed units so it straddles its line.
                    y = y - (int)(5.0 * this.ZoomFactor);

                    graphics.DrawString(
                        i.ToString("000"),
                        new Font("Arial", (int)(10.0 * this.ZoomFactor), FontStyle.Bold),
                        tBackgroundBrush, x, y,
                        new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip));
                }
            }
        }

        #endregion
    }
}
