using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PrinterDriverDLL.DataSources.ViewLayer;

namespace LorbeLia.HelpWrappers
{
    /// <summary>
    /// Builds the barcode record of the NW label formats (LTI, LTU and the APC format that the MLi
    /// model reads back through the label parser):
    /// "B,x,y,direction,font or option,readable,inverse,type,narrow bar,ratio,height;data" and a
    /// carriage return, followed by the definitions of the data source that the data names.
    /// Positions and the height are in 1/10 mm, the narrow bar (module) in dots, the direction
    /// 1-4 for 0/90/180/270 degrees, the anchor the corner that is the lower left one before
    /// turning; the type is the label parser's barcode type number.
    /// </summary>
    public class NWBcEncoder
    {
        private readonly NWPrinterDriver _driver;

        public NWBcEncoder(NWPrinterDriver driver)
        {
            _driver = driver;
        }

        /// <summary>
        /// A barcode whose data comes from its data source: the data is the source's tag
        /// (e.g. "[|i,1|]"), its definition follows unless datasources already holds it (then it
        /// was written for an earlier object of the format); it is added there.
        /// </summary>
        public string GetBarcodeSequence(BarcodeProxy oBarcode, float x, float y, float width, float height, NWPrinterDriver driver, bool isUnicode, ref List<string> datasources, bool addPrintHead)
        {
            string tag = driver.GetTextExpression(oBarcode.DataSource, true);
            string definition = driver.GetDataSourceSequenceString(oBarcode.DataSource, oBarcode);
            string rest = "";
            if (definition.Trim('\r') != "" && !datasources.Contains(definition))
            {
                datasources.Add(definition);
                rest = definition.StartsWith(tag, StringComparison.Ordinal) ? definition.Substring(tag.Length) : "\r" + definition;
            }

            string sequence = GetHeader(oBarcode, x, y, width, height) + tag + rest;
            if (!sequence.EndsWith("\r", StringComparison.Ordinal))
            {
                sequence += "\r";
            }

            return ReplaceBarcodeSymbols(oBarcode, sequence, addPrintHead);
        }

        /// <summary>
        /// A barcode with fixed data. With printerChecksum the symbologies that carry a check
        /// digit get the value without it (the printer adds it), Databar the GS1 value (the value
        /// without check digit when the format is built for a print head); EAN/GS1-128 data starts
        /// with {FNC1}.
        /// </summary>
        public string GetBarcodeSequence(BarcodeProxy oBarcode, float x, float y, float width, float height, bool printerChecksum, NWPrinterDriver driver, bool isUnicode, bool addPrintHead)
        {
            string value = oBarcode.Value ?? "";
            string withoutChecksum = string.IsNullOrEmpty(oBarcode.ValueWithoutChecksum) ? value : oBarcode.ValueWithoutChecksum;
            if (printerChecksum)
            {
                switch (oBarcode.BarcodeSubType)
                {
                    case "Code 39":
                    case "Code-93":
                    case "Code 128":
                    case "Code 2/5 Interleaved":
                    case "EAN-8":
                    case "EAN-13":
                    case "UPC A":
                    case "ITF-14":
                    case "EAN-128":
                    case "GS1-128":
                        value = withoutChecksum;
                        break;
                    case "Databar":
                        value = addPrintHead ? withoutChecksum : Gs1Value(oBarcode);
                        break;
                }
            }

            if ((oBarcode.BarcodeSubType == "EAN-128" || oBarcode.BarcodeSubType == "GS1-128") && !value.StartsWith("{FNC1}", StringComparison.Ordinal))
            {
                value = "{FNC1}" + value;
            }

            return ReplaceBarcodeSymbols(oBarcode, GetHeader(oBarcode, x, y, width, height) + value + "\r", addPrintHead);
        }

        /// <summary>
        /// The GS1 Databar data: the 13 digits of the item number (GTIN without check digit)
        /// after AI 01, e.g. "(01)04012345678901" gives "0401234567890".
        /// </summary>
        public static string Gs1Value(BarcodeProxy oBarcode)
        {
            string value = string.IsNullOrEmpty(oBarcode.ValueWithoutChecksum) ? oBarcode.Value ?? "" : oBarcode.ValueWithoutChecksum;
            value = value.Replace("{FNC1}", "");
            if (value.StartsWith("(01)", StringComparison.Ordinal) || value.StartsWith("[01]", StringComparison.Ordinal))
            {
                value = value.Substring(4);
            }
            else if (value.StartsWith("01", StringComparison.Ordinal) && value.Length > 14)
            {
                value = value.Substring(2);
            }

            string digits = new string(value.Where(char.IsDigit).ToArray());
            return digits.Length > 13 ? digits.Substring(0, 13) : digits.PadLeft(13, '0');
        }

        /// <summary>
        /// Writes the symbols of a barcode sequence in the printer's form: {FNC1} becomes
        /// \&lt;FNC1&gt; (the group separator, character 29, in a format built for a print head),
        /// the other text is escaped as NWCommon.ReplaceSpecialChars does.
        /// </summary>
        public static string ReplaceBarcodeSymbols(BarcodeProxy oBarcode, string sequence, bool addPrintHead)
        {
            string fnc1 = addPrintHead ? ((char)29).ToString() : "\\<FNC1>";
            return string.Join(fnc1, sequence.Split(new[] { "{FNC1}" }, StringSplitOptions.None)
                .Select(part => NWCommon.ReplaceSpecialChars(part, addPrintHead)));
        }

        private static string GetHeader(BarcodeProxy oBarcode, float x, float y, float width, float height)
        {
            int direction;
            float barHeight;
            switch ((int)oBarcode.Angle)
            {
                case 90:
                    direction = 2;
                    barHeight = width;
                    break;
                case 180:
                    direction = 3;
                    x += width;
                    barHeight = height;
                    break;
                case 270:
                    direction = 4;
                    x += width;
                    y += height;
                    barHeight = width;
                    break;
                default:
                    direction = 1;
                    y += height;
                    barHeight = height;
                    break;
            }

            int type = GetBarcodeType(oBarcode.BarcodeSubType);
            bool twoDimensional = type == (int)Labelparser.BarcodeTypes.DataMatrix || type == (int)Labelparser.BarcodeTypes.QRCode ||
                                  type == (int)Labelparser.BarcodeTypes.Hanxin || type == (int)Labelparser.BarcodeTypes.PDF417;
            // 1D: the font of the readable line; QR and Han Xin: the error correction level 0-3 (L, M, Q, H).
            int option = 0;
            if (type == (int)Labelparser.BarcodeTypes.QRCode || type == (int)Labelparser.BarcodeTypes.Hanxin)
            {
                option = Math.Max(0, "LMQH".IndexOf((oBarcode.Ecc ?? "").Trim().ToUpperInvariant(), StringComparison.Ordinal));
            }
            else if (!twoDimensional && oBarcode.InternalFont != null)
            {
                int.TryParse(oBarcode.InternalFont.FontNr, out option);
            }

            string readable = !twoDimensional && oBarcode.HasReadableLine ? "1" : "0";
            int narrow = Math.Max(1, twoDimensional ? oBarcode.ModuleSize : (int)Math.Round(oBarcode.LineWidth));
            string ratio = twoDimensional ? "0" : oBarcode.Relation.ToString("0.#", CultureInfo.InvariantCulture);
            return "B," + x.ToString("0000", CultureInfo.InvariantCulture) + "," + y.ToString("0000", CultureInfo.InvariantCulture) + "," + direction + "," + option + "," + readable + "," +
                   (oBarcode.IsInverted ? "1" : "0") + "," + type + "," + narrow + "," + ratio + "," + ((int)Math.Round(barHeight)).ToString(CultureInfo.InvariantCulture) + ";";
        }

        /// <summary>
        /// The label parser's type number of a designer barcode name; unknown names are Code 128.
        /// </summary>
        internal static int GetBarcodeType(string barcodeSubType)
        {
            switch (barcodeSubType)
            {
                case "EAN-13": return (int)Labelparser.BarcodeTypes.CodeEAN13;
                case "EAN-8": return (int)Labelparser.BarcodeTypes.CodeEAN8;
                case "UPC A": return (int)Labelparser.BarcodeTypes.CodeUPC;
                case "UPC E": return (int)Labelparser.BarcodeTypes.CodeUPCE;
                case "Code-93": return (int)Labelparser.BarcodeTypes.Code93;
                case "Code 39": return (int)Labelparser.BarcodeTypes.Code39;
                case "Code 2/5 Interleaved": return (int)Labelparser.BarcodeTypes.Interleaved2Of5;
                case "ITF-14": return (int)Labelparser.BarcodeTypes.CodeDun14;
                case "Databar": return (int)Labelparser.BarcodeTypes.RSS14Omnidirectional;
                case "DataMatrix": return (int)Labelparser.BarcodeTypes.DataMatrix;
                case "QR-Code": return (int)Labelparser.BarcodeTypes.QRCode;
                case "EAN-128":
                case "GS1-128": return (int)Labelparser.BarcodeTypes.GS1_128;
                case "Hanxin-Code": return (int)Labelparser.BarcodeTypes.Hanxin;
                case "PDF417": return (int)Labelparser.BarcodeTypes.PDF417;
                default: return (int)Labelparser.BarcodeTypes.Code128;
            }
        }
    }
}
