/*
 * Parses one printable text element of a label script. The comma-separated property string gives
 * position, rotation, font, character height, width percentage and the reverse flag, and the data
 * string is the text itself. EvaluateMessage later scans that text for placeholders of the form
 * [|...|]. It passes each placeholder's comma-split content to MessageSymbolFactory with the
 * owning label and collects the symbols it gets back. Text without placeholders is copied to
 * Message as is. AssembleString returns the bytes captured at construction, so this element is
 * never rebuilt from its properties.
 */
using System;
using System.Text.RegularExpressions;
using Labelparser.MessageSymbols;

namespace Labelparser.PrintableElements
{
    public class PrintableText : BasePrintableElement
    {
        private readonly Regex _messageSymbolExtrationExpr;

        public PrintableText(Label label, string properties, string data, byte[] elementBytes)
        {

            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.T;
            AssociatedLabel = label;

            MessageContent = data;
            // Matches "[|", then word characters and commas captured as bracketContent, then "|]";
            // for example "[|A,3,1,0|]" yields "A,3,1,0".
            _messageSymbolExtrationExpr = new Regex(@"\[\|(?<bracketContent>[\w,]*)\|\]");

            var propertiesAfterComma = properties.Split(',');

            ParseSplitedProperties(propertiesAfterComma);
        }

        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                XPosition = int.Parse(splitedProperties[0]);
                YPosition = int.Parse(splitedProperties[1]);
                // Script values 1 to 4 map to 0, 90, 180 and 270 degrees; for example 3 gives
                // 3*90-90 = 180. The cast below does not check, so other inputs give unnamed enum
                // values.
                var nPrintDirection = (int.Parse(splitedProperties[2])*90) - 90;
                

                PrintDirection = (PrintDirections) nPrintDirection;
                 
                CharHeight = int.Parse(splitedProperties[4]);


                // Any nonzero value sets Reverse; zero leaves the enum default, which is Normal.
                if (int.Parse(splitedProperties[6]) != 0)
                    CharAttribute = CharacterAttribute.Reverse;

                NFont = int.Parse(splitedProperties[3]);

                
                // Defaults to 100, which is kept when field 5 holds any value the switch does not
                // list, 100 included.
                PercentWidthF = 100;
                PercentWidth = PrintableTextAllowedModifyWidth.Percent100;

                switch (int.Parse(splitedProperties[5]))
                {
                    case 55:
                        PercentWidth = PrintableTextAllowedModifyWidth.Percent55;
                        PercentWidthF = 55;
                        break;
                    case 70:
                        PercentWidth = PrintableTextAllowedModifyWidth.Percent70;
                        PercentWidthF = 70;
                        break;
                    case 85:
                        PercentWidth = PrintableTextAllowedModifyWidth.Percent85;
                        PercentWidthF = 85;
                        break;
                    case 115:
                        PercentWidth = PrintableTextAllowedModifyWidth.Percent115;
                        PercentWidthF = 115;
                        break;
                    case 130:
                        PercentWidth = PrintableTextAllowedModifyWidth.Percent130;
                        PercentWidthF = 130;
                        break;
                    case 145:
                        PercentWidth = PrintableTextAllowedModifyWidth.Percent145;
                        PercentWidthF = 145;
                        break;
                    case 160:
                        PercentWidth = PrintableTextAllowedModifyWidth.Percent160;
                        PercentWidthF = 160;
                        break; 
                }

            }
            catch (FormatException e)
            {
                // Only FormatException is wrapped here; a property string with fewer than seven
                // fields throws IndexOutOfRangeException unwrapped.
                throw new LabelException("Error in parsing properties of a printable text", e);
            }
        }

        public override void EvaluateMessage()
        {
            var result = _messageSymbolExtrationExpr.Matches(MessageContent);

           // Message is only set when no placeholder is found; with placeholders, the symbols go
           // to MessageSymbols instead.
           if (result.Count > 0)
            {
                foreach (Match match in result)
                {
                    var bracketContent = match.Groups["bracketContent"].Value;
                    var splitedInput = bracketContent.Split(',');
                    try
                    {
                        // The factory returns null instead of throwing for unknown or malformed
                        // content; such a placeholder is not added to MessageSymbols.
                        var messageSymbol = MessageSymbolFactory.CreateMessageSymbol(splitedInput, AssociatedLabel);
                       
                        if (messageSymbol != null)
                            MessageSymbols.Add(messageSymbol);

                    }
                    catch (Exception)
                    {

                         
                    }
                    

                }
            }
            else
            {
               Message = MessageContent ;
            }
        }

 
        public override byte[] AssembleString()
        {
            return ElementBytes;
        }


        public int NFont { get; set; }

        public int CharHeight { get; set; }

        public int PercentWidthF { get; set; }

        public PrintableTextAllowedModifyWidth PercentWidth { get; set; }

        public CharacterAttribute CharAttribute { get; set; }

        public string MessageContent { get; set; }
    }
}
