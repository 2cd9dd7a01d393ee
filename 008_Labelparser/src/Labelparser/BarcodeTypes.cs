/*
 * Barcode type numbers. Code128 and EAN_128 share the value 4, so Enum.Parse of either name gives
 * 4, while turning 4 back into a name yields only one of them. The values 18 and 19 have no
 * member. The names after PDF417MICRO are aliases of the values above; EAN128 is GS1-128
 * (22), not Code128.
 */
namespace Labelparser
{
    public enum BarcodeTypes
    {
        CodeEAN13 = 1,
        CodeEAN8 = 2,
        CodeUPC = 3,
        Code128 = 4,
        EAN_128 = 4,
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

        // Names the TP printer model uses for the same values.
        EAN13 = 1,
        EAN8 = 2,
        UPCA = 3,
        ISBN = 5,
        Interleaved2of5 = 8,
        ITF14 = 9,
        DatabarOmni = 10,
        DatabarTruncated = 11,
        DatabarLimited = 12,
        DatabarStacked = 13,
        DatabarStackedOmni = 14,
        DatabarExpanded = 16,
        DatabarExpandedStacked = 17,
        UPCE = 21,
        EAN128 = 22,
        HanXin = 23,
        MicroPDF417HIBC = 27,
        MicroPDF417 = 28
    } ;
}
