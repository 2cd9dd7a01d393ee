using System;
using System.Collections;
using System.Drawing;
using PrinterDriverDLL.Components;

namespace PrinterDriverDLL.HelpWrappers
{
    public class InternalFont
    {
        /// <summary>
        /// Marks the font as the default internal font with no style bits, sets size, offsets and
        /// scale to 1, supports all sizes and leaves FontNr empty.
        /// </summary>
        public InternalFont(string printerFontName)
        {
            IsDefaultInternalFont = true;
            FontNr = "";
            SupportAllFontSizes = true;
            SupportedFontSizes = "";
            PrinterFontName = printerFontName;
            XOffset = 1f;
            YOffset = 1f;
            FontScaleFactor = 1f;
            FontSize = 1f;
        }

        /// <summary>
        /// Builds the style from the three flags; bold plus underlined gives Bold | Underline. It
        /// always supports all sizes.
        /// </summary>
        public InternalFont(bool bIsDefaultInternalFont, string printerFontName, float xOffset, float yOffset, float fontScale,
            bool isBold, bool isItalic, bool isUnderlined, float fontSize, string sFontNr)
        {
            SupportAllFontSizes = true;
            SupportedFontSizes = "";
            IsDefaultInternalFont = bIsDefaultInternalFont;
            PrinterFontName = printerFontName;
            XOffset = xOffset;
            YOffset = yOffset;
            FontScaleFactor = fontScale;
            FontSize = fontSize;
            FontNr = sFontNr;
            if (isBold)
            {
                _fontStyle |= FontStyle.Bold;
            }

            if (isItalic)
            {
                _fontStyle |= FontStyle.Italic;
            }

            if (isUnderlined)
            {
                _fontStyle |= FontStyle.Underline;
            }
        }

        /// <summary>
        /// Same as the previous constructor, but the caller sets SupportAllFontSizes and
        /// SupportedFontSizes.
        /// </summary>
        public InternalFont(bool bIsDefaultInternalFont, string printerFontName, float xOffset, float yOffset, float fontScale,
            bool isBold, bool isItalic, bool isUnderlined, float fontSize, string sFontNr, bool bSupportAllFontSizes,
            string sSupportedFontSizes)
        {
            IsDefaultInternalFont = bIsDefaultInternalFont;
            PrinterFontName = printerFontName;
            XOffset = xOffset;
            YOffset = yOffset;
            FontScaleFactor = fontScale;
            FontSize = fontSize;
            FontNr = sFontNr;
            SupportAllFontSizes = bSupportAllFontSizes;
            SupportedFontSizes = sSupportedFontSizes;
            if (isBold)
            {
                _fontStyle |= FontStyle.Bold;
            }

            if (isItalic)
            {
                _fontStyle |= FontStyle.Italic;
            }

            if (isUnderlined)
            {
                _fontStyle |= FontStyle.Underline;
            }
        }
        
        public float FontScaleFactor { get; private set; }

        /// <summary>
        /// Returns exactly the PrinterFontName string.
        /// </summary>
        public string WindowsFontName => PrinterFontName;

        public string PrinterFontName { get; }
        
        /// <summary>
        /// Builds a new font on every read, so Clone, which reads it three times, builds three
        /// fonts.
        /// </summary>
        public Font DrawingFont => new PrivateFont(PrinterFontName, FontSize, _fontStyle).Font;

        public float FontSize { get; set; }

        public float YOffset { get; set; }

        public float XOffset { get; }

        public string FontNr { get; set; }

        public bool SupportAllFontSizes { get; set; }

        public bool IsDefaultInternalFont { get; set; }

        public string SupportedFontSizes { get; set; }

        /// <summary>
        /// Set only in the constructors; it is Regular (0) when no flag is set.
        /// </summary>
        private readonly FontStyle _fontStyle;

        /// <summary>
        /// Static cache shared by all instances, keyed by font name joined to the style text. For
        /// example, "Sans" with Bold | Italic gives the key "SansBold, Italic".
        /// </summary>
        private static readonly Hashtable _htFonts = new Hashtable();

        /// <summary>
        /// First changes this instance: a FontScaleFactor of 0 becomes 1 here before it is copied.
        /// The style flags are read back from DrawingFont. The clone always gets
        /// SupportAllFontSizes true and an empty SupportedFontSizes. If building fails, the error
        /// is logged and null is returned.
        /// </summary>
        public InternalFont Clone()
        {
            InternalFont result = null;
            try
            {
                if (FontScaleFactor == 0)
                {
                    FontScaleFactor = 1f;
                }

                result = new InternalFont(IsDefaultInternalFont, PrinterFontName, XOffset, YOffset, FontScaleFactor,
                    DrawingFont.Bold, DrawingFont.Italic, DrawingFont.Underline, FontSize, FontNr);
                result.FontSize = FontSize;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            return result;
        }

        public Font GetFontWithSize(float nFontSize)
        {
            return new PrivateFont(PrinterFontName, nFontSize, _fontStyle).Font;
        }

        /// <summary>
        /// For example, "Sans" at size 12 gives "Sans;12"; the number is formatted with the current
        /// culture, so 12.5 may appear as "12,5".
        /// </summary>
        public override string ToString()
        {
            return PrinterFontName + ";" + FontSize.ToString();
        }

        /// <summary>
        /// Multiplies DrawingFont's size by the zoom factor and keeps its name and style; for
        /// example, 10 at zoom 1.5 gives 15.
        /// </summary>
        public Font GetFontWithZoomFactor(float zoomFactor)
        {
            PrivateFont result = null;
            try
            {
                result = new PrivateFont(DrawingFont.Name, DrawingFont.Size * zoomFactor, DrawingFont.Style);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            return result.Font;
        }

        /// <summary>
        /// Results are cached under the key of the returned style, not the requested one. A Regular
        /// request that ends as Bold is saved under "FooBold", so the next Regular request for Foo
        /// runs the trials again.
        /// </summary>
        public static FontStyle CheckStyle(string fontname, FontStyle style)
        {
            string key = fontname + style.ToString();
            lock (_htFonts)
            {
                if (_htFonts.ContainsKey(key))
                {
                    return (FontStyle)_htFonts[key];
                }

                if (fontname == "Monotype Corsiva" || fontname == "Brush Script MT" || fontname == "Harlow Solid Italic" ||
                    fontname == "Palace Script MT" || fontname == "Vivaldi")
                {
                    style = style | FontStyle.Italic;
                }

                // This trial only decides whether Bold is added. On success, the next block builds
                // the same style again, then caches and returns it.
                try
                {
                    new Font(fontname, 10f, style);
                }
                catch
                {
                    style = style | FontStyle.Bold;
                }

                try
                {
                    new Font(fontname, 10f, style);
                    _htFonts[fontname + style.ToString()] = style;
                    return style;
                }
                catch
                {
                    style = style | FontStyle.Italic;
                }

                try
                {
                    new Font(fontname, 10f, style);
                    _htFonts[fontname + style.ToString()] = style;
                    return style;
                }
                catch
                {
                    style = style | FontStyle.Strikeout;
                }

                try
                {
                    new Font(fontname, 10f, style);
                    _htFonts[fontname + style.ToString()] = style;
                    return style;
                }
                catch
                {
                    style = style | FontStyle.Underline;
                }

                try
                {
                    new Font(fontname, 10f, style);
                    _htFonts[fontname + style.ToString()] = style;
                    return style;
                }
                catch
                {
                    // Combining with Regular (0) adds nothing. If every trial fails, the style
                    // keeps all the bits tried and is cached and returned; for example, Regular
                    // ends as Bold | Italic | Strikeout | Underline.
                    style = style | FontStyle.Regular;
                }
            }

            _htFonts[fontname + style.ToString()] = style;
            return style;
        }
    }
}
