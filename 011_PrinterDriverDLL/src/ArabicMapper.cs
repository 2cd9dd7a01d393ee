/*
 * Reshapes Arabic letters into their positional presentation forms so connected text comes out
 * joined, returning the result as UTF-8 bytes or a string. The static entry points first test the
 * string with IsRtl, and only then build a mapper over its characters; the constructor fills the
 * letter table. GetBytes walks the characters once, asking IsIsolated, IsBeginning and IsEnd in
 * that order to pick a column, and copies anything not in the table unchanged. GetValueRev also
 * reverses the shaped string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PrinterDriverDLL
{
    public class ArabicMapper
    {
        /// <summary>
        /// The caller's array is stored by reference, so changes made to it before GetBytes runs
        /// show up in the output.
        /// </summary>
        readonly char[] _chars;
        /// <summary>
        /// Member value is the index into each charMap array, whose columns hold the isolated, final,
        /// medial and initial forms: Isolated=0, End=1, Middle=2, Beginning=3.
        /// </summary>
        private enum CaseMap
        {
            Isolated,
            Beginning = 3,
            Middle = 2,
            End = 1
        }
        /// <summary>
        /// Keyed by base letter, and each value is indexed by a CaseMap cast to int. Dictionary.Add
        /// throws on a repeated key, so the table is filled once, from the constructor.
        /// </summary>
        private readonly Dictionary<char, char[]> charMap = new Dictionary<char, char[]>();

        public ArabicMapper(char[] chars)
        {
            _chars = chars;
            InitializeCharMap();
        }

        private void InitializeCharMap()
        {
            // Each array holds the four forms in CaseMap order; letters that never join forward
            // repeat their base letter in the Middle and Beginning slots.
            charMap.Add('ا', new char[] { 'ﺍ', 'ﺎ', 'ا', 'ا' });
            charMap.Add('ب', new char[] { 'ﺏ', 'ﺐ', 'ﺒ', 'ﺑ' });
            charMap.Add('ت', new char[] { 'ﺕ', 'ﺖ', 'ﺘ', 'ﺗ' });
            charMap.Add('ث', new char[] { 'ﺙ', 'ﺚ', 'ﺜ', 'ﺛ' });
            charMap.Add('ج', new char[] { 'ﺝ', 'ﺞ', 'ﺠ', 'ﺟ' });
            charMap.Add('ح', new char[] { 'ﺡ', 'ﺢ', 'ﺤ', 'ﺣ' });
            charMap.Add('خ', new char[] { 'ﺥ', 'ﺦ', 'ﺨ', 'ﺧ' });
            charMap.Add('د', new char[] { 'ﺩ', 'ﺪ', 'د', 'د' });
            charMap.Add('ذ', new char[] { 'ﺫ', 'ﺬ', 'ذ', 'ذ' });
            charMap.Add('ر', new char[] { 'ﺭ', 'ﺮ', 'ر', 'ر' });
            charMap.Add('ز', new char[] { 'ﺯ', 'ﺰ', 'ز', 'ز' });
            charMap.Add('س', new char[] { 'ﺱ', 'ﺲ', 'ﺴ', 'ﺳ' });
            charMap.Add('ش', new char[] { 'ﺵ', 'ﺶ', 'ﺸ', 'ﺷ' });
            charMap.Add('ص', new char[] { 'ﺹ', 'ﺺ', 'ﺼ', 'ﺻ' });
            charMap.Add('ض', new char[] { 'ﺽ', 'ﺾ', 'ﻀ', 'ﺿ' });
            charMap.Add('ط', new char[] { 'ﻁ', 'ﻂ', 'ﻄ', 'ﻃ' });
            charMap.Add('ظ', new char[] { 'ﻅ', 'ﻆ', 'ﻈ', 'ﻇ' });
            charMap.Add('ع', new char[] { 'ﻉ', 'ﻊ', 'ﻌ', 'ﻋ' });
            charMap.Add('غ', new char[] { 'ﻍ', 'ﻎ', 'ﻐ', 'ﻏ' });
            charMap.Add('ف', new char[] { 'ﻑ', 'ﻒ', 'ﻔ', 'ﻓ' });
            charMap.Add('ق', new char[] { 'ﻕ', 'ﻖ', 'ﻘ', 'ﻗ' });
            charMap.Add('ك', new char[] { 'ﻙ', 'ﻚ', 'ﻜ', 'ﻛ' });
            charMap.Add('ل', new char[] { 'ﻝ', 'ﻞ', 'ﻠ', 'ﻟ' });
            charMap.Add('م', new char[] { 'ﻡ', 'ﻢ', 'ﻤ', 'ﻣ' });
            charMap.Add('ن', new char[] { 'ﻥ', 'ﻦ', 'ﻨ', 'ﻧ' });
            charMap.Add('ه', new char[] { 'ﻩ', 'ﻪ', 'ﻬ', 'ﻫ' });
            charMap.Add('و', new char[] { 'ﻭ', 'ﻮ', 'و', 'و' });
            charMap.Add('ي', new char[] { 'ﻱ', 'ﻲ', 'ﻴ', 'ﻳ' });
            charMap.Add('آ', new char[] { 'ﺁ', 'ﺂ', 'آ', 'آ' });
            charMap.Add('ة', new char[] { 'ﺓ', 'ﺔ', 'ة', 'ة' });
            charMap.Add('ى', new char[] { 'ﻯ', 'ﻰ', 'ى', 'ى' });
        }

        /// <summary>
        /// True when any of the three patterns matches anywhere in the input, so a single Arabic
        /// character in otherwise Latin text is enough to trigger shaping.
        /// </summary>
        public static Boolean IsRtl(string input)
        {
            return Regex.IsMatch(input, @"[\u0600-\u06FF\u0750-\u077F\uFB50-\uFC3F\uFE70-\uFEFC]") ||
              Regex.IsMatch(input, @"[\u0600-\u06FF]\?[ ]\?[0-9]\?") ||
              Regex.IsMatch(input, @"\p{IsArabic}");
        }

        public byte[] GetBytes()
        {
            if (_chars == null || _chars.Length == 0)
            {
                return new byte[0];
            }

            StringBuilder stringBuilder = new StringBuilder(_chars.Length);

            for (int i = 0; i < _chars.Length; i++)
            {
                if (charMap.TryGetValue(_chars[i], out char[] arabicChar))
                {
                    CaseMap caseMap;

                    // Order matters because IsBeginning and IsEnd also accept the first and last
                    // index, so a lone letter must be caught as isolated first. Only spaces
                    // separate words here, so a letter next to a digit, punctuation or a
                    // non-joining letter still takes a joined form. For example, in "بيت" the
                    // letter ب at index 0 gets Beginning, ي has letters on both sides and falls to
                    // Middle, and ت is last and gets End.
                    if (IsIsolated(_chars, i))
                        caseMap = CaseMap.Isolated;
                    else if (IsBeginning(_chars, i))
                        caseMap = CaseMap.Beginning;
                    else if (IsEnd(_chars, i))
                        caseMap = CaseMap.End;
                    else
                        caseMap = CaseMap.Middle;

                    stringBuilder.Append(arabicChar[(int)caseMap]);
                }
                else
                {
                    // Digits, spaces, non-Arabic characters and already-shaped forms are not keys,
                    // so they pass through as they are.
                    stringBuilder.Append(_chars[i]);
                }
            }

            return Encoding.UTF8.GetBytes(stringBuilder.ToString());
        }

        private bool IsIsolated(char[] chars, int index)
        {
            // Isolated when both neighbours are a space or the edge of the text.
            return (index == 0 || chars[index - 1] == ' ') && (index == chars.Length - 1 || chars[index + 1] == ' ');
        }

        private bool IsBeginning(char[] chars, int index)
        {
            // This is reached only when the letter is not isolated, so index 0 here implies a
            // following non-space character.
            return index == 0 || (chars[index - 1] == ' ' && index + 1 < chars.Length && chars[index + 1] != ' ');
        }

        private bool IsEnd(char[] chars, int index)
        {
            // This is reached only after the isolated and beginning tests fail, so a letter in
            // last position here always has a non-space before it.
            return index == chars.Length - 1 || (chars[index + 1] == ' ' && index > 0 && chars[index - 1] != ' ');
        }
        public static string GetValue(string value)
        {
            if (IsRtl(value))
            {
                // The text makes a round trip through UTF-8 bytes, and strings that fail IsRtl
                // come back unchanged.
                value = Encoding.UTF8.GetString(new ArabicMapper(value.ToCharArray()).GetBytes());
            }
            return value;
        }

        /// <summary>
        /// Shapes the text in reading order, then reverses it.
        /// </summary>
        public static string GetValueRev(string value)
        {
            if (IsRtl(value))
            {
                // The whole string is reversed char by char, so Latin words and digit runs are
                // reversed too; for example, "12" becomes "21".
                value = new string(Encoding.UTF8.GetString(new ArabicMapper(value.ToCharArray()).GetBytes()).Reverse().ToArray());
            }
            return value;
        }

    }
}
