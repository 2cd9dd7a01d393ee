using System;
using System.Text;

namespace Tortalin.Labelparser.SELRATRA.PrintableElements
{
    /// <summary>
    ///     The printable line
    /// </summary>
    public class PrintableLineBox : BasePrintableElement
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public PrintableLineBox(Label label)
        {
            ElementCode = ElementCodeTypes.L;
            Label = label;
        }

        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public PrintableLineBox(Label label, string data, byte[] elementBytes)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.L;
            Label = label;
            MessageContent = data;
            var splitedProperties = data.Split(Label.cTAB);
            ParseSplitedProperties(splitedProperties);
        }

        /// <summary>
        /// Six 5-digit fields: X, Y, width, height, vertical thickness and horizontal thickness, 30
        /// characters in all.
        /// </summary>
        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                XPosition = int.Parse(splitedProperties[0].Substring(0, 5));
                YPosition = int.Parse(splitedProperties[0].Substring(5, 5));
                Width = int.Parse(splitedProperties[0].Substring(10, 5));
                Height = int.Parse(splitedProperties[0].Substring(15, 5));
                VerticalThickness = int.Parse(splitedProperties[0].Substring(20, 5));
                HorizontalThickness = int.Parse(splitedProperties[0].Substring(25, 5));
            }
            catch (FormatException exception)
            {
                // Only FormatException is wrapped; a field shorter than 30 characters throws
                // ArgumentOutOfRangeException.
                throw new LabelException("Error in parsing properties of a printable text", exception);
            }
        }

        /// <inheritdoc />
        public override void EvaluateMessage()
        {
        }

        /// <inheritdoc />
        public override byte[] AssembleString()
        {
            var builder = new StringBuilder();

            // Each value is zero-padded to 5 digits. Values above 99999 widen the field and shift
            // every later field.
            builder.Append(Label.cESC + "L").Append(XPosition.ToString("00000")).Append(YPosition.ToString("00000"))
                    .Append(Width.ToString("00000")).Append(Height.ToString("00000"))
                    .Append(VerticalThickness.ToString("00000")).Append(HorizontalThickness.ToString("00000"));

            var bytes = Encoding.GetEncoding(1252).GetBytes(builder.ToString());
            ElementBytes = bytes;
            return bytes;
        }

        /// <summary>
        ///     Gets or sets the width.
        /// </summary>
        /// <value>
        ///     The width.
        /// </value>
        public int Width { get; set; }

        /// <summary>
        ///     Gets or sets the height.
        /// </summary>
        /// <value>
        ///     The height.
        /// </value>
        public int Height { get; set; }

        /// <summary>
        ///     Gets or sets the vertical thickness.
        /// </summary>
        /// <value>
        ///     The vertical thickness.
        /// </value>
        public int VerticalThickness { get; set; }

        /// <summary>
        ///     Gets or sets the horizontal thickness.
        /// </summary>
        /// <value>
        ///     The horizontal thickness.
        /// </value>
        public int HorizontalThickness { get; set; }

        /// <summary>
        ///     Gets or sets the content.
        /// </summary>
        /// <value>
        ///     The content.
        /// </value>
        public string MessageContent { get; set; }
    }
}
