/*
 * Models a barcode element of code B. The position, print direction, human-readable settings,
 * barcode type and bar sizes come from a comma-separated properties string, and the message text
 * is stored as given. EvaluateMessage looks for bracketed message symbols in that text and has
 * MessageSymbolFactory build one object per symbol, passing it the owning label. When there are no
 * symbols, the whole text becomes Message. AssembleString returns the raw element bytes unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Labelparser.MessageSymbols;

namespace Labelparser.PrintableElements
{
    /// <summary>
    /// This class represents a barcode element in a label.
    /// </summary>
    public class PrintableBarcode : BasePrintableElement
    {
        /// <summary>
        /// Gets the message associated with this element
        /// </summary>
        public string MessageContent
        {
            get { return messageContent; }

        }
        /// <summary>
        /// Matches "[|", then word characters and commas, then "|]", and captures the inner text as
        /// bracketContent; "[|D,1|]" captures "D,1".
        /// </summary>
        private readonly Regex messageSymbolExtrationExpr;
        private int numberOfHumanReadable;
        /// <summary>
        /// Gets/sets the number of human readable elements to show along with this barcode.
        /// </summary>
        public int NumberOfHumanReadable
        {
            get { return numberOfHumanReadable; }
            set { numberOfHumanReadable = value; }
        }
        private Readable humanReadable;
        /// <summary>
        /// Gets/sets the humanreadable element type to show along with the barcode.
        /// </summary>
        public Readable HumanReadable
        {
            get { return humanReadable; }
            set { humanReadable = value; }
        }
        private CharacterAttribute attribute;
        /// <summary>
        /// Gets/sets the font type to be used on the barcode.
        /// </summary>
        public CharacterAttribute Attribute
        {
            get { return attribute; }
            set { attribute = value; }
        }
        private BarcodeTypes barcodeType;
        /// <summary>
        /// Gets/sets the type of barcode to be used on this printableBarcode element
        /// </summary>
        public BarcodeTypes BarcodeType
        {
            get { return barcodeType; }
            set { barcodeType = value; }
        }
        private int narrowBar;
        /// <summary>
        /// Gets/sets the narrowbar to be used in the barcode.
        /// </summary>
        public int NarrowBar
        {
            get { return narrowBar; }
            set { narrowBar = value; }
        }
        private double ratioBetweenBars;
        /// <summary>
        /// Gets/sets the ratio between bars in the barcode.
        /// </summary>
        public double RatioBetweenBars
        {
            get { return ratioBetweenBars; }
            set { ratioBetweenBars = value; }
        }
        private int barcodeHeightInMillimeters;
        /// <summary>
        /// Gets/sets the height in millimeters of the barcode.
        /// </summary>
        public int BarcodeHeightInMillimeters
        {
            get { return barcodeHeightInMillimeters; }
            set { barcodeHeightInMillimeters = value; }
        }
        private string messageContent;
        /// <summary>
        /// Constructs a new PrintableBarcode element
        /// </summary>
        /// <param name="label">the associated label with this element</param>
        /// <param name="properties">A comma separated string, consisting of xposition, yposition, printdirection, number of HR elements,
        /// HR element, font type, narrowbar, barcode ratio, barcode height.</param>
        /// <param name="value">The content of the barcode</param>
        /// <param name="elementBytes">the raw element bytes of this element.</param>
        public PrintableBarcode(Label label, string properties, string value, byte[] elementBytes)
        {
            this.ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            AssociatedLabel = label;
            messageContent = value;
            messageSymbolExtrationExpr = new Regex(@"\[\|(?<bracketContent>[\w,]*)\|\]");
            // A null properties string throws here, outside the parse method's try block.
            string[] splittedProperties = properties.Split(',');
            parseSplitedProperties(splittedProperties);
        }
        private void parseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                this.XPosition = Int32.Parse(splitedProperties[0]);
                this.YPosition = Int32.Parse(splitedProperties[1]);
                // The printer sends a direction of 1 to 4, which maps to 0, 90, 180 or 270
                // degrees; that degree value is then cast directly to PrintDirections.
                int degree = Int32.Parse(splitedProperties[2]) * 90 - 90;
                this.PrintDirection = (PrintDirections)degree;
                this.NumberOfHumanReadable = Int32.Parse(splitedProperties[3]);
                // The casts on this line and the next two accept any integer; none of them is
                // checked against the enum's defined values.
                this.HumanReadable = (Readable)Int32.Parse(splitedProperties[4]);
                this.Attribute = (CharacterAttribute)Int32.Parse(splitedProperties[5]);
                this.BarcodeType = (BarcodeTypes)Int32.Parse(splitedProperties[6]);
                this.NarrowBar = Int32.Parse(splitedProperties[7]);
                // The ratio is parsed with the invariant culture, so "2.5" reads as 2.5 on
                // every machine regardless of its decimal separator.
                this.RatioBetweenBars = Double.Parse(splitedProperties[8], CultureInfo.InvariantCulture);
                this.BarcodeHeightInMillimeters = Int32.Parse(splitedProperties[9]);
            }
            catch (FormatException ex)
            {
                throw new LabelException("Error in parsing properties from a printableBarcode - see inner exception for more details", ex);
            }
        }
        /// <summary>
        /// Evaluates the message associated with this printable element by searching for message symbols and replacing with correct content
        /// </summary>
        public override void EvaluateMessage()
        {
            // Runs against the text passed to the constructor; a null message makes Matches throw.
            var matched = messageSymbolExtrationExpr.Matches(messageContent);
            if (matched.Count > 0)//contains symbols
            {
                foreach (Match match in matched)
                {
                    var messageSymbol = match.Groups["bracketContent"].Value;
                    // The captured text is split on commas, and the pieces become the arguments
                    // handed to the factory.
                    var split = messageSymbol.Split(',');
                    // On this path Message is not assigned; the symbols are appended to
                    // MessageSymbols instead.
                    MessageSymbols.Add(MessageSymbolFactory.CreateMessageSymbol(split, AssociatedLabel));
                }
            }// contains no msgsym
            else
            {
                // Without any symbol, the stored text is used as it is.
                Message = messageContent;
            }
        }
        public override byte[] AssembleString()
        {
            return ElementBytes;
        }
    }
}
