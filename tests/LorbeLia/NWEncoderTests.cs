/*
 * Tests the NW encoders on their own, without a printer. NWBcEncoder.GetBarcodeSequence turns a
 * BarcodeProxy and its box into a single "B," record, which depends on the symbology, the
 * rotation, the unicode flag and whether the format is built for a print head. NWImageEncoder
 * packs a bitmap into the graphic record of each protocol, and its helpers crop and scale bitmaps.
 * Most tests build proxies directly and pass a null driver. The counter test builds a full
 * document through a driver, because the counter it references comes from that document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using LorbeLia;
using LorbeLia.HelpWrappers;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;
using Xunit;

namespace Tests.LorbeLia
{
    /// <summary>The NW barcode and graphic records, per symbology and protocol.</summary>
    public class NWEncoderTests
    {
        /// <summary>
        /// GS (0x1D) is the group separator that GS1 data carries in place of FNC1. The print head
        /// records use it where the LTI/LTU records write "\&lt;FNC1&gt;".
        /// </summary>
        private const string GS = "\u001d";

        /// <summary>
        /// Fixed data: the LTI and LTU record (the same for both) and the record of a format built
        /// for a print head (APC), each after "B,0100,0250,1,0,1,0,type,2,2.5,150;".
        /// </summary>
        [Theory]
        [InlineData("EAN-8", "40123455", "4012345", 2, "4012345", "4012345")]
        [InlineData("EAN-13", "4006381333931", "400638133393", 1, "400638133393", "400638133393")]
        [InlineData("UPC A", "036000291452", "03600029145", 3, "03600029145", "03600029145")]
        [InlineData("UPC E", "01234565", "0123456", 21, "01234565", "01234565")]
        [InlineData("Code 39", "ABC1", "ABC", 7, "ABC", "ABC")]
        [InlineData("Code-93", "ABC", "AB", 6, "AB", "AB")]
        [InlineData("Code 128", "A{1}", "A{1}", 4, "A\\<ASC123>1\\<ASC125>", "A{1}")]
        [InlineData("Code 2/5 Interleaved", "1234", "123", 8, "123", "123")]
        [InlineData("ITF-14", "04012345678901", "0401234567890", 9, "0401234567890", "0401234567890")]
        [InlineData("EAN-128", "(01)04012345678901", "0104012345678901", 22, "\\<FNC1>0104012345678901", GS + "0104012345678901")]
        [InlineData("GS1-128", "{FNC1}10LOT{FNC1}21X", "{FNC1}10LOT{FNC1}21X", 22, "\\<FNC1>10LOT\\<FNC1>21X", GS + "10LOT" + GS + "21X")]
        [InlineData("Databar", "(01)04012345678901", "(01)0401234567890", 10, "0401234567890", "(01)0401234567890")]
        [InlineData("DataMatrix", "A<B>\\", "", 15, "A\\<ASC60>B\\<ASC62>\\\\", "A<B>\\")]
        [InlineData("QR-Code", "https://x/é", "", 20, "https://x/é", "https://x/é")]
        [InlineData("Hanxin-Code", "\u4e2d", "", 23, "\\<UNIC4E2D>", "\u4e2d")]
        [InlineData("PDF417", "P1", "", 24, "P1", "P1")]
        public void BarcodeRecordPerSymbology(string subType, string value, string withoutChecksum, int type, string nwData, string headData)
        {
            // The four 2D types take the module size in place of the line-width pair: their header
            // carries "4,0" (4 is the ModuleSize set below), where the linear codes carry "2,2.5".
            bool twoD = type == 15 || type == 20 || type == 23 || type == 24;
            BarcodeProxy barcode = ProxyCreator.GetInstance().GetBarcodeProxy("bc", 0, null, subType, 0, true, 15f, null,
                false, false, false, false, false, 15f, 2f, 1, 3, 2.5f, value, withoutChecksum, 40f);
            barcode.ModuleSize = 4;
            barcode.Ecc = "Q";
            // For Code 128 (type 4) the header is "B,0100,0250,1,0,1,0,4,2,2.5,150;". For QR (type
            // 20) it is "B,0100,0250,1,2,0,0,20,4,0,150;". For DataMatrix (type 15) it is
            // "B,0100,0250,1,0,0,0,15,4,0,150;".
            string header = "B,0100,0250,1," + (type == 20 || type == 23 ? "2,0" : "0," + (twoD ? "0" : "1")) + ",0," + type + "," +
                            (twoD ? "4,0" : "2,2.5") + ",150;";
            // A null driver is enough for records that reference no counter.
            var encoder = new NWBcEncoder(null);

            // With the head flag off, the unicode and non-unicode records must be identical.
            foreach (bool unicode in new[] { false, true })
            {
                // In this data, "{" and "}" become \<ASC123> and \<ASC125>, "<" and ">" become
                // \<ASC60> and \<ASC62>, a backslash is doubled, FNC1 becomes \<FNC1> and a CJK
                // char becomes \<UNIC> plus its hex code point. Linear codes mostly send the value
                // without its checksum, while UPC E sends all 8 digits.
                Assert.Equal(header + nwData + "\r", encoder.GetBarcodeSequence(barcode, 100, 100, 400, 150, true, null, unicode, false));
            }

            // The print head record keeps the raw value, with GS in place of FNC1 and "(01)" kept
            // for Databar.
            Assert.Equal(header + headData + "\r", encoder.GetBarcodeSequence(barcode, 100, 100, 400, 150, true, null, true, true));
        }

        [Theory]
        [InlineData(90, "B,0100,0100,2,", ",400;")]
        [InlineData(180, "B,0500,0100,3,", ",150;")]
        [InlineData(270, "B,0500,0250,4,", ",400;")]
        public void BarcodeAnchorAndHeightFollowTheAngle(int angle, string start, string end)
        {
            BarcodeProxy barcode = new BarcodeProxy { BarcodeSubType = "Code 128", Angle = angle, Value = "X", LineWidth = 2, IsInverted = true };

            // The box is the same as in the test above: x 100, y 100, width 400, height 150.
            string record = new NWBcEncoder(null).GetBarcodeSequence(barcode, 100, 100, 400, 150, true, null, false, false);

            // The anchor follows the rotation: 90° gives (x, y) = 0100,0100, 180° gives (x + w, y)
            // = 0500,0100, and 270° gives (x + w, y + h) = 0500,0250. At 0°, as in the test above,
            // it is (x, y + h) = 0100,0250.
            Assert.StartsWith(start + "0,1,1,4,2,2", record);
            // At 90° and 270° the last header field is the box width, 400, in place of the height,
            // 150.
            Assert.EndsWith(end + "X\r", record);
        }

        /// <summary>A counter's barcode names the counter and defines it once per format.</summary>
        [Theory]
        [InlineData("NWIM53LTiPD", "[|i,1|]")]
        [InlineData("NWIM53XL80UPD", "[|C,1|]")]
        public void CounterBarcodeNamesAndDefinesItsCounter(string model, string tag)
        {
            NWPrinterDriver driver = LorbeLiaDriver.Create(model, model);
            NWDriverHost.Program.FillDocument(driver);
            DocumentFactory.GetInstance().PrintToFile = true;
            driver.CreateDocument();
            // The sample document's "serial" data source is a Counter.
            var counter = (Counter)DocumentFactory.GetInstance().GetDataSourceByName("serial");
            BarcodeProxy barcode = new BarcodeProxy { BarcodeSubType = "Code 128", LineWidth = 2, Relation = 2, DataSource = counter };
            // The list is passed by ref to both calls, so it records the counter definitions
            // already emitted for this format.
            var definitions = new List<string>();
            var encoder = new NWBcEncoder(driver);

            // The first call appends the definition record "C,1,2,0001,1,1,4" after the reference
            // and notes it in the list. The second call finds it there and emits the reference
            // alone.
            string first = encoder.GetBarcodeSequence(barcode, 0, 0, 300, 100, driver, driver.EndSeq == '>', ref definitions, false);
            string second = encoder.GetBarcodeSequence(barcode, 0, 0, 300, 100, driver, driver.EndSeq == '>', ref definitions, false);

            Assert.Equal("B,0000,0100,1,0,1,0,4,2,2,100;" + tag + "\rC,1,2,0001,1,1,4\r", first);
            Assert.Equal("B,0000,0100,1,0,1,0,4,2,2,100;" + tag + "\r", second);
            Assert.Single(definitions);
        }

        [Fact]
        public void Gs1ValueIsTheItemNumberWithoutCheckDigit()
        {
            // With the "01" prefix, the 13 digits that follow it, minus the final check digit, are
            // returned.
            Assert.Equal("0401234567890", NWBcEncoder.Gs1Value(new BarcodeProxy { Value = "0104012345678901" }));
            // The bracketed "[01]" is stripped and the 8 digits are zero-padded on the left to 13.
            Assert.Equal("0000012345678", NWBcEncoder.Gs1Value(new BarcodeProxy { Value = "[01]12345678" }));
            // When ValueWithoutChecksum is set it is used in place of Value, with "{FNC1}" and
            // "(01)" stripped.
            Assert.Equal("0401234567890", NWBcEncoder.Gs1Value(new BarcodeProxy { Value = "x", ValueWithoutChecksum = "{FNC1}(01)0401234567890" }));
        }

        /// <summary>
        /// A 12 x 3 picture whose middle row is black from x 2 to 9: packed it is 0x3F 0xC0 in its
        /// middle row of 2 bytes (16 pixels), the other rows white.
        /// </summary>
        [Theory]
        [InlineData(NWPrinterDriver.PrinterProtocol.LTI)]
        [InlineData(NWPrinterDriver.PrinterProtocol.LTU)]
        [InlineData(NWPrinterDriver.PrinterProtocol.APC)]
        public void ImageRecordPerProtocol(NWPrinterDriver.PrinterProtocol protocol)
        {
            // The driver supplies Make8CharsName. The document name "PIC" and the index 7 passed
            // below are what the LTI record names the picture from.
            NWPrinterDriver driver = LorbeLiaDriver.Create("NWIM53LTiPD", "NWIM53LTiPD");
            DocumentFactory.GetInstance().DocumentName = "PIC";
            // A new Bitmap is transparent, so it is cleared to white first.
            var picture = new Bitmap(12, 3);
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 2, 1, 8, 1);
            }

            // Latin-1 keeps each byte of the record as one char, so the binary payloads survive
            // the conversion to a string.
            string data = Encoding.GetEncoding(28591).GetString(new NWImageEncoder().CreateImageSequence("logo", picture, 7, protocol));

            switch (protocol)
            {
                case NWPrinterDriver.PrinterProtocol.LTI:
                    // After the name come 2 bytes per row and 3 rows, then the six packed bytes as
                    // hex.
                    Assert.Equal("{GI," + driver.Make8CharsName("PIC", 7) + ",2,3,00003FC00000", data);
                    break;
                case NWPrinterDriver.PrinterProtocol.LTU:
                    // LTU sends the byte count of a BMP file, a comma, and then the file itself.
                    int comma = data.IndexOf(',');
                    byte[] bmp = Encoding.GetEncoding(28591).GetBytes(data.Substring(comma + 1));
                    Assert.Equal(bmp.Length.ToString(), data.Substring(0, comma));
                    using (var image = new Bitmap(new MemoryStream(bmp)))
                    {
                        // The BMP is padded to a width of 16, the same two bytes per row as the
                        // packed form.
                        Assert.Equal(16, image.Width);
                        Assert.Equal(3, image.Height);
                        Assert.Equal(Color.Black.ToArgb(), image.GetPixel(2, 1).ToArgb());
                        Assert.Equal(Color.White.ToArgb(), image.GetPixel(10, 1).ToArgb());
                        Assert.Equal(Color.White.ToArgb(), image.GetPixel(2, 0).ToArgb());
                    }
                    break;
                default:
                    // APC sends the row count 3 and the padded width of 16 pixels, then the same
                    // six bytes in Base64, all prefixed with the payload length.
                    string payload = "3,16," + Convert.ToBase64String(new byte[] { 0, 0, 0x3F, 0xC0, 0, 0 });
                    Assert.Equal(payload.Length + "," + payload, data);
                    break;
            }
        }

        [Fact]
        public void AutoCropCutsTheWhiteRowsAndScaleKeepsTheAspect()
        {
            var label = new Bitmap(20, 10);
            using (Graphics g = Graphics.FromImage(label))
            {
                g.Clear(Color.White);
                // The black square covers rows 3 to 6, and every other row is white.
                g.FillRectangle(Brushes.Black, 0, 3, 4, 4);
            }

            int offset = 0;
            // AutoCrop drops the white rows above and below, keeps the full width and sets offset
            // to the first row kept: 3, for a 20 x 4 result.
            Bitmap cropped = NWImageEncoder.AutoCrop(label, ref offset);
            Assert.Equal(3, offset);
            Assert.Equal(new Size(20, 4), cropped.Size);
            // A blank new 8 x 8 bitmap gives null.
            Assert.Null(NWImageEncoder.AutoCrop(new Bitmap(8, 8), ref offset));
            // The 20 x 10 picture is scaled to the width of 40 and keeps its 2:1 aspect, giving 40
            // x 20, so the height argument of 10 does not limit it here.
            Assert.Equal(new Size(40, 20), NWImageEncoder.ScaleImage(label, 40, 10).Size);
            Assert.Null(NWImageEncoder.ScaleImage(null, 40, 10));
        }
    }
}
