/*
 * Turns a comma-separated element definition into a barcode image that a label editor can place,
 * draw and select. The constructor parses position, rotation, symbology, narrow-line width, ratio
 * and height, and creates a PrintableText for the human-readable caption. CalculateElement then
 * takes the caption from that text object and renders the bars with a per-type generator: sbcun
 * for the linear codes, sbcrss for the RSS14 variants, ZintNet for DataMatrix, or a drawn
 * placeholder. It then joins the caption beneath, computes Bounds, and rotates and optionally
 * inverts the result into BarcodeTextImage. Generators can replace the displayed caption through
 * CaptionWithCheckDigits, and Draw calls CalculateElement before each paint.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using sbcun;
using sbcrss;
using ZintNet;

namespace Dalbebex.Galledex.WYSWYGControls.Printables
{
    public class PrintableBarcode : PrintableBase
    {
        #region Enumerations

        /// <summary>
        /// Symbologies are selected by the numeric code at the BarcodeType position of the property
        /// string. The constructor's cast does not validate, so a code outside 1–15 reaches the
        /// placeholder branch of GetBarcodeBitmap. The numeric order is relied on: the constructor
        /// turns the text line off for every value from RSS14Omnidirectional (10) upward.
        /// </summary>
        public enum BarcodeTypes
        {
            CodeEAN13 = 1,
            CodeEAN8 = 2,
            CodeUPC = 3,
            Code128 = 4,
            CodeISBN = 5,
            Code93 = 6,
            Code39 = 7,
            Interleaved2Of5 = 8,
            CodeDun14 = 9,
            /// <summary>
            /// Codes 10 to 14 reach GetRSS14 through one wrapper each. Omnidirectional, Truncated,
            /// Limited, Stacked and StackedOmnidirectional pass start modes 0, 1, 2, 3 and 4 in
            /// that order.
            /// </summary>
            RSS14Omnidirectional = 10,
            RSS14Truncated = 11,
            RSS14Limited = 12,
            RSS14Stacked = 13,
            RSS14StackedOmnidirectional = 14,
            /// <summary>
            /// This is the only type rendered with ZintNet. It also gets a wider gap, its own
            /// bounds offsets and a GS1 switch elsewhere in the class.
            /// </summary>
            DataMatrix = 15,

        }

        private enum BarcodeElementProperties
        {
            LocationX,
            LocationY,
            PrintDirection,
            FontType,
            TextBelow,
            CharacterAttribute,
            BarcodeType,
            NarrowLine,
            Ratio,
            /// <summary>
            /// Height is the last index (9), so the string needs at least ten fields or the
            /// constructor's indexing throws IndexOutOfRangeException.
            /// </summary>
            Height
        }

        #endregion

        #region Fields

        /// <summary>
        /// Every linear-code method sets this as the Serial of the sbcun generator it creates.
        /// </summary>
        public const string DLSoft_Serial_CEUniversal = "<DLSOFT-UNIVERSAL-SERIAL>";
        /// <summary>
        /// Only GetRSS14 uses this, as the SerialNo of its sbcrss generator; the ZintNet DataMatrix
        /// path does not read it.
        /// </summary>
        public const string DLSoft_Serial_CEDataMatrix = "<DLSOFT-DATAMATRIX-SERIAL>";

        #endregion

        #region Constructors

        /// <summary>
        /// Parses the definition and prepares the caption object without rendering anything, so
        /// Bounds and BarcodeTextImage stay unset until CalculateElement runs. The data argument
        /// becomes the caption text, while content and contentArray are only stored. A non-numeric
        /// field makes int.Parse or float.Parse throw FormatException, and a null properties string
        /// fails before any property is assigned.
        /// </summary>
        public PrintableBarcode(LabelViewer parent, string properties, string data, string content, byte[] contentArray)
        {
            Content = content;
            ContentArray = contentArray;
            ElementCodeType = Enumerations.ElementCodeTypes.B;

            // Fields are not trimmed after splitting. int.Parse allows leading and trailing white
            // space by default, so "10, 20" still parses.
            var props = properties.Split(',');
            //Configure Barcode propeties
            var height = int.Parse(props[(int)BarcodeElementProperties.Height]);
            var locationX = int.Parse(props[(int)BarcodeElementProperties.LocationX]);
            var locationY = int.Parse(props[(int)BarcodeElementProperties.LocationY]);
            // The stored direction counts quarter turns from 1, and subtracting one and
            // multiplying by 90 gives degrees before the cast. So 1 gives 0, 2 gives 90, 3 gives
            // 180 and 4 gives 270.
            var printDir = (Enumerations.PrintDirections)((int.Parse(props[(int)BarcodeElementProperties.PrintDirection]) - 1) * 90);
            var letterType = int.Parse(props[(int)BarcodeElementProperties.FontType]);
            // Both flags are on only for the exact value 1; any other number, including 2, means
            // off.
            var textBelow = int.Parse(props[(int)BarcodeElementProperties.TextBelow]) == 1;
            var reverse = int.Parse(props[(int)BarcodeElementProperties.CharacterAttribute]) == 1;
            var type = int.Parse(props[(int)BarcodeElementProperties.BarcodeType]);
            var narrowLine = int.Parse(props[(int)BarcodeElementProperties.NarrowLine]);
            // A fixed en-US culture makes the ratio parse with a period as decimal separator on
            // any machine. Under a culture that uses a comma for decimals, "2.5" would otherwise
            // be read differently.
            var culture = CultureInfo.CreateSpecificCulture("en-US");
            var ratio = float.Parse(props[(int)BarcodeElementProperties.Ratio], culture);

            //Set Values
            Parent = parent;
            Height = height;
            BarcodeType = (BarcodeTypes)type;
            Reverse = reverse;
            LetterType = letterType;
            // Text below is forced off for codes 10 and up, which covers the RSS14 types,
            // DataMatrix and any larger undefined code. This relies on BarcodeType being assigned
            // on the line before.
            TextBelow = (BarcodeType >= BarcodeTypes.RSS14Omnidirectional ? false : textBelow);
            NarrowLine = narrowLine;
            Ratio = ratio;
            PrintDirection = printDir;
            // Location is kept in unscaled label units; CalculateBounds multiplies it by
            // ZoomFactor and ResolutionFactor on every pass.
            Location = new Point(locationX, locationY);

            //Configure PrintableTextBelow
            var textHeight = NarrowLine * 1.6f;
            PrintableTextBelow = new PrintableText(Parent, Location, Enumerations.PrintDirections.Degree0, LetterType, textHeight, 1, false, data);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the barcode text image.
        /// </summary>
        /// <value>The barcode text image.</value>
        public Bitmap BarcodeTextImage { get; private set; }


        /// <summary>
        /// Gets the type of the barcode.
        /// </summary>
        /// <value>The type of the barcode.</value>
        public BarcodeTypes BarcodeType { get; private set; }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption { get; private set; }

        /// <summary>
        /// Gets the caption with check digits.
        /// </summary>
        /// <value>The caption with check digits.</value>
        public string CaptionWithCheckDigits { get; private set; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; private set;}

        /// <summary>
        /// Gets the type of the letter.
        /// </summary>
        /// <value>The type of the letter.</value>
        public int LetterType { get; private set; }

        /// <summary>
        /// Gets the width of the narrow line.
        /// </summary>
        /// <value>The width of the narrow line.</value>
        public int NarrowLine { get; private set; }

        /// <summary>
        /// Gets the printable text below.
        /// </summary>
        /// <value>The printable text below.</value>
        public PrintableText PrintableTextBelow { get; set; }

        /// <summary>
        /// Gets the ratio.
        /// </summary>
        /// <value>The ratio.</value>
        public float Ratio { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PrintableBarcode"/> is reverse.
        /// </summary>
        /// <value><c>true</c> if reverse; otherwise, <c>false</c>.</value>
        public bool Reverse { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is text below.
        /// </summary>
        /// <value><c>true</c> if this instance is text below; otherwise, <c>false</c>.</value>
        public bool TextBelow { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Calculates the bounds.
        /// </summary>
        /// <param name="barcodeImage">The barcode image.</param>
        /// <param name="textImage">The text image.</param>
        /// <param name="barcodeTextImage">The barcode text image.</param>
        private Rectangle CalculateBounds(Size barcodeImage, Size textImage, Size barcodeTextImage)
        {
            // Computes the on-screen rectangle of the final image from the unrotated bar, text and
            // joined sizes. Location is scaled by ZoomFactor times ResolutionFactor and then
            // shifted by the bar or text size depending on direction; DataMatrix skips the
            // bar-size shifts. Width and height are swapped for 90 and 270 degrees because the
            // image is rotated only after this call. Example at 0 degrees for Code128: Location
            // (100, 200), zoom 1, resolution 2, bars 150×60 and joined image 150×80 give x 200, y
            // 400 − 60 = 340, size 150×80.
            int retX, retY;
            var dir = PrintDirection;
            if (dir <= Enumerations.PrintDirections.Degree90)
            {
                if (dir != Enumerations.PrintDirections.Degree0)
                {
                    if (dir == Enumerations.PrintDirections.Degree90)
                    {
                        // At 90 degrees, x moves left by the text image height when TextBelow is
                        // set, and y is the plain scaled location.
                        retX = (int)(Location.X * ZoomFactor * ResolutionFactor) - (TextBelow ? textImage.Height : 0);
                        retY = (int)(Location.Y * ZoomFactor * ResolutionFactor);
                        // Each branch re-reads the direction and dispatches again. The only effect
                        // of this inner check is choosing swapped dimensions (90, 270) or
                        // unswapped ones (0 and anything else).
                        dir = PrintDirection;
                        if (dir <= Enumerations.PrintDirections.Degree90)
                        {
                            if (dir != 0)
                            {
                                if (dir == Enumerations.PrintDirections.Degree90)
                                {
                                    return new Rectangle(retX, retY, barcodeTextImage.Height, barcodeTextImage.Width);
                                }                                
                            }
                        }
                        else
                        {
                            if (dir != Enumerations.PrintDirections.Degree180)
                            {
                                if (dir == Enumerations.PrintDirections.Degree270)
                                {
                                    return new Rectangle(retX, retY, barcodeTextImage.Height, barcodeTextImage.Width);
                                }
                            }                           
                        }
                        return new Rectangle(retX, retY, barcodeTextImage.Width, barcodeTextImage.Height);
                    }
                }
            }
            else
            {
                if (dir == Enumerations.PrintDirections.Degree180)
                {
                    // At 180 degrees, x moves left by the bar width and y moves up by the text
                    // height. DataMatrix keeps the scaled x, and its text offset is zero because
                    // the constructor forces TextBelow off for it.
                    retX = (BarcodeType == BarcodeTypes.DataMatrix ?
                        (int)(Location.X * ZoomFactor * ResolutionFactor) :
                        (int)(Location.X * ZoomFactor * ResolutionFactor) - barcodeImage.Width);
                    retY = (int)(Location.Y * ZoomFactor * ResolutionFactor) - (TextBelow ? textImage.Height : 0);
                    dir = PrintDirection;
                    if (dir <= Enumerations.PrintDirections.Degree90)
                    {
                        if (dir != 0)
                        {
                            if (dir == Enumerations.PrintDirections.Degree90)
                            {
                                return new Rectangle(retX, retY, barcodeTextImage.Height, barcodeTextImage.Width);
                            }                              
                        }
                    }
                    else
                    {
                        if (dir != Enumerations.PrintDirections.Degree180)
                        {
                            if (dir == Enumerations.PrintDirections.Degree270)
                            {
                                return new Rectangle(retX, retY, barcodeTextImage.Height, barcodeTextImage.Width);
                            }  
                        }
                    }
                    return new Rectangle(retX, retY, barcodeTextImage.Width, barcodeTextImage.Height);
                }
                else
                {
                    if (dir == Enumerations.PrintDirections.Degree270)
                    {
                        // At 270 degrees, x moves left by the bar image height and y moves up by
                        // the bar image width; DataMatrix again keeps the scaled point.
                        retX = (BarcodeType == BarcodeTypes.DataMatrix ?
                            (int)(Location.X * ZoomFactor * ResolutionFactor) :
                            (int)(Location.X * ZoomFactor * ResolutionFactor) - barcodeImage.Height);
                        retY = (BarcodeType == BarcodeTypes.DataMatrix ?
                            (int)(Location.Y * ZoomFactor * ResolutionFactor) :
                            (int)(Location.Y * ZoomFactor * ResolutionFactor) - barcodeImage.Width);
                        dir = PrintDirection;
                        if (dir <= Enumerations.PrintDirections.Degree90)
                        {
                            if (dir != 0)
                            {
                                if (dir == Enumerations.PrintDirections.Degree90)
                                {
                                    return new Rectangle(retX, retY, barcodeTextImage.Height, barcodeTextImage.Width);
                                }
                            }
                        }
                        else
                        {
                            if (dir != Enumerations.PrintDirections.Degree180)
                            {
                                if (dir == Enumerations.PrintDirections.Degree270)
                                {
                                    return new Rectangle(retX, retY, barcodeTextImage.Height, barcodeTextImage.Width);
                                }
                            }
                        }
                        return new Rectangle(retX, retY, barcodeTextImage.Width, barcodeTextImage.Height);
                    }
                }
            }
            // This is reached for 0 degrees and for any direction not matched above. y moves up by
            // the bar height, so the definition's point marks the bottom edge of the bars and the
            // caption hangs below it.
            retX = (int)(Location.X * ZoomFactor * ResolutionFactor);
            retY = (BarcodeType == BarcodeTypes.DataMatrix ?
                (int)(Location.Y * ZoomFactor * ResolutionFactor) :
                (int)(Location.Y * ZoomFactor * ResolutionFactor) - barcodeImage.Height);
            dir = PrintDirection;
            if (dir <= Enumerations.PrintDirections.Degree90)
            {
                if (dir != 0)
                {
                    if (dir == Enumerations.PrintDirections.Degree90)
                    {
                        return new Rectangle(retX, retY, barcodeTextImage.Height, barcodeTextImage.Width);
                    }
                }
            }
            else
            {
                if (dir != Enumerations.PrintDirections.Degree180)
                {
                    if (dir == Enumerations.PrintDirections.Degree270)
                    {
                        return new Rectangle(retX, retY, barcodeTextImage.Height, barcodeTextImage.Width);
                    }
                } 
            }
        return new Rectangle(retX, retY, barcodeTextImage.Width, barcodeTextImage.Height);
        }

        /// <summary>
        /// Calculates the element.
        /// </summary>
        public sealed override void CalculateElement()
        {
            // Rebuilds the image in a fixed order: caption text, bars, gap and alignment, joined
            // image, bounds, then rotation and inversion. Without a caption object nothing is
            // computed, and Bounds and BarcodeTextImage keep their previous values.
            if (PrintableTextBelow != null)
            {   
                // After an earlier pass the caption object holds the check-digit text. It is reset
                // to the plain Caption first, so CalculateText and the generator below start from
                // the undecorated value instead of feeding check digits back in.
                if (CaptionWithCheckDigits != null)
                {
                    PrintableTextBelow.SetText(Caption);
                }
                PrintableTextBelow.CalculateText();
                // Caption is reloaded from the caption object on every pass, which also undoes the
                // prefix stripping that GetCode128 applies to Caption.
                Caption = PrintableTextBelow.Text;
                // Generators read Caption and may set CaptionWithCheckDigits, so this call must
                // follow the reload above and precede the SetText below.
                var barcode = GetBarcodeBitmap(BarcodeType);
                // A null bitmap ends the pass, keeping the previous image and bounds.
                if (barcode == null) return;

                int gap;
                if (BarcodeType == BarcodeTypes.DataMatrix)
                {
                    gap = (int)(3 * ZoomFactor * NarrowLine * ResolutionFactor);    
                }
                else
                {
                    gap = (int)(1 * ZoomFactor * NarrowLine * ResolutionFactor);
                }

                // Captions for Code93, UPC, EAN8 and EAN13 are justified across the bars; every
                // other type is left-aligned.
                Enumerations.HorizontalAlign hAlign;
                switch (BarcodeType)
                {
                    case BarcodeTypes.Code93:
                    case BarcodeTypes.CodeUPC:
                    case BarcodeTypes.CodeEAN8:
                    case BarcodeTypes.CodeEAN13:
                        hAlign = Enumerations.HorizontalAlign.Justify;
                        break;
                    default:
                        hAlign = Enumerations.HorizontalAlign.Left;
                        break;
                }

                // When a generator produced a check-digit version, it replaces the caption only
                // for display. CalculateElement on the text object then renders TextImage from
                // that version.
                if (CaptionWithCheckDigits != null)
                {
                    PrintableTextBelow.SetText(CaptionWithCheckDigits);
                }
                PrintableTextBelow.CalculateElement();
                
                var text = PrintableTextBelow.TextImage;
                // Passing null instead of the text image leaves the caption out of the joined
                // image when TextBelow is off.
                var barcodeTextImage = PrintableBase.ConcatImages(barcode, TextBelow ? text : null, gap, hAlign);
                // If joining yields nothing, the bars are released and the previous
                // BarcodeTextImage and Bounds remain.
                if (barcodeTextImage == null) { barcode.Dispose(); return; }
                var barcodeImageSize = barcode.Size;
                var textImageSize = TextBelow ? text.Size : new Size(0, 0);
                // Bounds must be computed from the unrotated sizes before rotation, because
                // CalculateBounds does its own width and height swap for quarter turns.
                Bounds = this.CalculateBounds(barcodeImageSize, textImageSize, barcodeTextImage.Size);
                Size = Bounds.Size;

                // Each step disposes its input through using once the transformed copy exists;
                // rotation comes before inversion.
                using (var concatImage = barcodeTextImage) barcodeTextImage = PrintableBase.RotateImage(concatImage, PrintDirection);
                if (Reverse) using (var rotatedImage = barcodeTextImage) barcodeTextImage = PrintableBase.ReverseImage(rotatedImage);
                // Draw recomputes on every paint, so the previous pass's bitmap is disposed here
                // before being replaced rather than left behind once per paint.
                if (BarcodeTextImage != null) BarcodeTextImage.Dispose();
                BarcodeTextImage = barcodeTextImage;
                // The bars are freed unless a helper passed back that very bitmap as the final
                // image.
                if (!ReferenceEquals(barcode, barcodeTextImage)) barcode.Dispose();
            }
        }


        /// <summary>
        /// Draws the specified gx.
        /// </summary>
        /// <param name="gx">The gx.</param>
        public override void Draw(Graphics gx)
        {
            // The element is recomputed on every paint, so bars, caption and bounds follow the
            // current zoom and resolution. An exception from a generator passes straight out of
            // Draw.
            CalculateElement();
            var attribute = new System.Drawing.Imaging.ImageAttributes();
            if (!Reverse)
            {
                // Unless the image is reversed, white is keyed out so label content underneath
                // shows through the background. A reversed image keeps its white, so the inverted
                // area stays visible.
                attribute.SetColorKey(Color.White, Color.White); 
            }
            // The whole bitmap is drawn into Bounds and stretched if their sizes differ.
            gx.DrawImage(BarcodeTextImage, this.Bounds, 0, 0, BarcodeTextImage.Width, BarcodeTextImage.Height, GraphicsUnit.Pixel, attribute);
            attribute.Dispose();
        }

        /// <summary>
        /// Draws the selected.
        /// </summary>
        /// <param name="gx">The gx.</param>
        public override void DrawSelected(Graphics gx)
        {
            // Only the selection frame is drawn here: a 2-pixel pen in the parent's selection
            // colour outlines Bounds.
            if (!this.Selected) return;
            using (Pen pen = new Pen(Parent.SelectedColor, 2))
            {
                gx.DrawRectangle(pen, Bounds);
            }
        }

        /// <summary>
        /// Gets the barcode bitmap.
        /// </summary>
        /// <param name="barcodeType">Type of the barcode.</param>
        /// <returns></returns>
        private Bitmap GetBarcodeBitmap(BarcodeTypes barcodeType)
        {
            // Dispatches on the type. Each generator reads Caption and may update
            // CaptionWithCheckDigits as a side effect. An enum value with no case, such as a
            // parsed 0 or 16, returns the placeholder image instead of throwing.
            switch (barcodeType)
            {
                case BarcodeTypes.CodeEAN13:
                    return GetCodeEAN13();

                case BarcodeTypes.CodeEAN8:
                    return GetCodeEAN8();

                case BarcodeTypes.CodeUPC:
                    return GetCodeUPC();

                case BarcodeTypes.Code128:
                    return GetCode128();

                case BarcodeTypes.CodeISBN:
                    return GetCodeISBN();

                case BarcodeTypes.Code93:
                    return GetCode93();

                case BarcodeTypes.Code39:
                    return GetCode39();

                case BarcodeTypes.Interleaved2Of5:
                    return GetInterleaved2Of5();

                case BarcodeTypes.CodeDun14:
                    return GetCodeDUN14();

                case BarcodeTypes.RSS14Omnidirectional:
                    return GetRSS14Omnidirectional();

                case BarcodeTypes.RSS14Truncated:
                    return GetRSS14Truncated();

                case BarcodeTypes.RSS14Limited:
                    return GetRSS14Limited();

                case BarcodeTypes.RSS14Stacked:
                    return GetRSS14Stacked();

                case BarcodeTypes.RSS14StackedOmnidirectional:
                    return GetRSS14StackedOmnidirectional();

                case BarcodeTypes.DataMatrix:
                    return GetDataMatrix();

                default:
                    return GetNotImplementedBarcode(barcodeType);
            }
        }

        /// <summary>
        /// Gets the Code 128 barcode.
        /// </summary>
        private Bitmap GetCode128()
        {
            // Like every sbcun method in this class, this renders twice. A first pass on a
            // throw-away 1×1 bitmap lets the generator compute ImageWidth, ImageHeight and
            // String2, and a second pass draws into a bitmap of exactly that size. The first-pass
            // height is Height scaled by zoom and resolution, then truncated, so 50 × 1.25 × 1 =
            // 62.5 becomes 62. The module width Xunit uses zoom and NarrowLine but not
            // ResolutionFactor.
            var generator = new sbcun.sbcun {Serial = DLSoft_Serial_CEUniversal};
            //UCC/EAN 128 Code128(ASCII - 0xc2 0x86)
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(Caption);
            // The caption is re-encoded in code page 1252 and checked for the two leading bytes
            // named above. A caption made of only those two bytes does not count as flagged,
            // because at least one data byte must follow.
            bool dataHasEan128Flag = bytes.Length > 2 &&
                     bytes[0] == 0xc2 &&
                     bytes[1] == 0x86;
            if (dataHasEan128Flag)
            {
                // The flag bytes are stripped from Caption, and the result is also used as the
                // displayed text. This lasts only until the next CalculateElement reloads Caption
                // from the caption object.
                Caption = Encoding.GetEncoding(1252).GetString(bytes, 2, bytes.Length - 2);
                CaptionWithCheckDigits = Caption;
            }

            generator.Caption = Caption;
            // Flagged data selects the generator's UCC-128 type; any other caption uses its
            // unspecified type.
            generator.CodeType = dataHasEan128Flag ? sbcun.sbcun.bCode.bCodeUcc128 : sbcun.sbcun.bCode.bCodeUnspecified;
            generator.AutoCheckdigit = true;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();
            // Unlike the other types, this compares String2 against generator.Caption, which for
            // flagged data is the stripped caption.
            if ((generator.Caption.CompareTo(generator.String2) != 0))
            {
                CaptionWithCheckDigits = generator.String2;
            }    
             
            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            // If the second draw throws, both the bitmap and the generator are disposed and the
            // exception is rethrown unchanged.
            try
            {
                using (var graph = Graphics.FromImage(bitmap))
                {
                    float yUnit2d = (float)generator.ImageHeight;
                    generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
                }
            }
            catch
            {
                bitmap.Dispose();
                generator.Dispose();
                throw;
            }
            // Any Status other than "OK" after the second pass discards the bitmap and throws an
            // exception naming the type, for example "Code128 : Barcode Generation Error." The
            // other sbcun methods end with the same check.
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }

        /// <summary>
        /// Gets the Code 39 barcode.
        /// </summary>
        private Bitmap GetCode39()
        {
            // Standard Code 39 is rendered with the same two passes. AutoCheckdigit is left at the
            // generator's default and String2 is not read, so CaptionWithCheckDigits stays null
            // for this element.
            var generator = new sbcun.sbcun {Serial = DLSoft_Serial_CEUniversal};
            //Code 3 of 9
            generator.CodeType = sbcun.sbcun.bCode.bCode39Std;
            generator.Caption = Caption;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();

            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            using (var graph = Graphics.FromImage(bitmap))
            {
                float yUnit2d = (float)generator.ImageHeight;
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
            }
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }

        /// <summary>
        /// Gets the Code 93 barcode.
        /// </summary>
        private Bitmap GetCode93()
        {
            //Code 93;
            var generator = new sbcun.sbcun { Serial = DLSoft_Serial_CEUniversal };
            // Code 93 is rendered with automatic check digits. As with Code 39, String2 is not
            // read, so CaptionWithCheckDigits stays null and the caption shows the plain text.
            generator.CodeType = sbcun.sbcun.bCode.bCode93;
            generator.Caption = Caption;
            generator.AutoCheckdigit = true;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();

            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            using (var graph = Graphics.FromImage(bitmap))
            {
                float yUnit2d = (float)generator.ImageHeight;
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
            }
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }

        /// <summary>
        /// Codes the DUN14.
        /// </summary>
        /// <returns></returns>
        private Bitmap GetCodeDUN14()
        {
            // Uses the generator's ITF-14 type. If String2, read after the first pass, differs
            // from Caption, it becomes the displayed caption.
            var generator = new sbcun.sbcun { Serial = DLSoft_Serial_CEUniversal };
            generator.CodeType = sbcun.sbcun.bCode.bCodeItf14;
            generator.Caption = Caption;
            generator.AutoCheckdigit = true;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();
            if ((Caption.CompareTo(generator.String2) != 0))
            {
                CaptionWithCheckDigits = generator.String2;
            }

            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            using (var graph = Graphics.FromImage(bitmap))
            {
                float yUnit2d = (float)generator.ImageHeight;
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
            }
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }


        /// <summary>
        /// Codes the EAN13.
        /// </summary>
        private Bitmap GetCodeEAN13()
        {
            // EAN-13 goes through the generator's JAN13 type, with the same two passes, String2
            // comparison and status check as GetCodeDUN14.
            var generator = new sbcun.sbcun { Serial = DLSoft_Serial_CEUniversal };
            generator.CodeType = sbcun.sbcun.bCode.bCodeJAN13;
            generator.Caption = Caption;
            generator.AutoCheckdigit = true;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();
            if ((Caption.CompareTo(generator.String2) != 0))
            {
                CaptionWithCheckDigits = generator.String2;
            }


            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            using (var graph = Graphics.FromImage(bitmap))
            {
                float yUnit2d = (float)generator.ImageHeight;
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
            }
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }

        /// <summary>
        /// Codes the ean8.
        /// </summary>
        private Bitmap GetCodeEAN8()
        {
            var generator = new sbcun.sbcun { Serial = DLSoft_Serial_CEUniversal };
            // EAN-8 goes through the generator's JAN8 type, following the same pattern as
            // GetCodeEAN13.
            generator.CodeType = sbcun.sbcun.bCode.bCodeJAN8;
            generator.Caption = Caption;
            generator.AutoCheckdigit = true;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();
            if ((Caption.CompareTo(generator.String2) != 0))
            {
                CaptionWithCheckDigits = generator.String2;
            }


            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            using (var graph = Graphics.FromImage(bitmap))
            {
                float yUnit2d = (float)generator.ImageHeight;
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
            }
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }

        /// <summary>
        /// Codes the ISBN.
        /// </summary>
        private Bitmap GetCodeISBN()
        {
            // A caption starting with 978 or 979 is rewritten before encoding: the three-character
            // prefix is dropped and "/" plus everything from index 12 is appended, so
            // "9781234567897" becomes "1234567897/7". Such a caption needs at least 12 characters
            // or Substring throws; any other caption passes through unchanged.
            var generator = new sbcun.sbcun { Serial = DLSoft_Serial_CEUniversal };
            generator.CodeType = sbcun.sbcun.bCode.bCodeISBN;

            //extract isbn from ean-13 
            generator.Caption = Caption.StartsWith("978") || Caption.StartsWith("979") ? Caption.Substring(3, Caption.Length-3) + "/" + Caption.Substring(12, Caption.Length-12) : Caption;
            generator.AutoCheckdigit = true;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();
            // The original Caption, not the rewritten text, is compared with String2, so the
            // displayed caption becomes String2 whenever the two differ.
            if ((Caption.CompareTo(generator.String2) != 0))
            {
                CaptionWithCheckDigits = generator.String2;
            }

            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            using (var graph = Graphics.FromImage(bitmap))
            {
                float yUnit2d = (float)generator.ImageHeight;
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
            }
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }

        /// <summary>
        /// Codes the UPC.
        /// </summary>
        private Bitmap GetCodeUPC()
        {
            // UPC-A follows the same pattern as GetCodeEAN13, using the generator's UPCA type.
            var generator = new sbcun.sbcun { Serial = DLSoft_Serial_CEUniversal };
            generator.CodeType = sbcun.sbcun.bCode.bCodeUPCA;
            generator.Caption = Caption;
            generator.AutoCheckdigit = true;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();
            if ((Caption.CompareTo(generator.String2) != 0))
            {
                CaptionWithCheckDigits = generator.String2;
            }


            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            using (var graph = Graphics.FromImage(bitmap))
            {
                float yUnit2d = (float)generator.ImageHeight;
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
            }
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }

        /// <summary>
        /// Gets the Data Matrix barcode.
        /// </summary>
        private Bitmap GetDataMatrix()
        {
            int linearH = (int)(this.Height * ZoomFactor * ResolutionFactor);
            int elementXDimension = (int)(4 * ZoomFactor * NarrowLine);


            var barcode = new ZintNet.ZintNetLib();
            barcode.Multiplier = 1.0f;
            barcode.TextMargin = 0;
            barcode.BarcodeColor = Color.Black;
            barcode.BarcodeTextColor = Color.Black;
            var font = new Font("Arial", 10, FontStyle.Regular);
            barcode.Font = font;
            barcode.Rotation = ZintNet.Rotation.Degree0;
            barcode.BarcodeHeight = linearH;
            // ZintNet's text is off because any caption comes from PrintableTextBelow, and the
            // constructor already turns TextBelow off for DataMatrix.
            barcode.TextVisible = false;
            barcode.ElementXDimension = elementXDimension * 0.264583F;


            // The square stays linearH by linearH whatever size the symbol turns out to be, so
            // Height sets the area available to it; anything drawn past linearH falls outside the
            // bitmap.
            var bitmap = new Bitmap(linearH, linearH);
            using (var graph = Graphics.FromImage(bitmap))
            {
                graph.Clear(Color.White);
                var caption = "";
                // A caption whose first character has code 232 switches ZintNet to GS1 mode, and
                // that character is removed before encoding. Any other caption, including an empty
                // one, is encoded as-is in standard mode. The ordinal comparison keeps culture
                // rules out of the match.
                if (!Caption.StartsWith(((char)232).ToString(), StringComparison.Ordinal))
                {
                    caption = Caption;
                    barcode.EncodingMode =  EncodingMode.Standard;
                }
                else
                {
                    barcode.EncodingMode = EncodingMode.GS1;
                    caption = Caption.Substring(1, Caption.Length - 1);
                }

                try
                {
                    // Only ZintNet's own exception is translated: the font is released and the
                    // original message is appended on a new line after the type name.
                    barcode.CreateBarcode(ZintNet.Symbology.DataMatrix, caption);
                    var size = barcode.SymbolSize(graph);
                    barcode.DrawBarcode(graph, new PointF((0.0f), (0.0F)));
                }
                catch (ZintNetDLLException ex)
                {
                    font.Dispose();
                    throw new Exception(String.Format("{0} : Barcode Generation Error." + Environment.NewLine + ex.Message, BarcodeType));
                }
            }

            // The bitmap goes back to CalculateElement, which disposes it once the joined image is
            // built.
            font.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Gets the Interleaved 2 of 5 barcode.
        /// </summary>
        /// <returns></returns>
        private Bitmap GetInterleaved2Of5()
        {
            //Interleaved 2 of 5
            var generator = new sbcun.sbcun { Serial = DLSoft_Serial_CEUniversal };
            // Uses the generator's bC2OfNIS type with automatic check digits, following the same
            // two-pass, String2 and status pattern as the other sbcun methods.
            generator.CodeType = sbcun.sbcun.bCode.bC2OfNIS;
            generator.Caption = Caption;
            generator.AutoCheckdigit = true;
            generator.BearerSize = 0;
            generator.BothBearers = true;
            generator.BarRatio = Ratio;
            generator.MarginSize = 0;
            generator.Xunit = 1.0f * (float)ZoomFactor * NarrowLine;
            var bitmap = new Bitmap(1, 1);
            float yUnit1d = (float)(int)(((double)this.Height) * ZoomFactor * ResolutionFactor);
            using (var graph = Graphics.FromImage(bitmap))
            {
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit1d);
            }
            bitmap.Dispose();
            if ((Caption.CompareTo(generator.String2) != 0))
            {
                CaptionWithCheckDigits = generator.String2;
            }

            bitmap = new Bitmap(generator.ImageWidth, generator.ImageHeight);
            using (var graph = Graphics.FromImage(bitmap))
            {
                float yUnit2d = (float)generator.ImageHeight;
                generator.Barcode(graph, 0.0f, 0.0f, 0.0f, yUnit2d);
            }
            var hasErrors = generator.Status.CompareTo("OK") != 0;
            generator.Dispose();
            if (hasErrors)
            {
                bitmap.Dispose();
                throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
            }
            return bitmap;
        }

        /// <summary>
        /// Gets a placeholder image for a barcode type that is not implemented.
        /// </summary>
        private Bitmap GetNotImplementedBarcode(BarcodeTypes barcodeType)
        {
            // The placeholder is a crossed box with the type name, drawn as a square whose side is
            // the scaled Height; Height 40 at zoom 1 and resolution 2 gives 80×80.
            var image = new Bitmap((int)(this.Height * ZoomFactor * ResolutionFactor), (int)(this.Height * ZoomFactor * ResolutionFactor));
            // Pen width is 2 × zoom rounded to the nearest integer (zoom 1.5 gives 3). The frame
            // is inset by half of it so the thick stroke stays inside the bitmap.
            var offset = (int)((2) * (this.ZoomFactor) + 0.5);
            var x = offset / 2;
            var y = offset / 2;
            var width = image.Width - offset - 1;
            var height = image.Height - offset - 1;
            // The first diagonal runs from a quarter of the frame size to the frame's far corner;
            // the second runs from near the bottom-left to near the top-right of the square.
            var cx1 = width / 4;
            var cy1 = height / 4;
            var cx2 = width;
            var cy2 = height;
            var cx3 = offset / 2;
            var cy3 = image.Width - offset - 1;
            var cx4 = image.Height - offset - 1;
            var cy4 = offset / 2;
            using (Graphics graph = Graphics.FromImage(image))
            {
                graph.Clear(Color.White);
                using (Pen pen = new Pen(Color.Black, offset))
                using (var font = new Font("Tahoma", 10 * (float)ZoomFactor, FontStyle.Bold))
                using (var brush = new SolidBrush(Color.Black))
                using (var format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip))
                {
                    graph.DrawRectangle(pen, x, y, width, height);
                    graph.DrawLine(pen, cx1, cy1, cx2, cy2);
                    graph.DrawLine(pen, cx3, cy3, cx4, cy4);
                    // The label comes from the enum's name, so an undefined value prints as its
                    // number.
                    graph.DrawString(barcodeType.ToString(), font, brush,
                        5, 5, format);
                }
            }
            return image;
        }

        /// <summary>
        /// Rss14s the specified start mode.
        /// </summary>
        /// <param name="startMode">The start mode.</param>
        private Bitmap GetRSS14(int startMode)
        {
            // Start modes 0 to 6 are handed to the sbcrss generator; any other value gets the
            // placeholder. The wrappers below use 0 to 4.
            Bitmap image;
            if (startMode < 0 || startMode > 6)
            {
                image = GetNotImplementedBarcode(BarcodeType);
            }
            else
            {
                //GS1 Databar
                var generator = new sbcrss.sbcrss { SerialNo = DLSoft_Serial_CEDataMatrix };
                generator.Caption = Caption;
                generator.Flag = true;
                generator.PairsPerRow = 1;
                generator.Reduction = 0;
                generator.Xunit = (float)(NarrowLine * ZoomFactor); 
                generator.Ymultiplier = (float)(this.Height * ZoomFactor * ResolutionFactor) / generator.Xunit;
                generator.StartMode = startMode;
                // A throw-away first pass on a 1-pixel-wide bitmap of the target height obtains
                // ImageWidth, ImageHeight and String2 before the real bitmap is allocated.
                var bitmap = new Bitmap(1, (int)(this.Height * ZoomFactor * ResolutionFactor));
                using (var graph = Graphics.FromImage(bitmap))
                {
                    generator.Barcode(graph, 0.0f, 0.0f);
                }
                bitmap.Dispose();
                // A failing first pass returns the placeholder instead of throwing, unlike a
                // failure in the second pass below.
                if (generator.Status.CompareTo("OK") != 0)
                {
                    // The DataBar component could not draw (not available): show the placeholder.
                    generator.Dispose();
                    return GetNotImplementedBarcode(BarcodeType);
                }

                if (Caption.CompareTo(generator.String2) != 0)
                {
                    CaptionWithCheckDigits = generator.String2;
                }

                // The reported size can be fractional and is rounded to the nearest pixel by
                // adding 0.5 before truncating, so 120.6 becomes 121.
                bitmap = new Bitmap((int)(generator.ImageWidth + 0.5f), (int)(generator.ImageHeight + 0.5f));
                using (var graph = Graphics.FromImage(bitmap))
                {
                    generator.Barcode(graph, 0.0f, 0.0f);
                }
                // A failure at this stage throws the same exception as the linear methods.
                var hasErrors = generator.Status.CompareTo("OK") != 0;
                generator.Dispose();
                if (hasErrors)
                {
                    bitmap.Dispose();
                    throw new Exception(String.Format("{0} : Barcode Generation Error.", BarcodeType));
                }
                image = bitmap;
            }
            return image;
        }

        /// <summary>
        /// Rss14s the limited.
        /// </summary>
        /// <returns></returns>
        private Bitmap GetRSS14Limited()
        {
            // RSS14 Limited uses start mode 2.
            return GetRSS14(2);
        }

        /// <summary>
        /// Rss14s the omnidirectional.
        /// </summary>
        /// <returns></returns>
        private Bitmap GetRSS14Omnidirectional()
        {
            // RSS14 Omnidirectional uses start mode 0.
            return GetRSS14(0);
        }

        /// <summary>
        /// Rss14s the stacked.
        /// </summary>
        /// <returns></returns>
        private Bitmap GetRSS14Stacked()
        {
            // RSS14 Stacked uses start mode 3.
            return GetRSS14(3);
        }

        /// <summary>
        /// Rss14s the stacked omnidirectional.
        /// </summary>
        /// <returns></returns>
        private Bitmap GetRSS14StackedOmnidirectional()
        {
            // RSS14 Stacked Omnidirectional uses start mode 4.
            return GetRSS14(4);
        }

        /// <summary>
        /// Rss14s the truncated.
        /// </summary>
        /// <returns></returns>
        private Bitmap GetRSS14Truncated()
        {
            // RSS14 Truncated uses start mode 1.
            return GetRSS14(1);
        }

        #endregion
    }
}
