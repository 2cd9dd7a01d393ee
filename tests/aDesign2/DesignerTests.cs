/*
 * Runs the aDesignForms entry point in this process on zip packages built from the Package folder
 * plus extra entries, then inspects the documents left on MainForm.DefInstance. Other tests load a
 * single document through Document.LoadDocument, from a file or from XML text. Header, Content and
 * Detail flatten a document into one string, so each test compares a single expected text. Timers
 * on the test thread close message boxes and collect their texts while the code under test runs
 * its windows. The last theory draws DataMatrix symbols and decodes them with ZXing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using aDesign2;
using aDesign2.Classes.LabelObjects;
using aDesign2.Classes.LabelObjects.Barcodes;
using aDesign2.Classes.LabelObjects.Barcodes.BarcodeHelper;
using aDesign2.Classes.SecurityClasses;
using aDesign2.Resources;
using Xunit;
using ZXing;

namespace Tests.SolutionRunner
{
    // The solution runner (003) and the designer's document loading (002) as the runner joins them.
    public class DesignerTests
    {
        /// <summary>
        /// Sits beside the test assembly. Every package built below contains all of its files.
        /// </summary>
        static readonly string PackageDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "aDesign2", "Package");

        /// <summary>A package (.acs zip) of the example documents and the solution file, plus the given entries.</summary>
        static string Package(params string[] entriesAndTexts)
        {
            // A GUID name keeps parallel or repeated packages apart; the caller deletes the file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".acs");
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                // Sorting by path gives a fixed entry order. Entries are named by file name only.
                foreach (string file in Directory.GetFiles(PackageDir).OrderBy(f => f))
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
                // Arguments alternate entry name and text, so Package("Short.acc", "short!") adds
                // one entry. An odd count indexes past the end. Names are written as given,
                // including "../".
                for (int i = 0; i < entriesAndTexts.Length; i += 2)
                    using (var writer = new StreamWriter(zip.CreateEntry(entriesAndTexts[i]).Open()))
                        writer.Write(entriesAndTexts[i + 1]);
            }
            return path;
        }

        /// <summary>
        /// Runs aDesignForms.exe's Main in this process. A timer answers the windows: message boxes are closed (their
        /// texts returned), the solution form's title and list are kept in <paramref name="solution"/> and it is closed.
        /// </summary>
        static List<string> RunProgram(string argument, List<string> solution = null)
        {
            var boxes = new List<string>();
            // Main is a non-public static method, loaded from the aDesignForms assembly by name.
            MethodInfo main = Assembly.Load("aDesignForms").GetType("aDesignForms.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, because closing forms changes OpenForms during the
                    // loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            boxes.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                            form.Close();
                        }
                        else if (form is global::aDesign2.Dialoge.Solution && form.Visible)
                        {
                            solution?.Add(form.Text);
                            // The title comes first, then the list items in order, for example
                            // "Solution", "Label A", "Label B".
                            solution?.AddRange(form.Controls.OfType<ListBox>().Single().Items.Cast<string>());
                            form.Close();
                        }
                };
                timer.Start();
                // The timer runs on this thread, so its ticks are handled while Main's windows
                // pump messages.
                main.Invoke(null, new object[] { new[] { argument } });
            }
            return boxes;
        }

        static Document Load(string pathOrXml)
        {
            // Each load first runs aDesign2's Main with the single argument "aDesignForms".
            global::aDesign2.Program.Main(new[] { "aDesignForms" });
            var document = new Document();
            document.LoadDocument(pathOrXml);
            return document;
        }

        /// <summary>
        /// For example "Label A 400x200 NG6IM PrintAndView". A null SelectedPrinter leaves the
        /// model empty between two spaces.
        /// </summary>
        static string Header(Document d) =>
            d.DocumentName + " " + d.LabelBounds.Width + "x" + d.LabelBounds.Height + " " + d.SelectedPrinter?.PrinterModel + " " + d.ProtectionMode;

        /// <summary>The loaded objects (type, name, what they hold), the data sources and the protection in force.</summary>
        static string Content(Document d)
        {
            // A document closed during loading reports only its protection mode, for example
            // "closed FullProtect".
            if (d.IsDisposed)
                return "closed " + d.ProtectionMode;
            // Stripping the namespace prefix leaves barcodes as "Barcodes.BC_QRCode" and other
            // objects as "MyText".
            IEnumerable<string> objects = d.MyGraphicObjList.Select(o => o.GetType().FullName.Replace("aDesign2.Classes.LabelObjects.", "") + ":" + o.Name + Detail(o));
            IEnumerable<string> sources = d.DataSourceObjList.Select(s => s.GetType().Name + ":" + s.Name + "=" + s.GetValue());
            // ActiveProtectionMode can differ from ProtectionMode: the theory's "Other" row ends
            // in "None".
            return string.Join(" ", objects.Concat(sources)) + " " + d.ActiveProtectionMode;
        }

        static string Detail(MyGraphicObject o)
        {
            // A switch takes the first case that matches, so the specific barcode types are listed
            // before MyBarcode.
            switch (o)
            {
                case BC_DataMatrix dm: return "=" + dm.Value + " " + dm.BarcodeImage?.Width + "px";
                case BC_QRCode qr: return "=" + qr.Value + " " + qr.Ecc;
                case MyBarcode bc: return "=" + bc.Value;
                case MyText text: return "'" + text.Text + "'" + (text.DataSource != null ? "<" + text.DataSource.Name : "");
                // Point's text form gives "{X=10, Y=100}", as the expected strings show.
                case MyLinie line: return line.StartPoint + "" + line.EndPoint;
                case MyPencil pencil: return " " + pencil.Points.Count + " points";
                case MyImage image: return " " + image.OrginalImage?.Size;
                default: return "";
            }
        }

        [Fact]
        public void PackageDocumentsLoadAndTheSolutionFormListsThem()
        {
            string package = Package();
            var solution = new List<string>();
            try
            {
                // Loading the example package raises no message box at all.
                Assert.Empty(RunProgram(package, solution));
            }
            finally { File.Delete(package); }

            Assert.True(MainForm.SolutionRunner);
            Assert.Equal(new[] { "Solution", "Label A", "Label B" }, solution);
            List<Document> documents = MainForm.DefInstance.Documents;
            // Each document keeps its own size, printer model and protection mode from the
            // package.
            Assert.Equal(new[] { "Label A 400x200 NG6IM PrintAndView", "Label B 300x150 XL7000 FillVariables" }, documents.Select(Header));
            Assert.Equal("MyLinie:Rule{X=10, Y=100}{X=390, Y=100} MyText:TextBatch'Batch B12'<Batch MyText:TextNumber'No. 7'<Number"
                + " Barcodes.BC_DataMatrix:Code=A-4711 48px MyText:Title'Apples' DSVariable:Batch=Batch B12 DSCounter:Number=No. 7 PrintAndView",
                Content(documents[0]));
            Assert.Equal("MyLinie:Rule{X=10, Y=100}{X=290, Y=100} MyText:TextWeight'2 kg'<Weight MyText:TextNumber'100'<Number"
                + " Barcodes.BC_QRCode:Code=B-0815 M MyText:Title'Pears' DSVariable:Weight=2 kg DSCounter:Number=100 FillVariables",
                Content(documents[1]));
        }

        [Fact]
        public void MissingPackageShowsTheUsage()
        {
            // A path that does not exist yields exactly one box, the usage text.
            Assert.Equal(new[] { "Usage: aDesignForms.exe <PathTo *.acs>" }, RunProgram(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".acs")));
        }

        [Fact]
        public void ZipEntryPointingOutsideTheRunnerFolderIsSkipped()
        {
            string outside = Guid.NewGuid() + ".acc";
            // The entry name climbs one folder up. The test checks that no such file appears in
            // the temp folder and that only the two example documents loaded.
            string package = Package("../" + outside, File.ReadAllText(Path.Combine(PackageDir, "LabelA.acc")).Replace("Label A", "Outside"));
            try
            {
                RunProgram(package);
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), outside)));
                Assert.Equal(new[] { "Label A", "Label B" }, MainForm.DefInstance.Documents.Select(d => d.DocumentName));
            }
            finally
            {
                File.Delete(package);
                // Deleted in any case, in case the entry was written.
                File.Delete(Path.Combine(Path.GetTempPath(), outside));
            }
        }

        [Fact]
        public void PackageDocumentDecimalValuesLoadAsWritten()
        {
            // X and FontSize use a comma and PenWidth a point; all three must read as 12.5, 9.5
            // and 2.5. A Variable named V becomes a text named TextV.
            string package = Package("Decimal.acc", "<?xml version=\"1.0\"?><Format><FormatName>Decimal</FormatName><Object><Type>Variable</Type><Name>V</Name><X>12,5</X>"
                + "<Font>" + FontFamily.GenericSansSerif.Name + "</Font><FontSize>9,5</FontSize></Object><Object><Type>Rectangle</Type><Name>R</Name><PenWidth>2.5</PenWidth></Object></Format>");
            try { RunProgram(package); }
            finally { File.Delete(package); }
            Document document = MainForm.DefInstance.Documents.Single(d => d.DocumentName == "Decimal");
            var text = (MyText)document.MyGraphicObjList.Single(o => o.Name == "TextV");
            // PenWidth is compared after scaling by the document's ZoomFactor.
            Assert.Equal(new[] { 12.5f, 9.5f, 2.5f * document.ZoomFactor }, new[] { text.X, text.InnerTextBox.Font.Size, document.MyGraphicObjList.Single(o => o.Name == "R").PenWidth });
        }

        [Fact]
        public void UnreadablePackageDocumentIsClosedAndNotListed()
        {
            string package = Package("Short.acc", "short!");
            var solution = new List<string>();
            try
            {
                // The unreadable entry gives one box starting with the open-error message and a
                // space. The solution form still lists just the two example documents.
                Assert.StartsWith(MyResource.MsgErrorOpenDocument + " ", Assert.Single(RunProgram(package, solution)));
            }
            finally { File.Delete(package); }
            Assert.Equal(new[] { "Solution", "Label A", "Label B" }, solution);
        }

        [Fact]
        public void PackageTextWithAFontNotInstalledLoads()
        {
            // An unknown FontName still loads the text with no message box.
            string package = Package("Font.acc", "<?xml version=\"1.0\"?><Format><FormatName>Font</FormatName><Object><Type>Text</Type><Name>T</Name><Text>Hi</Text><FontName>No Such Font</FontName></Object></Format>");
            try { Assert.Empty(RunProgram(package)); }
            finally { File.Delete(package); }
            Assert.Equal("MyText:T'Hi' None", Content(MainForm.DefInstance.Documents.Single(d => d.DocumentName == "Font")));
        }

        /// <summary>
        /// Replaced in the XML by FontFamily.GenericSansSerif.Name, so text objects get an
        /// installed font.
        /// </summary>
        const string Font = "{font}";

        /// <summary>
        /// Variable, Counter and DateTime objects create a text named "Text" plus the name, bound
        /// to a data source of that name. BarcodeSubType System.String gives a plain MyBarcode, and
        /// a DataMatrix with ModSize 3 is 30px wide. "Other" loads as None and FullProtect closes
        /// the document.
        /// </summary>
        [Theory]
        [InlineData("None", "<Type>Image</Type><Name>Logo</Name><OrginalImage>{png}</OrginalImage>", "MyImage:Logo {Width=3, Height=2} None")]
        [InlineData("None", "<Type>Text</Type><Name>T</Name><Text>Hi</Text><FontName>" + Font + "</FontName><FontSize>9</FontSize>", "MyText:T'Hi' None")]
        [InlineData("None", "<Type>Barcode</Type><Name>D</Name><BarcodeSubType>aDesign2.Classes.LabelObjects.Barcodes.BC_DataMatrix</BarcodeSubType><IsGraphic>false</IsGraphic><Value>42</Value><ModSize>3</ModSize>",
            "Barcodes.BC_DataMatrix:D=42 30px None")]
        [InlineData("None", "<Type>Barcode</Type><Name>Q</Name><BarcodeSubType>aDesign2.Classes.LabelObjects.Barcodes.BC_QRCode</BarcodeSubType><IsGraphic>true</IsGraphic><Value>q</Value><Ecc>H</Ecc>",
            "Barcodes.BC_QRCode:Q=q H None")]
        [InlineData("None", "<Type>Barcode</Type><Name>S</Name><BarcodeSubType>System.String</BarcodeSubType><IsGraphic>true</IsGraphic><Value>s</Value>", "MyBarcode:S=s None")]
        [InlineData("None", "<Type>DateTime</Type><Name>Date</Name><Font>" + Font + "</Font><FontSize>8</FontSize><Value>DD.MM.YY</Value>",
            "MyText:TextDate'DD.MM.YY'<Date DSDateTime:Date=DD.MM.YY None")]
        [InlineData("None", "<Type>Counter</Type><Name>N</Name><Font>" + Font + "</Font><FontSize>8</FontSize><Prefix>#</Prefix><Value>5</Value><TriggerUsage>1</TriggerUsage>",
            "MyText:TextN'#5'<N DSCounter:N=#5 None")]
        [InlineData("None", "<Type>Variable</Type><Name>V</Name><Font>" + Font + "</Font><FontSize>8</FontSize><Suffix> kg</Suffix><Value>2</Value>",
            "MyText:TextV'2 kg'<V DSVariable:V=2 kg None")]
        [InlineData("None", "<Type>Linie</Type><Name>L</Name><StartPoint>1,2</StartPoint><EndPoint>3,4</EndPoint>", "MyLinie:L{X=1, Y=2}{X=3, Y=4} None")]
        [InlineData("None", "<Type>LinieOblique</Type><Name>O</Name><StartPoint>1,2</StartPoint><EndPoint>5,6</EndPoint>", "MyLinieOblique:O{X=1, Y=2}{X=5, Y=6} None")]
        [InlineData("None", "<Type>Pencil</Type><Name>P</Name><PointsOfP><Point>1,1</Point><Point>2,3</Point></PointsOfP>", "MyPencil:P 2 points None")]
        [InlineData("None", "<Type>Rectangle</Type><Name>R</Name>", "MyRectangle:R None")]
        [InlineData("None", "<Type>Invert</Type><Name>I</Name>", "MyInvert:I None")]
        [InlineData("None", "<Type>RoundRectangle</Type><Name>RR</Name>", "MyRoundRectangle:RR None")]
        [InlineData("None", "<Type>CircleElipse</Type><Name>C</Name>", "MyCircleElipse:C None")]
        [InlineData("None", "<Type>Polygon</Type><Name>G</Name>", "MyPolygon:G None")]
        [InlineData("PrintAndView", "<Type>Rectangle</Type><Name>R</Name>", "MyRectangle:R PrintAndView")]
        [InlineData("FillVariables", "<Type>Rectangle</Type><Name>R</Name>", "MyRectangle:R FillVariables")]
        [InlineData("Other", "<Type>Rectangle</Type><Name>R</Name>", "MyRectangle:R None")]
        [InlineData("FullProtect", "<Type>Rectangle</Type><Name>R</Name>", "closed FullProtect")]
        public void LoadDocumentReadsEachObjectKindAndProtectionMode(string protection, string obj, string expected)
        {
            string png;
            using (var image = new Bitmap(3, 2))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                // The PNG bytes are written as hex with the dashes removed, the form the Image
                // row's OrginalImage entry carries. The 3x2 size must come back.
                png = BitConverter.ToString(stream.ToArray()).Replace("-", "");
            }
            // Every row carries the password pw along with its protection mode.
            string xml = "<?xml version=\"1.0\"?><Format><ProtectionMode>" + protection + "</ProtectionMode><ProtectionPassword>pw</ProtectionPassword>"
                + "<Object><X>5</X><Y>6</Y><Width>20</Width><Height>10</Height>" + obj.Replace(Font, FontFamily.GenericSansSerif.Name).Replace("{png}", png) + "</Object></Format>";
            Assert.Equal(expected, Content(Load(xml)));
        }

        [Fact]
        public void ClosedDocumentEndsTheLoadingState()
        {
            // A FullProtect document closes while loading, and neither MainForm's IsLoading nor
            // the document's SuppressUpdate stays set.
            Document document = Load("<?xml version=\"1.0\"?><Format><ProtectionMode>FullProtect</ProtectionMode><ProtectionPassword>pw</ProtectionPassword></Format>");
            Assert.True(document.IsDisposed);
            Assert.False(MainForm.DefInstance.IsLoading || document.SuppressUpdate);
        }

        [Fact]
        public void BarcodeThePrinterLacksLoadsAsAGraphic()
        {
            // With no printer driver no barcode type is the printer's own.
            Document document = Load("<?xml version=\"1.0\"?><Format><Object><Type>Barcode</Type><Name>D</Name><BarcodeSubType>aDesign2.Classes.LabelObjects.Barcodes.BC_DataMatrix</BarcodeSubType>"
                + "<IsGraphic>false</IsGraphic><Value>42</Value></Object></Format>");
            // The XML says IsGraphic false, yet the loaded barcode reports true.
            Assert.True(Assert.Single(document.MyGraphicObjList).IsGraphic);
        }

        [Fact]
        public void EncryptedDocumentLoadsTheSame()
        {
            string plain = Path.Combine(PackageDir, "LabelA.acc"), encrypted = Path.GetTempFileName();
            try
            {
                using (var writer = new StreamWriter(new SecStreamCryptor().EncryptStream(encrypted)))
                    writer.Write(File.ReadAllText(plain));
                // The plain name must not appear in the encrypted file, so a match below shows the
                // loader decrypted it.
                Assert.DoesNotContain("Label A", File.ReadAllText(encrypted));
                Document expected = Load(plain), loaded = Load(encrypted);
                Assert.Equal(Header(expected) + " " + Content(expected), Header(loaded) + " " + Content(loaded));
            }
            finally { File.Delete(encrypted); }
        }

        /// <summary>
        /// separator is the text expected right after the open-error message. closed is the
        /// expected IsDisposed state, and encrypted writes the text through SecStreamCryptor.
        /// </summary>
        [Theory]
        [InlineData("<?xml version=\"1.0\"?><Format><FormatWidth>wide</FormatWidth></Format>", "\n", true)] // read, but not a document
        [InlineData("short", " ", true)] // neither XML nor long enough to be encrypted
        [InlineData("<?xml version=\"1.0\"?><Format><FormatName>Cut", " ", true)] // XML that does not parse
        [InlineData("<?xml version=\"1.0\"?><Format><FormatName>Cut", " ", true, true)] // decrypts to XML that does not parse
        public void BrokenDocumentTakesTheLoadErrorPath(string text, string separator, bool closed, bool encrypted = false)
        {
            string path = Path.GetTempFileName();
            // For encrypted rows the file decrypts to the given text, so the decrypted XML is what
            // fails to parse.
            using (var writer = encrypted ? new StreamWriter(new SecStreamCryptor().EncryptStream(path)) : new StreamWriter(path))
                writer.Write(text);
            try
            {
                Document document = null;
                var boxes = new List<string>();
                // This test loads directly rather than through RunProgram, so it runs its own
                // timer to close the boxes.
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            boxes.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                            box.Close();
                        }
                    };
                    timer.Start();
                    document = Load(path);
                }
                Assert.StartsWith(MyResource.MsgErrorOpenDocument + separator, Assert.Single(boxes));
                // Every broken case leaves the document disposed and without objects.
                Assert.Equal(closed, document.IsDisposed);
                Assert.Empty(document.MyGraphicObjList);
            }
            finally { File.Delete(path); }
        }

        /// <summary>
        /// The columns are content, rows, cols, expected pixel width and expected decoded text.
        /// With ModSize 3, 0 by 0 lets the wrapper choose the size: 36px is 12 modules. 16 by 16
        /// gives 48px, {FNC1} reads back as the GS character, and text too long for 10 by 10 gives
        /// null.
        /// </summary>
        [Theory]
        [InlineData("A-4711", 0, 0, 36, "A-4711")]
        [InlineData("A-4711", 16, 16, 48, "A-4711")]
        [InlineData("{FNC1}0104012345678901", 0, 0, 48, "\u001d0104012345678901")]
        [InlineData("A text longer than a 10 x 10 symbol holds", 10, 10, 0, null)]
        public void DMLibWrapperDrawsADataMatrixThatZXingReads(string content, int rows, int cols, int width, string read)
        {
            Bitmap symbol = new DMLibWrapper(content) { ModSize = 3, Rows = rows, Cols = cols }.refreshBarcode();
            if (read == null)
            {
                // Null is the wrapper's result when the content does not fit the requested size.
                Assert.Null(symbol);
                return;
            }
            Assert.Equal(new Size(width, width), symbol.Size);
            // A 12-pixel white margin on every side gives ZXing a quiet zone. PureBarcode tells it
            // the page holds only the symbol.
            using (var page = new Bitmap(width + 24, width + 24))
            {
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    g.DrawImage(symbol, 12, 12, width, width);
                }
                Result result = new BarcodeReader { Options = { PureBarcode = true, PossibleFormats = new[] { BarcodeFormat.DATA_MATRIX } } }.Decode(page);
                Assert.Equal(read, result?.Text);
            }
        }
    }
}
