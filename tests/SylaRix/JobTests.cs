/*
 * Builds sample print jobs as cp1252 bytes and checks three things: that Label splits them into
 * definitions, printables and commands, that each printable shows a value drawn from the
 * definitions it names, and that Rebuild writes bytes that parse back to the same elements. Job
 * assembles the header, five named definitions, the printables, a 0xFF separator and five
 * commands. The Text and Code helpers supply the printable records. Tests change the job only
 * through Job's two parameters. Most assertions index PrintableElements directly, so they all
 * depend on the printable order set in Job.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using SylaRix;
using SylaRix.CommandElement;
using SylaRix.DefinitionElement;
using SylaRix.MessageSymbols;
using SylaRix.PrintableElements;
using Xunit;

namespace Tests.SylaRix
{
    public class JobTests
    {
        /// <summary>
        /// ESC opens each element and T ends each field. DEL ends the free text inside the date
        /// element VDDAY.
        /// </summary>
        const char E = '\x1B', T = '\x0B', DEL = '\x03';
        /// <summary>
        /// cp1252 is a single-byte encoding, so body.Length in Job equals the byte count as long as
        /// the job holds only characters it covers.
        /// </summary>
        static readonly Encoding Cp1252 = Encoding.GetEncoding(1252);

        /// <summary>
        /// Text record layout: font number, five-digit X and Y (10 and 20), two fixed characters,
        /// the message, then after T the size, an alignment letter and the kerning. For example,
        /// "10C002" reads back as size 10, Centered, kerning 2.
        /// </summary>
        static string Text(string font, string message, string parameters) => E + "#T" + font + "00010" + "00020" + "00" + message + T + parameters;
        /// <summary>
        /// Barcode record layout: type code, X 30, Y 40, the pair "10" where Text writes "00", the
        /// message, and a type-specific parameter block. The first barcode reads back as Degree90.
        /// Block lengths differ per type, as BarcodeParameterBlocksRoundTrip shows.
        /// </summary>
        static string Code(string type, string message, string block) => E + "#B" + type + "00030" + "00040" + "10" + message + T + block;

        // A job as NG_BCEncoder and Label.Rebuild write it: definitions, printables, 0xFF, commands.
        internal static byte[] Job(string definitions = "", string printables = null)
        {
            // VILOT is a variable, VCNO a counter, VDDAY a date and VFSUM a formula over LOT, a
            // literal X and NO. VXFREE is defined but never printed. Passed definitions go after
            // these, so a repeated name comes later. A null printables argument gives the default
            // nine printables; an empty string gives none. After 0xFF come speed 100, density 50,
            // quantity 3, set 12/abc and get 5/xy.
            var body = E + "FSAMPLE_JOB"
                + E + "VILOT" + T + "A1" + T + "Lot number" + T + "L 00040012PRE" + T + "SUF" + T
                + E + "VCNO" + T + "S000000042000009999000000001000000000000000001" + "0123456789" + T + "L00006No" + T + "x" + T
                + E + "VDDAY" + T + "010510" + "17KW" + DEL + T + "O001002003004005006"
                + E + "VFSUM" + T + "02.0 0000VILOT" + T + "&FX" + T + "&VCNO" + T
                + E + "VXFREE" + T + "any" + T
                + definitions
                + (printables ?? Text("01", "VILOT", "12L000") + Text("02", "FHello", "10C002") + Text("03", "VDDAY", "10R000")
                    + Code("04", "VCNO", "001000210") + Code("10", "VILOT", "020400120201")
                    + Code("01", "F4006381333931", "00080020410") + Code("07", "VFSUM", "030500060110")
                    + E + "L" + "00001" + "00002" + "00300" + "00004" + "00005" + "00006"
                    + E + "G" + "00005" + "00006" + "00001" + "00002" + "0" + "\u00A5B")
                + "\u00FF" + E + "S100" + E + "D050" + E + "Q00003" + E + "X12abc" + E + "R05xy";
            // The header is "~1" followed by the body length as six digits, eight characters in
            // all; the edit test checks that Rebuild writes the same form.
            return Cp1252.GetBytes("~1" + body.Length.ToString("000000") + body);
        }

        /// <summary>
        /// Casts the looked-up definition to the expected subtype, so a wrong type argument fails
        /// with InvalidCastException rather than an assertion.
        /// </summary>
        static TElement Definition<TElement>(Label label, ElementCodeTypes code, string name) where TElement : BaseDefinitionElement
            => (TElement)label.GetDefinitionElement(code, name);

        [Fact]
        public void ParsesAJobIntoItsThreeLists()
        {
            var label = new Label(Job());

            Assert.Equal("SAMPLE_JOB", label.LabelName);
            // Definitions keep job order, one entry per definition; the F header element is not
            // among them.
            Assert.Equal("VI VC VD VF VX", string.Join(" ", label.DefinitionElements.Select(d => d.ElementCode + "")));
            // Nine printables in job order: three texts, four barcodes, the line box and the
            // graphic.
            Assert.Equal(new[] { typeof(PrintableText), typeof(PrintableText), typeof(PrintableText), typeof(PrintableBarcode), typeof(PrintableBarcode),
                typeof(PrintableBarcode), typeof(PrintableBarcode), typeof(PrintableLineBox), typeof(PrintableGraphic) }, label.PrintableElements.Select(p => p.GetType()));
            Assert.Equal(new[] { typeof(CommandSpeed), typeof(CommandDensity), typeof(CommandQuantity), typeof(CommandSet), typeof(CommandGet) },
                label.CommandElements.Select(c => c.GetType()));

            // Index 1 is Text("02", "FHello", "10C002"). The leading F marks the message as
            // literal and is not part of Value.
            var hello = (PrintableText)label.PrintableElements[1];
            Assert.Equal(new object[] { 2, 10, 20, "Hello", 10, Alignment.Centered, 2 },
                new object[] { hello.FontNumber, hello.XPosition, hello.YPosition, hello.Value, hello.FontSize, hello.Alignment, hello.Kerning });
            var barcodes = label.PrintableElements.OfType<PrintableBarcode>().ToList();
            // Type codes 04, 10, 01 and 07 map to these four barcode classes, in that order.
            Assert.Equal(new[] { typeof(Barcode_Code128), typeof(Barcode_QR), typeof(Barcode_EAN13), typeof(Barcode_Datamatrix) }, barcodes.Select(b => b.Barcode.GetType()));
            Assert.Equal(Orientation.Degree90, barcodes[0].Orientation);
            Assert.Equal("4006381333931", barcodes[2].Value);
            // The L record is six five-digit numbers, read in order as X, Y, width, height and the
            // two thicknesses.
            var line = (PrintableLineBox)label.PrintableElements[7];
            Assert.Equal(new[] { 1, 2, 300, 4, 5, 6 }, new[] { line.XPosition, line.YPosition, line.Width, line.Height, line.VerticalThickness, line.HorizontalThickness });
            // Each set bit of the graphic data becomes a black pixel; the 8 × 2 bitmap is disposed
            // after its pixels are read.
            using (var bitmap = ((PrintableGraphic)label.PrintableElements[8]).Bitmap)
                Assert.Equal("10100101 01000010", string.Join(" ", Enumerable.Range(0, 2).Select(y => string.Concat(Enumerable.Range(0, 8).Select(x => bitmap.GetPixel(x, y).ToArgb() == Color.Black.ToArgb() ? "1" : "0")))));
            // Command fields are read as numbers except for the trailing text of the set and get
            // commands.
            Assert.Equal(new object[] { 100, 50, 3, 12, "abc", 5, "xy" }, new object[] { ((CommandSpeed)label.CommandElements[0]).Speed,
                ((CommandDensity)label.CommandElements[1]).Density, ((CommandQuantity)label.CommandElements[2]).Quantity, ((CommandSet)label.CommandElements[3]).XCommand,
                ((CommandSet)label.CommandElements[3]).XValue, ((CommandGet)label.CommandElements[4]).RCommand, ((CommandGet)label.CommandElements[4]).RValue });
        }

        [Fact]
        public void PrintablesShowTheValuesOfTheirDefinitions()
        {
            var label = new Label(Job());
            var p = label.PrintableElements;

            // The counter parses to start 42, stop 9999, step 1 and reset 1, with left padding of
            // '0' to six places.
            var counter = Definition<DefinitionCounter>(label, ElementCodeTypes.VC, "NO");
            Assert.Equal(new object[] { 42, 9999, 1, 1, Padding.PadToMinLengthOnLeftSideOfContent, '0', 6 },
                new object[] { counter.Start, counter.Stop, counter.Step, counter.ResetTo, counter.Padding, counter.PadChar, counter.PadLength });
            // The Code128 at index 3 prints prefix No, current value 42 and suffix x. The
            // six-place padding does not appear in this value.
            Assert.Equal("No42x", ((PrintableBarcode)p[3]).Value);

            var date = Definition<DefinitionDate>(label, ElementCodeTypes.VD, "DAY");
            // Date codes 01, 05 and 10 each become one part. Code 17 takes the text up to DEL as
            // its value, which gives Text:KW.
            Assert.Equal("Day NumericMonth Year_4Digits Text:KW", string.Join(" ", date.Data.Select(d => d.DateCode + (d.Value == null ? "" : ":" + d.Value))));
            // The O block holds six three-digit offsets, read as days through seconds.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { date.AddDays, date.AddMonths, date.AddYears, date.AddHours, date.AddMinutes, date.AddSeconds });
            // A date text prints as a pattern with each part followed by #, not as a current date.
            Assert.Equal("dd#MM#yyyy#KW#", ((PrintableText)p[2]).Value);

            var formula = Definition<DefinitionFormula>(label, ElementCodeTypes.VF, "SUM");
            // The formula holds the definition objects themselves: index 0 is LOT and index 4 is
            // NO, with the operators and the literal X between them.
            Assert.Same(label.GetDefinitionElement(ElementCodeTypes.VI, "LOT"), formula.Formula[0]);
            Assert.Same(counter, formula.Formula[4]);
            // The formula value joins its parts with spaces and quotes the literal.
            Assert.Equal("LOT & \"X\" & NO", ((PrintableBarcode)p[6]).Value);

            var variable = Definition<DefinitionVariable>(label, ElementCodeTypes.VI, "LOT");
            // From "L 00040012PRE" come padding L, min 4, max 12 and then the prefix; the next
            // field is the suffix.
            Assert.Equal(new object[] { "Lot number", "PRE", "SUF", 4, 12, Padding.PadToMinLengthOnLeftSideOfContent },
                new object[] { variable.VariablePrompt, variable.Prefix, variable.Suffix, variable.MinLength, variable.MaxLength, variable.Padding });
            // Both the text at 0 and the QR at 4 show the bare content A1, without prefix or
            // suffix.
            Assert.Equal("A1", ((PrintableText)p[0]).Value);
            Assert.Equal("A1", ((PrintableBarcode)p[4]).Value);
        }

        [Fact]
        public void AnEditedVariableIsRebuiltAndParsedAgainWithTheSameBarcodes()
        {
            var label = new Label(Job());
            // Only the definition is edited. Every printable that refers to LOT must pick up the
            // change through Rebuild.
            Definition<DefinitionVariable>(label, ElementCodeTypes.VI, "LOT").VariableContent = "B2";
            // Captured before Rebuild, so the comparison below shows the parameter blocks are
            // written back unchanged.
            var blocks = label.PrintableElements.OfType<PrintableBarcode>().Select(b => Cp1252.GetString(b.Barcode.ElementBytes)).ToList();

            var rebuilt = label.Rebuild();
            var again = new Label(rebuilt);

            // The rebuilt header must count exactly the bytes after its own eight.
            Assert.Equal("~1" + (rebuilt.Length - 8).ToString("000000"), Cp1252.GetString(rebuilt, 0, 8));
            Assert.Equal("B2", ((PrintableText)again.PrintableElements[0]).Value);
            Assert.Equal("B2", ((PrintableBarcode)again.PrintableElements[4]).Value);
            // AssembleString on the reparsed barcodes must yield the bytes first parsed from the
            // original job.
            Assert.Equal(blocks, again.PrintableElements.OfType<PrintableBarcode>().Select(b => Cp1252.GetString(b.Barcode.AssembleString())));
            // Codes, names and order survive, including VXFREE, which no printable uses.
            Assert.Equal(label.DefinitionElements.Select(d => d.ElementCode + d.ElementName), again.DefinitionElements.Select(d => d.ElementCode + d.ElementName));
            // The formula, the date pattern and the counter are untouched by the edit.
            Assert.Equal("LOT & \"X\" & NO", ((PrintableBarcode)again.PrintableElements[6]).Value);
            Assert.Equal("dd#MM#yyyy#KW#", ((PrintableText)again.PrintableElements[2]).Value);
            Assert.Equal("No42x", ((PrintableBarcode)again.PrintableElements[3]).Value);
            Assert.Equal(9, again.PrintableElements.Count);
        }

        [Fact]
        public void TextWithCharactersAbove255IsRebuiltAndParsedAgain()
        {
            var label = new Label(Job());
            ((PrintableText)label.PrintableElements[1]).MessageString = "FStraße € Łódź";

            // MessageString keeps its F prefix. The text must survive Rebuild and a fresh parse
            // even though Ł and ź have no cp1252 byte.
            var again = new Label(label.Rebuild());

            Assert.Equal("Straße € Łódź", ((PrintableText)again.PrintableElements[1]).Value);
        }

        [Fact]
        public void WarnsOfDuplicateAndUnusedDefinitionsAndListsTheUsedVariables()
        {
            // The extra VILOT is appended after the default one, so it is the later of the two,
            // and its content C3 is what gets printed.
            var label = new Label(Job(E + "VILOT" + T + "C3" + T + "Again" + T + "0 00000010" + T + T));

            var warnings = label.GetLabelWarnings();

            // The duplicate warning comes first, then the unused VXFREE; the wording is asserted
            // exactly.
            Assert.Equal(new[] { "The element: VILOT exists 2 times. The printer will only takes the latest one. The older elements are useless", "The element VXFREE is never used." }, warnings);
            Assert.Equal("C3", ((PrintableText)label.PrintableElements[0]).Value);
            // Each used variable is listed once, in order of first use by the printables (texts 0
            // and 2, barcodes 3 and 6). VXFREE and the second VILOT are left out.
            Assert.Equal("VILOT VDDAY VCNO VFSUM", string.Join(" ", label.GetVariableDefinitionElements().Select(d => d.ElementCode + d.ElementName)));
            // With no printables at all, GetLabelWarnings returns only the not-loaded message.
            Assert.Equal(new[] { "The label must loaded before getting the label warnings!" }, new Label(Job(printables: "")).GetLabelWarnings());
        }

        [Fact]
        public void GraphicDataHoldingEscIsNotParsedAsElements()
        {
            // The graphic data is two ESC bytes, which must be read as pixels and not as the start
            // of new elements.
            var label = new Label(Job(printables: E + "G" + "00005" + "00006" + "00001" + "00002" + "0" + E + E));

            using (var bitmap = ((PrintableGraphic)label.PrintableElements.Single()).Bitmap)
                Assert.Equal("00011011 00011011", string.Join(" ", Enumerable.Range(0, 2).Select(y => string.Concat(Enumerable.Range(0, 8).Select(x => bitmap.GetPixel(x, y).ToArgb() == Color.Black.ToArgb() ? "1" : "0")))));
            // All five commands after 0xFF are still found, so parsing kept its place past the
            // graphic.
            Assert.Equal(5, label.CommandElements.Count);
        }

        [Fact]
        public void RebuiltGetCommandStaysAGetCommand()
        {
            // Rebuild must write the R command back as R, so the reparse yields CommandGet again.
            var again = new Label(new Label(Job()).Rebuild());

            var get = Assert.IsType<CommandGet>(again.CommandElements.Last());
            Assert.Equal(new object[] { 5, "xy" }, new object[] { get.RCommand, get.RValue });
        }

        [Fact]
        public void FormulaOperatorsOtherThanAmpersandAreSplitOff()
        {
            // Each field after the first starts with its operator, and F marks the literal 2,
            // giving NO + NO * 2.
            var label = new Label(Job(E + "VFCALC" + T + "02.0 0000VCNO" + T + "+VCNO" + T + "*F2" + T));

            Assert.Equal("NO + NO * \"2\"", Definition<DefinitionFormula>(label, ElementCodeTypes.VF, "CALC").Value);
        }

        [Fact]
        public void FreeVariableIsTaggedVX()
        {
            // A message referring to a VX definition is tagged with the VX symbol.
            var label = new Label(Job(printables: Text("01", "VXFREE", "12L000")));

            Assert.Equal(MessageSymbol.VX, label.PrintableElements.Single().MessageSymbols.Single().Symbol);
        }

        [Theory]
        [InlineData("no ESC at all")]
        [InlineData("\u001BFSAMPLE_JOB\u001B#T01000x00002000FHi\u000B12L000")]
        [InlineData("\u001BFSAMPLE_JOB\u001B#T01000100002000VIMISSING\u000B12L000")]
        [InlineData("\u001BFSAMPLE_JOB\u001BVILOT\u000BA1\u000BT\u000BL 000400120123456789012345678901234567890123456789X\u000B\u000B")]
        [InlineData("\u001BFSAMPLE_JOB\u001B#B10000300004010FHi\u000B0204001")]
        public void MalformedJobsGiveLabelException(string job)
        {
            // Each case breaks one rule: no ESC at all, a letter in the text's X field, a
            // reference to an undefined VIMISSING, a variable with a field far longer than LOT's,
            // and a QR record whose parameter block is shorter than the full one in Job.
            Assert.Throws<LabelException>(() => new Label(Cp1252.GetBytes(job)));
        }

        [Theory]
        [InlineData("00", typeof(Barcode_EAN8), "00123020511")]
        [InlineData("01", typeof(Barcode_EAN13), "00123020520")]
        [InlineData("02", typeof(Barcode_2of5), "00123032107")]
        [InlineData("03", typeof(Barcode_Code39), "001230411")]
        [InlineData("04", typeof(Barcode_Code128), "004560201")]
        [InlineData("05", typeof(Barcode_UPCA), "000770310")]
        [InlineData("06", typeof(Barcode_UPCE), "00088020621")]
        [InlineData("07", typeof(Barcode_Datamatrix), "120500060121")]
        [InlineData("09", typeof(Barcode_Databar), "003100100020002004")]
        [InlineData("10", typeof(Barcode_QR), "050400120311")]
        [InlineData("11", typeof(Barcode_Hanxin), "070300090411")]
        [InlineData("12", typeof(Barcode_PDF417), "0301002020011")]
        [InlineData("14", typeof(Barcode_QR), "010200050210")]
        public void BarcodeParameterBlocksRoundTrip(string type, Type parameters, string block)
        {
            // Each type code is parsed, rebuilt and parsed again with a parameter block of its own
            // length.
            var label = new Label(Job(printables: Code(type, "FHi", block)));

            var again = new Label(label.Rebuild());

            var barcode = (PrintableBarcode)again.PrintableElements.Single();
            Assert.IsType(parameters, barcode.Barcode);
            Assert.Equal(block, Cp1252.GetString(barcode.Barcode.AssembleString()));
            // Code 14 is the QR class with MicroQR set; for every other code the barcode is either
            // not QR or has MicroQR unset.
            Assert.Equal(type == "14", (barcode.Barcode as Barcode_QR)?.MicroQR == true);
        }
    }
}
