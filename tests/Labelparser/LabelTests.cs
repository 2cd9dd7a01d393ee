/*
 * Checks Labelparser.Label against one sample LI script that Script assembles as bytes. Each test
 * parses it with new Label(bytes), sometimes with extra definition lines or another text line. It
 * then reads back definitions, printables, warnings or the output of Rebuild, which is parsed a
 * second time to prove the round trip. The graphic's payload is raw bytes appended after its text,
 * so the script is built from byte arrays rather than one string. Two tests switch the thread
 * culture to de-DE and restore the saved one in finally, so later tests on the same thread are not
 * affected.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Labelparser;
using Labelparser.DefinitionElement;
using Labelparser.MessageSymbols;
using Labelparser.PrintableElements;
using Xunit;

namespace Tests.Labelparser
{
    public class LabelTests
    {
        // A label script in the LI format: header, settings line, definitions, printables, '>'.
        internal static byte[] Script(string extraDefinitions = "", string text = "T,10,20,1,2,30,100,0;Lot [|A,1,0,1|] Qty [|N,1,0,1|] No [|C,1|] [|D,1|]")
        {
            // Extra definitions land after the D line and before the text line, so a test can add
            // duplicates or unused ones; the text argument replaces the whole T line. The G line
            // ends in a comma, and the four raw bytes 1 to 4 follow it directly, then CR and the
            // closing '>'.
            var head = "<LI,Sample,0,F1;3,250,1000,0,0,0,0,1;\r"
                + "A,1,Lot,AB,C\r" + "N,1,Qty,125,5,2\r" + "C,1,0,7,1,1,5\r" + "D,1,0,0,0,0,0,.;DD,MM,YY\r" + extraDefinitions
                + text + "\r"
                + "B,30,40,1,1,1,0,4,2,2.5,10;[|C,1|]\r"
                + "L,5,6,0,2,100,50,0\r"
                + "G,7,8,1,4,";
            return Combine(Encoding.UTF8.GetBytes(head), new byte[] { 1, 2, 3, 4 }, Encoding.UTF8.GetBytes("\r>"));
        }

        /// <summary>
        /// Folds the parts left to right with Label.CombineBytes, starting from an empty array, so
        /// the order of the arguments is their order in the script.
        /// </summary>
        static byte[] Combine(params byte[][] parts) => parts.Aggregate(new byte[0], global::Labelparser.Label.CombineBytes);

        [Fact]
        public void ParsesAScriptIntoDefinitionsAndPrintables()
        {
            var label = new global::Labelparser.Label(Script());

            Assert.Equal("Sample", label.LabelName);
            // The settings line's second value, 250, is expected as 25, a tenth of it.
            Assert.Equal(25f, label.printHeigh);
            // The eighth settings value, 1, sets this flag;
            // ReloadWithoutTheEighthSettingClearsSaveVariableField checks the opposite case.
            Assert.True(label.SaveVariableField);
            // Definitions keep script order.
            Assert.Equal("A N C D", string.Join(" ", label.GetDefinitionElements().Select(d => d.ElementCode)));
            // Everything after the name on the A line is the content, commas included:
            // A,1,Lot,AB,C gives AB,C.
            Assert.Equal("AB,C", ((DefinitionAlphaNumeric)label.GetADefinitionElement(ElementCodeTypes.A, 1)).VariableContent);
            // N,1,Qty,125,5,2 gives 1.25, the stored 125 with two decimal places.
            Assert.Equal(1.25m, ((DefinitionNumeric)label.GetADefinitionElement(ElementCodeTypes.N, 1)).VariableContent);
            // The D line's options follow the ';', split at the commas.
            Assert.Equal(new[] { "DD", "MM", "YY" }, ((DefinitionOneDayBatch)label.GetADefinitionElement(ElementCodeTypes.D, 1)).PrintingOptions);

            var printables = label.GetPrintableElements();
            var text = Assert.IsType<PrintableText>(printables[0]);
            // One message symbol per [|...|] placeholder, in text order, typed by the definition
            // letter.
            Assert.Equal(new[] { typeof(MessageSymbolDefinitionAlphaNumeric), typeof(MessageSymbolDefinitionNumeric), typeof(MessageSymbolDefinitionCounter), typeof(MessageSymbolDefinitionOneDayBatch) },
                text.MessageSymbols.Select(s => s.GetType()));
            var barcode = Assert.IsType<PrintableBarcode>(printables[1]);
            Assert.Equal(BarcodeTypes.Code128, barcode.BarcodeType);
            // Same, not Equal: the barcode's placeholder refers to the very definition instance
            // the label holds.
            Assert.Same(label.GetADefinitionElement(ElementCodeTypes.C, 1), barcode.MessageSymbols.Single().DefinitionElementReference);
            // 100 is the fifth value of L,5,6,0,2,100,50,0.
            Assert.Equal(100, Assert.IsType<PrintableLineFrame>(printables[2]).Length);
            // The graphic's payload comes back byte for byte after the text fields of its G line.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, Assert.IsType<PrintableGraphic>(printables[3]).ContentInByteOfThePicture);
        }

        [Fact]
        public void RebuildWritesChangedVariablesThatParseAgain()
        {
            var label = new global::Labelparser.Label(Script());
            ((DefinitionAlphaNumeric)label.GetADefinitionElement(ElementCodeTypes.A, 1)).VariableContent = "NEW";
            ((DefinitionNumeric)label.GetADefinitionElement(ElementCodeTypes.N, 1)).VariableContent = 3.5m;
            ((DefinitionCounter)label.GetADefinitionElement(ElementCodeTypes.C, 1)).InitialValue = 42;

            // Rebuild is expected to write the three edited values, which a fresh parse of its
            // bytes then reads back.
            var rebuilt = label.Rebuild();
            var again = new global::Labelparser.Label(rebuilt);

            Assert.Equal("NEW", ((DefinitionAlphaNumeric)again.GetADefinitionElement(ElementCodeTypes.A, 1)).VariableContent);
            Assert.Equal(3.5m, ((DefinitionNumeric)again.GetADefinitionElement(ElementCodeTypes.N, 1)).VariableContent);
            Assert.Equal(42, ((DefinitionCounter)again.GetADefinitionElement(ElementCodeTypes.C, 1)).InitialValue);
            // All four printables survive the round trip.
            Assert.Equal(4, again.GetPrintableElements().Count);
            // The size field counts the bytes after the header's size field.
            var header = Encoding.UTF8.GetByteCount("<LI,Sample," + again.SizeOfLabelContent + ",");
            // With header covering '<LI,Sample,', the size digits and the comma after them, the
            // expected size is the remaining length less one byte.
            Assert.Equal(rebuilt.Length - header - 1, again.SizeOfLabelContent);
            // The counter's variable content, as an operator enters it, is its initial value.
            label = new global::Labelparser.Label(Script());
            ((DefinitionCounter)label.GetADefinitionElement(ElementCodeTypes.C, 1)).VariableContent = 9;
            // Setting VariableContent to 9 is expected to rewrite the fourth value of
            // C,1,0,7,1,1,5, padded to five digits, so 7 becomes 00009.
            Assert.Contains("\rC,1,0,00009,1,1,5\r", Encoding.UTF8.GetString(label.Rebuild()));
        }

        [Fact]
        public void WarnsOfDuplicateAndUnusedDefinitionsAndListsTheVariableOnes()
        {
            // Adds a second A,1 and a K,1 that no placeholder names; C1 is placed only by the
            // barcode.
            var label = new global::Labelparser.Label(Script("A,1,Again,X\rK,1,1,S1,360,840\r"));

            var warnings = label.GetLabelWarnings();

            // StartsWith, as the message goes on past this prefix.
            Assert.Contains(warnings, w => w.StartsWith("The element: A1 exists 2 times"));
            Assert.Contains("The element K1 is never used.", warnings);
            // C1 is referenced by the barcode alone and still counts as used.
            Assert.DoesNotContain(warnings, w => w.Contains("C1"));
            // Only A, N and C are listed, each once and in script order; D and K are not.
            Assert.Equal("A N C", string.Join(" ", label.GetVariableDefinitionElements().Select(e => ((BaseDefinitionElement)e).ElementCode)));
        }

        [Fact]
        public void UnresolvedPlaceholderIsDroppedInsteadOfBreakingTheChecks()
        {
            // A,9 has no definition; A,1 does.
            var label = new global::Labelparser.Label(Script(text: "T,10,20,1,2,30,100,0;[|A,9,0,1|] [|A,1,0,1|]"));

            // Of the two placeholders, only the A,1 symbol remains.
            Assert.Single(label.GetPrintableElements()[0].MessageSymbols);
            // At least one warning is produced, and GetLabelWarnings returns rather than throws.
            Assert.NotEmpty(label.GetLabelWarnings());
            // Two, against three with the default text, which also places N.
            Assert.Equal(2, label.GetVariableDefinitionElements().Count);
        }

        [Fact]
        public void MultiByteTextDoesNotShiftTheFollowingElements()
        {
            // Each of Ä, Ö and Ü takes two bytes in UTF-8, so the five letters are ten bytes; the
            // C,1x tail looks like a counter line but sits inside the text.
            var label = new global::Labelparser.Label(Script(text: "T,10,20,1,2,30,100,0;ÄÖÜÄÖ [|A,1,0,1|] C,1x"));

            // The same four kinds, in order, show the text neither swallowed nor shifted the lines
            // after it.
            Assert.Equal(new[] { typeof(PrintableText), typeof(PrintableBarcode), typeof(PrintableLineFrame), typeof(PrintableGraphic) },
                label.GetPrintableElements().Select(p => p.GetType()));
        }

        [Fact]
        public void RatioBetweenBarsIsReadTheSameInEveryCulture()
        {
            // Saved so finally can restore it, as CurrentCulture stays changed on the thread for
            // later tests.
            var saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                foreach (var culture in new[] { "en-US", "de-DE" })
                {
                    // de-DE uses the comma as decimal separator, so reading the B line's 2.5 with
                    // the current culture would not give 2.5 there.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                    var barcode = (PrintableBarcode)new global::Labelparser.Label(Script()).GetPrintableElements()[1];
                    // 2.5 is the B line's tenth value, written with a dot.
                    Assert.Equal(2.5, barcode.RatioBetweenBars);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void NumericDefinitionIsRebuiltTheSameInEveryCulture()
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Under de-DE, the N definition's 1.25 is still expected as 00125, with no
                // separator taken from the culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var rebuilt = new global::Labelparser.Label(Script()).Rebuild();
                Assert.Contains("\rN,1,Qty,00125,5,2\r", Encoding.UTF8.GetString(rebuilt));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void DateOptionsEqualToTheLastOneAreRebuiltWithCommas()
        {
            // An F definition whose options and date must come back unchanged.
            var rebuilt = new global::Labelparser.Label(Script("F,1,0,0,0,0,0,.;0,1,0;Exp,15,6,2024\r")).Rebuild();

            Assert.Contains("\rF,1,0,0,0,0,0,.;0,1,0;Exp,15,6,2024\r", Encoding.UTF8.GetString(rebuilt));
            // A year of zero (the current date) stays zero.
            rebuilt = new global::Labelparser.Label(Script("F,1,0,0,0,0,0,.;0,1,0;Exp,0,0,0\r")).Rebuild();
            Assert.Contains("\rF,1,0,0,0,0,0,.;0,1,0;Exp,0,0,0\r", Encoding.UTF8.GetString(rebuilt));
        }

        [Fact]
        public void LineDirectionStepsMapLikeTheOtherElements()
        {
            // The extra L line sits among the definitions, ahead of the script's own L line, so
            // First() finds it; its fourth value, 4, is expected as Degree270.
            var line = new global::Labelparser.Label(Script("L,1,2,4,2,100,50,0\r")).GetPrintableElements().OfType<PrintableLineFrame>().First();

            Assert.Equal(PrintDirections.Degree270, line.PrintDirection);
        }

        [Fact]
        public void ReloadWithoutTheEighthSettingClearsSaveVariableField()
        {
            var label = new global::Labelparser.Label(Script());

            // Load on a parsed label replaces its content; this script's settings stop after seven
            // values.
            label.Load(Encoding.UTF8.GetBytes("<LI,Plain,0,F1;3,250,1000,0,0,0,0;\rL,5,6,1,2,100,50,0\r>"));

            // The flag set by the first script does not survive a reload that lacks the eighth
            // value.
            Assert.False(label.SaveVariableField);
        }

        [Fact]
        public void MalformedScriptsGiveLabelException()
        {
            // Settings values that are not numbers.
            Assert.Throws<LabelException>(() => new global::Labelparser.Label(Encoding.UTF8.GetBytes("<LI,Broken,0,F1;x,y;\rT,1\r>")));
            // A counter whose third value is not a number.
            Assert.Throws<LabelException>(() => new global::Labelparser.Label(Script("C,1,zero\r")));
            // Asking for A7, which the label lacks, throws rather than returning null.
            Assert.Throws<LabelException>(() => new global::Labelparser.Label(Script()).GetADefinitionElement(ElementCodeTypes.A, 7));
        }
    }
}
