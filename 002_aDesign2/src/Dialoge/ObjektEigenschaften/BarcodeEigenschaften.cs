/*
 * Stand-in: of the designer's barcode properties dialog only the check LoadDocument uses. A barcode is the
 * printer's own when the document's driver lists its type; else it is sent as a graphic.
 */
using System.Linq;

namespace aDesign2.Dialoge.ObjektEigenschaften {
    public class BarcodeEigenschaften {
        public static bool IsSupportedBarcode(Document document, string barcodeSubType) {
            var supported = document.Driver?.SupportedBarcodes;
            return supported != null && supported.Any(b => b.BarcodeName == barcodeSubType);
        }
    }
}
