/*
 * Represents a barcode placed on a label. The parsing constructor splits the data at Label.cTAB.
 * The first part gives type, position, orientation, reverse flag and message, and the second part
 * is handed to a type-specific barcode definition class. EvaluateMessage resolves the message into
 * Value, either as fixed text after an "F" or through a variable symbol found in the label.
 * AssembleString writes the header, the message, a tab and the definition's bytes, then stores the
 * result in ElementBytes.
 */
using System;
using System.Linq;
using System.Text;
using SylaRix.DefinitionElement;
using SylaRix;
using SylaRix.MessageSymbols;



namespace SylaRix.PrintableElements
{
    public class PrintableBarcode : BasePrintableElement
    {
      
        /// <summary>
        /// Builds an empty element. AssembleString reads MessageContent and Barcode, so both must
        /// be set before it is called.
        /// </summary>
        public PrintableBarcode(Label label)
        {
            this.ElementCode = ElementCodeTypes.B;
            this.Label = label;
        }

        public PrintableBarcode(Label label, string data,byte[] elementBytes)
        {
            this.ElementBytes = elementBytes;
            this.ElementCode = ElementCodeTypes.B;
            this.Label = label;
            this.MessageContent = data;

            // The data needs at least two tab-separated parts; the second part is the barcode
            // definition.
            string[] propertiesArray = data.Split(Label.cTAB);
            ParseSplitedProperties(propertiesArray);
        }

        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                

                // Offsets in the first part are: 0-1 type, 2-6 X, 7-11 Y, 12 orientation, 13
                // reverse, and from 14 the message. For example,
                // "01"+"00100"+"00200"+"0"+"1"+"Fabc" gives type 1, X 100, Y 200, orientation 0,
                // reversed, and message "Fabc".
                this.BarcodeType = (BarcodeType)Int32.Parse(splitedProperties[0].Substring(0, 2));
                this.XPosition = Int32.Parse(splitedProperties[0].Substring(2, 5));
                this.YPosition = Int32.Parse(splitedProperties[0].Substring(7, 5));
                
                int orientationInt = Int32.Parse(splitedProperties[0].Substring(12, 1));
                this.Orientation = (Orientation)orientationInt;

                // Any non-zero digit means reversed.
                this.Reverse = Int32.Parse(splitedProperties[0].Substring(13, 1)) != 0;
                this.MessageContent = splitedProperties[0].Substring(14);

                // Types without a case leave Barcode unassigned.
                switch (this.BarcodeType)
                {
                    case SylaRix.BarcodeType.EAN8:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_EAN8(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.EAN13:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_EAN13(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.Code2of5:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_2of5(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.Code39:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_Code39(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.Code128:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_Code128(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        // START_C is the default. Each later check overrides the earlier ones, so
                        // when several markers are present the last match wins, in the order
                        // START_B, START_A, C, B, A. The search covers the whole first part.
                        var barcode128 = (Barcode_Code128)this.Barcode;
                        barcode128.EncodingType = Code128_EncodingType.C128_START_C;
                        if (splitedProperties[0].Contains(@"C128_START_B"))
                            barcode128.EncodingType = Code128_EncodingType.C128_START_B;
                        if (splitedProperties[0].Contains(@"C128_START_A"))
                            barcode128.EncodingType = Code128_EncodingType.C128_START_A;

                        if (splitedProperties[0].Contains(@"C128_C"))
                            barcode128.EncodingType = Code128_EncodingType.C128_C;

                        if (splitedProperties[0].Contains(@"C128_B"))
                            barcode128.EncodingType = Code128_EncodingType.C128_B;

                        if (splitedProperties[0].Contains(@"C128_A"))
                            barcode128.EncodingType = Code128_EncodingType.C128_A;


                        // The backslash-angle-bracket markers are removed from MessageContent
                        // only, so they are not written back. The chosen mode survives only in
                        // EncodingType.
                        this.MessageContent = this.MessageContent.Replace(@"\<C128_START_A>", "");
                        this.MessageContent = this.MessageContent.Replace(@"\<C128_START_B>", "");
                        this.MessageContent = this.MessageContent.Replace(@"\<C128_START_C>", "");
                        this.MessageContent = this.MessageContent.Replace(@"\<C128_C>", "");
                        this.MessageContent = this.MessageContent.Replace(@"\<C128_B>", "");
                        this.MessageContent = this.MessageContent.Replace(@"\<C128_A>", "");
                        break;
                    case SylaRix.BarcodeType.UPCA:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_UPCA(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.UPCE:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_UPCE(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.DataMatrix:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_Datamatrix(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.Databar:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_Databar(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.QRCode:
                    // Both QR types are built as Barcode_QR and differ only in the MicroQR flag.
                    case SylaRix.BarcodeType.MicroQR:

                        this.Barcode = new SylaRix.DefinitionElement.Barcode_QR(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        if (this.BarcodeType == SylaRix.BarcodeType.MicroQR)
                        {
                                ((Barcode_QR)this.Barcode).MicroQR = true;
	                    }
                        else
                            ((Barcode_QR)this.Barcode).MicroQR = false;
                        break;
                    case SylaRix.BarcodeType.HanxinCode:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_Hanxin(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    case SylaRix.BarcodeType.PDF417:
                        this.Barcode = new SylaRix.DefinitionElement.Barcode_PDF417(Label, Encoding.GetEncoding(1252).GetBytes(splitedProperties[1]));
                        break;
                    

                }
            }
            catch (FormatException ex)
            {
                // Only FormatException is wrapped here. A short first part or a missing second
                // part raises other exceptions, and LabelException from the barcode constructors
                // passes straight through.
                throw new LabelException("Error in parsing properties of a barcode", ex);
            }
        }

        public override void EvaluateMessage()
        {
            // A message starting with "F" is fixed text, so "F12345" gives Value "12345". Any
            // other message is resolved through VariableFactory, and the symbol is appended to
            // MessageSymbols. Each call appends again.
            if (!this.MessageContent.StartsWith("F"))
            {
                var msgSymbol = VariableFactory.CreateMessageSymbol(new string[]{this.MessageContent}, Label);
                
                this.MessageSymbols.Add(msgSymbol);
                
                this.Value = msgSymbol.DefinitionElementReference.GetValue();
                
            }
            else
                this.Value = this.MessageContent.Substring(1);
        }

        public BarcodeType BarcodeType
        {
            get;
            set;
        }

        public SylaRix.DefinitionElement.Barcode Barcode
        {
            get;
            set;
        }

        public string MessageContent
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// True for every message not starting with "F".
        /// </summary>
        public bool HasVariableData
        {
            get { return !MessageContent.StartsWith("F"); }
        }


        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            // The header is built with the widths the parser reads: the type in two digits, X and
            // Y in five each, then the orientation number and a reverse digit.
            stBuilder.Append(Label.cESC.ToString() + "#B").Append(((int)this.BarcodeType).ToString("00"))
                .Append(this.XPosition.ToString("00000"))
                .Append(this.YPosition.ToString("00000"))
                .Append((int)this.Orientation);
            if (Reverse)
                stBuilder.Append(1);
            else
                stBuilder.Append(0);

            // For fixed text, the message is rebuilt from Value, so edits to Value are written
            // out. For a variable, Value is replaced by the reference text.
            if (MessageContent.StartsWith("F"))
                MessageContent = "F" + Value;
            else
                Value = MessageContent;


            stBuilder.Append(MessageContent)
                .Append(Label.cTAB);

            // Calling the definition's AssembleString also refreshes that definition's
            // ElementBytes. Its bytes are decoded as code page 1252 text so they can be appended
            // to the builder.
            stBuilder.Append(Encoding.GetEncoding(1252).GetString(this.Barcode.AssembleString()));

            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(stBuilder.ToString());
            ElementBytes = resultBytes;
            
            return resultBytes;
        }
    }
}
