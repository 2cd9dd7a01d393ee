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
                body.AddRange(line as byte[] ?? Encoding.UTF8.GetBytes((string)line));
                body.Add((byte)'\r');
            }
            return Encoding.UTF8.GetBytes("<LI,Test," + body.Count + ",").Concat(body).Concat(new[] { (byte)'>' }).ToArray();
        }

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

        static LabelViewer Viewer(LabelContainer container) => (LabelViewer)container.Controls[0].Controls[0];

        static T Element<T>(LabelContainer container, int index = 0) => container.PrintableList.OfType<T>().ElementAt(index);

        static int DarkPixels(Bitmap image, Rectangle area)
        {
            area.Intersect(new Rectangle(Point.Empty, image.Size));
            var count = 0;
            for (var y = area.Top; y < area.Bottom; y++)
                for (var x = area.Left; x < area.Right; x++)
                    if (image.GetPixel(x, y).GetBrightness() < 0.5f) count++;
            return count;
        }

        [Fact]
        public void LoadedBytesDrawTextFrameGraphicAndBarcode()
        {
            var container = new LabelContainer { ZoomFactor = 1.0 };

            Assert.True(container.Load(Li("DejaVu Sans", Sample)), container.Error?.ToString());

            var view = Viewer(container).LabelView;
            view.Save("/tmp/label.png", ImageFormat.Png);
            Assert.Null(container.Error);
            Assert.Equal(new Size(1200, 300), view.Size);
            Assert.Equal(5, container.DefinitionList.Count);
            Assert.Equal("DejaVu Sans", Element<PrintableText>(container).FontName);
            var frame = Element<PrintableFrame>(container);
            Assert.Equal(new Rectangle(12, 12, 1176, 276), frame.Bounds);
            Assert.Equal(Color.Black.ToArgb(), view.GetPixel(12, 150).ToArgb());
            var graphic = Element<PrintableGraphic>(container);
            Assert.Equal(new Rectangle(960, 236, 60, 40), graphic.Bounds);
            Assert.Equal(Color.Red.ToArgb(), view.GetPixel(990, 256).ToArgb());
            Assert.All(container.PrintableList.OfType<PrintableText>(), text => Assert.True(DarkPixels(view, text.Bounds) > 20));
            var barcode = Element<PrintableBarcode>(container);
            var read = new BarcodeReader { Options = { TryHarder = true } }.Decode(view);
            Assert.Equal("00008", read?.Text);
        }
    }
}
