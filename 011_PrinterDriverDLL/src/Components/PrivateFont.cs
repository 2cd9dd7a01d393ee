/*
 * Supplies System.Drawing fonts for the printer driver, loading a fixed set of fonts from embedded
 * resource bytes when asked for by name. The nested FontChecker builds, once per process, a table
 * of installed families keyed by family name and style, and uses it to settle which style a
 * requested font can take, falling back to the family's Regular key and then to Arial. A
 * PrivateFont instance stores a name, size and style. Its Font getter tries installed Arial or an
 * unknown installed name directly; otherwise it loads the matching resource into a private
 * collection once, caches the family in FontFamilies.htFonts under the lowercased name, and builds
 * the font from that cache.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Tortalin.Common.Logging;
using Logger = Tortalin.Common.Logging.Logger;

namespace PrinterDriverDLL.Components
{
    public class PrivateFont
    {
        /// <summary>
        /// Registers font bytes in memory with GDI for this process; pcFonts receives the number of
        /// fonts added.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, [In] ref uint pcFonts);

        public class FontChecker
        {
            /// <summary>
            /// Filled by the static initializer when FontChecker is first used; keys look like
            /// "Arial_Bold", and the values are 10-point fonts read only for their Style.
            /// </summary>
            private static Hashtable _htFonts = FillFonts();

            private static Hashtable FillFonts()
            {
                _htFonts = new Hashtable();
                InstalledFontCollection installedFontCollection = new InstalledFontCollection();
                for (int i = 0; i < installedFontCollection.Families.Length; i++)
                {
                    // A family name listed twice (libgdiplus does so) keeps its first entry.
                    if (_htFonts.ContainsKey(installedFontCollection.Families[i].Name + "_" + FontStyle.Regular.ToString())) continue;
                    Font font = null;
                    // Styles are tried in the order Strikeout, Italic, Underline, Bold, Regular,
                    // and each available one overwrites font; e.g. a family offering only Italic
                    // and Bold gets "_Italic" and "_Bold" keys, and its "_Regular" key holds the
                    // Bold font.
                    if (installedFontCollection.Families[i].IsStyleAvailable(FontStyle.Strikeout))
                    {
                        _htFonts.Add(installedFontCollection.Families[i].Name + "_" + FontStyle.Strikeout.ToString(), new Font(installedFontCollection.Families[i], 10f, FontStyle.Strikeout));
                        font = new Font(installedFontCollection.Families[i], 10f, FontStyle.Strikeout);
                    }

                    if (installedFontCollection.Families[i].IsStyleAvailable(FontStyle.Italic))
                    {
                        _htFonts.Add(installedFontCollection.Families[i].Name + "_" + FontStyle.Italic.ToString(), new Font(installedFontCollection.Families[i], 10f, FontStyle.Italic));
                        font = new Font(installedFontCollection.Families[i], 10f, FontStyle.Italic);
                    }

                    if (installedFontCollection.Families[i].IsStyleAvailable(FontStyle.Underline))
                    {
                        _htFonts.Add(installedFontCollection.Families[i].Name + "_" + FontStyle.Underline.ToString(), new Font(installedFontCollection.Families[i], 10f, FontStyle.Underline));
                        font = new Font(installedFontCollection.Families[i], 10f, FontStyle.Underline);
                    }

                    if (installedFontCollection.Families[i].IsStyleAvailable(FontStyle.Bold))
                    {
                        _htFonts.Add(installedFontCollection.Families[i].Name + "_" + FontStyle.Bold.ToString(), new Font(installedFontCollection.Families[i], 10f, FontStyle.Bold));
                        font = new Font(installedFontCollection.Families[i], 10f, FontStyle.Bold);
                    }

                    // If Regular is not available, the Regular key keeps whichever styled font was
                    // created last; a family that offers none of these styles gets no key.
                    if (installedFontCollection.Families[i].IsStyleAvailable(FontStyle.Regular))
                    {
                        font = new Font(installedFontCollection.Families[i], 10f, FontStyle.Regular);
                    }

                    // Added whenever a style was found, so CheckStyle and GetFont never read null.
                    if (font != null)
                    {
                        _htFonts.Add(installedFontCollection.Families[i].Name + "_" + FontStyle.Regular.ToString(), font);
                    }
                }

                return _htFonts;
            }

            public static FontStyle CheckStyle(string fontname, FontStyle style)
            {
                if (_htFonts.ContainsKey(fontname + "_" + style.ToString()))
                {
                    return ((Font)_htFonts[fontname + "_" + style.ToString()]).Style;
                }

                if (!_htFonts.ContainsKey(fontname + "_" + FontStyle.Regular.ToString()))
                {
                    return ((Font)_htFonts["Arial_" + FontStyle.Regular.ToString()]).Style;
                }

                return ((Font)_htFonts[fontname + "_" + FontStyle.Regular.ToString()]).Style;
            }

            public static Font GetFont(string fontName, float fontSizeF, FontStyle style)
            {
                FontStyle fontStyle;
                if (_htFonts.ContainsKey(fontName + "_" + style.ToString()))
                {
                    fontStyle = ((Font)_htFonts[fontName + "_" + style.ToString()]).Style;
                }
                else if (_htFonts.ContainsKey(fontName + "_" + FontStyle.Regular.ToString()))
                {
                    fontStyle = ((Font)_htFonts[fontName + "_" + FontStyle.Regular.ToString()]).Style;
                }
                else
                {
                    fontStyle = ((Font)_htFonts["Arial_" + FontStyle.Regular.ToString()]).Style;
                }

                return new Font(fontName, fontSizeF, fontStyle);
            }
        }

        private readonly string fontname;
        private readonly float size;
        private FontStyle style;

        /// <summary>
        /// A size of zero or less becomes 10 points; the name is not checked here.
        /// </summary>
        public PrivateFont(string FontName, float Size, FontStyle Style)
        {
            if (Size <= 0f)
            {
                Size = 10f;
            }

            size = Size;
            style = Style;
            fontname = FontName;
        }

        /// <summary>
        /// A new list is built on every access, with all entries lowercased so they compare against
        /// a lowercased name.
        /// </summary>
        public static ArrayList FontNames => new ArrayList
        {
            "Arial".ToLower(),
            "Arial Bold".ToLower(),
            "Gill Sans Bold".ToLower(),
            "Century Gothic".ToLower(),
            "Helvetica".ToLower(),
            "OCR-A".ToLower(),
            "OCRb".ToLower(),
            "arial mt".ToLower(),
            "gill sans".ToLower(),
            "gill sans mt".ToLower(),
            "helvetica lt".ToLower(),
            "ocra lt a".ToLower(),
            "ocrb lt a".ToLower(),
            "swiss roman".ToLower(),
            "swiss bold".ToLower(),
            "news gothic bold".ToLower(),
            "Special (Fast)".ToLower()
        };

        /// <summary>
        /// Names for which the Font getter forces Bold, whatever style was requested; "Arial MT" is
        /// lowercased like the others and so matches "arial mt".
        /// </summary>
        public static ArrayList BoldFonts => new ArrayList
        {
            "Arial Bold".ToLower(),
            "Gill Sans Bold".ToLower(),
            "gill sans".ToLower(),
            "gill sans mt".ToLower(),
            "news gothic bold".ToLower(),
            "swiss bold".ToLower(),
            "Arial MT".ToLower()
        };

        /// <summary>
        /// Each call returns a new Font; resource bytes are loaded only on the first request for a
        /// name, and later requests reuse the cached family.
        /// </summary>
        public Font Font
        {
            get
            {
                // Installed Arial is preferred over the embedded copy; any failure here, such as a
                // missing Arial entry in FontChecker, drops silently to the resource path.
                try
                {
                    if (fontname.ToLower() == "arial")
                    {
                        return new Font(fontname, size, FontChecker.CheckStyle(fontname, style));
                    }
                }
                catch (Exception)
                {
                }

                FontFamily fontFamily = null;
                // The cache is keyed by the lowercased name, so "Arial Bold" and "arial bold"
                // share one loaded family.
                if (!FontFamilies.htFonts.ContainsKey(fontname.ToLower()))
                {
                    byte[] fontData = null;
                    // Several names share the same resource bytes; e.g. "arial mt" loads the same
                    // data as "arial bold".
                    switch (fontname.ToLower())
                    {
                        case "arial":
                            fontData = Properties.Resources.arial_2;
                            break;
                        case "arial bold":
                            fontData = Properties.Resources.aribd_2;
                            break;
                        case "century gothic":
                            fontData = Properties.Resources.gothic_2;
                            break;
                        case "helvetica":
                            fontData = Properties.Resources.helvet_2;
                            break;
                        case "ocr-a":
                            fontData = Properties.Resources.ocr_a_2;
                            break;
                        case "gill sans bold":
                            fontData = Properties.Resources.gill;
                            break;
                        case "ocrbstd":
                            fontData = Properties.Resources.ocr_b_3;
                            break;
                        case "special (fast)":
                            fontData = Properties.Resources.arial_2;
                            break;
                        case "arial mt":
                            fontData = Properties.Resources.aribd_2;
                            break;
                        case "gill sans":
                            fontData = Properties.Resources.gill;
                            break;
                        case "helvetica lt":
                            fontData = Properties.Resources.helvet_2;
                            break;
                        case "ocra lt a":
                            fontData = Properties.Resources.ocr_a_2;
                            break;
                        case "ocrb lt a":
                            fontData = Properties.Resources.ocr_b_3;
                            break;
                        case "gill sans mt":
                            fontData = Properties.Resources.gill;
                            break;
                        case "swiss roman":
                            fontData = Properties.Resources.swiss721;
                            break;
                        case "swiss bold":
                            fontData = Properties.Resources.swiss721bold;
                            break;
                        case "news gothic bold":
                            fontData = Properties.Resources.newsGoth;
                            break;
                        case "ocrb":
                            fontData = Properties.Resources.ocr_b_3;
                            break;
                        // Unknown names try the installed font first and return it without
                        // caching; only if that throws are the Arial resource bytes loaded and
                        // cached under the unknown name.
                        default:
                            try
                            {
                                return new Font(fontname, size, FontChecker.CheckStyle(fontname, style));
                            }
                            catch (Exception)
                            {
                                fontData = Properties.Resources.arial_2;
                            }

                            break;
                    }

                    if (PrinterDriver.IsLinux)
                    {
                        // A random subfolder keeps files of separate calls apart, and the file
                        // takes the font name as its file name.
                        string tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        Directory.CreateDirectory(tempDir);
                        string fontFile = tempDir + Path.DirectorySeparatorChar + fontname;
                        File.WriteAllBytes(fontFile, fontData);
                        PrivateFontCollection privateFontCollection = new PrivateFontCollection();
                        privateFontCollection.AddFontFile(fontFile);
                        // libgdiplus can name a family of a private collection but not measure
                        // or draw it, so the installed family of that name is taken (fontconfig
                        // substitutes a similar one where it is not installed).
                        fontFamily = new FontFamily(privateFontCollection.Families[0].Name);
                        // Removed right after, since only the family name is kept and not the
                        // collection.
                        if (Directory.Exists(tempDir))
                        {
                            Directory.Delete(tempDir, true);
                        }
                    }
                    else
                    {
                        // AddMemoryFont needs a pointer to unmanaged memory, so the bytes are
                        // copied there, and the same block is also registered with GDI through
                        // AddFontMemResourceEx.
                        int length = fontData.Length;
                        IntPtr fontMemory = Marshal.AllocCoTaskMem(length);
                        Marshal.Copy(fontData, 0, fontMemory, length);
                        uint pcFonts = 0u;
                        AddFontMemResourceEx(fontMemory, (uint)fontData.Length, IntPtr.Zero, ref pcFonts);
                        PrivateFontCollection privateFontCollection = new PrivateFontCollection();
                        try
                        {
                            privateFontCollection.AddMemoryFont(fontMemory, length);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, "", this);
                            Marshal.FreeCoTaskMem(fontMemory);
                        }

                        // The memory stays allocated while the cached family reads from it. Families[0]
                        // throws if AddMemoryFont logged a failure and loaded nothing.
                        fontFamily = privateFontCollection.Families[0];
                    }

                    // Stored before the style is resolved, so later requests for this name skip
                    // all the loading above.
                    FontFamilies.htFonts.Add(fontname.ToLower(), fontFamily);
                }

                if (BoldFonts.Contains(fontname.ToLower()))
                {
                    style = FontStyle.Bold;
                }

                style = Encoders.InternalFont.CheckStyle(fontname, style);
                try
                {
                    // The Font constructor throws when the family lacks the chosen style; that
                    // error is logged and null is returned, so callers must handle null.
                    return new Font((FontFamily)FontFamilies.htFonts[fontname.ToLower()], size, style);
                }
                catch (Exception ex2)
                {
                    Logger.Log(ex2, "", this);
                    return null;
                }
            }
        }
    }
}
