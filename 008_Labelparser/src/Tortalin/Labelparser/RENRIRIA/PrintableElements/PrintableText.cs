/*
 * Text element of code T placed on the label. The constructor parses position, direction, font,
 * height, width percentage and reverse flag from the properties, and keeps the data as
 * MessageContent. EvaluateMessage scans that content for placeholders of the form [|...|] and asks
 * MessageSymbolFactory to build a symbol for each. When none are present it copies the content to
 * Message instead. AssembleString keeps the property part of ElementBytes and replaces everything
 * after its first ';' with the current MessageContent.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Tortalin.Labelparser.RENRIRIA.MessageSymbols;

namespace Tortalin.Labelparser.RENRIRIA.PrintableElements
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
            // Matches "[|" followed by word characters and commas, then "|]", so "[|A,2,1,0|]"
            // captures "A,2,1,0". Content with spaces or other characters is not matched and stays
            // plain text.
            _messageSymbolExtrationExpr = new Regex(@"\[\|(?<bracketContent>[\w,]*)\|\]");
            string[] splitedProperties = properties.Split(',');
            ParseSplitedProperties(splitedProperties);
        }

        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                // Field order is x, y, direction, font, height, width percent and reverse flag; at
                // least seven fields are required.
                XPosition = int.Parse(splitedProperties[0]);
                YPosition = int.Parse(splitedProperties[1]);
                // Direction fields 1 to 4 map to 0, 90, 180 and 270 by n × 90 − 90, so 3 gives
                // 180. The cast accepts any result.
                int printDirectionTemp = (int.Parse(splitedProperties[2]) * 90) - 90;
                PrintDirection = (PrintDirections)printDirectionTemp;
                CharHeight = int.Parse(splitedProperties[4]);
                // Reverse is set only when the flag is nonzero; otherwise CharAttribute keeps its
                // default, Normal.
                if (int.Parse(splitedProperties[6]) != 0)
                {
                    CharAttribute = CharacterAttribute.Reverse;
                }
                NFont = int.Parse(splitedProperties[3]);
                // Starts at 100 percent. Any width other than 55, 70, 85, 115, 130, 145 or 160
                // keeps that default, so 90 prints at 100.
                PercentWidthF = 100;
                PercentWidth = PrintableTextAllowedModifyWidth.Percent100;
                switch (int.Parse(splitedProperties[5]))
                {
                    case 55:
                        {
                            PercentWidth = PrintableTextAllowedModifyWidth.Percent55;
                            PercentWidthF = 55;
                            break;
                        }
                    case 70:
                        {
                            PercentWidth = PrintableTextAllowedModifyWidth.Percent70;
                            PercentWidthF = 70;
                            break;
                        }
                    case 85:
                        {
                            PercentWidth = PrintableTextAllowedModifyWidth.Percent85;
                            PercentWidthF = 85;
                            break;
                        }
                    case 115:
                        {
                            PercentWidth = PrintableTextAllowedModifyWidth.Percent115;
                            PercentWidthF = 115;
                            break;
                        }
                    case 130:
                        {
                            PercentWidth = PrintableTextAllowedModifyWidth.Percent130;
                            PercentWidthF = 130;
                            break;
                        }
                    case 145:
                        {
                            PercentWidth = PrintableTextAllowedModifyWidth.Percent145;
                            PercentWidthF = 145;
                            break;
                        }
                    case 160:
                        {
                            PercentWidth = PrintableTextAllowedModifyWidth.Percent160;
                            PercentWidthF = 160;
                            break;
                        }
                }
            }
            catch (FormatException e)
            {
                // Only non-numeric fields are wrapped; too few fields or an overflowing number
                // propagate unwrapped.
                throw new LabelException("Error in parsing properties of a printable text", e);
            }
        }

        public override void EvaluateMessage()
        {
            var matches = _messageSymbolExtrationExpr.Matches(MessageContent);
            // Message is set only when no placeholder appears; otherwise it is left untouched and
            // the symbols stand for the content.
            if (matches.Count > 0)
            {
                foreach (Match match in matches)
                {
                    var messageSymbolContent = match.Groups["bracketContent"].Value.Split(',');
                    try
                    {
                        // The factory returns null instead of throwing for content it cannot
                        // resolve, so an entry such as "[|Q|]" adds null to MessageSymbols.
                        var messageSymbol = MessageSymbolFactory.CreateMessageSymbol(messageSymbolContent, AssociatedLabel);
                        MessageSymbols.Add(messageSymbol);

                    }
                    catch (Exception)
                    {
                        //It is a non variable message, ignore it.
                    }
                }
            }
            else
                Message = MessageContent;
        }

        public override byte[] AssembleString()
        {
            // The part before the first ';' of the current bytes is kept, so "header;old" with
            // MessageContent "new" becomes "header;new". Bytes without ';' keep their whole text
            // as the header. Edits to position or font properties are not written out.
            string updatedContent = Encoding.UTF8.GetString(ElementBytes).Split(';')[0] + ";" + MessageContent;
            ElementBytes = Encoding.UTF8.GetBytes(updatedContent);
            return ElementBytes;
        }

        public int NFont { get; set; }

        public int CharHeight { get; set; }
        /// <summary>
        /// Plain-number copy of the width that the parser always sets together with PercentWidth.
        /// </summary>
        public int PercentWidthF { get; set; }
        public PrintableTextAllowedModifyWidth PercentWidth { get; set; }

        public CharacterAttribute CharAttribute { get; set; }

        /// <summary>
        /// Raw message text including any [|...|] placeholders; AssembleString writes it back as
        /// is.
        /// </summary>
        public string MessageContent { get; set; }
    }
}
