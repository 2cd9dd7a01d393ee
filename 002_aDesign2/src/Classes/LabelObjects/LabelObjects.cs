/*
 * Stand-in: the designer's text, image and shape objects, its document regions and date code properties
 * (the designer is not rebuilt). They hold what Document.LoadDocument reads; they do not draw.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrinterDriverDLL.Encoders;

namespace aDesign2.Classes.LabelObjects {
    /// <summary>
    /// A text object keeps its own Text apart from the text box built here. Later changes to Text
    /// reach InnerTextBox.Text only through SetObject.
    /// </summary>
    public class MyText : MyGraphicObject {
        public MyText(Font font, string text, RectangleF rectangle, bool isReadableLine) {
            InnerTextBox = new MyTextBox { Font = font, Text = text };
            Text = text;
            IsReadableLine = isReadableLine;
            // The bounds are stored as given. A negative width or height stays negative until
            // MyGraphicObject.Normalize moves the corner.
            SetRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public MyTextBox InnerTextBox { get; }
        public string Text { get; set; }
        public bool IsReadableLine { get; }
        public InternalFont InterFont { get; set; }
        public bool AutoCr { get; set; }
        public int AutoCr_Cnt { get; set; }
        public float LineDistance { get; set; }
        public string SourceBarcodeName { get; set; } = "";
        public int Kerning { get; set; }
        /// <summary>
        /// Starts at 100 unless a loader sets another value.
        /// </summary>
        public int WidthPercent { get; set; } = 100;
        public HorizontalAlignment Alignment { get; set; }

        /// <summary>The text box takes the object's text.</summary>
        public void SetObject() {
            InnerTextBox.Text = Text;
        }
    }

    /// <summary>The text box a text object is edited in, with its font size in points.</summary>
    public class MyTextBox : TextBox {
        public float FontSize { get; set; }
    }

    /// <summary>A barcode's readable line as an object of its own.</summary>
    public class FreeBCodeLine : MyText {
        /// <summary>
        /// The readable line copies the given text's font (from its inner box), its text and its
        /// bounds. For example, a text at X=10, Y=5, W=40, H=8 gives new RectangleF(10, 5, 40, 8).
        /// It keeps the text's Name, and it records the barcode both by reference and by name.
        /// Other settings of the given text, such as InterFont, Alignment or Angle, are not copied
        /// and keep their defaults.
        /// </summary>
        public FreeBCodeLine(MyBarcode barcode, MyText text)
            : base(text.InnerTextBox.Font, text.Text, new RectangleF(text.X, text.Y, text.Width, text.Height), true) {
            Barcode = barcode;
            Name = text.Name;
            SourceBarcodeName = barcode.Name;
        }

        public MyBarcode Barcode { get; }
    }

    public class MyImage : MyGraphicObject {
        public enum GraphicResizeMode { KeepAspectRatio, Individual, Fixed }

        public MyImage() {
        }

        /// <summary>
        /// Sets only the image and its bounds. OrginalImage, the algorithm and the flip and resize
        /// settings keep their defaults until they are set.
        /// </summary>
        public MyImage(Image image, RectangleF rectangle, float zoomFactor) {
            Image = image;
            SetRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// Image has no setter, so it can only come through this constructor. The parameterless
        /// constructor leaves it null.
        /// </summary>
        public Image Image { get; }
        public Image OrginalImage { get; set; }
        public int SwallowValue { get; set; }
        public ImageAlgorithms.ImageConvertFactory.ImageAlgorithms Algorithm { get; set; }
        public bool FlippedVertikal { get; set; }
        public bool FlippedHorizontal { get; set; }
        public GraphicResizeMode ResizeMode { get; set; }
        public bool IsPDFImage { get; set; }
    }

    public class MyLinie : MyGraphicObject {
        /// <summary>
        /// The endpoints are kept apart from the base's X, Y, Width and Height, and nothing here
        /// keeps the two in step.
        /// </summary>
        public PointF StartPoint { get; set; }
        public PointF EndPoint { get; set; }
    }

    public class MyLinieOblique : MyLinie {
    }

    public class MyPencil : MyGraphicObject {
        /// <summary>
        /// The list is created once. AddPoint appends in call order and keeps duplicate points.
        /// </summary>
        public List<PointF> Points { get; } = new List<PointF>();

        public void AddPoint(PointF point) {
            Points.Add(point);
        }
    }

    public class MyRectangle : MyGraphicObject {
        public MyRectangle(float x, float y, float width, float height) {
            SetRectangle(x, y, width, height);
        }
    }

    public class MyInvert : MyRectangle {
        /// <summary>
        /// The bounds go through MyRectangle's constructor. IsInverted on the base is not set by
        /// this constructor.
        /// </summary>
        public MyInvert(float x, float y, float width, float height) : base(x, y, width, height) {
        }
    }

    public class MyRoundRectangle : MyGraphicObject {
        public MyRoundRectangle(RectangleF rectangle) {
            SetRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
    }

    public class MyCircleElipse : MyGraphicObject {
        public MyCircleElipse(RectangleF rectangle) {
            SetRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
    }

    public class MyPolygon : MyGraphicObject {
    }
}

namespace aDesign2.Classes.LabelObjects.Regions {
    public class DocumentRegion {
        /// <summary>
        /// Start and End are plain integers, and nothing here checks that Start is at most End.
        /// </summary>
        public int Start { get; set; }
        public int End { get; set; }
        public int RegionNumber { get; set; }
    }
}

namespace aDesign2.Classes.LabelObjects.Autocodes {
    /// <summary>One code property of a date field: a date part and the code that stands for it.</summary>
    public class DateProperty {
        /// <summary>
        /// DriverInterface.ConvertDateTimeSource casts every item of DSDateTime.CodeProperties to
        /// this type. Any other item in that ArrayList makes the cast throw InvalidCastException.
        /// </summary>
        public DateProperty(string name, string code) {
            Name = name;
            Code = code;
        }

        public string Name { get; }
        public string Code { get; }
    }
}
