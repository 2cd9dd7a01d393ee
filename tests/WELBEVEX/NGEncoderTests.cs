/*
 * Checks the strings that the NG barcode and date encoders write against expected sequences built
 * field by field. Counter and Barcode set up the data sources and barcode proxies. Passing "4" as
 * the last argument selects a second layout, and two tests feed that output into the SylaRix job
 * parser to show it reads back as the same element.
 */
using System.Collections;
using System.Linq;
using System.Text;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.Sources.Helpers;
using PrinterDriverDLL.DataSources.ViewLayer;
using SylaRix;
using SylaRix.DefinitionElement;
using SylaRix.PrintableElements;
using WELBEVEX.HelpWrappers;
using WELBEVEX.WELBEVEXResources.HelpWrappers;
using Xunit;

namespace Tests.NG
{
    public class NGEncoderTests
    {
        /// <summary>
        /// ESC starts an element in a job, vertical tab closes a variable field, and ETX closes a
        /// text run inside a date sequence, as the expected strings below use them.
        /// </summary>
        const char E = '\x1B', T = '\x0B', ETX = '\x03';

        /// <summary>
        /// Counter NO runs from 1 to 9999 by 1, with every numeric setting given as a string. Its
        /// values come back as seven-digit fields in the linear layout, and its name as "VCNO" in
        /// the "4" layout.
        /// </summary>
        static Counter Counter() => new Counter { Name = "NO", StartValue = "1", StopValue = "9999", StepValue = "1", Duration = "1", ResetValue = "1", PadChar = "0" };

        /// <summary>
        /// Sets the subtype before calling SetBarcodeType, then attaches the source. A null source
        /// leaves the source name empty, which the fixed-value barcodes below rely on.
        /// </summary>
        static BarcodeProxy Barcode(string subType, DataSourceProxy source, BarcodeProxy barcode)
        {
            barcode.BarcodeSubType = subType;
            barcode.SetBarcodeType();
            barcode.DataSource = source;
            barcode.DataSourceName = source?.Name ?? "";
            return barcode;
        }

        [Fact]
        public void WritesLinearBarcodesWithACounterAndAVariable()
        {
            NG_BCEncoder encoder = NG_BCEncoder.getInstance();
            var code128 = Barcode("Code 128", Counter(), new BarcodeProxy { Angle = 90, LineWidth = 3 });
            var ean13 = Barcode("EAN-13", new VariableText { Name = "LOT", Prompt = "Lot number" }, new BarcodeProxy { LineWidth = 2, ValueWithoutChecksum = "400638133393" });

            // The Code 128 is turned by 90 degrees. The fourth argument, 250, fills the size field
            // and the rotation field is 1. Line width 3 gives the four widths 03 06 09 12. The
            // counter is written as "S" with seven-digit start, stop, step, duration and reset,
            // then pad "0" and four field ends.
            Assert.Equal("B00" + "00120" + "00340" + "00250" + "1" + "UD" + "03060912" + "1"
                + "S" + "0000001" + "0009999" + "0000001" + "0000001" + "0000001" + "0" + T + T + T + T,
                encoder.GetBarcodeSequence(code128, 120, 340, 250, 80));
            // The upright EAN-13 takes its size from the fifth argument, 100, instead, with
            // rotation 0 and widths 02 04 06 08. A variable is written as "V", its prompt and the
            // value without checksum, each closed by a field end.
            Assert.Equal("B02" + "00010" + "00020" + "00100" + "0" + "UD" + "02040608" + "1" + "V" + "Lot number" + T + "400638133393" + T,
                encoder.GetBarcodeSequence(ean13, 10, 20, 300, 100));
        }

        [Fact]
        public void WritesTheFirmwareBarcodeElementsThatTheJobParserReads()
        {
            NG_BCEncoder encoder = NG_BCEncoder.getInstance();
            var qr = Barcode("QR-Code", new VariableText { Name = "LOT" }, new BarcodeProxy { Rows = 25, Columns = 25, ModuleSize = 4, Height = 20, Ecc = "M" });
            var dataMatrix = Barcode("DataMatrix", Counter(), new BarcodeProxy { Rows = 16, Columns = 16, ModuleSize = 3, Height = 10, Angle = 180, IsGs1Conform = true });
            var fixed128 = Barcode("Code 128", null, new BarcodeProxy { LineWidth = 2, HasReadableLine = false, ValueWithoutChecksum = "{FNC1}0112345678901231" });

            // With "4" each element starts with "#". The x of 30 comes out as 00031, and the
            // parser below reads 31 back.
            string qrElement = encoder.GetBarcodeSequence(qr, 30, 40, 20, 20, "4");
            // After "VILOT" come size 02 for 25x25, module size 04, then 00240, which the parser
            // reads as the minimum size, and ECC M as 2.
            Assert.Equal("#B10" + "00031" + "00040" + "0" + "0" + "VILOT" + T + "02" + "04" + "00240" + "2" + "0" + "0", qrElement);
            // Data Matrix sizes are numbered in the Data Matrix table: 16x16 is the fourth.
            Assert.Equal("#B14" + "00005" + "00006" + "2" + "0" + "VCNO" + T + "04" + "03" + "00120" + "1" + "0" + "1",
                encoder.GetBarcodeSequence(dataMatrix, 5, 6, 10, 10, "4"));
            // A fixed value is written after "F\", with {FNC1} turned into <FNC1>. The linear
            // element then carries the fifth argument, 90, and line width 02.
            Assert.Equal("#B00" + "00010" + "00020" + "0" + "0" + @"F\<FNC1>0112345678901231" + T + "00090" + "02" + "0" + "0",
                encoder.GetBarcodeSequence(fixed128, 10, 20, 300, 90, "4"));

            // The QR element, prefixed by ESC, is parsed as a job's printables. It must come back
            // with the same type, position, content, size, module size, minimum size and ECC.
            var label = new Label(Tests.SylaRix.JobTests.Job(printables: E + qrElement));
            var read = (PrintableBarcode)label.PrintableElements.Single();
            var symbol = (Barcode_QR)read.Barcode;
            Assert.Equal(new object[] { BarcodeType.QRCode, 31, 40, "VILOT", QR_Size._25x25, 4, 240, 2 },
                new object[] { read.BarcodeType, read.XPosition, read.YPosition, read.MessageContent, symbol.Size, symbol.ModulSize, symbol.MinSize, (int)symbol.ECC });
        }

        [Fact]
        public void WritesTheGs1FlagOfAnInterleavedBarcode()
        {
            var itf = Barcode("Code 2/5 Interleaved", null, new BarcodeProxy { LineWidth = 2, HasReadableLine = false, ValueWithoutChecksum = "1234" });

            // The interleaved 2/5 element carries one more field, "00", after the fields that a
            // Code 128 element ends with.
            Assert.EndsWith("00090" + "02" + "0" + "0" + "00", NG_BCEncoder.getInstance().GetBarcodeSequence(itf, 10, 20, 300, 90, "4"));
        }

        [Fact]
        public void ConvertsDateExpressionsToFieldsAndBack()
        {
            var encoder = new NGDateEncoder();
            const string expression = "d#\".\"#MM#\".\"#yyyy#\" KW\"#kk#hh#c2#";

            // Fields are separated by "#" and literal text is quoted. Each token becomes one
            // field, and quoted text becomes a Text field that carries the text.
            ArrayList fields = encoder.ConvertToDateFieldList(expression);

            Assert.Equal(new[] { DateFieldsSet.Days, DateFieldsSet.Text, DateFieldsSet.Months, DateFieldsSet.Text, DateFieldsSet.YearLong,
                DateFieldsSet.Text, DateFieldsSet.CalendarWeek, DateFieldsSet.Hour, DateFieldsSet.DoWCode },
                fields.Cast<DateFieldProxy>().Select(f => (DateFieldsSet)f.FieldID).ToArray());
            Assert.Equal(" KW", ((DateFieldProxy)fields[5]).Value);
            // Converting back must give the exact input, so quotes and separators survive the
            // round trip.
            Assert.Equal(expression, encoder.ConvertFieldsToExpression(fields));
            // "v" (short year, no leading zero) is written back as "v"; an unknown run becomes text.
            Assert.Equal("v#\"dddd\"#", encoder.ConvertFieldsToExpression(encoder.ConvertToDateFieldList("v#dddd#")));
        }

        [Fact]
        public void WritesAMinuteOffsetOnItsOwn()
        {
            var encoder = new NGDateEncoder();
            var minutes = new DateTimeSource();
            minutes.DateProperties.Add(new DatePropertyProxy("OFFSET_6", "30"));

            // The 30-minute offset from OFFSET_6 appears as "8030" in the default layout. With "4"
            // it appears as "030" after twelve zeros in the block led by "O", since there is no
            // day offset.
            Assert.Equal("3" + "14" + "15" + T + "8030" + "000" + "F" + T, encoder.GetPrinterSequence("hh#mm#", minutes));
            Assert.Equal("1415" + T + "O" + "000000000000" + "030" + "000", encoder.GetPrinterSequence("hh#mm#", minutes, "4"));
        }

        [Fact]
        public void WritesTheDatePrinterSequence()
        {
            var encoder = new NGDateEncoder();
            var source = new DateTimeSource();
            source.DateProperties.Add(new DatePropertyProxy("OFFSET_1", "5"));
            source.DateProperties.Add(new DatePropertyProxy("OFFSET_CONST", "2"));

            // OFFSET_1 of 5 is written as "2005" and OFFSET_CONST of 2 as the three digits "002".
            // Each quoted "/" becomes "17/" closed by ETX.
            Assert.Equal("3" + "01" + "17/" + ETX + "05" + "17/" + ETX + "08" + T + "2005" + "002" + "F" + T,
                encoder.GetPrinterSequence("dd#\"/\"#MM#\"/\"#yy#", source));

            var days = new DateTimeSource();
            days.DateProperties.Add(new DatePropertyProxy("OFFSET_1", "3"));
            string sequence = encoder.GetPrinterSequence("dd#MM#yyyy#\"KW\"#", days, "4");
            // With "4" the fields run together, the text KW is closed by ETX, and the day offset 3
            // leads the "O" block as "003". With "3" the same block starts with "F" instead.
            Assert.Equal("010510" + "17KW" + ETX + T + "O" + "003" + "000000000000000", sequence);
            Assert.EndsWith(T + "F003000000", encoder.GetPrinterSequence("dd#MM#yyyy#\"KW\"#", days, "3"));

            // The "4" sequence is parsed back as the VD definition EXP, which must keep the four
            // fields and the 3-day offset.
            var label = new Label(Tests.SylaRix.JobTests.Job(E + "VDEXP" + T + sequence));
            var date = (DefinitionDate)label.GetDefinitionElement(ElementCodeTypes.VD, "EXP");
            Assert.Equal("Day NumericMonth Year_4Digits Text:KW", string.Join(" ", date.Data.Select(d => d.DateCode + (d.Value == null ? "" : ":" + d.Value))));
            Assert.Equal(3, date.AddDays);
        }
    }
}
