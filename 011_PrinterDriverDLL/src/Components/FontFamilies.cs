/*
 * Exposes a single static Hashtable, empty at start, that all callers share.
 */
using System.Collections;

namespace PrinterDriverDLL.Components
{
    public static class FontFamilies
    {
        public static Hashtable htFonts = new System.Collections.Hashtable();
    }
}
