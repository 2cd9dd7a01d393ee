/*
 * Loads label scripts into the WYSWYG preview and checks the drawn bitmap, the printable elements
 * and their bounds. Li builds an LI script from definition and element lines, Graphic builds a
 * binary image element, and Sample holds one line of each kind. Each test loads bytes or a file
 * into a fresh LabelContainer and inspects the LabelViewer nested inside it. Pixels are read with
 * GetPixel and dark areas counted with DarkPixels, while Read crops a barcode and decodes it with
 * ZXing, so the checks cover what is actually drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Dalbebex.Galledex.WYSWYGControls;
using Dalbebex.Galledex.WYSWYGControls.Printables;
using Xunit;
using ZXing;

namespace Tests.WYSWYGControls
{
    public class PreviewTests
    {
        // An LI label script as the printer and Labelparser's Rebuild give it: "<LI,name,size,fonts;settings;\r",
        // each line ended by "\r", then ">"; size counts the bytes from the fonts to the last "\r".
        static byte[] Li(string fonts, params object[] lines)
        {
            var body = new List<byte>(Encoding.UTF8.GetBytes(fonts + ";3,250,1000,0,0,0,0,1;\r"));
            foreach (var line in lines)
            {
                // Byte arrays such as Graphic output are added unchanged. Strings go in as UTF-8,
                // so a character above 127 takes more than one byte.
                body.AddRange(line as byte[] ?? Encoding.UTF8.GetBytes((string)line));
                body.Add((byte)'\r');
            }
            return Encoding.UTF8.GetBytes("<LI,Test," + body.Count + ",").Concat(body).Concat(new[] { (byte)'>' }).ToArray();
        }

        /// <summary>
        /// Builds a 60x40 red PNG as a G element. The length field counts the raw PNG bytes that
        /// follow, since the PNG signature itself holds a carriage return.
        /// </summary>
        static byte[] Graphic(int x, int y)
        {
            using (var picture = new Bitmap(60, 40))
            using (var stream = new MemoryStream())
            {
                using (var gx = Graphics.FromImage(picture)) gx.Clear(Color.Red);
                picture.Save(stream, ImageFormat.Png);
                var png = stream.ToArray();
                return Encoding.ASCII.GetBytes("G," + x + "," + y + ",1," + png.Length + ",").Concat(png).ToArray();
            }
        }

        /// <summary>
        /// Five definitions (A, N, C, D, K), a text for each, a barcode of the counter, a frame and
        /// a graphic. The counter starts at 7, so its text takes 00007 and the barcode reads 00008.
        /// </summary>
        static readonly object[] Sample =
        {
            "A,1,Lot,AB,C", "N,1,Qty,125,5,2", "C,1,2,7,1,100,5", "D,1,1,0,0,0,0,.;D:2,M:2,A:4", "K,1,0,S1,0,1440",
            "T,50,60,1,8,8,100,0;Lot [|A,1,0,0|]",
            "T,50,100,1,2,8,100,0;[|N,1,1,0|]",
            "T,50,140,1,2,8,100,0;[|C,1|]",
            "T,50,180,1,2,8,100,0;[|D,1|]",
            "T,50,220,1,2,8,100,0;[|K,1|]",
            "B,500,150,1,1,1,0,4,2,2.5,80;[|C,1|]",
            "L,10,240,1,3,980,230,0",
            Graphic(800, 230)
        };

        /// <summary>
        /// The viewer sits two levels down, as the first child of the container's first child
        /// control.
        /// </summary>
        static LabelViewer Viewer(LabelContainer container) => (LabelViewer)container.Controls[0].Controls[0];

        /// <summary>
        /// Returns the index-th printable of type T, in PrintableList order.
        /// </summary>
        static T Element<T>(LabelContainer container, int index = 0) => container.PrintableList.OfType<T>().ElementAt(index);

        static int DarkPixels(Bitmap image, Rectangle area)
        {
            // Clips the area to the image first so GetPixel never leaves the bitmap; a pixel with
            // brightness below 0.5 counts as dark.
            area.Intersect(new Rectangle(Point.Empty, image.Size));
            var count = 0;
            for (var y = area.Top; y < area.Bottom; y++)
                for (var x = area.Left; x < area.Right; x++)
                    if (image.GetPixel(x, y).GetBrightness() < 0.5f) count++;
            return count;
        }

        // Reads the label's barcode back from its bounds, with a quiet zone around them.
        static Result Read(LabelContainer container, BarcodeFormat format)
        {
            var view = Viewer(container).LabelView;
            var area = Element<PrintableBarcode>(container).Bounds;
            // ZXing gets a 16-pixel margin around the bounds, clipped to the view, and only the
            // expected format. Decode returns null when nothing is read, and the callers' ?.Text
            // turns that into a failed comparison.
            area.Inflate(16, 16);
            area.Intersect(new Rectangle(Point.Empty, view.Size));
            using (var crop = view.Clone(area, view.PixelFormat))
                return new BarcodeReader { Options = { TryHarder = true, PossibleFormats = new[] { format } } }.Decode(crop);
        }

        [Fact]
        public void LoadedBytesDrawTextFrameGraphicAndBarcode()
        {
            var container = new LabelContainer { ZoomFactor = 1.0 };

            Assert.True(container.Load(Li("DejaVu Sans", Sample)), container.Error?.ToString());

            var view = Viewer(container).LabelView;
            Assert.Null(container.Error);
            // A label of 1000 by 250 shows as 1200 by 300 at zoom 1, so label units scale by 1.2.
            Assert.Equal(new Size(1200, 300), view.Size);
            Assert.Equal(5, container.DefinitionList.Count);
            Assert.Equal("DejaVu Sans", Element<PrintableText>(container).FontName);
            var frame = Element<PrintableFrame>(container);
            // The frame's y of 240 is its lower edge: 240 x 1.2 = 288, and 288 - 276 = 12. Its
            // height is 230 x 1.2 = 276, its width 980 x 1.2 = 1176, and its x 10 x 1.2 = 12.
            Assert.Equal(new Rectangle(12, 12, 1176, 276), frame.Bounds);
            Assert.Equal(Color.Black.ToArgb(), view.GetPixel(12, 150).ToArgb());
            var graphic = Element<PrintableGraphic>(container);
            // Positions scale but the bitmap keeps its pixel size. The x is 800 x 1.2 = 960, the
            // lower edge 230 x 1.2 = 276, and the top 276 - 40 = 236.
            Assert.Equal(new Rectangle(960, 236, 60, 40), graphic.Bounds);
            Assert.Equal(Color.Red.ToArgb(), view.GetPixel(990, 256).ToArgb());
            // Each text must put more than 20 dark pixels inside its bounds, so an element that
            // lays out but draws nothing fails.
            Assert.All(container.PrintableList.OfType<PrintableText>(), text => Assert.True(DarkPixels(view, text.Bounds) > 20));
            Assert.Equal("00008", Read(container, BarcodeFormat.CODE_128)?.Text);

            // As LorbeLia's preview tab shows it: the container twice the label's size, stretched.
            container.Height = container.LabelSize.Height * 2;
            container.Width = container.LabelSize.Width * 2;
            container.Stretch();
            // The 2400 by 600 view doubles the 1200 by 300 one, so the graphic's red pixel at
            // (990, 256) moves to (1980, 512).
            Assert.Equal(new Size(2400, 600), Viewer(container).LabelView.Size);
            Assert.Equal(Color.Red.ToArgb(), Viewer(container).LabelView.GetPixel(1980, 512).ToArgb());
        }

        [Fact]
        public void MliLabelLoadsFromAFile()
        {
            var path = Path.GetTempFileName();
            try
            {
                // An MLI script gives its size as FORMAT_WIDTH and FORMAT_HEIGHT. Here 500 by 200
                // shows as 600 by 240, the same 1.2 scale as LI.
                File.WriteAllText(path, "<MLI Test,FORMAT_WIDTH=500,FORMAT_HEIGHT=200;L,10,190,1,2,480,180,0\r>", Encoding.ASCII);
                var container = new LabelContainer();

                Assert.True(container.Load(path), container.Error?.ToString());

                var view = Viewer(container).LabelView;
                Assert.Equal(Enumerations.PrinterType.MLI, Viewer(container).PrinterType);
                Assert.Equal(new Size(600, 240), view.Size);
                // The frame's left edge is at 10 x 1.2 = 12, and y 100 lies between its top at 12
                // and its lower edge at 190 x 1.2 = 228.
                Assert.Equal(Color.Black.ToArgb(), view.GetPixel(12, 100).ToArgb());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PlaceholdersResolveThroughTheDefinitions()
        {
            // DayOfWeek counts from 0 for Sunday, so this is the weekday numbered from 1, and K,1
            // is built with the day the test runs.
            var today = (int)DateTime.Now.DayOfWeek + 1;
            var container = new LabelContainer();
            container.Load(Li("", "A,1,Lot,AB,C", "N,1,Qty,125,5,2", "C,1,2,7,1,100,5", "D,1,1,0,0,0,0,.;D:2,M:2,A:4",
                "F,2,0,1,0,0,0,/;D:1,M:3,A:2;Exp,5,3,2024", "K,1," + today + ",S1,0,1440", "K,2,0,S2,-1,-1",
                "T,10,30,1,2,8,100,0;Lot [|A,1,1,0|]", "T,10,60,1,2,8,100,0;[|N,1,0,0|]", "T,10,90,1,2,8,100,0;[|C,1|]",
                "T,10,120,1,2,8,100,0;[|C,1|]", "T,10,150,1,2,8,100,0;[|D,1|]", "T,10,180,1,2,8,100,0;[|F,2|]",
                "T,10,210,1,2,8,100,0;[|K,1|] [|K,2|]", "T,10,240,1,2,8,100,0;[|K,2|]"));

            Assert.Null(container.Error);
            // Each reference advances a counter, so the two [|C,1|] texts give 00007 and 00008.
            // N,1 with 125 and 2 decimals gives 1.25, and D,1 gives tomorrow as dd.MM.yyyy, so
            // this check depends on the date of the run.
            Assert.Equal(new[] { "Lot Lot AB,C", "1.25", "00007", "00008", DateTime.Now.AddDays(1).ToString("dd.MM.yyyy"), "5/Apr/24", "MF", "K002" },
                container.PrintableList.OfType<PrintableText>().Select(t => t.Text));
            // The K,1 definition itself must still hold S1 after the texts are resolved.
            Assert.Equal("S1", container.DefinitionList.Single(d => d.Is("K,1")).GetValue());
        }

        [Fact]
        public void CounterKeepsItsDigitCountWhileGrowing()
        {
            var container = new LabelContainer();
            // The second field picks the padding and the last the width. C,1 zero-pads 9 and 10 to
            // two digits, while C,2 space-pads them to three.
            container.Load(Li("", "C,1,2,9,1,100,2", "C,2,0,9,1,100,3", "T,10,30,1,2,8,100,0;[|C,1|]", "T,10,60,1,2,8,100,0;[|C,1|]",
                "T,10,90,1,2,8,100,0;[|C,2|]", "T,10,120,1,2,8,100,0;[|C,2|]"));

            Assert.Null(container.Error);
            Assert.Equal(new[] { "09", "10", "  9", " 10" }, container.PrintableList.OfType<PrintableText>().Select(t => t.Text));
        }

        [Fact]
        public void TextWithAnEmptyMessageDrawsWithoutError()
        {
            var container = new LabelContainer();

            // The text line ends right after the ";", so its message is empty.
            Assert.True(container.Load(Li("", "T,10,30,1,2,8,100,0;", "L,10,240,1,3,980,230,0")));
            Assert.Null(container.Error);
        }

        [Fact]
        public void LineAfterAnEmptyLineKeepsItsBytes()
        {
            var container = new LabelContainer();
            // Empty lines sit before and after the frame, then a binary graphic is followed by a
            // text. Each element must keep exactly its own bytes.
            container.Load(Li("", "", "L,10,240,1,3,980,230,0", "", Graphic(800, 230), "T,10,30,1,2,8,100,0;After"));

            Assert.Null(container.Error);
            Assert.Equal("L,10,240,1,3,980,230,0", Element<PrintableFrame>(container).ContentUTF8);
            Assert.Equal(new Rectangle(960, 236, 60, 40), Element<PrintableGraphic>(container).Bounds);
            Assert.Equal("After", Element<PrintableText>(container).Text);
        }

        [Fact]
        public void ZoomAndStretchResizeTheView()
        {
            var container = new LabelContainer();
            container.Load(Li("", "L,10,240,1,3,980,230,0"));

            container.ZoomFactor = 0.5;
            Assert.Equal(new Size(600, 150), Viewer(container).LabelView.Size);
            // At zoom 0.5 every value halves: the frame's x of 12 becomes 6 and its width of 1176
            // becomes 588.
            Assert.Equal(new Rectangle(6, 6, 588, 138), Element<PrintableFrame>(container).Bounds);
            // A zoom of 12 is refused, and the previous factor stays.
            container.ZoomFactor = 12;
            Assert.Equal(0.5, container.ZoomFactor);

            container.Size = new Size(2400, 900);
            // Stretch fits the 1200 by 300 label into 2400 by 900 by the smaller factor, 2.
            // StretchVertical then fills the height by factor 3, giving 3600 by 900, and LabelSize
            // follows.
            container.Stretch();
            Assert.Equal(new Size(2400, 600), Viewer(container).LabelView.Size);
            container.StretchVertical();
            Assert.Equal(new Size(3600, 900), Viewer(container).LabelView.Size);
            Assert.Equal(new Size(3600, 900), container.LabelSize);
        }

        [Fact]
        public void ClickSelectsTheElementUnderTheMouse()
        {
            var container = new LabelContainer();
            container.Load(Li("", "T,100,100,1,2,8,100,0;Click", "L,10,240,1,3,980,230,0"));
            var viewer = Viewer(container);
            var clicked = new List<IPrintableElement>();
            container.LabelElementClicked += (sender, e) => clicked.Add(e.Element);
            // OnMouseDown is protected, so each click is raised on the viewer through reflection,
            // as a left-button press at (x, y).
            Action<int, int> click = (x, y) => typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(viewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            var text = Element<PrintableText>(container);
            var frame = Element<PrintableFrame>(container);

            // A click inside the text hits the text, and (12, 150) lies on the frame's left line.
            // (600, 150) is inside the frame but on no line, so the event carries null. With a
            // tolerance of 6, x 7, five pixels left of the line, hits the frame again.
            click(text.Bounds.X + 5, text.Bounds.Y + 5);
            click(12, 150);
            click(600, 150);
            container.MarginToleranceSelector = 6;
            click(7, 150);

            Assert.Equal(new IPrintableElement[] { text, frame, null, frame }, clicked);
            // The last hit decides the selection.
            Assert.True(frame.Selected);
            Assert.False(text.Selected);
            using (var canvas = new Bitmap(1200, 300))
            using (var gx = Graphics.FromImage(canvas))
            {
                // DrawSelected marks the frame's line in red.
                frame.DrawSelected(gx);
                Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(12, 150).ToArgb());
            }
        }

        [Fact]
        public void BrokenScriptRaisesErrorInsteadOfThrowing()
        {
            var container = new LabelContainer();
            var errors = 0;
            container.LabelError += (sender, e) => errors++;

            // A truncated script whose header claims 5 bytes makes Load return false and set
            // Error.
            Assert.False(container.Load(Encoding.ASCII.GetBytes("<LI,Broken,5,x;")));
            Assert.NotNull(container.Error);
            Assert.False(container.Load("/nonexistent/label.prn"));
            Assert.Equal("The label file not exist", container.Error.Message);
            // Four bytes that are not an image still let Load return true, but Error holds an
            // ArgumentException from the graphic. Each of the three failures raised LabelError
            // once.
            Assert.True(container.Load(Li("", "G,10,100,1,4,\u0001\u0002\u0003\u0004", "L,10,240,1,3,980,230,0")));
            Assert.IsType<ArgumentException>(container.Error);
            Assert.Equal(3, errors);
        }

        [Theory]
        [InlineData(1, "590123412345", BarcodeFormat.EAN_13, "5901234123457")]
        [InlineData(2, "9638507", BarcodeFormat.EAN_8, "96385074")]
        [InlineData(3, "03600029145", BarcodeFormat.UPC_A, "036000291452")]
        [InlineData(4, "Ab-123", BarcodeFormat.CODE_128, "Ab-123")]
        [InlineData(4, "\u0086(01)09501101530003", BarcodeFormat.CODE_128, "0109501101530003")]
        [InlineData(5, "978316148410", BarcodeFormat.EAN_13, "9783161484100")]
        [InlineData(6, "CODE93", BarcodeFormat.CODE_93, "CODE93")]
        [InlineData(7, "CODE39", BarcodeFormat.CODE_39, "CODE39")]
        [InlineData(8, "1234567", BarcodeFormat.ITF, "12345670")]
        [InlineData(9, "1540014128876", BarcodeFormat.ITF, "15400141288763")]
        [InlineData(15, "HELLO 15", BarcodeFormat.DATA_MATRIX, "HELLO 15")]
        public void BarcodeReplacementsEncodeEachServedType(int type, string data, BarcodeFormat format, string expected)
        {
            var container = new LabelContainer();
            // A Data Matrix hangs from its location, the 1D codes stand on it.
            container.Load(Li("", "B,300," + (type == 15 ? 20 : 200) + ",1,1,1,0," + type + ",2,2.5,120;" + data));

            Assert.Null(container.Error);
            Assert.Equal(expected, Read(container, format)?.Text);
        }

        [Fact]
        public void Gs1DataMatrixStartsWithFnc1()
        {
            var container = new LabelContainer();
            // Windows-1252 writes è as the single byte 0xE8 rather than UTF-8's two bytes. ZXing's
            // identifier ]d2 marks a Data Matrix that starts with FNC1.
            container.Load(Li("", Encoding.GetEncoding(1252).GetBytes("B,300,20,1,1,0,0,15,2,2.5,120;\u00e80109501101530003")));

            Assert.Equal("]d2", Read(container, BarcodeFormat.DATA_MATRIX)?.ResultMetadata[ResultMetadataType.SYMBOLOGY_IDENTIFIER]);
        }

        [Fact]
        public void DataBarAndUnknownTypesDrawThePlaceholder()
        {
            var container = new LabelContainer();
            // Type 10 and type 16 each draw a 96 by 96 placeholder, which must have dark pixels in
            // its 10 by 10 middle.
            container.Load(Li("", "B,100,200,1,1,1,0,10,2,2.5,80;0950110153000", "B,500,200,1,1,1,0,16,2,2.5,80;123"));

            Assert.Null(container.Error);
            var view = Viewer(container).LabelView;
            foreach (var barcode in container.PrintableList.OfType<PrintableBarcode>())
            {
                Assert.Equal(new Size(96, 96), barcode.Bounds.Size);
                var center = new Rectangle(barcode.Bounds.X + 43, barcode.Bounds.Y + 43, 10, 10);
                Assert.True(DarkPixels(view, center) > 0);
            }
        }

        [Fact]
        public void TurnedAndReversedTextKeepTheirBox()
        {
            var container = new LabelContainer();
            // The second text has 2 in its fourth field and the third has 1 in its last field; the
            // rest of each line matches the first text.
            container.Load(Li("", "T,100,200,1,2,8,100,0;Upright", "T,300,50,2,2,8,100,0;Upright", "T,500,200,1,2,8,100,1;Upright"));

            var texts = container.PrintableList.OfType<PrintableText>().ToArray();
            var view = Viewer(container).LabelView;
            // The turned text swaps the width and height of both its box and its image.
            Assert.Equal(new Size(texts[0].Bounds.Height, texts[0].Bounds.Width), texts[1].Bounds.Size);
            Assert.Equal(new Size(texts[0].Bounds.Height, texts[0].Bounds.Width), texts[1].TextImage.Size);
            // The third text has black at its top-left corner, so its box is filled dark.
            Assert.Equal(Color.Black.ToArgb(), view.GetPixel(texts[2].Bounds.X + 1, texts[2].Bounds.Y + 1).ToArgb());
            // A text's y is its baseline: the top plus the ascent equals 200 x 1.2 = 240.
            Assert.Equal(240, texts[0].Bounds.Top + texts[0].FontMetrix.Ascent);
        }
    }
}
