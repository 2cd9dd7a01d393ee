/*
 * Holds one barcode element parsed from its comma-separated properties and its raw value text.
 * EvaluateMessage extracts bracketed symbols from the value and turns each into a message symbol
 * through the factory, using the associated label. AssembleString returns the bytes the element
 * was parsed from, so Rebuild writes the barcode back exactly as it was read, whatever its
 * properties hold.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Labelparser.PrintableElements
{
    public class PrintableBarcode : BasePrintableElement
    {
        public PrintableBarcode(Label label, string properties, string value, byte[] elementBytes)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.B;
            AssociatedLabel = label;
            messageContent = value;

            // Captures word characters and commas between "[|" and "|]"; for example "[|C,1|]"
            // yields "C,1".
            messageSymbolExtrationExpr = new Regex(@"\[\|(?<bracketContent>[\w,]*)\|\]");

            String[] splitedProperties = properties.Split(',');
            this.parseSplitedProperties(splitedProperties);

            #region Example
            /*
            //Example B element:
            //R,0,CODE128,C,1,3,3,N,0,0;
            //B,95,600,3,2,1,3,3,35,0,1
            B,95,600,3,2,1,3,3,3.5,16

             
             *
             */
          
            #endregion
        }

        public string MessageContent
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
                XPosition = int.Parse(splitedProperties[0]);

                YPosition = int.Parse(splitedProperties[1]);

                // The stored direction 1 to 4 becomes 0, 90, 180 or 270 before the cast; for
                // example 3 becomes 180.
                int printDirectionInt = (int.Parse(splitedProperties[2]) - 1) * 90;
                PrintDirection = (PrintDirections)printDirectionInt;

                NumberOfHumanReadable = int.Parse(splitedProperties[3]);

                // The enum casts accept any integer, so a value without a named member is stored
                // without an error.
                HumanReadable = (Readable)int.Parse(splitedProperties[4]);

                Attribute = (CharacterAttribute)int.Parse(splitedProperties[5]);

                BarcodeType = (BarcodeTypes)int.Parse(splitedProperties[6]);

                this.NarrowBar = int.Parse(splitedProperties[7]);

                // The ratio is read with a dot as decimal separator whatever the current culture,
                // so "3.5" gives 3.5.
                this.RatioBetweenBars = double.Parse(splitedProperties[8], System.Globalization.CultureInfo.InvariantCulture);

                this.BarcodeHeightInMillimeters = int.Parse(splitedProperties[9]);

                //only available on Version 10
                if (splitedProperties.Length > 10)
                    this.Whitespace = int.Parse(splitedProperties[10]);
            }
            catch (FormatException ex)
            {
                throw new LabelException("Error in parsing properties from a printableBarcode ", ex);
            }
        }

        public override void EvaluateMessage()
        {
            // Each match's content is split at commas and handed to the factory, so "[|C,1|]"
            // arrives as the parts "C" and "1".
            MatchCollection matches = messageSymbolExtrationExpr.Matches(messageContent);
            // Message is set to the raw value only when no symbol is found; otherwise it stays
            // unset.
            if (matches.Count > 0)
            {
                foreach (Match m in matches)
                {
                    string bracketContent = m.Groups["bracketContent"].Value;
                    string[] splitedBracketContent = bracketContent.Split(',');
                    var messageSymbol = Labelparser.MessageSymbols.MessageSymbolFactory.CreateMessageSymbol(splitedBracketContent, AssociatedLabel);
                    // A placeholder the factory cannot resolve gives null and is not added.
                    if (messageSymbol != null)
                        this.MessageSymbols.Add(messageSymbol);

                }
            }
            else
                Message = messageContent;

        }

        /// <summary>
        /// Property changes are not written back, because the parsed bytes are returned unchanged.
        /// </summary>
        public override byte[] AssembleString()
        {
            #region Example
            //Example B element:
            //R,0,CODE128,C,1,3,3,N,0,0;
            //B,95,600,3,2,1,3,3,35,0,1
            #endregion
            return ElementBytes;
        }

        /// <summary>
        /// How many human Readable symbols shall be printed. (in decimal)
        /// 
        /// </summary>
        public int NumberOfHumanReadable { get; set; }

        public Readable HumanReadable { get; set; }

        /// <summary>
        /// Barcode number attributes as folows:
        /// 0 = solid characters
        /// 1 = reserved
        /// 2 = fine-tuning +
        /// 3 = combination
        /// 5 = CODE128 amendment(fine tuning)
        /// </summary>
        public CharacterAttribute Attribute { get; set; }

        /// <summary>
        /// Bar type codes:
        /// 0 = CODE39
        /// 1 = CODE 1/2 0
        /// 2 = CODE93
        /// 3 = CODE128
        /// 4 = CODE UPC-EAN
        /// 5 = INTERLEAVED 25 CODE
        /// 6 = MSI-CODE
        /// 7 = POSTNET CODE
        /// 8 = UPS-MAXICODE
        /// 9 = CODABAR
        /// A = RM4SCC
        /// B = VIN
        /// D = UCC128
        /// F = GS1 DataBar-14
        /// G = GS1 DataBar-14 Stacked
        /// H = GS1 DataBar-14 Stacked Omni
        /// I = GS1 DataBar-14 Truncated
        /// J = GS1 DataBar-14 Binary
        /// K = GS1 DataBar-50
        /// L = GS1 DataBar-Limited
        /// M = QR code
        /// N = Data Matrix (ECC200) P = PDF417
        /// R = UPU S10 Postal Code
        /// S = Australia Post Postal Code
        /// T = Aztec 9 Micro QR Code (new)
        /// U = Micro PDF417 (new)
        /// V = Maxi code (new) W = Han Xin Code (new)
        /// </summary>
        public BarcodeTypes BarcodeType { get; set; }

        /// <summary>
        /// Width of the narrowest bar
        /// </summary>
        public int NarrowBar { get; set; }

        /// <summary>
        /// The Ratio between bars.
        /// </summary>
        public double RatioBetweenBars { get; set; }

        /// <summary>
        /// Barcode heigh in mm.
        /// </summary>
        public int BarcodeHeightInMillimeters { get; set; }

        /// <summary>
        /// How muuch whitespace is left at the right part of the barcode (bars are dynamic in witdh).
        /// </summary>
        public int Whitespace { get; set; }

        /// <summary>
        /// This regular expression contains symbols "[|" at the beginning and "|]" at the end.
        /// </summary>
        private readonly Regex messageSymbolExtrationExpr;

        /// <summary>
        /// The messagecontent of this printable element.
        /// </summary>
        private string messageContent { get; }
        
    }
}
