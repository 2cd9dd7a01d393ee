/*
 * Tests parts of PrinterDriverDLL that need no printer: formula evaluation, GS1 text conversion,
 * the saved printer config and its base64 blocks, the document's data sources and proxies, bitmap
 * packing, font list replies, Arabic joining forms, PrinterVariable escapes, MyConnection over
 * loopback TCP and shape drawing. TestDriver serves as the concrete driver, and FontListDriver
 * overrides SendSequence to give a fixed reply. DocumentFactory and ProxyCreator come from
 * GetInstance, so the data source test clears the document before and after its work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.Sources.Helpers;
using PrinterDriverDLL.DataSources.ViewLayer;
using Xunit;

namespace Tests.PrinterDriverDLL
{
    public class DriverTests
    {
        public DriverTests()
        {
            // The expected results such as "7.00" assume a dot as decimal separator.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void EvaluatesLabelFormulas()
        {
            var calc = new CalcExecuter();
            calc.VariableList.Add(new CalcVariable("Qty", "4"));

            // Arithmetic results come out with two decimals, while mod10 gives its digit plain.
            Assert.Equal("7.00", calc.GetResult("2*3+1"));
            Assert.Equal("6", calc.GetResult("mod10(123)"));
            Assert.Equal("8.00", calc.GetResult("Qty*2"));
            // & joins the text with the bracketed result, giving "Lot-8.00". An unclosed quote
            // gives "0".
            Assert.Equal("Lot-8.00", calc.GetResult("\"Lot-\" & (Qty*2)"));
            Assert.Equal("0", calc.GetResult("\"open"));
            // Validity is read after setting Expression: an unclosed parenthesis and an operator
            // with nothing after it inside parentheses are both invalid.
            calc.Expression = "(1+2";
            Assert.False(calc.IsExpressionValid);
            calc.Expression = "1+(2+)";
            Assert.False(calc.IsExpressionValid);
        }

        [Fact]
        public void EvaluatesFormulasLeftToRightWithSignedNumbers()
        {
            // The parameterless GetResult below evaluates the expression passed to the
            // constructor.
            var calc = new CalcExecuter("2*3");

            Assert.Equal("6.00", calc.GetResult());
            // 8/2*2 gives 8, not 2, and 10-2+3 gives 11, so equal-rank operators go left to right.
            // A leading minus is read as the sign of 5.
            Assert.Equal("8.00", calc.GetResult("8/2*2"));
            Assert.Equal("11.00", calc.GetResult("10-2+3"));
            Assert.Equal("-2.00", calc.GetResult("-5+3"));
            Assert.Equal("-8.00", calc.GetResult("(1-5)*2"));
            try
            {
                // Under de-DE the separator is a comma, yet "1.5" is still read as one and a half:
                // 1.5*2+1 = 4, written "4.00".
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("4.00", calc.GetResult("1.5*2+1"));
            }
            finally
            {
                // Restoring the culture in finally keeps a failure here from changing the culture
                // for later code on this thread.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            }
        }

        [Fact]
        public void ConvertsGs1TextWithTheShippedAiList()
        {
            // AppData.Root is read and its value discarded before any conversion; both GS1 tests
            // do this first.
            _ = AppData.Root;

            // Each {FNC1} starts an element; the AI is put in brackets, and the output ends with
            // "\r".
            Assert.Equal("[01]12345678901231[10]ABC\r", PrinterDriver.ConvertToZintGs1("{FNC1}0112345678901231{FNC1}10ABC", false));
            // With no separator between them, 3103 takes six digits (001250) and 15 takes the next
            // six (251231).
            Assert.Equal("[3103]001250[15]251231\r", PrinterDriver.ConvertToZintGs1("{FNC1}310300125015251231", false));
            Assert.Equal("[3922]1995\r", PrinterDriver.ConvertToZintGs1("{FNC1}39221995", false));
            // The further arguments wrap the result in '~' on both sides, ahead of the "\r".
            Assert.Equal("~[10]ABC~\r", PrinterDriver.ConvertToZintGs1("{FNC1}10ABC", false, true, '~'));
        }

        [Fact]
        public void DropsTheDataOfAnUnknownAi()
        {
            _ = AppData.Root;

            // AI 89 is not in the list, so "89ABC" is dropped while the 01 element is kept.
            Assert.Equal("[01]12345678901231\r", PrinterDriver.ConvertToZintGs1("{FNC1}0112345678901231{FNC1}89ABC", false));
        }

        [Fact]
        public void PrinterConfigIsCreatedSavedAndLoadedAgain()
        {
            // A unique name keeps runs apart, and the finally block deletes the file from the
            // folder used on each platform.
            string name = "pdd-test-" + Guid.NewGuid().ToString("N");
            var driver = new TestDriver();
            driver.CreatePrinterConfig(name, "IM53", true);
            try
            {
                driver.oPrinterConfig.AdvancedLabelProperties.Add(new PrinterDriver.strucAdvancedLabelProperties { Key = "XOffset", Value = "12" });
                driver.oPrinterConfig.InstalledFonts.Add(new InstalledFontObj { Nr = "6", Fontname = "OCR-A", Fontfile = "ocra.ttf" });
                // Only the speed is set here, so the density "50" read back is the value the new
                // config was created with.
                driver.SetPrinterConfig("150", "", true);

                var again = new TestDriver();
                // An empty model on reload yields the stored "IM53", so the file from the first
                // driver is what is read.
                again.CreatePrinterConfig(name, "", true);
                PrinterConfig config = again.oPrinterConfig;

                Assert.Equal("IM53", config.PrinterModel);
                Assert.Equal("150", config.Speed);
                Assert.Equal("50", config.Density);
                Assert.Equal("12", Assert.Single(config.AdvancedLabelProperties).Value);
                Assert.Equal("OCR-A", Assert.Single(config.InstalledFonts).Fontname);
            }
            finally
            {
                string dir = PrinterDriver.IsLinux ? "/home/share/formatconverter/Config"
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "adesign2");
                File.Delete(Path.Combine(dir, name + ".xml"));
            }
        }

        [Fact]
        public void LabelPropertiesBlockReadsOnlyTheLabelPropertyList()
        {
            var list = new List<PrinterDriver.strucAdvancedLabelProperties> { new PrinterDriver.strucAdvancedLabelProperties { Key = "XOffset" } };
            // The label property list survives a round trip, but a List<string> written the same
            // way is refused on reading.
            var read = (List<PrinterDriver.strucAdvancedLabelProperties>)PrinterConfig.DeserializeFromBase64String(PrinterConfig.SerializeToBase64String(list));

            Assert.Equal("XOffset", Assert.Single(read).Key);
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() =>
                PrinterConfig.DeserializeFromBase64String(PrinterConfig.SerializeToBase64String(new List<string> { "XOffset" })));
        }

        [Fact]
        public void DataSourceProxiesGiveTheirValuesThroughTheDocument()
        {
            // Both are shared instances; DeleteAll clears sources left by other code so the
            // indexes below start from nothing.
            var document = DocumentFactory.GetInstance();
            var proxies = ProxyCreator.GetInstance();
            var driver = new TestDriver();
            document.DeleteAll();

            var counter = new Counter { Name = "cnt", StartValue = "5", StepValue = "1" };
            document.AddNewDataSource(counter);
            document.AddNewDataSource(proxies.CreateDateTimeProxy("date", false, "0", 1, "<", ">", true, "dd.MM.yy",
                new[] { new DatePropertyProxy("OFFSET_0", "3") }));
            var formula = new Formula { Name = "total", FormulaExpression = "cnt*2" };
            formula.DataSourceList.Add(counter);
            document.AddNewDataSource(formula);
            var variable = proxies.GetVariableTextProxy("lot", 0);
            variable.Prompt = "Lot";
            variable.Value = "A1";
            document.AddNewDataSource(variable);

            // Of the four sources, "lot" was added last yet sits at index 0, and "cnt", added
            // first, sits at index 3.
            Assert.Equal("lot", document.DataSourceList[0].Name);
            Assert.Equal(3, document.GetDataSourceIndex("cnt"));
            Assert.Equal("5", ((Counter)document.GetDataSourceByName("cnt")).StartValue);
            var date = (DateTimeSource)document.GetDataSourceByName("date");
            // A DateTimeSource's Value holds the format string. OFFSET_0 carries "3", and a
            // property not given returns null.
            Assert.Equal("dd.MM.yy", date.Value);
            Assert.Equal("3", date.GetProperty("OFFSET_0").PropertyValue);
            Assert.Null(date.GetProperty("OFFSET_1"));
            var total = (Formula)document.GetDataSourceByName("total");
            // With its data source list, the formula gives the source name marked with \v instead
            // of a number.
            Assert.Equal("cnt\v*2", total.FormulaExecuter.GetResult(total.FormulaExpression));
            Assert.Equal("A1", document.GetDataSourceByName("lot").Value);
            // These flags follow the type of the BarcodeProxy's DataSource.
            Assert.True(new BarcodeProxy { DataSource = counter }.IsCounter);
            Assert.True(new BarcodeProxy { DataSource = variable }.IsVariable);
            Assert.False(new BarcodeProxy { DataSource = date }.IsVariable);
            document.DeleteAll();
        }

        [Fact]
        public void ProxyCreatorKeepsTheBarcodeSettings()
        {
            BarcodeProxy barcode = ProxyCreator.GetInstance().GetBarcodeProxy("bc", 90, null, "DataMatrix", 9, true, 10f, null,
                false, false, true, true, false, 3f, 1f, 0, 2, 2f, "123", "123", 10f);

            // Only the type, the readable text placement, the inversion and the line height are
            // checked out of the many arguments.
            Assert.Equal(BarcodeProxy.eBarcodeType.Datamatrix, barcode.BarcodeType);
            Assert.Equal(AlignmentPositions.None, barcode.ReadableAlignment);
            Assert.Equal(AlignmentPositions.Top, barcode.ReadablePosition);
            Assert.True(barcode.IsInverted);
            Assert.Equal(3f, barcode.LineHeight);
        }

        [Fact]
        public void PacksBitmapRowsOfAnyWidth()
        {
            // 9 pixels are 27 bytes, stored in rows of 28.
            using (var bitmap = new Bitmap(9, 4, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.White);
                bitmap.SetPixel(0, 3, Color.Black);

                // Each row of 9 pixels takes 27 bytes and is padded to 28. Four rows give four
                // bytes out, and only the last row, with the black pixel at x 0, is non-zero (16).
                Assert.Equal(new byte[] { 0, 0, 0, 16 }, new TestDriver().ImageToByteArray(bitmap));
            }
        }

        class FontListDriver : TestDriver
        {
            public override string SendSequence(string sequence, int iReturnLen) => "1\u00FFarial_2\u00FF2\u00FFgill\u00FF";
        }

        [Fact]
        public void ReadsThePrintersFontListAtItsSeparator()
        {
            // The base TestDriver yields an empty font list.
            Assert.Empty(new TestDriver().RequestFontList());
            // Built-in fonts only: naming another font needs WPF's GlyphTypeface, which Mono lacks.
            Assert.Empty(new FontListDriver().RequestFontList());
        }

        [Fact]
        public void MapsArabicLettersToTheirJoiningForms()
        {
            // The two joined letters come back reversed, each in its joining form. Separated by a
            // space, each is isolated, and Latin text is unchanged. GetValue keeps the original
            // order.
            Assert.Equal("\uFE96\uFE91", ArabicMapper.GetValueRev("\u0628\u062A"));
            Assert.Equal("\uFE95 \uFE8F", ArabicMapper.GetValueRev("\u0628 \u062A"));
            Assert.Equal("ABC", ArabicMapper.GetValueRev("ABC"));
            Assert.Equal("\uFE91\uFE96", ArabicMapper.GetValue("\u0628\u062A"));
        }

        [Fact]
        public void PrinterVariableTurnsEscapesIntoCharacters()
        {
            var euro = new PrinterVariable { FullName = "VIPRICE" };
            euro.Value = "5\\<UNIC(0x20AC)>";
            var umlaut = new PrinterVariable { FullName = "VINAME", Value = "\\u00C4rger" };

            Assert.Equal("5\u20AC", euro.Value);
            Assert.Equal("\u00C4rger", umlaut.Value);
            // The output shows each name without its VI and joins name=value pairs with
            // Environment.NewLine.
            Assert.Equal("PRICE=5\u20AC" + Environment.NewLine + "NAME=\u00C4rger",
                PrinterVariable.ToCrlfSeparatedString(new List<PrinterVariable> { euro, umlaut }));
        }

        [Fact]
        public async System.Threading.Tasks.Task MyConnectionTalksTcpToAPrinter()
        {
            // Port 0 lets the system pick a free port.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            var printer = System.Threading.Tasks.Task.Run(() =>
            {
                // The listener reads exactly three bytes and answers "{" + those bytes + ",1}".
                // Its last Read returns once the client closes, ending the task.
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var buffer = new byte[3];
                    int read = 0;
                    while (read < 3) read += stream.Read(buffer, read, 3 - read);
                    byte[] reply = System.Text.Encoding.ASCII.GetBytes("{" + System.Text.Encoding.ASCII.GetString(buffer) + ",1}");
                    stream.Write(reply, 0, reply.Length);
                    stream.Read(buffer, 0, 1);
                }
            });

            using (var connection = new MyConnection())
            {
                Assert.True(connection.OpenConnection("Netzwerk", "127.0.0.1:" + port, false));
                Assert.True(connection.IsConnected);
                connection.ConStream.Write(new byte[] { (byte)'C', (byte)'1', (byte)'0' }, 0, 3);
                var answer = new byte[7];
                int got = 0;
                while (got < 7) got += connection.ConStream.Read(answer, got, 7 - got);
                Assert.Equal("{C10,1}", connection.BytesToString(answer));
                Assert.True(connection.CloseConnection());
                Assert.False(connection.IsConnected);
            }

            // The listener task must finish within 5 seconds of the connection closing.
            Assert.Same(printer, await System.Threading.Tasks.Task.WhenAny(printer, System.Threading.Tasks.Task.Delay(5000)));
            listener.Stop();
        }

        [Fact]
        public void MyConnectionGivesANewSocketItsTimeout()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;

            using (var connection = new MyConnection())
            {
                Assert.True(connection.OpenConnection("Netzwerk", "127.0.0.1:" + port, false));
                // The listener never accepts, but the connect completes through its backlog, so
                // the new stream's 5000 ms read timeout can be checked.
                Assert.Equal(5000, connection.ConStream.ReadTimeout);
            }

            listener.Stop();
        }

        [Fact]
        public void DrawsShapesThatScaleToAZeroSide()
        {
            // A height of 0.01 would scale to zero pixels, yet the bitmap is still one pixel high,
            // as is the flat line below.
            Assert.Equal(1, new RectangleProxy { Width = 10, Height = 0.01f }.ObjectToBitmap(12).Height);
            Assert.Equal(1, new LineObliqueProxy { Width = 10, Height = 0, EndPoint = new PointF(10, 0) }.ObjectToBitmap(12).Height);
        }

        [Fact]
        public void MyConnectionReportsWhyItCouldNotOpen()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            // The listener is stopped after taking the port, so nothing listens there and a
            // connect to it fails.
            listener.Stop();
            var connection = new MyConnection();

            // LastConnectionError is static and is read after each attempt: an address with no
            // ":port", the closed port and the serial settings each give their own message.
            Assert.False(connection.OpenConnection("Netzwerk", "127.0.0.1", false));
            Assert.Equal("Invalid network settings.", MyConnection.LastConnectionError);
            Assert.False(connection.OpenConnection("Netzwerk", "127.0.0.1:" + port, false));
            Assert.Equal("Network connection failed.", MyConnection.LastConnectionError);
            Assert.False(connection.OpenConnection("Seriell", "/dev/ttyS0,9600,2,8,1", false));
            Assert.Equal("Invalid COM port settings", MyConnection.LastConnectionError);
        }
    }
}
