/*
 * Represents a text item on a label. The data is split at Label.cTAB into a first part with font,
 * position, orientation, reverse flag and message, and a second part with size, alignment and
 * kerning. The message is stored after Functions.DeUnicode and written back through
 * Functions.Unicode. EvaluateMessage fills Value from fixed text or a variable symbol.
 * AssembleString rebuilds both parts and stores the bytes in ElementBytes.
 */
using System;
using System.Linq;
using System.Text;
using SylaRix.MessageSymbols;

namespace SylaRix.PrintableElements
{
    public class PrintableText : BasePrintableElement
    {
	    public Alignment Alignment 
	    { 
		    get;set;
	    }

        public PrintableText(Label label)
        {
            this.ElementCode = ElementCodeTypes.T;
            this.Label = label;
            // Only this constructor defaults to left alignment; the parsing constructor takes
            // alignment from the data.
            this.Alignment = Alignment.Left;
        }

        public PrintableText(Label label, string data,byte [] elementBytes)
        {
            this.ElementBytes = elementBytes;
            this.ElementCode = ElementCodeTypes.T;
            this.Label = label;
            // This holds the raw data only until parsing replaces it with the message part.
            this.MessageString = data;

            string[] propertiesArray = data.Split(Label.cTAB);
            ParseSplitedProperties(propertiesArray); 
        }
    
        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                // Offsets in the first part are: 0-1 font, 2-6 X, 7-11 Y, 12 orientation, 13
                // reverse flag (any non-zero digit means reversed), and from 14 the message.
                this.FontNumber = Int32.Parse(splitedProperties[0].Substring(0, 2));
                this.XPosition =  Int32.Parse(splitedProperties[0].Substring(2, 5));
                this.YPosition = Int32.Parse(splitedProperties[0].Substring(7, 5));
                int orientationInt = Int32.Parse(splitedProperties[0].Substring(12, 1));
                this.Orientation = (Orientation)orientationInt;

                this.Reverse = Int32.Parse(splitedProperties[0].Substring(13, 1)) != 0;
                this.MessageString = Functions.DeUnicode(splitedProperties[0].Substring(14));

                // The second part is laid out as: 0-1 font size, 2 alignment letter, and 3-5
                // kerning. For example, "12L005" gives size 12, left alignment and kerning 5.
                this.FontSize = Int32.Parse(splitedProperties[1].Substring(0, 2));
                string tmpAlignment = splitedProperties[1].Substring(2, 1);
                // "L" means left and "R" means right; any other letter means centered.
                if (tmpAlignment == "L")
                    this.Alignment = SylaRix.Alignment.Left;
                else
                    if (tmpAlignment == "R")
                        this.Alignment = SylaRix.Alignment.Right;
                    else
                        this.Alignment = SylaRix.Alignment.Centered;

                this.Kerning = Int32.Parse(splitedProperties[1].Substring(3, 3));
                
            }
            catch (FormatException ex)
            {
                // Only FormatException is wrapped. A missing second part or short fields raise
                // other exceptions, which pass up unchanged.
                throw new LabelException("Error in parsing properties of a printable text", ex);
            }
        }

        public int FontNumber
        {
            get;
            set;
        }


        public int FontSize
        {
            get;
            set;
        }


	    public int Kerning
	    {
            get;
            set;
	    }

        
        public string Value 
        {
            get;
            set;
        }

        public override void EvaluateMessage()
        {
            // A message starting with "F" is fixed text, so "Fhello" gives Value "hello". Any
            // other message is resolved through VariableFactory, and each call appends one more
            // symbol to MessageSymbols.
            if (!this.MessageString.StartsWith("F"))
            {
                var msgSymbol = VariableFactory.CreateMessageSymbol(new string[] { this.MessageString }, Label);

                this.MessageSymbols.Add(msgSymbol);

                this.Value = msgSymbol.DefinitionElementReference.GetValue();
                
            }
            else
                this.Value = this.MessageString.Substring(1);
        }

        public string MessageString
        {
            get;
            set;
        }

        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            // The fields are padded to the widths the parser reads: font in two digits, X and Y in
            // five each, then the orientation number.
            stBuilder.Append(Label.cESC.ToString() + "#T").Append(this.FontNumber.ToString("00"))
                .Append(this.XPosition.ToString("00000"))
                .Append(this.YPosition.ToString("00000"))
                .Append((int)this.Orientation);
            if(Reverse)
                stBuilder.Append(1);
            else
                stBuilder.Append(0);
            
            // MessageString is written, not Value.
            stBuilder.Append(Functions.Unicode(this.MessageString))
                .Append(Label.cTAB)
                .Append(this.FontSize.ToString("00"))
                .Append(
                this.Alignment.ToString().Substring(0,1))
                .Append(Kerning.ToString("000"));

            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(stBuilder.ToString());
            ElementBytes = resultBytes;
            
            return resultBytes;
        }
    }
}
