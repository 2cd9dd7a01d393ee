/*
 * Static byte and string helpers for label data. Split cuts a byte array at a separator sequence,
 * using the private Equals check at each position. Unicode and DeUnicode mirror each other:
 * Unicode turns characters above 255 into ASCII markers holding four hex digits and doubles
 * backslashes, and DeUnicode reads those markers back through Hex2Bytes and undoes the doubling.
 * The other methods convert between strings, bytes and hex, swap control characters for bracketed
 * names, and read a leading integer from text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SylaRix
{
    public static class Functions
    {
        /// <summary>
        /// Writes the string with StreamWriter's default encoding and rewinds the stream so the
        /// caller reads from the start; the writer is left undisposed, because disposing it would
        /// also close the stream being returned.
        /// </summary>
        public static Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Returns the pieces between separator matches, in order, as a new array of new byte
        /// arrays; the source array is only read.
        /// </summary>
        public static IEnumerable<byte[]> Split(byte[] source, byte[] separator)
        {
            List<byte[]> arrays = new List<byte[]>();
            int index = 0;
            byte[] dataSplit;

            for (int i = 0; i < source.Length; i++)
            {
                // Each position is checked for a full separator match; on a match the bytes since
                // the previous cut become a piece, and the scan jumps past the separator, with the
                // loop's own i++ adding the last step.
                if (Equals(source, separator, i))
                {
                    dataSplit = new byte[i - index];
                    Array.Copy(source, index, dataSplit, 0, dataSplit.Length);
                    arrays.Add(dataSplit);

                    index = i + separator.Length;
                    i += separator.Length - 1;
                }
            }
            // The tail after the last match is always added, so n matches give n+1 pieces, and a
            // separator at the very start or end gives an empty piece. Example: {1,0,2,0} split at
            // {0} gives {1}, {2} and {}.
            dataSplit = new byte[source.Length - index];
            Array.Copy(source, index, dataSplit, 0, dataSplit.Length);
            arrays.Add(dataSplit);

            return arrays.ToArray();
        }
        public static IEnumerable<byte[]> Split(byte[] source, char splitChar)
        {
            return Split(source, new[] { (byte) splitChar });
        }
        /// <summary>
        /// True when every separator byte matches source from index onward; a separator that would
        /// run past the end of source counts as no match.
        /// </summary>
        static bool Equals(byte[] source, byte[] separator, int index)
        {
            return !separator.Where((t, i) => index + i >= source.Length || source[index + i] != t).Any();
        }
        /// <summary>
        /// One byte per character, so the result always has the string's length; any character
        /// above 255 becomes a space byte.
        /// </summary>
        public static byte[] StringToByteArray(string sString)
        {
            var iElement = 0;
            var iElementCount = sString.Length;
            var bByte = new byte[iElementCount];
            for (; iElement < iElementCount; iElement++)
            {
                if (Convert.ToInt32(sString[iElement]) <= 255)
                {
                    bByte[iElement] = Convert.ToByte(sString[iElement]);
                }
                else
                {
                    bByte[iElement] = (byte)" ".ToCharArray()[0];
                }
            }
            return bByte;
        }
        /// <summary>
        /// Rebuilds a UTF-16 string: marker sequences become the character their four hex digits
        /// name, and every other character is copied as its own UTF-16 bytes.
        /// </summary>
        public static string DeUnicode(string sString)
        {
            var bStringBytes = new List<byte>();
            try
            {
                var sPattern = @"\<UNIC(0x";
                for (var iPos = 0; iPos <= sString.Length; iPos++)
                {
                    // The nine padding spaces keep both Substring calls in range near the end of
                    // the string, where a marker test or its four hex digits would otherwise run
                    // past it.
                    if ((sString + "         ").Substring(iPos, sPattern.Length).StartsWith(sPattern))
                    {
                        // Hex2Bytes yields the digits big-endian and Encoding.Unicode wants
                        // little-endian, hence the reverse. Example: "20AC" gives {0x20,0xAC},
                        // stored as {0xAC,0x20} for U+20AC. Adding 14 here plus the loop's 1 skips
                        // the 9-character marker, 4 digits and ")>".
                        var byConvertedHEX = Hex2Bytes((sString + "         ").Substring(iPos + sPattern.Length, 4));
                        bStringBytes.AddRange(byConvertedHEX.Reverse());
                        iPos += sPattern.Length + 5;
                    }
                    else
                    {
                        bStringBytes.AddRange(Encoding.Unicode.GetBytes(sString.Substring(iPos, 1)));
                    }
                }
            }
            catch (Exception )
            {
            }
            // Any exception ends the scan, and whatever bytes were gathered before it are still
            // decoded. Doubled backslashes made by Unicode become single again here.
            return Encoding.Unicode.GetString(bStringBytes.ToArray()).Replace("\\\\", "\\");
        }
        public static string Unicode(string sString)
        {
            if (sString.Length == 0) return sString;
            // Backslashes are doubled first so that DeUnicode's final replace can restore them;
            // the marker text added below is not doubled.
            sString = sString.Replace("\\", "\\\\");
            var iElement = 0;
            var iElementCount = sString.Length;
            var alMessageBytes = new ArrayList();
            for (; iElement < iElementCount; iElement++)
            {
                var iChar = Convert.ToInt32(sString[iElement]);
                // Characters up to 255 go out as one byte each.
                if (iChar <= 255)
                {
                    alMessageBytes.Add(Convert.ToByte(sString[iElement]));
                }
                else
                {
                    // Any other character becomes the marker, four uppercase hex digits and ")>".
                    // Example: U+20AC becomes "\<UNIC(0x20AC)>".
                    foreach (var bUnicodeStart in StringToByteArray(@"\<UNIC(0x"))
                        alMessageBytes.Add(bUnicodeStart);
                    foreach (var bUnicodeBytes in StringToByteArray(iChar.ToString("X4")))
                        alMessageBytes.Add(bUnicodeBytes);
                    foreach (var bUnicodeEnd in StringToByteArray(@")>"))
                        alMessageBytes.Add(bUnicodeEnd);
                }
            }
            var bByteArray = new byte[alMessageBytes.Count];
            alMessageBytes.CopyTo(bByteArray);
            // The collected bytes are read back as code page 1252 text.
            return Encoding.GetEncoding(1252).GetString(bByteArray);
        }
        /// <summary>
        /// Parses each pair of hex digits from index 0. Example: "0A1B" gives {0x0A, 0x1B}. With an
        /// odd length, the last Substring call throws.
        /// </summary>
        public static byte[] Hex2Bytes(string hex)
        {
            return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
        }
        /// <summary>
        /// Uppercase hex without padding: 255 gives "FF" and 10 gives "A"; negative values give
        /// their two's-complement digits, so -1 gives "FFFFFFFF".
        /// </summary>
        public static string DecToHex(int decValue)
        {
            return $"{decValue:x}".ToUpper();
        }
        /// <summary>
        /// Maps each byte to the char with the same code, so bytes 0 to 255 become U+0000 to
        /// U+00FF.
        /// </summary>
        public static string ByteArrayToString(byte[] bArray)
        {
            var sRet = "";

            for (int i = 0, arrayLength = bArray.Length; i < arrayLength; i++)
            {
                sRet += Convert.ToChar(bArray[i]).ToString();
            }
            return sRet;
        }
        /// <summary>
        /// Makes control characters readable by swapping each one for a bracketed name such as
        /// [ESC].
        /// </summary>
        public static string ReplaceEsc(string sIN)
        {
            sIN = sIN.Replace(Label.c0.ToString(), "[0]");
            sIN = sIN.Replace(Label.cESC.ToString(), "[ESC]");
            sIN = sIN.Replace(Label.cTER.ToString(), "[TER]");
            sIN = sIN.Replace(Label.cRET.ToString(), "[RET]");
            sIN = sIN.Replace(Label.cFF.ToString(), "[FF]");
            sIN = sIN.Replace(Label.cDEL.ToString(), "[DEL]");
            sIN = sIN.Replace(Label.cTAB.ToString(), "[TAB]");
            return sIN;
        }
        /// <summary>
        /// Emulates the old Val() Function from Visual Basic. Returns an integer value from a given string
        /// </summary>
        /// <param name="pVal">A String containing a Integer value</param>
        /// <returns></returns>
        public static int Val(string pVal)
        {
            // Null, empty or blank input gives 0.
            if (pVal == null)
                return 0;
            if (pVal.Trim() == "")
                return 0;
            var svalArr = pVal.ToCharArray();
            var sNewValue = string.Empty;
            // Digits are gathered until the first non-digit, which ends the number and returns it.
            // A non-digit seen before any digit returns 0 unless the trimmed text starts with '-',
            // in which case scanning goes on. Example: "12ab" gives 12 and "ab" gives 0.
            foreach (var c in svalArr)
            {
                if (char.IsNumber(c))
                {
                    sNewValue += c;
                }
                else
                {
                    //Nummer vorbei, nummer zurückgeben
                    if (sNewValue != "")
                    {
                        try
                        {
                            return Convert.ToInt32(sNewValue);
                        }
                        catch
                        {
                            // A digit run too large for int gives 0.
                            return 0;
                        }
                    }
                    //Nummer fängt nicht mit ein minus vorzeichen an (bei negativen Nummern).
                    if (!pVal.Trim().StartsWith("-", StringComparison.Ordinal))
                    {
                        return 0;
                    }
                }
            }

            // String ist zuende, letzten Wert zurück
            if (sNewValue.Length > 0)
            {
                // Reached only when the text ends in digits; a leading '-' negates the result, so
                // "-5" gives -5, and an overflow falls through to 0.
                try
                {
                    if (pVal.Trim().StartsWith("-", StringComparison.Ordinal))
                    {
                        return -Convert.ToInt32(sNewValue);
                    }
                    return Convert.ToInt32(sNewValue);
                }
                catch (Exception )
                {
                }
            }
            return 0;
        }
    }


}
