/*
 * Parses, evaluates and re-serialises a barcode element of a label. The constructor splits the
 * data on tabs. The first field carries type, position, orientation, reverse flag and content, and
 * the second field goes as Windows-1252 bytes to the barcode class chosen by the type.
 * EvaluateMessage resolves the content to Value, either as fixed text or through a variable
 * symbol. AssembleString writes the element back in the same layout and appends the barcode's own
 * serialised bytes.
 */
using System;
using System.Linq;
using System.Text;
using Tortalin.Labelparser.SELRATRA.Barcode;
using Tortalin.Labelparser.SELRATRA.MessageSymbols;

namespace Tortalin.Labelparser.SELRATRA.PrintableElements
{
    /// <summary>
    ///     The printable barcode
    /// </summary>
    public class PrintableBarcode : BasePrintableElement
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public PrintableBarcode(Label label)
        {
            ElementCode = ElementCodeTypes.B;
            Label = label;
        }

        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public PrintableBarcode(Label label, string data, byte[] elementBytes)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            Label = label;
            // Holds the whole data only until parsing replaces it with the content part of the
            // first field.
            MessageContent = data;
            var splitedProperties = data.Split(Label.cTAB);
            ParseSplitedProperties(splitedProperties);
        }

        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                // Fixed-width layout of the first field: two digits type, five X, five Y, one
                // orientation, one reverse flag, then content from index 14. For example
                // "03001000020000F12345" gives type 3, X 100, Y 200, orientation 0, not reversed,
                // content "F12345".
                BarcodeType = (BarcodeType)int.Parse(splitedProperties[0].Substring(0, 2));
                XPosition = int.Parse(splitedProperties[0].Substring(2, 5));
                YPosition = int.Parse(splitedProperties[0].Substring(7, 5));
                int position = int.Parse(splitedProperties[0].Substring(12, 1));
                Orientation = (Orientation)position;
                Reverse = int.Parse(splitedProperties[0].Substring(13, 1)) != 0;
                MessageContent = splitedProperties[0].Substring(14);

                // Type values not listed below leave Barcode unassigned.
                switch (BarcodeType)
                {
                    case BarcodeType.EAN8:
                        Barcode = new Barcode_EAN8(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case BarcodeType.EAN13:
                        Barcode = new Barcode_EAN13(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case BarcodeType.Code2of5:
                        Barcode = new Barcode_2of5(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case BarcodeType.Code39:
                        Barcode = new Barcode_Code39(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case BarcodeType.Code128:
                        Barcode = new Barcode_Code128(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        var b = (Barcode_Code128)Barcode;
                        // START_C is the default. The checks below run in order on the whole first
                        // field, so when several markers appear the last matching check wins; for
                        // example, both "C128_START_B" and "C128_A" give C128_A. "C128_START_B"
                        // does not contain "C128_B", so the start markers and plain markers do not
                        // overlap.
                        b.EncodingType = Code128_EncodingType.C128_START_C;

                        if (splitedProperties[0].Contains("C128_START_B"))
                        {
                            b.EncodingType = Code128_EncodingType.C128_START_B;
                        }

                        if (splitedProperties[0].Contains("C128_START_A"))
                        {
                            b.EncodingType = Code128_EncodingType.C128_START_A;
                        }

                        if (splitedProperties[0].Contains("C128_C"))
                        {
                            b.EncodingType = Code128_EncodingType.C128_C;
                        }

                        if (splitedProperties[0].Contains("C128_B"))
                        {
                            b.EncodingType = Code128_EncodingType.C128_B;
                        }

                        if (splitedProperties[0].Contains("C128_A"))
                        {
                            b.EncodingType = Code128_EncodingType.C128_A;
                        }

                        // The markers are stripped from the content in their
                        // backslash-and-angle-bracket form, so the content keeps only the data to
                        // encode.
                        MessageContent = MessageContent.Replace("\\<C128_START_A>", "");
                        MessageContent = MessageContent.Replace("\\<C128_START_B>", "");
                        MessageContent = MessageContent.Replace("\\<C128_START_C>", "");
                        MessageContent = MessageContent.Replace("\\<C128_C>", "");
                        MessageContent = MessageContent.Replace("\\<C128_B>", "");
                        MessageContent = MessageContent.Replace("\\<C128_A>", "");

                        break;
                    case BarcodeType.UPCA:
                        Barcode = new Barcode_UPCA(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case BarcodeType.UPCE:
                        Barcode = new Barcode_UPCE(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case BarcodeType.DataMatrix:
                        Barcode = new Barcode_Datamatrix(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case BarcodeType.Databar:
                        Barcode = new Barcode_Databar(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;

                    case BarcodeType.QRCode:
                    case BarcodeType.MicroQR:
                        // QR and MicroQR share one class and differ only in the MicroQR flag.
                        Barcode = new Barcode_QR(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        if (BarcodeType == BarcodeType.MicroQR)
                            ((Barcode_QR)Barcode).MicroQR = true;
                        else
                            ((Barcode_QR)Barcode).MicroQR = false;
                        break;
                    case BarcodeType.HanxinCode:
                        Barcode = new Barcode_Hanxin(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case BarcodeType.PDF417:
                        Barcode = new Barcode_PDF417(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                }
            }
            catch (FormatException exception)
            {
                // Only format errors are wrapped. A first field shorter than the fixed prefix, or
                // a missing second field for a listed type, raises other exceptions that pass
                // through unchanged.
                throw new LabelException("Error in parsing properties of a barcode", exception);
            }
        }

        ///<inheritdoc />
        public override void EvaluateMessage()
        {
            // A leading "F" marks fixed content, so Value is the text after it. Any other content
            // is treated as a variable reference such as "VIname". It is resolved through
            // VariableFactory, recorded in MessageSymbols, and its value is taken from the
            // referenced definition element; each call adds one more symbol.
            if (MessageContent.StartsWith("F"))
            {
                //It's a fixed content
                Value = MessageContent.Substring(1);
            }
            else
            {
                var messageSymbol = VariableFactory.CreateMessageSymbol(new[] { MessageContent }, Label);
                MessageSymbols.Add(messageSymbol);
                Value = messageSymbol.DefinitionElementReference.GetValue();
            }
        }

        /// <inheritdoc />
        public override byte[] AssembleString()
        {
            var builder = new StringBuilder();
            // The header mirrors the parsed layout: two-digit type, five-digit X and Y, the
            // orientation number and a 0/1 reverse digit.
            builder.Append(Label.cESC + "#B").Append(((int)BarcodeType).ToString("00"))
                    .Append(XPosition.ToString("00000")).Append(YPosition.ToString("00000")).Append((int)Orientation);
            if (Reverse)
            {
                builder.Append(1);
            }
            else
            {
                builder.Append(0);
            }

            // For fixed content the text is rebuilt from Value, so edits to Value are written out.
            // For variable content Value is overwritten with the reference text itself.
            if (MessageContent.StartsWith("F"))
            {
                MessageContent = "F" + Value;
            }
            else
            {
                Value = MessageContent;
            }

            builder.Append(MessageContent).Append(Label.cTAB);
            // The barcode's bytes are decoded and re-encoded with the same code page so they can
            // be appended to the string builder.
            builder.Append(Encoding.GetEncoding(1252).GetString(Barcode.AssembleString()));
            var bytes = Encoding.GetEncoding(1252).GetBytes(builder.ToString());
            ElementBytes = bytes;
            return bytes;
        }

        /// <summary>
        ///     Gets or sets the type of the barcode.
        /// </summary>
        /// <value>
        ///     The type of the barcode.
        /// </value>
        public BarcodeType BarcodeType { get; set; }

        /// <summary>
        ///     Gets or sets the barcode.
        /// </summary>
        /// <value>
        ///     The barcode.
        /// </value>
        public Barcode.Barcode Barcode { get; set; }

        /// <summary>
        ///     Gets or sets the content.
        /// </summary>
        /// <value>
        ///     The content.
        /// </value>
        public string MessageContent { get; set; }

        /// <summary>
        ///     Gets or sets the value.
        /// </summary>
        /// <value>
        ///     The value.
        /// </value>
        public string Value { get; set; }

        /// <summary>
        ///     Gets a value indicating whether the content is variable.
        /// </summary>
        public bool HasVariableData
        {
            // Any content not starting with "F" counts as variable, matching the test in
            // EvaluateMessage and AssembleString.
            get { return !MessageContent.StartsWith("F"); }
        }
    }
}
