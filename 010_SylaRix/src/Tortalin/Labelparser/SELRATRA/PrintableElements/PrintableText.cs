/*
 * Parses, evaluates and writes back a text element of a label. The first tab field carries font
 * number, position, orientation, reverse flag and the message; the second carries font size,
 * alignment letter and kerning. EvaluateMessage turns the message into Value, either as fixed text
 * or through a variable symbol. AssembleString rebuilds both fields in the same fixed-width
 * layout.
 */
using System;
using System.Text;

using Tortalin.Labelparser.SELRATRA.MessageSymbols;

namespace Tortalin.Labelparser.SELRATRA.PrintableElements
{
    /// <summary>
    ///     The printable text
    /// </summary>
    public class PrintableText : BasePrintableElement
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public PrintableText(Label label)
        {
            ElementCode = ElementCodeTypes.T;
            Label = label;
        }

        public PrintableText(Label label, string data, byte[] elementBytes)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.T;
            Label = label;
            // Holds the whole data only until parsing replaces it with the decoded message part.
            MessageString = data;
            var splitedProperties = data.Split(Label.cTAB);
            ParseSplitedProperties(splitedProperties);
        }

        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                // First field: two digits font number, five X, five Y, one orientation, one
                // reverse flag, then the message from index 14, passed through
                // Functions.DeUnicode. Only format errors are wrapped; fields that are too short
                // throw unwrapped.
                FontNumber = int.Parse(splitedProperties[0].Substring(0, 2));
                XPosition = int.Parse(splitedProperties[0].Substring(2, 5));
                YPosition = int.Parse(splitedProperties[0].Substring(7, 5));
                int positionNr = int.Parse(splitedProperties[0].Substring(12, 1));
                Orientation = (Orientation)positionNr;
                Reverse = int.Parse(splitedProperties[0].Substring(13, 1)) != 0;
                MessageString = Functions.DeUnicode(splitedProperties[0].Substring(14));

                // Second field: two digits size, one alignment letter, three digits kerning. For
                // example, "12L005" gives size 12, left aligned, kerning 5; any letter other than
                // L or R means centered.
                FontSize = int.Parse(splitedProperties[1].Substring(0, 2));

                string alignment = splitedProperties[1].Substring(2, 1);
                if (alignment == "L")
                {
                    Alignment = Alignment.Left;
                }
                else if (alignment == "R")
                {
                    Alignment = Alignment.Right;
                }
                else
                {
                    Alignment = Alignment.Centered;
                }
                Kerning = int.Parse(splitedProperties[1].Substring(3, 3));
            }
            catch (FormatException exception)
            {
                throw new LabelException("Error in parsing properties of a printable text", exception);
                
            }
        }

        /// <inheritdoc />
        public override void EvaluateMessage()
        {

            // A leading "F" marks fixed text. Anything else is a variable reference resolved
            // through VariableFactory and added to MessageSymbols on each call, with Value taken
            // from the referenced definition element.
            if (MessageString.StartsWith("F"))
            {
                //It's a fixed content
                Value = MessageString.Substring(1);
            }
            else
            {
                var messageSymbol = VariableFactory.CreateMessageSymbol(new[] { MessageString }, Label);
                MessageSymbols.Add(messageSymbol);
                Value = messageSymbol.DefinitionElementReference.GetValue();
            }
            return;
        }

        /// <inheritdoc />
        public override byte[] AssembleString()
        {
            var builder = new StringBuilder();
            // The header mirrors parsing: two-digit font number, five-digit X and Y, orientation
            // number, then 0 or 1 for reverse.
            builder.Append(Label.cESC + "#T").Append(FontNumber.ToString("00")).Append(XPosition.ToString("00000"))
                    .Append(YPosition.ToString("00000")).Append((int)Orientation);
            
            if (Reverse)
            {
                builder.Append(1);
            }
            else
            {
                builder.Append(0);
            }
            // The alignment is written as the first letter of its enum name, so Centered becomes
            // "C", which parsing reads back as centered because it is neither L nor R. The message
            // is passed through Functions.Unicode on the way out.
            builder.Append(Functions.Unicode(MessageString)).Append(Label.cTAB).Append(FontSize.ToString("00"))
                    .Append(Alignment.ToString().Substring(0, 1)).Append(Kerning.ToString("000"));
            var bytes = Encoding.GetEncoding(1252).GetBytes(builder.ToString());
            ElementBytes = bytes;
            return bytes;
        }

        /// <summary>
        ///     Gets or sets the font number.
        /// </summary>
        /// <value>
        ///     The font number.
        /// </value>
        public int FontNumber { get; set; }

        /// <summary>
        ///     Gets or sets the size of the font.
        /// </summary>
        /// <value>
        ///     The size of the font.
        /// </value>
        public int FontSize { get; set; }

        /// <summary>
        ///     Gets or sets the kerning.
        /// </summary>
        /// <value>
        ///     The kerning.
        /// </value>
        public int Kerning { get; set; }

        /// <summary>
        ///     Gets or sets the value.
        /// </summary>
        /// <value>
        ///     The value.
        /// </value>
        public string Value { get; set; }

        /// <summary>
        ///     Gets or sets the alignment.
        /// </summary>
        /// <value>
        ///     The alignment.
        /// </value>
        public Alignment Alignment { get; set; }

        /// <summary>
        ///     Gets or sets the content.
        /// </summary>
        /// <value>
        ///     The content.
        /// </value>
        public string MessageString { get; set; }
    }
}
