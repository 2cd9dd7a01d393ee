using Tortalin.Labelparser.RENRIRIA.MessageSymbols;
using System;
using System.Linq;

namespace Tortalin.Labelparser.RENRIRIA.PrintableElements
{
    /// <summary>
    /// A B element; its message may hold [|...|] symbols that refer to definition elements.
    /// </summary>
    public class PrintableBarcode : BasePrintableElement
    {

        public PrintableBarcode(Label label, string properties, string value, byte[] elementBytes)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            this.AssociatedLabel = label;
            this.messageContent = value;
            // Captures the word characters and commas between "[|" and "|]"; each capture is split
            // on commas to build one message symbol.
            messageSymbolExtrationExpr = new System.Text.RegularExpressions.Regex(@"\[\|(?<bracketContent>[\w,]*)\|\]");
            var propsAsArray = properties.Split(',');
            parseSplitedProperties(propsAsArray);
        }

        public String MessageContent
        {
            get
            {
                return messageContent;
            }
        }
        private void parseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                XPosition = Int32.Parse(splitedProperties[0]);
                YPosition = Int32.Parse(splitedProperties[1]);
                // Converts the 1-based direction to degrees, for example 3 gives 180.
                var pdir = (Int32.Parse(splitedProperties[2]) * 90) - 90;
                this.PrintDirection = (PrintDirections)pdir;
                NumberOfHumanReadable = Int32.Parse(splitedProperties[3]);
                HumanReadable = (Readable)Int32.Parse(splitedProperties[4]);
                Attribute = (CharacterAttribute)Int32.Parse(splitedProperties[5]);
                BarcodeType = (BarcodeTypes)Int32.Parse(splitedProperties[6]);
                NarrowBar = Int32.Parse(splitedProperties[7]);
                // Parses with the invariant culture, so '.' is the decimal separator whatever
                // the current culture is.
                RatioBetweenBars = double.Parse(splitedProperties[8], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                BarcodeHeightInMillimeters = Int32.Parse(splitedProperties[9]);
                // The eleventh field, Whitespace, is optional.
                if (splitedProperties.Length > 10)
                {
                    Whitespace = Int32.Parse(splitedProperties[10]);
                }
            }
            catch (FormatException ex)
            {
                throw new LabelException("Error in parsing properties from a printableBarcode ", ex);
            }
        }

        private readonly System.Text.RegularExpressions.Regex messageSymbolExtrationExpr;
        public override void EvaluateMessage()
        {
            var matches = messageSymbolExtrationExpr.Matches(messageContent);

            // When no symbol is found the raw content becomes Message; otherwise Message stays
            // unset.
            if (matches.Count > 0)
            {
                foreach (var match in matches)
                {
                    var strings = ((System.Text.RegularExpressions.Match)match).Groups["bracketContent"].Value.Split(',');
                    this.MessageSymbols.Add(MessageSymbolFactory.CreateMessageSymbol(strings, AssociatedLabel));
                }
            }
            else
            {
                Message = messageContent;
            }
        }
        /// <summary>
        /// Returns the parsed bytes, so later changes to the properties are not written back.
        /// </summary>
        public override byte[] AssembleString()
        {
            return ElementBytes;
        }
        /// <summary>
        /// Number of human readable characters
        /// </summary>
        public int NumberOfHumanReadable { get; set; }
        /// <summary>
        /// If readable, not readable or under the barcode
        /// </summary>
        public Readable HumanReadable { get; set; }
        /// <summary>
        /// Specifies if there should be a character on the barcode, or between the bars
        /// </summary>
        public CharacterAttribute Attribute { get; set; }
        /// <summary>
        /// The barcode type
        /// </summary>
        public BarcodeTypes BarcodeType { get; set; }
        /// <summary>
        /// Narrow bar width in pixels
        /// </summary>
        public int NarrowBar { get; set; }
        /// <summary>
        /// Wide bar to narrow bar expansion factor
        /// </summary>
        public Double RatioBetweenBars { get; set; }
        /// <summary>
        /// Barcode height in millimeters. (The X position and Y position are inverted for barcodes)
        /// </summary>
        public int BarcodeHeightInMillimeters { get; set; }
        /// <summary>
        /// White space before and after barcode in pixels
        /// </summary>
        public int Whitespace { get; set; }

        private string messageContent
        {
            get;
        }
    }
}
