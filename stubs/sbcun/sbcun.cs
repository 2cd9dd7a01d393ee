/*
 * Stand-in for the DLSoft "sbcun" 1D barcode component, which no registry serves. It holds only the
 * members PrintableBarcode calls and hands the encoding on to ZXing.Net: Barcode() encodes Caption,
 * paints the quiet background white and draws the bars Xunit pixels a module and `height` pixels
 * high at (x, y); String2 is the encoded text (with the check digit AutoCheckdigit adds), Status is
 * "OK" or the encoder's error. BarRatio, BearerSize and BothBearers are kept, not drawn: ZXing uses
 * its own wide/narrow ratios. Serial is the caller's licence placeholder and is not read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZXing;

namespace sbcun
{
    public class sbcun : IDisposable
    {
        public enum bCode
        {
            bCodeUnspecified,
            bCodeUcc128,
            bCode39Std,
            bCode93,
            bCodeJAN13,
            bCodeJAN8,
            bCodeISBN,
            bCodeUPCA,
            bC2OfNIS,
            bCodeItf14
        }

        public string Serial { get; set; }
        public string Caption { get; set; }
        public bCode CodeType { get; set; }
        public bool AutoCheckdigit { get; set; }
        public float BearerSize { get; set; }
        public bool BothBearers { get; set; }
        public float BarRatio { get; set; }
        /// <summary>Quiet zone on each side, in modules.</summary>
        public float MarginSize { get; set; }
        /// <summary>Width of one module in pixels.</summary>
        public float Xunit { get; set; } = 1;
        public string String2 { get; private set; }
        public int ImageWidth { get; private set; }
        public int ImageHeight { get; private set; }
        public string Status { get; private set; } = "OK";

        /// <summary>Draws the code at (x, y); a width of 0 keeps Xunit, a larger one fits the bars into it.</summary>
        public void Barcode(Graphics g, float x, float y, float width, float height)
        {
            try
            {
                var text = Caption ?? string.Empty;
                var format = BarcodeFormat.CODE_128;
                var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 0 } };
                switch (CodeType)
                {
                    case bCode.bCodeUcc128:
                        // AIs in brackets are the readable form; a GS separates variable-length fields (FNC1).
                        hints[EncodeHintType.GS1_FORMAT] = true;
                        text = text.Replace("(", "").Replace(")", "").Replace('\u001d', '\u00f1');
                        break;
                    case bCode.bCode39Std: format = BarcodeFormat.CODE_39; break;
                    case bCode.bCode93: format = BarcodeFormat.CODE_93; break;
                    case bCode.bCodeJAN13: format = BarcodeFormat.EAN_13; text = WithCheckDigit(text, 13); break;
                    case bCode.bCodeJAN8: format = BarcodeFormat.EAN_8; text = WithCheckDigit(text, 8); break;
                    case bCode.bCodeUPCA: format = BarcodeFormat.UPC_A; text = WithCheckDigit(text, 12); break;
                    case bCode.bCodeItf14: format = BarcodeFormat.ITF; text = WithCheckDigit(text, 14); break;
                    case bCode.bCodeISBN:
                        // The ISBN's first nine digits under the 978 prefix make the EAN-13 (Bookland).
                        format = BarcodeFormat.EAN_13;
                        text = WithCheckDigit("978" + new string(text.Split('/')[0].Where(char.IsDigit).Take(9).ToArray()), 13);
                        break;
                    case bCode.bC2OfNIS:
                        format = BarcodeFormat.ITF;
                        if (text.Length % 2 == 1) text = WithCheckDigit(text, text.Length + 1);
                        break;
                }

                var bars = new MultiFormatWriter().encode(text, format, 0, 0, hints);
                var module = width > 0 ? width / (bars.Width + 2 * MarginSize) : Xunit;
                String2 = CodeType == bCode.bCodeUcc128 ? Caption : text;
                ImageWidth = (int)Math.Ceiling((bars.Width + 2 * MarginSize) * module);
                ImageHeight = (int)height;
                g.FillRectangle(Brushes.White, x, y, ImageWidth, ImageHeight);
                for (var start = 0; start < bars.Width; start++)
                {
                    if (!bars[start, 0]) continue;
                    var end = start;
                    while (end + 1 < bars.Width && bars[end + 1, 0]) end++;
                    g.FillRectangle(Brushes.Black, x + (MarginSize + start) * module, y, (end - start + 1) * module, height);
                    start = end;
                }
                Status = "OK";
            }
            catch (Exception ex)
            {
                Status = ex.Message;
            }
        }

        /// <summary>Appends the GS1 modulo-10 check digit when AutoCheckdigit is set and the digits lack it.</summary>
        private string WithCheckDigit(string digits, int length)
        {
            if (!AutoCheckdigit || digits.Length != length - 1 || !digits.All(char.IsDigit)) return digits;
            var sum = digits.Reverse().Select((c, i) => (c - '0') * (i % 2 == 0 ? 3 : 1)).Sum();
            return digits + (10 - sum % 10) % 10;
        }

        public void Dispose()
        {
        }
    }
}
