/*
 * Reads font text metrics in two ways. The native path selects a GDI object into the screen device
 * context and asks gdi32 for the full metrics structure. The managed path computes only ascent,
 * descent and height from the font family's design units at 96 dpi. TextMetrics mirrors the native
 * structure field by field in sequential order, so both paths return the same type.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;



namespace Dalbebex.Galledex.WYSWYGControls
{
    public class Win32
    {
        [DllImportAttribute("gdi32.dll", EntryPoint = "SelectObject", SetLastError = true, ExactSpelling = true)]
        public static extern IntPtr SelectObject(IntPtr hDc, IntPtr hObj);

        [DllImport("gdi32.dll", EntryPoint = "GetTextMetrics", CharSet = CharSet.Auto)]
        public static extern int GetTextMetrics(IntPtr hDc, ref TextMetrics tm);

        [DllImport("user32")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        static extern bool ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct TextMetrics
        {
            public int Height;
            public int Ascent;
            public int Descent;
            public int InternalLeading;
            public int ExternalLeading;
            public int AveCharWidth;
            public int MaxCharWidth;
            public int Weight;
            public int Overhang;
            public int DigitizedAspectX;
            public int DigitizedAspectY;
            public char FirstChar;
            public char LastChar;
            public char DefaultChar;
            public char BreakChar;
            public byte Italic;
            public byte Underlined;
            public byte StruckOut;
            public byte PitchAndFamily;
            public byte CharSet;
        }

        public static Win32.TextMetrics GetTextMetrics(Font textMetricsFont)
        {
            // Managed metrics in screen pixels (96 dpi): user32/gdi32 are not there under Mono.
            var family = textMetricsFont.FontFamily;
            // Converts font design units to pixels. For example, a 12 pt font is 16 px at 96 dpi,
            // and with an em height of 2048 units that gives 16 / 2048 = 0.0078125 px per unit.
            var pixelsPerUnit = textMetricsFont.SizeInPoints * 96f / 72f / family.GetEmHeight(textMetricsFont.Style);
            // Adding 0.5 before truncation rounds to the nearest pixel, so an ascent of 1536 units
            // gives 12 px. All other fields stay zero.
            var tm = new Win32.TextMetrics { Ascent = (int)(family.GetCellAscent(textMetricsFont.Style) * pixelsPerUnit + 0.5f), Descent = (int)(family.GetCellDescent(textMetricsFont.Style) * pixelsPerUnit + 0.5f) };
            tm.Height = tm.Ascent + tm.Descent;
            return tm;
        }

        public static Win32.TextMetrics GetTextMetrics(IntPtr hObj)
        {
            // IntPtr.Zero requests the device context of the whole screen.
            IntPtr hDc = GetDC(IntPtr.Zero);
            IntPtr res = SelectObject(hDc, hObj);
            Win32.TextMetrics tmResult = new Win32.TextMetrics();
            GetTextMetrics(hDc, ref tmResult);
            // The previously selected object is restored before the context is released, leaving
            // the shared screen device context as it was found.
            SelectObject(hDc, res);
            ReleaseDC(IntPtr.Zero, hDc);
            return tmResult;
        }
    }
}
