/*
 * Static helpers that turn text and integers into bytes and back, search and replace byte
 * sequences, and trim or pad strings. Three text mappings coexist. StringToByteArray uses
 * Windows-1252 with one byte per char. ByteArrayToString and BytesToString map each byte to the
 * char with the same code value. GetBytes and GetString copy raw two-byte UTF-16 chars. Bytes
 * should therefore be decoded with the counterpart of the method that produced them.
 * ReplaceInByteArray builds on FindInByteArray; the other methods stand alone and keep no state.
 */
using System;

namespace XL7000.XL7000_Resources.HelpWrappers
{
    /// <summary>
    /// This is a Helper - Class for manipulation with Files in General.
    /// </summary>
    internal static class Conversion
    {

        
        /// <summary>
        /// Replace byte presentation in Bytea - Array.
        /// </summary>
        /// <param name="origArray"></param>
        /// <param name="find"></param>
        /// <param name="replace"></param>
        /// <returns></returns>
        internal static byte[] ReplaceInByteArray(byte[] origArray, byte[] find, byte[] replace)
        {
            // The input array is not modified. Each replacement builds a new array and byteArray
            // is switched to it, so origArray itself is returned only when find never occurs.
            var byteArray = origArray;

            if (FindInByteArray(byteArray, find) > -1)
            {
                // Resumes the search just after each inserted replacement, so bytes of the
                // replacement are never matched again. Example: {1,2,3,2,3} with find {2,3} and
                // replace {9} becomes {1,9,2,3}, then {1,9,9}.
                var searchFrom = 0;
                while (FindFrom(byteArray, find, searchFrom) > -1)
                {
                    // The new length grows or shrinks by the length difference; with a 2-byte find
                    // and a 1-byte replace, 5 bytes become 4.
                    var tempNewByteArray = new byte[byteArray.Length + replace.Length - find.Length];
                    var index = FindFrom(byteArray, find, searchFrom);
                    var tempByteArrayIndex = 0;
                    int searchByteArreyIndex = 0;
                    for (int i = 0; i < index; i++)
                    {
                        tempNewByteArray[i] = byteArray[i];
                        tempByteArrayIndex++;
                        searchByteArreyIndex++;
                    }

                    foreach (byte myByte in replace)
                    {
                        tempNewByteArray[tempByteArrayIndex] = myByte;
                        tempByteArrayIndex++;
                    }
                    // Skip the matched bytes in the source so copying resumes just after the
                    // match.
                    searchByteArreyIndex += find.Length;
                    while (tempByteArrayIndex < tempNewByteArray.Length)
                    {
                        tempNewByteArray[tempByteArrayIndex] = byteArray[searchByteArreyIndex];
                        tempByteArrayIndex++;
                        searchByteArreyIndex++;
                    }
                    byteArray = tempNewByteArray;
                    searchFrom = index + replace.Length;
                }
            }
            return byteArray;
        }

        private static int FindFrom(byte[] haystack, byte[] needle, int start)
        {
            var tail = new byte[Math.Max(0, haystack.Length - start)];
            Array.Copy(haystack, start, tail, 0, tail.Length);
            var found = FindInByteArray(tail, needle);
            return found > -1 ? found + start : -1;
        }

        /// <summary>
        /// Find a serial byte-stream within a byte-Array
        /// </summary>
        /// <param name="haystack">Big Array</param>
        /// <param name="needle">Little Array</param>
        /// <returns>Index in Big Array</returns>
        internal static int FindInByteArray(byte[] haystack, byte[] needle)
        {
            int index = -1;
            int searchIndex = 0;
            
            // Compares haystack bytes against successive needle positions; index holds the start
            // of the partial match in progress.
            for (int i = 0; i < haystack.Length; i++)
            {
                if (haystack[i] == needle[searchIndex])
                {
                    if (searchIndex == 0)
                        index = i;
                    if (searchIndex == needle.Length - 1)
                    {
                        return index;
                    }
                    searchIndex++;
                }
                else
                {
                    // On a mismatch after a partial match, i is set back to the match start so the
                    // loop's increment retries from the next byte. This finds {1,2} in {1,1,2} at
                    // index 1.
                    if (searchIndex > 0)
                        i = index;
                    index = -1;
                    searchIndex = 0;
                }
            }
            // Reached only when the whole haystack is scanned without a full match, which includes
            // an empty haystack.
            return -1;
        }

        /// <summary>
        /// Converts a 4-bytes integer to an array of byte
        /// </summary>
        /// <param name="input">Input integer value</param>
        /// <returns>Array of 4 bytes forming the integer</returns>
        internal static byte[] GetByteArrayFromInt32(int input)
        {
            // Least significant byte first (little-endian) on every platform: 0x01020304 gives
            // {0x04,0x03,0x02,0x01}, and -1 gives four 0xFF bytes.
            var result = new byte[4];
            result[0] = (byte)input;
            result[1] = (byte)(input >> 8);
            result[2] = (byte)(input >> 16);
            result[3] = (byte)(input >> 24);
            return result;
        }

        /// <summary>
        /// Gets the right.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="length">The length.</param>
        /// <returns>the Right num characters.</returns>
        internal static string Right(string value, int length)
        {
            // Right("ABCDE", 2) returns "DE". A length greater than value.Length makes the start
            // index negative, and Substring throws ArgumentOutOfRangeException.
            return value.Substring(value.Length - length);
        }

        /// <summary>
        /// Converts a string to a byte array.
        /// </summary>
        /// <param name="sString">The s.</param>
        /// <returns>Bytes</returns>
        internal static byte[] StringToByteArray(string sString)
        {
            // Code page 1252 stores every char in one byte, so the result has as many bytes as the
            // string has chars.
            var encoding = System.Text.Encoding.GetEncoding(1252);
            var returnByte = encoding.GetBytes(sString.ToCharArray(), 0, sString.Length);
            return returnByte;
        }

        /// <summary>
        /// Converts a byte array to a string.
        /// </summary>
        /// <param name="bArray">The b array.</param>
        /// <returns>String</returns>
        internal static string ByteArrayToString(byte[] bArray)
        {
            string newString = "";
            int bArrayLength = bArray.Length;
            for (int i = 0; i < bArrayLength; i++)
            {
                // Convert.ToChar(byte) yields the char with the same numeric value, so 0x41
                // becomes 'A'. Bytes 0x80–0x9F become control chars, not the Windows-1252
                // characters that StringToByteArray encodes there.
                newString += Convert.ToChar(bArray[i]).ToString();
            }
            return newString;
        }

        /// <summary>
        /// Converts a string to a byte array.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>Bytes</returns>
        internal static byte[] GetBytes(string str)
        {
            // Copies the in-memory UTF-16 code units, two bytes each in the platform's byte order;
            // on little-endian Windows "AB" gives {0x41,0,0x42,0}.
            var bytes = new byte[str.Length * sizeof(char)];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Converts an array of bytes to a string.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>String</returns>
        internal static string GetString(byte[] bytes)
        {
            // Expects an even byte count. For 5 bytes the char array holds 2 chars (4 bytes), and
            // copying 5 bytes into it throws ArgumentException.
            var chars = new char[bytes.Length / sizeof(char)];
            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }
        /// <summary>
        /// Converts a string to specific length string
        /// </summary>
        /// <param name="oldText">Original text</param>
        /// <param name="iLength">Length to padd to</param>
        /// <returns>String as specific length</returns>
        internal static string MakeXChars(string oldText, int iLength)
        {
            // Truncates or pads with spaces to exactly iLength: ("ABCDEFG",4) gives "ABCD" and
            // ("AB",4) gives "AB  ".
            if (oldText.Length > iLength)
                oldText = oldText.Substring(0, iLength);
            
            if (oldText.Length < iLength)
                oldText = oldText.PadRight(iLength, Convert.ToChar(" "));
            
            return oldText;
        }

        /// <summary>
        /// Converts an array of bytes to a string.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>String</returns>
        internal static string BytesToString(byte[] bytes)
        {
            var i = 0;
            var result = "";
            var iLength = bytes.Length;
            while (i < iLength)
            {
                // Same byte-to-char mapping as ByteArrayToString.
                result += Convert.ToChar(bytes[i]);
                i++;
            }
            return result;
        }

        /// <summary>
        /// Converts an array of characters to a string.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>String</returns>
        internal static string CharToString(char[] bytes)
        {
            var i = 0;
            var result = "";
            var iLength = bytes.Length;
            while (i < iLength)
            {
                // Copies each char unchanged, giving the same text as new string(bytes).
                result += Convert.ToChar(bytes[i]);
                i++;
            }
            return result;
        }

        /// <summary>
        /// Determines whether the specified value is numeric.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="numberStyle">The number style.</param>
        /// <returns>
        ///   <c>true</c> if the specified value is numeric; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsNumeric(string val, System.Globalization.NumberStyles numberStyle)
        {
            // Parses with the caller's NumberStyles and the current culture's separators. "1,5"
            // with NumberStyles.Float counts as numeric under a culture with a comma decimal
            // separator, but not under one using a period. Null or empty input returns false.
            bool isNumber = double.TryParse(val, numberStyle, System.Globalization.CultureInfo.CurrentCulture, out double sink);

            return isNumber;
        }

    }
}
