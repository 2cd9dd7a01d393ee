/*
 * Lists the barcode symbologies as integer codes. The numbering jumps from 17 to 20, and one pair
 * of names shares a value.
 */
namespace Tortalin.Labelparser.RENRIRIA
{
    public enum BarcodeTypes
    {
        CodeEAN13 = 1,
        CodeEAN8 = 2,
        CodeUPC = 3,
        Code128 = 4,
        /// <summary>
        /// EAN_128 has the same value 4 as Code128, so turning 4 back into a name may give either
        /// one.
        /// </summary>
        EAN_128 = Code128,
        CodeISBN = 5,
        Code93 = 6,
        Code39 = 7,
        Interleaved2Of5 = 8,
        CodeDun14 = 9,
        RSS14Omnidirectional = 10,
        RSS14Truncated = 11,
        RSS14Limited = 12,
        RSS14Stacked = 13,
        RSS14StackedOmnidirectional = 14,
        DataMatrix = 15,
        RSS14Expanded = 16,
        RSS14ExpandedStacked = 17,
        QRCode = 20,
        CodeUPCE = 21,
        GS1_128 = 22,
        Hanxin = 23,
        PDF417 = 24,
        PDF417TRUNC = 25,
        PDF417HIBC = 26,
        PDF417HIBCMICRO = 27,
        PDF417MICRO = 28,
    }
}
