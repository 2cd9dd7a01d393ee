/*
 * Option enumerations for barcodes: which symbology to encode and the settings that apply to
 * particular symbologies. Every member has an explicit value, so its integer stays the same even
 * if members are reordered. Most enums start at 0 with their default-looking choice, which is also
 * the value a field of that enum type holds before it is assigned.
 */
namespace ZintNet
{
   /// <summary>
   /// Blank lines group the DataBar variants (32 to 38), matrix and stacked codes (39 to 47), the
   /// block starting with the Australia Post variants (48 to 61) and a last group (62 to 67).
   /// </summary>
   public enum Symbology
   {
      CodeOne = 0,
      Code39 = 1,                 // ISO/IEC 16388
      Code39Extended = 2,         // ISO/IEC 16388
      LOGMARS = 3,
      Code32 = 4,                 // Italian Pharmacode
      PharmaZentralNummer = 5,    // Pharmazentralnummer
      Pharmacode = 6,             // Laetus Pharmacode
      Pharmacode2Track = 7,       // Two-track Pharmacode
      Code93 = 8,                 // ISO/IEC 16388
      ChannelCode = 9,            // Flying Channel Code
      Telepen = 10,               // ASCII
      TelepenNumeric = 11,        // Numeric
      Code128 = 12,               // ISO/IEC 15417
      EAN14 = 13,                 // Formally known as UCC/EAN-128 or GS1-128
      SSCC18 = 14,                // Serial Shipping Container Code
      Standard2of5 = 15,          // = Code 2 of 5 Standard
      Interleaved2of5 = 16,       // ISO/IEC 16390
      Matrix2of5 = 17,
      IATA2of5 = 18,              // Formerly 'Airline 2 of 5 standard'
      DataLogic2of5 = 19,
      ITF14 = 20,
      DeutschePostIdentCode = 21,
      DeutshePostLeitCode = 22,
      Codabar = 23,
      MSIPlessey = 24,
      UKPlessey = 25,
      Code11 = 26,
      ISBN = 27,                  // ISO 2108
      EAN13 = 28,                 // ISO/IEC 15420
      EAN8 = 29,                  // ISO/IEC 15420
      UPCA = 30,                  // ISO/IEC 15420 + Check digit
      UPCE = 31,                  // ISO/IEC 15420 + Number System digit + Check digit

      DatabarOmni = 32,           // GS1 DataBar-14 (as EAN/UPC composite)
      DatabarOmniStacked = 33,    // GS1 DataBar-14 Stacked (as EAN/UPC composite)
      DatabarStacked = 34,        // GS1 DataBar Stacked
      DatabarTruncated = 35,      // GS1 DataBar Truncated
      DatabarLimited = 36,        // GS1 DataBar Limited
      DatabarExpanded = 37,       // GS1 DataBar Expanded
      DatabarExpandedStacked = 38, // GS1 DataBar Expanded Stacked

      DataMatrix = 39,            // ISO/IEC 16022
      QRCode = 40,                // ISO/IEC 18004
      MicroQRCode = 41,
      Aztec = 42,
      AztecRunes = 43,
      MaxiCode = 44,              // ISO/IEC 16023
      PDF417 = 45,                // ISO/IEC 15438
      PDF417Truncated = 46,
      MicroPDF417 = 47,

      AusPostStandard = 48,
      AusPostReplyPaid = 49,
      AusPostRedirect = 50,
      AusPostRouting = 51,
      USPS = 52,                  // Intelligent Mail (former OneCode)
      PostNet = 53,
      Planet = 54,
      KoreaPost = 55,
      FIM = 56,
      RoyalMail = 57,
      KixCode = 58,
      DaftCode = 59,
      Flattermarken = 60,
      JapanPost = 61,

      CodablockF = 62,
      Code16K = 63,
      DotCode = 64,
      GridMatrix = 65,
      Code49 = 66,
      HanXin = 67,

      /// <summary>
      /// Invalid is -1, outside the 0 to 67 range used by the real symbologies, so it cannot
      /// collide with one.
      /// </summary>
      Invalid = -1
   }

   public enum AusPostEncoding
   {
      Numeric = 0,
      Character = 1,
      Custom = 2
   }

   /// <summary>
   /// Selects the composite component variant A, B or C as values 0 to 2.
   /// </summary>
   public enum CompositeMode
   {
      CCA = 0,
      CCB = 1,
      CCC = 2
   }

   public enum I2of5CheckDigitType
   {
      USS = 0,
      OPCC = 1
   }

   public enum ITF14BearerStyle
   {
      None = 0,
      Horizonal = 1,
      Rectangle = 2
   }

   /// <summary>
   /// None is 0; the rest name the check digit scheme, with doubled names such as Mod10Mod10
   /// meaning two digits.
   /// </summary>
   public enum MSICheckDigitType
   {
      None = 0,
      Mod10 = 1,
      Mod10Mod10 = 2,
      Mod11 = 3,
      Mod11Mod10 = 4,
   }

   /// <summary>
   /// Each value is the mode number minus 2, so Mode4 is stored as 2 and Mode6 as 4.
   /// </summary>
   public enum MaxicodeMode
   {
      Mode2 = 0,
      Mode3 = 1,
      Mode4 = 2,
      Mode5 = 3,
      Mode6 = 4,
   }

   /// <summary>
   /// Values rise with the level of error correction, from Low at 0 to High at 3, so levels can be
   /// compared as numbers.
   /// </summary>
   public enum QRCodeErrorLevel
   {
      Low = 0,
      Medium = 1,
      Quartile = 2,
      High = 3,
   }

   public enum TextAlignment
   {
      Center = 0,
      Left = 1,
      Right = 2,
      Stretch = 3
   }

   /// <summary>
   /// Only two placements exist, and the default of 0 puts the text under the bars.
   /// </summary>
   public enum TextPosition
   {
      UnderBarcode = 0,
      AboveBarcode = 1
   }

   public enum EncodingMode
   {
      Standard = 0,
      GS1 = 1,
      HIBC = 2
   }
}
