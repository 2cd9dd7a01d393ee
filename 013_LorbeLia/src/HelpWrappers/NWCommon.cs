using System.IO;
using System.IO.Packaging;
using System.Text;

namespace LorbeLia.HelpWrappers
{
    /// <summary>
    /// Text helpers shared by the NW driver and its encoders.
    /// </summary>
    public static class NWCommon
    {
        /// <summary>
        /// Writes the characters of a text or data-source record that the NW printer takes as
        /// escapes: a backslash is doubled, the frame characters { } &lt; &gt; become \&lt;ASCnnn&gt;,
        /// vertical tab and escape become \&lt;VT&gt; and \&lt;ESC&gt;, characters above 255 become
        /// \&lt;UNICxxxx&gt;. For example "a{b" gives "a\&lt;ASC123&gt;b". The format built for a print
        /// head (APC) is left as it is: that model escapes its own text.
        /// </summary>
        public static string ReplaceSpecialChars(string sequence, bool addPrintHead)
        {
            if (addPrintHead || string.IsNullOrEmpty(sequence))
            {
                return sequence;
            }

            StringBuilder sb = new StringBuilder(sequence.Length);
            foreach (char c in sequence)
            {
                switch (c)
                {
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    case '{':
                    case '}':
                    case '<':
                    case '>':
                        sb.Append("\\<ASC").Append((int)c).Append('>');
                        break;
                    case (char)11:
                        sb.Append("\\<VT>");
                        break;
                    case (char)27:
                        sb.Append("\\<ESC>");
                        break;
                    default:
                        if (c > 255)
                        {
                            sb.Append("\\<UNIC").Append(((int)c).ToString("X4")).Append('>');
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The first maxLength characters of the text; a shorter text or null is returned as it is.
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            return value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }
    }

    public static class ZipHelper
    {
        /// <summary>
        /// Packs one file into a zip package held in memory and returns the package bytes.
        /// </summary>
        public static byte[] ZipFileToByteArray(string fileName, CompressionOption compressionOption)
        {
            using (MemoryStream zip = new MemoryStream())
            {
                using (Package package = Package.Open(zip, FileMode.Create))
                {
                    PackagePart part = package.CreatePart(
                        PackUriHelper.CreatePartUri(new System.Uri(Path.GetFileName(fileName), System.UriKind.Relative)),
                        "application/octet-stream", compressionOption);
                    byte[] data = File.ReadAllBytes(fileName);
                    part.GetStream().Write(data, 0, data.Length);
                }

                return zip.ToArray();
            }
        }
    }
}
