using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.Encoders;
using System.Drawing;
using System.Text;

namespace PrinterDriverDLL.DataSources.ViewLayer
{
    /// <summary>
    /// Barcode element on the label; holds both the layout of the bars and the optional
    /// human-readable line.
    /// </summary>
    public class BarcodeProxy : ViewableSource
    {
        /// <summary>
        /// The defaults give a Code 128 barcode with an empty value and a readable line centred
        /// below the bars.
        /// </summary>
        public BarcodeProxy()
        {
            ValueWithoutChecksum = string.Empty;
            CharacterSet = 1;
            Relation = 2;
            BarcodeSubType = string.Empty;
            // BarcodeType is not derived from BarcodeSubType here; call SetBarcodeType after
            // setting the subtype to keep them in step.
            BarcodeType = eBarcodeType.Code_128; // Code128 is default
            Value = string.Empty;
            ReadablePosition = AlignmentPositions.Bottom;
            ReadableAlignment = AlignmentPositions.Center;
            HasReadableLine = true;
        }

        public InternalFont InternalFont { get; set; }

        public bool HasReadableLine { get; set; }

        public bool HasCheckSum { get; set; }

        public bool IsGs1Conform { get; set; }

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

        /// <summary>
        /// The barcode value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The barcode value without checksum
        /// </summary>
        public string ValueWithoutChecksum { get; set; }

        public int ZintBarcodeType { get; set; }

        public int EncodingType { get; set; }

        #region Features

        /// <summary>
        /// Maps a stored integer 0..5 to an alignment; any other value leaves ReadableAlignment
        /// unchanged.
        /// </summary>
        public void SetReadableAlignment(int iRa)
        {
            switch (iRa)
            {
                case 0: ReadableAlignment = AlignmentPositions.None; break;

                case 1: ReadableAlignment = AlignmentPositions.Center; break;

                case 2: ReadableAlignment = AlignmentPositions.Top; break;

                case 3: ReadableAlignment = AlignmentPositions.Bottom; break;

                case 4: ReadableAlignment = AlignmentPositions.Left; break;

                case 5: ReadableAlignment = AlignmentPositions.Right; break;
            }
        }

        /// <summary>
        /// Same 0..5 mapping as SetReadableAlignment; values outside that range leave
        /// ReadablePosition unchanged.
        /// </summary>
        public void SetReadablePosition(int iRp)
        {
            switch (iRp)
            {
                case 0: ReadablePosition = AlignmentPositions.None; break;

                case 1: ReadablePosition = AlignmentPositions.Center; break;

                case 2: ReadablePosition = AlignmentPositions.Top; break;

                case 3: ReadablePosition = AlignmentPositions.Bottom; break;

                case 4: ReadablePosition = AlignmentPositions.Left; break;

                case 5: ReadablePosition = AlignmentPositions.Right; break;
            }
        }

        /// <summary>
        /// Derives BarcodeType from the BarcodeSubType display name. An unknown or empty name falls
        /// back to EAN8, not to the constructor's Code 128.
        /// </summary>
        public void SetBarcodeType()
        {
            switch (BarcodeSubType)
            {
                case "EAN-8": BarcodeType = eBarcodeType.EAN8; break;

                case "EAN-13": BarcodeType = eBarcodeType.EAN13; break;

                case "Code 39": BarcodeType = eBarcodeType.Code39; break; // Code 39

                case "Code 128": BarcodeType = eBarcodeType.Code_128; break; // Code 128

                case "Code 2/5 Interleaved": BarcodeType = eBarcodeType.Interleaved_2of5; break; // Code 2/5 Interleaved

                case "ITF-14": BarcodeType = eBarcodeType.ITF14; break;

                case "UPC A": BarcodeType = eBarcodeType.UPCA; break;

                case "UPC E": BarcodeType = eBarcodeType.UPCE; break;

                // "EAN-128" maps to plain Code_128, not to GS1_128 or EAN_128.
                case "EAN-128": BarcodeType = eBarcodeType.Code_128; break;

                case "GS1-128": BarcodeType = eBarcodeType.GS1_128; break;

                case "DataMatrix": BarcodeType = eBarcodeType.Datamatrix; break; // DataMatrix

                // MicroQR must be set before this call, because it is read only here.
                case "QR-Code": BarcodeType = MicroQR ? eBarcodeType.MicroQRCode : eBarcodeType.QRCode; break;

                case "Hanxin-Code": BarcodeType = eBarcodeType.Hanxin; break;

                case "Databar": BarcodeType = eBarcodeType.Databar; break;

                case "Code-93": BarcodeType = eBarcodeType.Code93; break;

                case "PDF417": BarcodeType = eBarcodeType.PDF417; break;

                default: BarcodeType = eBarcodeType.EAN8; break;
            }
        }

        #endregion Features

        #region Members

        /// <summary>
        /// Members are stored by their position, so inserting or reordering changes the meaning of
        /// the stored numbers.
        /// </summary>
        public enum eBarcodeType
        {
            EAN8,
            EAN13,
            GS1_128,
            EAN_128,
            Code_128,
            Interleaved_2of5,
            ITF14,
            UPCA,
            UPCE,
            Datamatrix,
            Code39,
            QRCode,
            Databar,
            Code93,
            Hanxin,
            PDF417,
            DatamatrixZ,
            MicroQRCode,
            // Added after the stored members for the NG driver's barcode encoder.
            Maxicode,
            RSSExpanded
        }

        #endregion Members

        public override string ToString()
        {
            return "Barcode";
        }
    }
}
