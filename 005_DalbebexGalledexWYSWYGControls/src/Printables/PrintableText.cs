/*
 * Shows one label text element on screen, built either from a printer text command line or from
 * values the designer supplies. Both constructors end in Constructor, which stores the settings
 * and hands the message to ParseMessage. ParseMessage splits the message into a fixed part and a
 * field definition. CalculateElement then runs in a set order: resolve the text, create the font
 * and its metrics, measure, place Bounds, and render, rotate and optionally invert a bitmap. Draw
 * repeats this on every paint and paints the bitmap into Bounds. Text is the shared state: while
 * it is null, CalculateText may still fill it from the parent's definition list.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Dalbebex.Galledex.WYSWYGControls.Definitions;
using Dalbebex.Galledex.WYSWYGControls.Printables;

#endregion

namespace Dalbebex.Galledex.WYSWYGControls.Printables
{
	public class PrintableText : PrintableBase
	{
		#region TextElementProperties enum

		/// <summary>
		/// Positions in the comma-separated property list. For example "100,200,1,0,30,150,0" gives
		/// location (100, 200), direction code 1, font type 0, height 30, width 150 and attribute
		/// 0.
		/// </summary>
		private enum TextElementProperties
		{
			LocationX = 0,
			LocationY = 1,
			PrintDirection = 2,
			FontType = 3,
			CharacterHeight = 4,
			CharacterWidth = 5,
			CharacterAttribute = 6
		}

		#endregion

		/// <summary>
		/// Creates a text object.
		/// This constructor overloading is needes. It is called, when we read the prn-file. Only there is to do utf-8 conversion for the message.
		/// </summary>
		/// <param name="parent">Owner of the text</param>
		/// <param name="properties">Printable properties like location, direction,...</param>
		/// <param name="data">If it is a normal text element => empty. If it is a "Indexliste" text element => contains the formatstring.</param>
		/// <param name="content">Content of the prn line</param>
		/// <param name="contentArray">Array of prn line content.</param>
		public PrintableText(LabelViewer parent, string properties, string data, string content, byte[] contentArray)
		{
			Content = content;
			ContentArray = contentArray;
			ElementCodeType = Enumerations.ElementCodeTypes.T;

			var textProperties = properties.Split(',');
			var locationX = int.Parse(textProperties[(int) TextElementProperties.LocationX]);
			var locationY = int.Parse(textProperties[(int) TextElementProperties.LocationY]);
			var location = new Point(locationX, locationY);

			// Direction code n becomes (n - 1) * 90 before the cast, so code 1 gives 0 and code 4
			// gives 270.
			var printDirection = (Enumerations.PrintDirections) ((int.Parse(textProperties[(int) TextElementProperties.PrintDirection]) - 1)*90);
			var fontType = int.Parse(textProperties[(int) TextElementProperties.FontType]);
			var fontName = GetFontName(fontType, parent.ExtraFonts);
			var characterHeight = int.Parse(textProperties[(int) TextElementProperties.CharacterHeight]);
			// The width is given in hundredths, so 150 becomes a factor of 1.5; CalculateElement
			// later multiplies the measured text width by it.
			var characterWidth = int.Parse(textProperties[(int) TextElementProperties.CharacterWidth])/100.0f;
			// Only an attribute of exactly 1 turns on reversed drawing; any other number leaves it
			// off.
			var reverse = int.Parse(textProperties[(int) TextElementProperties.CharacterAttribute]) == 1;

			// Passing true makes Constructor re-decode the message; the other constructor passes
			// false and keeps the message as given.
			Constructor(parent, location, printDirection, fontName, characterHeight, characterWidth, reverse, data, true);
		}

		/// <summary>
		/// Creates a text object
		/// </summary>
		/// <param name="parent">Owner of the text</param>
		/// <param name="location">Left top point of text</param>
		/// <param name="printDirection">Direction of the text</param>
		/// <param name="characterHeight">Height of the text</param>
		/// <param name="characterWidth">Width of the text</param>
		/// <param name="fontType">Font</param>
		/// <param name="message">Text</param>
		/// <param name="reverse"></param>
		public PrintableText(LabelViewer parent, Point location, Enumerations.PrintDirections printDirection, int fontType, float characterHeight, float characterWidth, bool reverse, string message)
		{
			var fontName = GetFontName(fontType, parent.ExtraFonts);
			Constructor(parent, location, printDirection, fontName, characterHeight, characterWidth, reverse, message, false);
		}


		/// <summary>
		/// Text with special fields like V. Here the real content.
		/// </summary>
		public string DefinedText { private set; get; }

		/// <summary>
		/// Text with special fields like V. Here the static part.
		/// </summary>
		public string FixedText { private set; get; }

		public Font Font { private set; get; }

		public float FontHeight { get; private set; }

		/// <summary>
		/// Returns the font metrix
		/// </summary>
		public Win32.TextMetrics FontMetrix { private set; get; }

		public string FontName { private set; get; }

		/// <summary>
		/// Holds the comma parts after the second comma of DefinedText, which CalculateText passes
		/// to GetValue; it stays null when DefinedText has fewer than three parts.
		/// </summary>
		public string[] PropertiesText { private set; get; }

		public bool Reverse { private set; get; }

		/// <summary>
		/// Recomputes the whole element on every paint, so a change of zoom or text shows at the
		/// next draw without a separate update call.
		/// </summary>
		public override void Draw(Graphics gx)
		{
			CalculateElement();
			if (TextImage == null)
			{
				return;
			}

			var attribute = new ImageAttributes();
			if (!Reverse)
			{
				// The white colour key makes the background transparent so elements underneath
				// stay visible; a reversed image is drawn opaque.
				attribute.SetColorKey(Color.White, Color.White);
			}

			// The bitmap was rendered at natural width, but Bounds carries the width factor, so
			// stretching the image into Bounds is what applies that factor on screen.
			gx.DrawImage(TextImage, Bounds, 0, 0, TextImage.Width, TextImage.Height, GraphicsUnit.Pixel, attribute);
			attribute.Dispose();
		}

		/// <summary>
		/// Draws the moving rectangle
		/// </summary>
		/// <param name="gx"></param>
		public override void DrawSelected(Graphics gx)
		{
			if (!Selected)
			{
				return;
			}

			using (var selectedPen = new Pen(Parent.SelectedColor, 2))
			{
				gx.DrawRectangle(selectedPen, Bounds);
			}
		}

		public void SetText(string value)
		{
			Text = value;
		}

		public string Text { private set; get; }

		/// <summary>
		///   The printable text
		/// </summary>
		public Bitmap TextImage { private set; get; }

		/// <summary>
		/// Horizontal scale of the text, where 1.0 keeps the measured width.
		/// </summary>
		public float WidthFactor { private set; get; }

		/// <summary>
		/// Calculates the bounds of the text
		/// </summary>
		private void CalculateBounds()
		{
			// the printer origins the text position from the left bottom
			var left = 0;
			var top = 0;

			var width = 0;
			var height = 0;

			// Location is scaled by ZoomFactor and ResolutionFactor into control pixels and serves
			// as the baseline anchor; each direction moves the box so the rotated glyphs sit
			// around that anchor.
			var printDirection = PrintDirection;
			if (printDirection > Enumerations.PrintDirections.Degree90)
			{
				if (printDirection == Enumerations.PrintDirections.Degree180)
				{
					left = (int) (Location.X*ZoomFactor*ResolutionFactor - Size.Width);
					// Upside-down text runs to the left of the anchor, so left is moved back by
					// the width and top by the font's Descent.
					top = (int) (Location.Y*ZoomFactor*ResolutionFactor - FontMetrix.Descent);
					width = Size.Width;
					height = Size.Height;

					Bounds = new Rectangle(left, top, width, height);
					return;
				}

				if (printDirection == Enumerations.PrintDirections.Degree270)
				{
					left = (int) (Location.X*ZoomFactor*ResolutionFactor - FontMetrix.Ascent);
					top = (int) (Location.Y*ZoomFactor*ResolutionFactor - Size.Width);
					// Text turned by a quarter turn swaps the measured width and height.
					width = Size.Height;
					height = Size.Width;

					Bounds = new Rectangle(left, top, width, height);
					return;
				}
			}
			else if (printDirection != Enumerations.PrintDirections.Degree0)
			{
				if (printDirection == Enumerations.PrintDirections.Degree90)
				{
					left = (int) (Location.X*ZoomFactor*ResolutionFactor - FontMetrix.Descent);
					top = (int) (Location.Y*ZoomFactor*ResolutionFactor);
					width = Size.Height;
					height = Size.Width;

					Bounds = new Rectangle(left, top, width, height);
					return;
				}
			}

			left = (int) (Location.X*ZoomFactor*ResolutionFactor);
			// Example: Location (100, 200) with both factors at 1 and an Ascent of 20 gives top
			// 180, which puts the baseline on y 200. Direction values not handled above also use
			// this placement.
			top = (int) (Location.Y*ZoomFactor*ResolutionFactor - FontMetrix.Ascent);
			width = Size.Width;
			height = Size.Height;

			Bounds = new Rectangle(left, top, width, height);
		}

		/// <summary>
		/// Calculates the Text, Bounds, Font and the FontImage
		/// </summary>
		public sealed override void CalculateElement()
		{
			if (Parent == null)
			{
				return;
			}

			// Must run first, because the text measured and rendered below comes from it.
			CalculateText();

			if (Font != null)
			{
				Font.Dispose();
			}
			Font = CreateFont(FontName, FontHeight);
			// FontMetrix must be set before CalculateBounds, which reads its Ascent and Descent.
			FontMetrix = Win32.GetTextMetrics(Font);

			if (Text != null && Font != null)
			{
				using (var gx = Parent.CreateGraphics())
				{
					var fontSize = gx.MeasureString(Text, Font);
					// The width factor changes only the measured Size, not the bitmap rendered
					// below.
					fontSize.Width *= WidthFactor;
					Size = fontSize.ToSize();
				}

				CalculateBounds();

				// The bitmap is rendered black on white at natural width, then rotated, then
				// inverted if Reverse is set.
				if (TextImage != null)
				{
					TextImage.Dispose();
				}
				TextImage = CreateBitmapImage(Text, Color.Black, Color.White);
				if (TextImage == null)
				{
					return;
				}

				using (var textImage = TextImage) TextImage = RotateImage(textImage, PrintDirection);
				if (Reverse)
				{
					using (var rotatedImage = TextImage) TextImage = ReverseImage(rotatedImage);
				}
			}
		}

		/// <summary>
		/// Sets the Text, if there is a field (,V,)
		/// </summary>
		public void CalculateText()
		{
			// ParseMessage leaves Text null only for the [|...|] form, so that form is what this
			// resolves; once Text has a value, this method does nothing more.
			if (Text != null || Parent.DefinitionList == null || DefinedText == null)
			{
				return;
			}

			string definedText = DefinedText;

			// remove leftJustified and rightJustified
			
				var temp = DefinedText.Split(',');
				// Only the first two comma parts form the lookup key, so "V,3,L" is looked up as
				// "V,3".
				if (temp.Length >= 2)
				{
					definedText = string.Format("{0},{1}", temp[0], temp[1]);
				}
			
			// The first definition whose Is accepts the key is used; any later matches are
			// ignored.
			var value = Parent.DefinitionList.FirstOrDefault(item => item.Is(definedText));
			if (value != null)
			{
				Text = FixedText + value.GetValue(PropertiesText);
			}
			else
			{
				// Without a matching definition, Y and Z show the fixed placeholder "XXXXX".
				if (DefinedText == "Y" || DefinedText == "Z")
				{
					Text = "XXXXX";
				}
				else
				{
					//im designer wird der text einfach als aktueller wert erzeugt (prüfe beim testen/drucken)
					if (!DefinedText.StartsWith("V,"))
					{
						Text = DefinedText;
					}
					else
					{
						// For example "V,3,L" becomes "CV(3,L)"; Replace removes every "V," in the
						// string, not just the first.
						Text = String.Format("CV({0})", DefinedText.Replace("V,", ""));
					}
				}
			}
		}


		/// <summary>
		/// constructor method for the two overloads
		/// </summary>
		/// <param name="parent"> owner control </param>
		/// <param name="location"> location on control </param>
		/// <param name="printDirection"> the way the texz is being printed</param>
		/// <param name="fontName"> the name of the font </param>
		/// <param name="characterHeight"> height of the font in points? </param>
		/// <param name="characterWidth"> the width of the font in points? </param>
		/// <param name="reverse"> drawing reversed </param>
		/// <param name="message"> the message itself </param>
		/// <param name="encodingUTF8"> tells whether or not to encode the string in utf8 </param>

		private void Constructor(LabelViewer parent, Point location, Enumerations.PrintDirections printDirection, string fontName,
			float characterHeight, float characterWidth, bool reverse, string message, bool encodingUTF8)
		{
			Parent = parent;
			Location = location;
			PrintDirection = printDirection;
			FontName = fontName;
			FontHeight = characterHeight;
			WidthFactor = characterWidth;
			Reverse = reverse;

			if (encodingUTF8)
			{
				// The message characters are encoded with the parent's CurrentEncoding and the
				// bytes are read back as UTF-8, so byte runs that form valid UTF-8 turn into
				// single characters.
				var utf8 = parent.CurrentEncoding.GetBytes(message);
				message = System.Text.Encoding.UTF8.GetString(utf8, 0, utf8.Length);
			}
			ParseMessage(message);
		}

		/// <summary>
		/// Creates an image of a text
		/// </summary>
		/// <param name="sImageText">Text to be created as an image</param>
		/// <param name="forecolor">Color of the text</param>
		/// <param name="backColor">Background color</param>
		/// <returns>Text as an image</returns>
		private Bitmap CreateBitmapImage(string sImageText, Color forecolor, Color backColor)
		{
			// The 1x1 bitmap exists only to get a Graphics for measuring; the real bitmap is then
			// created at the measured size.
			var bitmap = new Bitmap(1, 1);
			var font = (Font) Font.Clone();

			using (var gx = Graphics.FromImage(bitmap))
			{
				var size = gx.MeasureString(sImageText, font);
				var imageSize = size.ToSize();
				bitmap.Dispose();
				if (imageSize.Width <= 0 || imageSize.Height <= 0)
				{
					font.Dispose();
					return null;
				}
				bitmap = new Bitmap(imageSize.Width, imageSize.Height);
			}

			using (var gx = Graphics.FromImage(bitmap))
			{
				gx.Clear(backColor);
				using (var brush = new SolidBrush(forecolor))
				{
					// NoWrap and NoClip keep the text on a single line and draw it in full inside
					// the measured bitmap.
					gx.DrawString(sImageText, font, brush, 0, 0, new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip));
				}
			}

			font.Dispose();

			return bitmap;
		}

		private Font CreateFont(string family, float height)
		{
			// The em size is given in points. For example height 30 at zoom 1 gives 30 * 3 * 1 +
			// 0.5 = 90.5.
			var emHeight = height*3*(float) ZoomFactor + 0.5f;

			var font = new Font(family, emHeight, FontStyle.Regular);
			return font;
		}

		/// <summary>
		/// Returns a real font name. There are 3 defined and RTF-fonts
		/// </summary>
		/// <param name="fontType"> the font type from 0-2 represent the three default fonts+ the RTF fonts that might be provided </param>
		/// <param name="extraFonts"> the extra provided fonts that begin from 0 in the </param>
		/// <returns> the desired font name </returns>
		private static string GetFontName(int fontType, string[] extraFonts)
		{
			// Types 0 to 2 return fixed built-in names; any other type indexes extraFonts offset
			// by 8, so type 8 reads extraFonts[0] and type 9 reads extraFonts[1].
			switch (fontType)
			{
				case 0:
					return "NewsGoth Cn BT";
				case 1:
					return "Swis721 WGL4 BT Bold";
				case 2:
					return "Swis721 WGL4 BT Roman";
			}
			return extraFonts[fontType - 8];
		}

		/// <summary>
		///  parses the message, that is the lable content
		/// </summary>
		/// <param name="message"></param>
		private void ParseMessage(string message)
		{
			// When at least one character follows "|]", the message is treated as array format:
			// "[|V,3|]x" stores the whole message and shows "MF", while "[|V,3|]" with nothing
			// after it falls through.
			if (message.IndexOf("|]") != -1)
			{
				if (message.IndexOf("|]") + 2 < message.Length)
				{
					DefinedText = message;
					Text = "MF";
					return; //MF is the ArrayFormat =>> Filling text after
				}
			}

			// Without both brackets, the message is either split on 0x2 marker characters or taken
			// as plain text.
			if (!message.Contains("[|") || !message.Contains("|]"))
			{
				if (message.Contains('\x2'))
				{
					int startPos = 0;
					int endPos = message.IndexOf(((char) 0x2));
					// Example: "Qty " + 0x2 + "V,5" + 0x2 gives FixedText "Qty " and DefinedText
					// "V,5".
					FixedText = message.Substring(startPos, endPos);

					startPos = endPos + 1;
					endPos = message.IndexOf(((char) 0x2), endPos + 1);
					DefinedText = message.Substring(startPos, endPos - startPos);

					if (DefinedText.Contains(","))
					{
						// This finds the second comma; the parts after it become PropertiesText.
						// "V,5" has only one comma, so PropertiesText stays null.
						var commaPos = DefinedText.IndexOf(',', DefinedText.IndexOf(',') + 1);

						if (commaPos != -1)
						{
							commaPos++;

							var length = DefinedText.Length;
							var temp = DefinedText.Substring(commaPos, length - commaPos);

							PropertiesText = temp.Split(',');
						}
					}

					// Setting a display value here means CalculateText will not replace it later.
					Text = string.Format("RS({0})", DefinedText);
				}
				else
				{
					FixedText = message;
					Text = message;
				}
			}
			else
			{
				int startPos = 0;
				int endPos = message.IndexOf("[|");
				// Example: "Price [|V,3,L|]" gives FixedText "Price " (6 characters) and startPos
				// 8.
				FixedText = message.Substring(startPos, endPos);

				startPos = endPos + 2;
				// endPos is reused as a length here: "|]" at index 13 minus 8 gives 5, so
				// DefinedText is "V,3,L".
				endPos = message.IndexOf("|]") - startPos;
				DefinedText = message.Substring(startPos, endPos);

				if (DefinedText.Contains(","))
				{
					int commaPos = DefinedText.IndexOf(',', DefinedText.IndexOf(',') + 1);

					if (commaPos != -1)
					{
						commaPos++;

						int length = DefinedText.Length;
						string temp = DefinedText.Substring(commaPos, length - commaPos);

						PropertiesText = temp.Split(',');
					}
				}
			}
		}

		public override string ToString()
		{
			return string.Format("{0}:{1} {2}", GetType(), FixedText, DefinedText);
		}
	}
}
