/*
 * Describes one barcode element: its symbology, its value with and without checksum, where the
 * human-readable text goes, and geometry such as module size, quiet zones, rows and columns.
 * Callers pass integer or text codes to SetReadableAlignment, SetReadablePosition and
 * SetBarcodeType, which turn them into enum properties. SetBarcodeType reads both BarcodeSubType
 * and MicroQR, so set both before calling it. A new instance is a Code_128 barcode with an empty
 * value and a readable line at position Bottom with Center alignment.
 */
using System.Drawing;
using System.Text;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.HelpWrappers;

namespace PrinterDriverDLL.DataSources
{
    public class BarcodeProxy : ViewableSource
    {
        /// <summary>
        /// The explicit numbers pin each member's integer value, so converting to or from int does
        /// not depend on the order of the members.
        /// </summary>
        public enum eBarcodeType
        {
            EAN8 = 0,
            EAN13 = 1,
            GS1_128 = 2,
            EAN_128 = 3,
            Code_128 = 4,
            Interleaved_2of5 = 5,
            ITF14 = 6,
            UPCA = 7,
            UPCE = 8,
            Datamatrix = 9,
            Code39 = 10,
            QRCode = 11,
            Databar = 12,
            Code93 = 13,
            Hanxin = 14,
            PDF417 = 15,
            DatamatrixZ = 16,
            MicroQRCode = 17
        }

        public InternalFont InternalFont { get; set; }

        public bool HasReadableLine { get; set; }

        public bool HasCheckSum { get; set; }

        public bool IsGs1Conform { get; set; } = false;

        public int ModuleSize { get; set; }

        public int Quietzones { get; set; }

        public int SegmentsPerRow { get; set; }

        public int Columns { get; set; }

        public int Rows { get; set; }

        public bool MicroQR { get; set; }

        public string Ecc { get; set; }

        public Encoding Encoding { get; set; }

        public int InputMode { get; set; }

        public int GenericType { get; set; }

        public int CharacterSet { get; set; }

        public float Relation { get; set; }

        public Font BarcodeFont { get; set; }

        public string BarcodeSubType { get; set; }

        public float LineWidth { get; set; }

        public float LineHeight { get; set; }

        public eBarcodeType BarcodeType { get; set; }

        public AlignmentPositions ReadableAlignment { get; set; }

        public AlignmentPositions ReadablePosition { get; set; }

        public string Value { get; set; }

        public string ValueWithoutChecksum { get; set; }

        public int ZintBarcodeType { get; set; }

        public int EncodingType { get; set; }

        /// <summary>
        /// Sets CharacterSet to 1, Relation to 2, the type to Code_128, the value, checksum-free
        /// value and subtype to empty strings, and turns the readable line on at Bottom with Center
        /// alignment. Other numeric properties stay 0 and reference properties such as
        /// InternalFont, Ecc, Encoding and BarcodeFont stay null.
        /// </summary>
        public BarcodeProxy()
        {
            ValueWithoutChecksum = string.Empty;
            CharacterSet = 1;
            Relation = 2f;
            BarcodeSubType = string.Empty;
            BarcodeType = eBarcodeType.Code_128;
            Value = string.Empty;
            ReadablePosition = AlignmentPositions.Bottom;
            ReadableAlignment = AlignmentPositions.Center;
            HasReadableLine = true;
        }

        /// <summary>
        /// Maps code 0 to None, 1 to Center, 2 to Top, 3 to Bottom, 4 to Left and 5 to Right. Any
        /// other number leaves ReadableAlignment as it was, so 7 on a new instance keeps Center.
        /// </summary>
        public void SetReadableAlignment(int iRa)
        {
            switch (iRa)
            {
                case 0:
                    ReadableAlignment = AlignmentPositions.None;
                    break;
                case 1:
                    ReadableAlignment = AlignmentPositions.Center;
                    break;
                case 2:
                    ReadableAlignment = AlignmentPositions.Top;
                    break;
                case 3:
                    ReadableAlignment = AlignmentPositions.Bottom;
                    break;
                case 4:
                    ReadableAlignment = AlignmentPositions.Left;
                    break;
                case 5:
                    ReadableAlignment = AlignmentPositions.Right;
                    break;
            }
        }

        /// <summary>
        /// Uses the same 0 to 5 table as SetReadableAlignment. Unlisted codes leave
        /// ReadablePosition unchanged, so 9 on a new instance keeps Bottom.
        /// </summary>
        public void SetReadablePosition(int iRp)
        {
            switch (iRp)
            {
                case 0:
                    ReadablePosition = AlignmentPositions.None;
                    break;
                case 1:
                    ReadablePosition = AlignmentPositions.Center;
                    break;
                case 2:
                    ReadablePosition = AlignmentPositions.Top;
                    break;
                case 3:
                    ReadablePosition = AlignmentPositions.Bottom;
                    break;
                case 4:
                    ReadablePosition = AlignmentPositions.Left;
                    break;
                case 5:
                    ReadablePosition = AlignmentPositions.Right;
                    break;
            }
        }

        /// <summary>
        /// Compares BarcodeSubType with each display name exactly, so case, spaces and hyphens must
        /// match; for example "code 128" does not match "Code 128".
        /// </summary>
        public void SetBarcodeType()
        {
            switch (BarcodeSubType)
            {
                case "EAN-8":
                    BarcodeType = eBarcodeType.EAN8;
                    break;
                case "EAN-13":
                    BarcodeType = eBarcodeType.EAN13;
                    break;
                case "Code 39":
                    BarcodeType = eBarcodeType.Code39;
                    break;
                case "Code 128":
                    BarcodeType = eBarcodeType.Code_128;
                    break;
                case "Code 2/5 Interleaved":
                    BarcodeType = eBarcodeType.Interleaved_2of5;
                    break;
                case "ITF-14":
                    BarcodeType = eBarcodeType.ITF14;
                    break;
                case "UPC A":
                    BarcodeType = eBarcodeType.UPCA;
                    break;
                case "UPC E":
                    BarcodeType = eBarcodeType.UPCE;
                    break;
                case "EAN-128":
                    BarcodeType = eBarcodeType.Code_128;
                    break;
                case "GS1-128":
                    BarcodeType = eBarcodeType.GS1_128;
                    break;
                case "DataMatrix":
                    BarcodeType = eBarcodeType.Datamatrix;
                    break;
                case "QR-Code":
                    // QR-Code is the only name that a second property decides: MicroQR true
                    // selects MicroQRCode, and false selects QRCode.
                    if (MicroQR)
                    {
                        BarcodeType = eBarcodeType.MicroQRCode;
                    }
                    else
                    {
                        BarcodeType = eBarcodeType.QRCode;
                    }

                    break;
                case "Hanxin-Code":
                    BarcodeType = eBarcodeType.Hanxin;
                    break;
                case "Databar":
                    BarcodeType = eBarcodeType.Databar;
                    break;
                case "Code-93":
                    BarcodeType = eBarcodeType.Code93;
                    break;
                case "PDF417":
                    BarcodeType = eBarcodeType.PDF417;
                    break;
                // Any unmatched or empty name falls back to EAN8. BarcodeSubType is empty on a new
                // instance, so calling this before setting it turns the Code_128 default into
                // EAN8.
                default:
                    BarcodeType = eBarcodeType.EAN8;
                    break;
            }
        }

        /// <summary>
        /// Returns a fixed type label, not the encoded value, so it cannot be used to display the
        /// barcode data.
        /// </summary>
        public override string ToString()
        {
            return "Barcode";
        }
    }
}
