using System;
using System.Collections;
using System.Drawing;
using Tortalin.Common.Logging;
using CF = PrinterDriverDLL.Components;

namespace PrinterDriverDLL.Encoders
{
    public class InternalFont
    {
        //Liste mit den bereits getesteten Schriftarten mit ihren unterstützten Styles
        private static readonly Hashtable _htFonts = new Hashtable();

        /// <summary>
        /// Regular unless a longer constructor adds Bold, Italic or Underline; being readonly, the
        /// style cannot change after construction.
        /// </summary>
        private readonly FontStyle _fontStyle = FontStyle.Regular;

        public InternalFont(string printerFontName)
        {
            // Name-only constructor: offsets, scale and size of 1, all sizes allowed, and marked
            // as the default internal font.
            IsDefaultInternalFont = true;
            FontNr = "";
            SupportAllFontSizes = true;
            SupportedFontSizes = "";
            PrinterFontName = printerFontName;
            XOffset = 1.0F;
            YOffset = 1.0F;
            FontScaleFactor = 1.0F;
            FontSize = 1.0F;
        }

        /// <summary>
        /// Always allows all font sizes with an empty size list; only the twelve-argument
        /// constructor lets callers set both.
        /// </summary>
        public InternalFont(bool bIsDefaultInternalFont, string printerFontName, float xOffset, float yOffset, float fontScale, bool isBold, bool isItalic, bool isUnderlined, float fontSize, string sFontNr)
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
            // Flags are OR-ed onto Regular (value 0), so bold plus italic gives Bold | Italic.
            if (isBold) _fontStyle |= FontStyle.Bold;
            if (isItalic) _fontStyle |= FontStyle.Italic;
            if (isUnderlined) _fontStyle |= FontStyle.Underline;

        }
        public InternalFont(bool bIsDefaultInternalFont, string printerFontName,
            float xOffset, float yOffset, float fontScale, bool isBold, bool isItalic, bool isUnderlined, 
            float fontSize, string sFontNr, bool bSupportAllFontSizes, string sSupportedFontSizes)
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
            if (isBold) _fontStyle |= FontStyle.Bold;
            if (isItalic) _fontStyle |= FontStyle.Italic;
            if (isUnderlined) _fontStyle |= FontStyle.Underline;

        }
        public float FontScaleFactor { get; private set; }

        /// <summary>
        /// Returns the same string as PrinterFontName.
        /// </summary>
        public string WindowsFontName { get { return PrinterFontName; } }

        public string PrinterFontName { get; }

        public Font DrawingFont
        {
            get
            {
                // Every read creates a new PrivateFont and returns its Font, so reading this
                // property repeatedly builds a new font each time.
                return new CF.PrivateFont(PrinterFontName, FontSize, _fontStyle).Font;
            }
        }
        /// <summary>
        /// Schriftgröße in Punkt
        /// </summary>
        public float FontSize { get; set; }
        public float YOffset { get; set; }
        public float XOffset { get; }
        public string FontNr { get; set; }
        public bool SupportAllFontSizes { get; set; }
        public bool IsDefaultInternalFont { get; set; }
        public string SupportedFontSizes { get; set; }

        public InternalFont Clone()
        {
            InternalFont oClone = null;
            try
            {
                // A zero scale factor is set to 1 on this instance before copying, so Clone also
                // changes the source font.
                if (this.FontScaleFactor == 0)
                    this.FontScaleFactor = 1;
                // Bold, italic and underline are read back from one freshly built DrawingFont
                // object. The ten-argument constructor makes the copy allow all sizes with an
                // empty size list, whatever the source held.
                using (var oFont = this.DrawingFont)
                {
                    oClone = new InternalFont(this.IsDefaultInternalFont,
                        this.PrinterFontName, this.XOffset, this.YOffset, this.FontScaleFactor, oFont.Bold,
                        oFont.Italic, oFont.Underline, this.FontSize, this.FontNr)
                    {
                        FontSize = this.FontSize
                    };
                }
            }
            catch (Exception ex)
            {
                // On any exception it logs and returns null, so callers must check the result.
                Logger.Log(ex, "", this);
            }
            return oClone;
        }

        public Font GetFontWithSize(float nFontSize)
        {
            // Same name and stored style as DrawingFont, but at the given size instead of
            // FontSize.
            return new CF.PrivateFont(this.PrinterFontName, nFontSize, this._fontStyle).Font;
        }

        public override string ToString()
        {
            // Gives e.g. "Arial;12"; the size uses the current culture, so 12.5 prints as "12,5"
            // under German settings.
            return PrinterFontName + ";" + FontSize;
        }

        public Font GetFontWithZoomFactor(float zoomFactor)
        {

            CF.PrivateFont finalFont = null;
            try
            {
                
                // Scales the size of the current drawing font, e.g. 10 pt at zoom 1.5 gives 15 pt,
                // and keeps its name and style.
                using (var oFont = this.DrawingFont)
                {
                    finalFont = new CF.PrivateFont(oFont.Name, oFont.Size * zoomFactor, oFont.Style);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            return finalFont?.Font;
        }
        /// <summary>
        /// Überprüft ob die Schriftart auf dem System vorhanden ist.
        /// Sollte sie nicht vorhanden sein wird sie durch einen gleichwertige ersetzt.
        /// Gleichzeitig wird tested, ob Bold, Italic, Underline und Strikeout unterstützt 
        /// werden. Diese werden dann nach bedarf deaktiviert.
        /// </summary>
        /// <param name="fontname">Der Name der Schriftart</param>
        /// <param name="style">Der Stil, wie er verlangt wird (Im Normalfall Regular</param>
        /// <returns></returns>
        public static FontStyle CheckStyle(string fontname, FontStyle style)
        {
            // The cache key joins the name with the style text, e.g. "ArialBold" or "ArialBold,
            // Italic".
            var sTest = fontname + style;
            lock (_htFonts)
            {
                if (_htFonts.ContainsKey(sTest))
                {
                    return (FontStyle)_htFonts[sTest];
                }
                // These script fonts get Italic added before the tests.
                if (fontname == "Monotype Corsiva" || fontname == "Brush Script MT" || fontname == "Harlow Solid Italic" || fontname == "Palace Script MT" || fontname == "Vivaldi")
                {
                    style = style |= FontStyle.Italic;
                }
                try
                {
                    // Tests a 10 pt font. If the requested style fails, Bold is added, and later
                    // failures add Italic, Strikeout and Underline in turn. The first style the
                    // Font constructor accepts is cached and returned. A success here is not
                    // returned directly: the next block builds the same font again and returns it.
                    _ = new Font(fontname, 10, style);

                }
                catch
                {
                    style = style |= FontStyle.Bold;
                }
                try
                {
                    _ = new Font(fontname, 10, style);
                    _htFonts[sTest] = style;
                    return style;
                }
                catch
                {
                    style = style |= FontStyle.Italic;
                }
                try
                {
                    _ = new Font(fontname, 10, style);
                    _htFonts[sTest] = style;
                    return style;
                }
                catch
                {
                    style = style |= FontStyle.Strikeout;
                }
                try
                {
                    _ = new Font(fontname, 10, style);
                    _htFonts[sTest] = style;
                    return style;
                }
                catch
                {
                    style = style |= FontStyle.Underline;
                }
                try
                {
                    var f = new Font(fontname, 10, style);
                    _htFonts[sTest] = style;
                    return style;
                }
                catch
                {
                    // OR-ing Regular (0) changes nothing, so when every attempt fails the style
                    // with all added flags is cached and returned.
                    style = style |= FontStyle.Regular;
                }
                _htFonts[sTest] = style;
            }
            return style;
        }
    }

    public static class InternalFontExtensions
    {
        /// <summary>
        /// Builds a System.Drawing.Font with DrawingFont's name and style at FontSize, creating a
        /// single temporary DrawingFont for both reads.
        /// </summary>
        public static Font GetDrawingFont(this InternalFont f)
        {
            using (var oFont = f.DrawingFont)
                return new Font(oFont.Name, f.FontSize, oFont.Style);
        }
    }
}
