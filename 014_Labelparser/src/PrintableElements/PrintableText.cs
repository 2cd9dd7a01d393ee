/*
 * Parses a text element's comma-separated properties and keeps its raw content. A separate
 * EvaluateMessage call then extracts embedded [|...|] symbols through MessageSymbolFactory. The
 * constructor must run first, because EvaluateMessage reads MessageContent and AssociatedLabel,
 * which are set there. Assembly returns the original bytes unchanged.
 */
using System;
using System.Text.RegularExpressions;
using Labelparser.MessageSymbols;

namespace Labelparser.PrintableElements
{
	public class PrintableText : BasePrintableElement
	{
		private readonly Regex _messageSymbolExtrationExpr;
			
		public PrintableText(Label label, string properties, string data,byte[] elementBytes)
		{
			ElementBytes = elementBytes;
			ElementCode = ElementCodeTypes.T;
			AssociatedLabel = label;
			MessageContent = data;
			// Captures the word characters and commas between "[|" and "|]", so "[|A,1|]" yields
			// "A,1".
			_messageSymbolExtrationExpr = new Regex("\\[\\|(?<bracketContent>[\\w,]*)\\|\\]");
			var splitedProperties = properties.Split(new[]{','});
			ParseSplitedProperties(splitedProperties);
		}

		private void ParseSplitedProperties(string[] splitedProperties)
		{
			try
			{
				XPosition = int.Parse(splitedProperties[0]);
				    YPosition = int.Parse(splitedProperties[1]);
				// Unlike line frames, the count is shifted down one quarter turn: "2" gives 90 and
				// "1" gives 0.
				var ps = int.Parse(splitedProperties[2]) * 90 - 90;
				PrintDirection = (PrintDirections)ps;
				    CharHeight = int.Parse(splitedProperties[4]);
				// Any nonzero seventh field marks the text as reverse; zero leaves CharAttribute
				// at its default.
				if (int.Parse(splitedProperties[6]) != 0)
				{
					CharAttribute = CharacterAttribute.Reverse;
				}
				    NFont = int.Parse(splitedProperties[3]);
				// Width defaults to 100 percent; field values not listed in the switch, such as
				// 90, keep that default.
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
				// Only FormatException is wrapped; a list with fewer than seven fields throws
				// IndexOutOfRangeException directly.
				throw new LabelException("Error in parsing properties of a printable text. - see inner exceptions for more details",e);
			}
		}

		public override void EvaluateMessage()
		{
			var matches = _messageSymbolExtrationExpr.Matches(MessageContent);
			if(matches.Count > 0)
			{
				foreach(Match match in matches)
				{
					var content = match.Groups["bracketContent"].Value;
					var splitString = content.Split(new[]{','});
					try
					{
						// A symbol that the factory rejects with an exception is skipped, so
						// MessageSymbols holds only the symbols it built.
						var symbol = MessageSymbolFactory.CreateMessageSymbol(splitString,AssociatedLabel);
						MessageSymbols.Add(symbol);
					}
					catch(Exception)
					{
						//in some cases symbols are added to the control data which we can safely ignore ( since the symbols are not correctly defined)
					}
				}
			}
			else 
			{
				// Message is set only when no symbol is found; otherwise it keeps its earlier
				// value.
				Message = MessageContent;
			}
		}

		public override byte[] AssembleString()
		{
			return ElementBytes;
		}

		public int NFont { get; set; }

		public int CharHeight{ get; set; }

		public int PercentWidthF{ get; set; }

		public PrintableTextAllowedModifyWidth PercentWidth { get; set; }

		public CharacterAttribute CharAttribute { get; set; }

		public string MessageContent { get; set; }
	}
}
