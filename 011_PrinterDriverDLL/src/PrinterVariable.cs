/*
 * Holds one print-template variable (full name, prompt, length limits, value and a format string)
 * and turns escape sequences in any assigned value into real characters. A list of variables can
 * be flattened into name=value lines.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Xml.Serialization;
using PrinterDriverDLL.DataSources.Sources.Helpers;
using Tortalin.Common.Logging;
using System;
using System.Globalization;

namespace PrinterDriverDLL
{
    public class PrinterVariable
    {
        string _value = string.Empty;
        public PrinterVariable()
        {
            FullName = string.Empty;
            Prompt = string.Empty;
        }

    public string FullName { get; set; }
    public string Prompt { get; set; }

    /// <summary>
    /// Drops the first two characters of FullName, so FullName needs at least two characters; with
    /// the default empty string Substring throws.
    /// </summary>
    public string Name{get {return FullName.Substring(2);}}
    public int MaxLength { get; set; }
    public int MinLength { get; set; }
    public string Value { 
            get {
                return _value;
            }
            set { 
                // Every assignment passes through ReplaceUnicode, so a null value throws there.
                _value = ReplaceUnicode(value);
            }

    }
        public string Formatvariable { get; set; }
        public static string ToCrlfSeparatedString(List<PrinterVariable> variables)
        {
            if (variables == null || variables.Count == 0) return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (PrinterVariable variable in variables)
            {
                sb.AppendLine(variable.Name + "=" + variable.Value);
            }
            // AppendLine leaves a newline after the last entry, and shortening by
            // Environment.NewLine.Length removes it, so A=1 and B=2 give "A=1\r\nB=2" on Windows.
            if (sb.Length > 0) sb.Length -= Environment.NewLine.Length;
            return sb.ToString();
        }
        public static string ReplaceUnicode(string inStr)
        {
            string sReplaced;
            // First strips the "<UNIC(0x" and ")>" markers, leaving "u" followed by the hex
            // digits.
            sReplaced = inStr.Replace("<UNIC(0x", "u").Replace(")>", "");
            //es gibt augenscheinlich noch Druckvorlagen, wo Sonderzeichen als unicodes direkt in die Beschriftung gespeichert wurden.
            if (Regex.Match(sReplaced, ".*\\\\u.*").Success)
            {
                Regex rgx = new Regex(@"\\[uU]([0-9A-F]{4})");
                // Substring(2) skips the backslash and the u, and the four digits are parsed as
                // hexadecimal into one UTF-16 char.
                sReplaced = rgx.Replace(sReplaced, match =>
                        ((char)int.Parse(match.Value.Substring(2),
                            NumberStyles.HexNumber)).ToString()
                );
            }
            return sReplaced;
        }
        public override string ToString()
        {
            return FullName.Substring(2);
        }
    }

}
