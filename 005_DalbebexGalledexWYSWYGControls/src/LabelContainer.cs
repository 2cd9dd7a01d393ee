/*
 * Shows one label inside a WinForms panel. A LabelViewer sits inside a border panel, and the
 * border panel is the only child added to the container. Load and Clear pass through to the viewer
 * and show or hide the border. The viewer's Resize event keeps the border panel sized to the
 * viewer plus borderWidth on every side. OnPaint places the border panel according to Align and
 * the predicted scrollbar state. The Stretch methods compute a zoom factor from the viewer's
 * OriginalSize and write it back to the viewer. Every event the viewer raises is re-raised from
 * this control. The constructor must build both child panels before any property setter runs,
 * because the setters use them directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dalbebex.Galledex.WYSWYGControls.Definitions;
using Dalbebex.Galledex.WYSWYGControls.Printables;

namespace Dalbebex.Galledex.WYSWYGControls
{
    public class LabelContainer : Panel
    {
        #region Delegates

        // Delegates used to define our custom events

        // Label click event
        public delegate void LabelElementClickedEventHandler(object sender, LabelElementClickedEventArgs e);

        #endregion

        #region Fields

        /// <summary>
        /// Backing value for Align. SetAlign changes it only when the new value differs, and then
        /// invalidates the control so OnPaint can move the border panel.
        /// </summary>
        private Enumerations.Align align;
        /// <summary>
        /// Gap between the border panel's edge and the viewer on each side. It starts at 0 and
        /// never goes negative, because SetBorderWidth ignores negative values.
        /// </summary>
        private int borderWidth;
        /// <summary>
        /// Coloured frame that holds the viewer. It is hidden until a Load succeeds and hidden
        /// again by Clear. Its size is kept at the viewer size plus twice borderWidth.
        /// </summary>
        private Panel labelBorder;
        /// <summary>
        /// The viewer does the loading, parsing and drawing. This control only positions it and
        /// forwards its events and properties.
        /// </summary>
        private LabelViewer labelViewer;

        #endregion

        #region Lifecycle

        public LabelContainer()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Zoom that makes the scaled label width fill the control width minus both borders. For
        /// example, with a scaled width of 500, a control width of 520 and BorderWidth 10, the zoom
        /// is (520 - 20) / 500 = 1.0. With AutoScroll on, the scaled height plus borders may exceed
        /// the control height. A vertical scrollbar would then appear, so 13 more pixels of width
        /// are subtracted before dividing.
        /// </summary>
        private double CalculateZoomFactorToStrechHorizontalMode()
        {
            // Get the original Label size
            var imageWidth = OriginalSize.Width * PrintableBase.ResolutionFactor;
            var imageHeight = OriginalSize.Height * PrintableBase.ResolutionFactor;

            // Calculate zoom factor to stretch horizontal
            var controlWidth = this.Size.Width;
            var calculatedZoom = (controlWidth - BorderWidth * 2) / imageWidth;

            // Stretch check
            var result = this.AutoScroll
                             ? ((int) (imageHeight * calculatedZoom) + BorderWidth*2 > this.Size.Height)
                                   ? (this.Size.Width - BorderWidth*2 - 13)/imageWidth
                                   : calculatedZoom
                             : calculatedZoom;

            // Return the result
            return result;
        }

        /// <summary>
        /// Mirror of the horizontal calculation. The zoom fits the scaled height into the control
        /// height minus both borders. If the resulting width would overflow under AutoScroll, 13
        /// pixels of height are held back for the horizontal scrollbar.
        /// </summary>
        private double CalculateZoomFactorToStrechVerticalMode()
        {
            // Get the original Label size
            var imageWidth = OriginalSize.Width * PrintableBase.ResolutionFactor;
            var imageHeight = OriginalSize.Height * PrintableBase.ResolutionFactor;

            // Calculate zoom factor to stretch vertical
            var controlHeight = this.Size.Height;
            var calculatedZoom = (controlHeight - BorderWidth * 2) / imageHeight;

            // Stretch check
            var result = this.AutoScroll
                             ? ((int) (imageWidth * calculatedZoom) + BorderWidth*2 > this.Size.Width)
                                   ? (this.Size.Height - BorderWidth*2 - 13)/imageHeight
                                   : calculatedZoom
                             : calculatedZoom;

            // Return the result
            return result;
        }

        /// <summary>
        ///   Clears the control.
        /// </summary>
        public void Clear()
        {
            // Returns the control to its state before any load: the viewer is emptied and the
            // border frame is hidden.
            this.labelViewer.Clear();
            this.labelBorder.Visible = false;
        }

        /// <summary>
        /// Default look: a 530 x 300 white label with a black border on a gray background.
        /// </summary>
        private void InitializeComponent()
        {
            Size labelSize = new Size(530, 300);
            this.InitializeComponent(Color.White, labelSize, Color.Black, Color.Gray);
        }

        /// <summary>
        /// Builds the two child panels. borderWidth is still 0 here, so the viewer starts at (0,0)
        /// and the border panel is exactly the viewer's size. The border starts hidden until a
        /// successful Load. Align is set through its property, so the control is invalidated once.
        /// Every viewer event is wired to a forwarding handler. The viewer's Resize event is hooked
        /// so the border panel follows later size changes. Layout resumes with false, so no layout
        /// pass is forced at this point.
        /// </summary>
        private void InitializeComponent(Color labelColor, Size labelSize, Color borderColor, Color backgroundColor)
        {
            // Suspend layout while initializing control
            this.SuspendLayout();

            // Create a new control to display the label itself

            this.labelViewer = new LabelViewer
                              {
                                  AutoScroll = false,
                                  BackColor = labelColor,
                                  Location = new Point(this.borderWidth, this.borderWidth),
                                  Name = "labelViewer",
                                  Size = labelSize,
                                  Visible = true
                              };



            // Create a new border control
            this.labelBorder = new Panel
                              {
                                  AutoScroll = false,
                                  BackColor = borderColor,
                                  Location = new Point(0, 0),
                                  Name = "labelBorder",
                                  Visible = false,
                                  Size =
                                      new Size(labelViewer.Size.Width + this.borderWidth*2,
                                               labelViewer.Size.Height + this.borderWidth*2)
                              };


            // Add the control to border control
            labelBorder.Controls.Add(this.labelViewer);

            // Set the backcolor of the control
            this.BackColor = backgroundColor;

            // Set align property

            this.Align = Enumerations.Align.TopLeft;

            // Add controls
            this.Controls.Add(this.labelBorder);

            // Subscribe control events

            labelViewer.LabelElementClicked += OnLabelElementClicked;
            labelViewer.LabelDataLoading += this.OnLabelDataLoading;
            labelViewer.LabelDataLoaded += this.OnLabelDataLoaded;
            labelViewer.LabelDataParsing += this.OnLabelDataParsing;
            labelViewer.LabelDataParsed += this.OnLabelDataParsed;
            labelViewer.LabelDrawing += this.OnLabelDrawing;
            labelViewer.LabelDrawed += this.OnLabelDrawed;
            labelViewer.LabelPainting += this.OnLabelPainting;
            labelViewer.LabelPainted += this.OnLabelPainted;
            labelViewer.LabelError += this.OnLabelError;


            labelViewer.Resize += OnLabelViewerResize;
            // Resume layout while initializing control
            this.ResumeLayout(false);
        }

        /// <summary>
        ///   Loads the label from the specified path
        /// </summary>
        /// <param name = "path">The path where located the loadable content</param>
        /// <returns>YES if load success otherwise NO</returns>
        public bool Load(string path)
        {
            // The border is shown only when the viewer reports success. A failed load leaves the
            // border's visibility as it was, so a border made visible by an earlier successful
            // load stays visible.
            bool returnValue = labelViewer.Load(path);

            if (returnValue)
            {
                this.labelBorder.Visible = true;
            }

            return returnValue;
        }

        /// <summary>
        ///   Loads the label from the specified byte array
        /// </summary>
        /// <param name = "data">The content that represents the label</param>
        /// <returns>YES if load success otherwise NO</returns>
        public bool Load(byte[] data)
        {
            // Same rule as the path overload: only a true result from the viewer makes the border
            // visible.
            bool returnValue = labelViewer.Load(data);

            if (returnValue)
            {
                this.labelBorder.Visible = true;
            }

            return returnValue;
        }

        /// <summary>
        /// This and the handlers below re-raise the viewer's event with the viewer's sender and
        /// args unchanged, so subscribers see the viewer, not this control, as the sender. The null
        /// check skips raising when nobody has subscribed.
        /// </summary>
        private void OnLabelDataLoaded(object sender, EventArgs e)
        {
            if (LabelDataLoaded != null)
            {
                LabelDataLoaded(sender, e);
            }
        }

        /// <summary>
        /// Forwards the loading notification unchanged.
        /// </summary>
        private void OnLabelDataLoading(object sender, EventArgs e)
        {
            if (LabelDataLoading != null)
            {
                LabelDataLoading(sender, e);
            }
        }

        /// <summary>
        /// Forwards the parsed notification unchanged.
        /// </summary>
        private void OnLabelDataParsed(object sender, EventArgs e)
        {
            if (LabelDataParsed != null)
            {
                LabelDataParsed(sender, e);
            }
        }

        /// <summary>
        /// Forwards the parsing notification unchanged.
        /// </summary>
        private void OnLabelDataParsing(object sender, EventArgs e)
        {
            if (LabelDataParsing != null)
            {
                LabelDataParsing(sender, e);
            }
        }

        /// <summary>
        /// Forwards the drawn notification unchanged.
        /// </summary>
        private void OnLabelDrawed(object sender, EventArgs e)
        {
            if (LabelDrawed != null)
            {
                LabelDrawed(sender, e);
            }
        }

        /// <summary>
        /// Forwards the drawing notification unchanged.
        /// </summary>
        private void OnLabelDrawing(object sender, EventArgs e)
        {
            if (LabelDrawing != null)
            {
                LabelDrawing(sender, e);
            }

        }

        /// <summary>
        /// Passes the viewer's clicked-element args straight through, so X and Y are whatever the
        /// viewer put in them.
        /// </summary>
        private void OnLabelElementClicked(object sender, LabelElementClickedEventArgs e)
        {
            if (LabelElementClicked != null)
            {
                LabelElementClicked(sender, e);
            }

        }

        /// <summary>
        /// Forwards the error notification. The exception itself is read through the Error
        /// property.
        /// </summary>
        private void OnLabelError(object sender, EventArgs e)
        {
            if (LabelError != null)
            {
                LabelError(sender, e);
            }
        }

        /// <summary>
        /// Forwards the painted notification unchanged.
        /// </summary>
        private void OnLabelPainted(object sender, EventArgs e)
        {
            if (LabelPainted != null)
            {
                LabelPainted(sender, e);
            }
        }

        /// <summary>
        /// Forwards the painting notification unchanged.
        /// </summary>
        private void OnLabelPainting(object sender, EventArgs e)
        {
            if (LabelPainting != null)
            {
                LabelPainting(sender, e);
            }

        }

        /// <summary>
        /// Keeps the frame around the viewer after any viewer resize. The viewer is put back at
        /// (borderWidth, borderWidth) if it moved, and the border panel is resized to match. For
        /// example, a 530 x 300 viewer with borderWidth 5 needs a 540 x 310 border panel.
        /// </summary>
        private void OnLabelViewerResize(object sender, EventArgs e)
        {
            // Check position - use correct
            if (labelViewer.Location.X != borderWidth || labelViewer.Location.Y != borderWidth)
            {
                this.labelViewer.Location = new Point(borderWidth, borderWidth);
            }

            // Check if we need to resize the border control
            var labelBorderWidth = this.labelViewer.Size.Width + this.borderWidth*2;
            var labelBorderHeight = this.labelViewer.Size.Height + this.borderWidth*2;

            // The border panel is resized and invalidated only on a real size change, so an
            // unchanged size causes no redraw.
            if (labelBorder.Size.Width != labelBorderWidth || labelBorder.Size.Height != labelBorderHeight)
            {
                this.labelBorder.Size = new Size(labelBorderWidth, labelBorderHeight);
                this.labelBorder.Invalidate();
            }
        }

        /// <summary>
        /// Recomputes the border panel's position on every paint. Any exception during positioning
        /// is swallowed. base.OnPaint runs in the finally block, so normal painting always happens.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Determine scrollbars
                var horizontalScrollbarIsVisible = false;
                var verticalScrollbarIsVisible = false;

                // Predicts which scrollbars AutoScroll will show. One bar takes 13 pixels from the
                // other axis, so a bar can appear even when the content fits that axis. For
                // example, with a 400 x 300 control and a 450 x 295 border, the width overflows
                // and the horizontal bar shows. The height then exceeds 300 - 13 = 287, so the
                // vertical bar shows as well.
                if (AutoScroll)
                {
                    if (labelBorder.Size.Height > this.Size.Height)
                    {
                        verticalScrollbarIsVisible = true;
                    }
                    else if (labelBorder.Size.Width > this.Size.Width)
                    {
                        verticalScrollbarIsVisible = labelBorder.Size.Height > this.Size.Height - 13;
                    }

                    if (labelBorder.Size.Width > this.Size.Width)
                    {
                        horizontalScrollbarIsVisible = true;
                    }
                    else if (labelBorder.Size.Height > this.Size.Height)
                    {
                        horizontalScrollbarIsVisible = labelBorder.Size.Width > this.Size.Width - 13;
                    }
                }

                // Horizontal alignment
                 var horizontalIsHardAligned = this.AutoScroll ? !horizontalScrollbarIsVisible && !verticalScrollbarIsVisible : true;
                // True when AutoScroll is off or no scrollbar is predicted. In that case the
                // border is placed purely by the Align offsets. Otherwise it follows
                // AutoScrollPosition, which is negative once scrolled. The vertical switch below
                // uses the same flag.
                var parentScrollbarHor = 0;
                var parentScrollbarVer = 0;

                switch (this.Align)
                {
                    // Left alignment is x = 0, unless scrolling is active and the view has
                    // scrolled right, in which case x follows the scroll position.
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.TopLeft:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.MiddleLeft:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.BottomLeft:
                        {
                            // Left
                            parentScrollbarHor = !horizontalIsHardAligned ? this.AutoScrollPosition.X < 0 ? this.AutoScrollPosition.X : 0 : 0;
                            break;
                        }
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.TopCenter:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.MiddleCenter:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.BottomCenter:
                        {
                            // Center
                            if (horizontalIsHardAligned)
                            {
                                // Centers with half-up rounding. A 600-wide control and a 541-wide
                                // border give 59 / 2 + 0.5 = 30. The cast truncates toward zero,
                                // so negative gaps round toward zero.
                                parentScrollbarHor = (int)((this.Size.Width - labelBorder.Size.Width) / 2d + 0.5);
                            }
                            else if (!verticalScrollbarIsVisible)
                            {
                                // Only a horizontal bar is predicted. While the view is
                                // unscrolled, the centred offset is computed and then 13 is
                                // subtracted.
                                parentScrollbarHor = this.AutoScrollPosition.X < 0 ? this.AutoScrollPosition.X : (int)((this.Size.Width - labelBorder.Size.Width) / 2d + 0.5) - 13;
                            }
                            else
                            {
                                // Both bars are predicted, so the border is pinned to the scroll
                                // origin or follows the scroll position.
                                parentScrollbarHor = this.AutoScrollPosition.X < 0 ? this.AutoScrollPosition.X : 0; ;
                            }

                            break;
                        }
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.TopRight:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.MiddleRight:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.BottomRight:
                        {
                            // Right
                            if (horizontalIsHardAligned)
                            {
                                // Puts the border's right edge flush with the control's right
                                // edge. With AutoScroll off and a wider border, the offset becomes
                                // negative and the left side is cut off.
                                parentScrollbarHor = this.Size.Width - labelBorder.Size.Width;
                            }
                            else if (!verticalScrollbarIsVisible)
                            {
                                // Right-aligns as above, but 13 is subtracted while the view is
                                // unscrolled.
                                parentScrollbarHor = this.AutoScrollPosition.X < 0 ? this.AutoScrollPosition.X : this.Size.Width - labelBorder.Size.Width - 13;
                            }
                            else
                            {
                                parentScrollbarHor = this.AutoScrollPosition.X < 0 ? this.AutoScrollPosition.X : 0; ;
                            }

                            break;
                        }
                }

                // Vertical alignment
                switch (this.Align)
                {
                    // Top alignment mirrors left alignment: y = 0 unless scrolling is active and
                    // the view has scrolled down.
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.TopLeft:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.TopCenter:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.TopRight:
                        {
                            // Top
                            parentScrollbarVer = !horizontalIsHardAligned ? this.AutoScrollPosition.Y < 0 ? this.AutoScrollPosition.Y : 0 : 0;
                            break;
                        }
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.MiddleLeft:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.MiddleCenter:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.MiddleRight:
                        {
                            // Middle
                            if (horizontalIsHardAligned)
                            {
                                
                                // Vertical centring uses the same half-up rounding as horizontal
                                // centring.
                                parentScrollbarVer = (int)((this.Size.Height - labelBorder.Size.Height) / 2d + 0.5);
                            }
                            else if (!horizontalScrollbarIsVisible)
                            {
                                // Only the vertical bar is predicted. While unscrolled, the
                                // centred offset is computed and then 13 is subtracted.
                                parentScrollbarVer = this.AutoScrollPosition.Y < 0 ? this.AutoScrollPosition.Y :(int)((this.Size.Height - labelBorder.Size.Height) / 2d + 0.5) - 13;
                            }
                            else
                            {
                                parentScrollbarVer = this.AutoScrollPosition.Y < 0 ? this.AutoScrollPosition.Y : 0; ;
                            }

                            break;
                        }
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.BottomLeft:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.BottomCenter:
                    case Dalbebex.Galledex.WYSWYGControls.Enumerations.Align.BottomRight:
                        {
                            // Bottom
                            if (horizontalIsHardAligned)
                            {
                                // Puts the border's bottom edge flush with the control's bottom
                                // edge. This is negative when the border is taller.
                                parentScrollbarVer = this.Size.Height - labelBorder.Size.Height;
                            }
                            else if (!horizontalScrollbarIsVisible)
                            {
                                // Bottom-aligns, but 13 is subtracted while the view is
                                // unscrolled.
                                parentScrollbarVer = this.AutoScrollPosition.Y < 0 ? this.AutoScrollPosition.Y :this.Size.Height - labelBorder.Size.Height - 13;
                            }
                            else
                            {
                                parentScrollbarVer = this.AutoScrollPosition.Y < 0 ? this.AutoScrollPosition.Y : 0; ;
                            }

                            break;
                        }
                }

                // Applies the computed position. It runs on every paint, so it assigns only when
                // the position actually changes.
                this.SetLabelBorderLocation(parentScrollbarHor, parentScrollbarVer);
            }
            catch (Exception)
            {
            }
            finally
            {
                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Repeated values are ignored. A real change invalidates the control, and OnPaint
        /// repositions the border.
        /// </summary>
        private void SetAlign(Enumerations.Align value)
        {
            if (this.align == value)
            {
                return;
            }

            this.align = value;
            this.Invalidate();
        }

        /// <summary>
        /// Colours only the border panel. The viewer's and the container's backgrounds are left
        /// alone.
        /// </summary>
        private void SetBorderColor(Color value)
        {
            if (this.labelBorder.BackColor == value)
            {
                return;
            }

            this.labelBorder.BackColor = value;
        }

        /// <summary>
        /// Negative values are silently ignored and keep the old width. A valid value moves the
        /// viewer inside the frame and resizes the frame. The frame's own position is not
        /// recomputed until the next paint.
        /// </summary>
        private void SetBorderWidth(int value)
        {
            if (this.borderWidth == value)
            {
                return;
            }

            // Check value
            if (value < 0)
            {
                return;
            }

            this.borderWidth = value;

            // Set label position in control
            this.labelViewer.Location = new Point(this.borderWidth, this.borderWidth);

            // Set label border size
            this.labelBorder.Size = new Size(labelViewer.Size.Width + this.borderWidth*2,
                                             labelViewer.Size.Height + this.borderWidth*2);
        }

        /// <summary>
        /// Assigns Location only when x or y differs from the current position.
        /// </summary>
        private void SetLabelBorderLocation(int posX, int posY)
        {
            if (this.labelBorder.Location.X != posX || this.labelBorder.Location.Y != posY)
            {
                this.labelBorder.Location = new Point(posX, posY);
            }
        }

        /// <summary>
        /// Takes the smaller of the two fit zooms so the whole label fits in both directions. For
        /// example, a horizontal fit of 1.2 and a vertical fit of 0.8 give a zoom of 0.8.
        /// </summary>
        public void Stretch()
        {
            // Calculate zoom factors
            var horCalc = this.CalculateZoomFactorToStrechHorizontalMode();
            var verCalc = this.CalculateZoomFactorToStrechVerticalMode();

            // Set zoom factor
            labelViewer.ZoomFactor = horCalc > verCalc ? verCalc : horCalc;
        }

        /// <summary>
        /// Fits the width only. The height may then overflow and rely on scrolling.
        /// </summary>
        public void StretchHorizontal()
        {
            // Set zoom factor
            labelViewer.ZoomFactor = CalculateZoomFactorToStrechHorizontalMode();
        }

        /// <summary>
        /// Fits the height only. The width may then overflow.
        /// </summary>
        public void StretchVertical()
        {
            // Set zoom factor
            labelViewer.ZoomFactor = CalculateZoomFactorToStrechVerticalMode();
        }

        #endregion

        #region Properties and events

        /// <summary>
        ///   Indicates the alignment of the label
        /// </summary>
        [DefaultValue(Enumerations.Align.TopLeft)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Enumerations.Align Align
        {
            get
            {
                Enumerations.Align returnValue = this.align;
                return returnValue;
            }
            set { this.SetAlign(value); }
        }

        /// <summary>
        ///   Indicates the color of the border
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Color BorderColor
        {
            get
            {
                Color returnValue = this.labelBorder.BackColor;
                return returnValue;
            }
            set { this.SetBorderColor(value); }
        }

        /// <summary>
        ///   Indicates the width of the border
        /// </summary>
        [DefaultValue(0)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int BorderWidth
        {
            get
            {
                int returnValue = this.borderWidth;
                return returnValue;
            }
            // Goes through SetBorderWidth, so negative assignments have no effect.
            set { this.SetBorderWidth(value); }
        }

        /// <summary>
        ///   Gets the current encoding
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Encoding CurrentEncoding
        {
            // Read-only pass-through to the viewer, like the other Never-browsable properties
            // below.
            get { return labelViewer.CurrentEncoding; }
        }

        /// <summary>
        ///   Returns the definition list
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<IDefinitionElement> DefinitionList
        {
            get { return labelViewer.DefinitionList; }
        }

        /// <summary>
        ///   Indicates the error message
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Exception Error
        {
            get { return labelViewer.Error; }
        }

        /// <summary>
        ///   Gets the file as byte array
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] FileContentByteArray
        {
            get { return labelViewer.FileContentByteArray; }
        }

        /// <summary>
        ///   Gets the file content as string
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FileContentString
        {
            get { return labelViewer.FileContentString; }
        }

        /// <summary>
        ///   Returns the file path
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FilePath
        {
            get { return labelViewer.FilePath; }
        }

        /// <summary>
        ///   Gets the label size
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Size LabelSize
        {
            // This is the viewer's current control size. OriginalSize is the value the stretch
            // calculations scale.
            get { return labelViewer.Size; }
        }

        /// <summary>
        ///   Indicates the source type that loaded
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Enumerations.LoadBy LoadBy
        {
            get { return labelViewer.LoadBy; }
        }

        /// <summary>
        ///   Indicates the selection tolerance around label elements
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int MarginToleranceSelector
        {
            get
            {
                int returnValue = labelViewer.MarginToleranceSelector;
                return returnValue;
            }
            // Stored only on the viewer. This control keeps no copy of it.
            set { labelViewer.MarginToleranceSelector = value; }
        }

        /// <summary>
        ///   Returns the label original size
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Size OriginalSize
        {
            get { return labelViewer.OriginalSize; }
        }

        /// <summary>
        ///   Returns the printable list
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<IPrintableElement> PrintableList
        {
            get { return labelViewer.PrintableList; }
        }

        /// <summary>
        ///   Indicates the selection color around label elements
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Color SelectedColor
        {
            get
            {
                Color returnValue = labelViewer.SelectedColor;
                return returnValue;
            }
            set { labelViewer.SelectedColor = value; }
        }

        /// <summary>
        ///   Indicates the zoom factor
        /// </summary>
        [DefaultValue(1.0)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public double ZoomFactor
        {
            get
            {
                double returnValue = labelViewer.ZoomFactor;
                return returnValue;
            }
            // Stretch, StretchHorizontal and StretchVertical write this same viewer property, so
            // the latest assignment wins.
            set { labelViewer.ZoomFactor = value; }
        }

        // Label events
        public event EventHandler LabelDataLoaded;
        /// <summary>
        /// These events are raised only by the forwarding handlers above, each time the viewer
        /// raises its matching event.
        /// </summary>
        public event EventHandler LabelDataLoading;
        public event EventHandler LabelDataParsed;
        public event EventHandler LabelDataParsing;
        public event EventHandler LabelDrawed;
        public event EventHandler LabelDrawing;

        /// <summary>
        /// Uses the custom delegate, so handlers receive the clicked element and its coordinates.
        /// </summary>
        public event LabelElementClickedEventHandler LabelElementClicked;
        public event EventHandler LabelError;
        public event EventHandler LabelPainted;
        public event EventHandler LabelPainting;

        #endregion
    }

    #region Event helpers

    /// <summary>
    /// Carries the clicked printable element and the X and Y of the click. All three are set once
    /// in the constructor and are read-only from outside.
    /// </summary>
    public class LabelElementClickedEventArgs : EventArgs
    {
        #region Lifecycle

        public LabelElementClickedEventArgs(IPrintableElement element, int x, int y)
        {
            this.Element = element;
            this.X = x;
            this.Y = y;
        }

        #endregion

        #region Properties

        public IPrintableElement Element { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }

        #endregion
    }

    #endregion
}
