/*
 * Stand-in: the designer's barcode objects (the designer is not rebuilt): what Document.LoadDocument reads into
 * them. Only the Data Matrix draws its image, through DMLibWrapper; the other types are not drawn here.
 */
using System.Drawing;
using System.Text;
using aDesign2.Classes.LabelObjects.Barcodes.BarcodeHelper;

namespace aDesign2.Classes.LabelObjects {
    /// <summary>
    /// BarcodeSubType is the full type name, for example
    /// "aDesign2.Classes.LabelObjects.Barcodes.BC_DataMatrix".
    /// BarcodeEigenschaften.IsSupportedBarcode compares this string with the driver's barcode
    /// names, so renaming or moving a subclass changes which barcodes count as the printer's own.
    /// </summary>
    public class MyBarcode : MyGraphicObject {
        public enum HumanReadableAlignment { Left, Center, Right }
        public enum HumanReadablePositions { None, Top, Bottom }

        /// <summary>The barcode type as a document stores it: the full type name.</summary>
        public string BarcodeSubType => GetType().FullName;
        public int LineWidth { get; set; }
        public float Relation { get; set; }
        public int EncodingType { get; set; }
        public HumanReadableAlignment ReadableAlignment { get; set; }
        public HumanReadablePositions ReadablePosition { get; set; }
        public bool AutoFontSize { get; set; }
        /// <summary>
        /// Value is the text the Data Matrix encodes when its image is refreshed. Value2D is not
        /// read by any code in this file.
        /// </summary>
        public string Value { get; set; } = "";
        public string Value2D { get; set; } = "";
        public bool HasCheckSum { get; set; }
        public int ZintBarcodeType { get; set; }
        public Font BarcodeFont { get; set; }
        /// <summary>
        /// CounterInfo and VariableInfo stay null until a loader assigns them.
        /// </summary>
        public ExtInfo.CntExtInfo CounterInfo { get; set; }
        public ExtInfo.VarExtInfo VariableInfo { get; set; }
        /// <summary>
        /// The base RefreshBarcodeImage does nothing, so BarcodeImage stays null for every type
        /// here except BC_DataMatrix. Only subclasses can set it.
        /// </summary>
        public Bitmap BarcodeImage { get; protected set; }

        public virtual void RefreshBarcodeImage() {
        }

        /// <summary>The barcode's readable line, stored as a text object, as an object of its own.</summary>
        public MyGraphicObject GetReadableLine(MyText text) {
            // Each call builds a new FreeBCodeLine, so two calls give two separate objects that
            // point to this barcode.
            return new FreeBCodeLine(this, text);
        }
    }
}

namespace aDesign2.Classes.LabelObjects.Barcodes {
    public class BC_DataMatrix : MyBarcode {
        public int ModSize { get; set; }
        public int Rows { get; set; }
        public int Cols { get; set; }

        public override void RefreshBarcodeImage() {
            // A new wrapper is built from the current Value. ModSize, Rows and Cols are assigned
            // after its constructor runs, then refreshBarcode returns the bitmap. The image
            // reflects the settings at the time of the call, so changing Value or the sizes later
            // needs another call.
            BarcodeImage = new DMLibWrapper(Value) { ModSize = ModSize, Rows = Rows, Cols = Cols }.refreshBarcode();
        }
    }

    public class BC_Databar : MyBarcode {
        public int SegmentsPerRow { get; set; }
        public int Quietzones { get; set; }
    }

    public class BC_PDF417 : MyBarcode {
        public int SegmentsPerRow { get; set; }
        public int Ecc { get; set; }
    }

    public class BC_QRCode : MyBarcode {
        public bool MicroQR { get; set; }
        public int ModSize { get; set; }
        public int Rows { get; set; }
        public int Cols { get; set; }
        public Encoding Encoding { get; set; }
        /// <summary>
        /// Ecc is a string here and on BC_Hanxin but an int on BC_PDF417, so copying it between
        /// these types needs a conversion.
        /// </summary>
        public string Ecc { get; set; }
        public int InputMode { get; set; }
    }

    public class BC_Hanxin : MyBarcode {
        public int ModSize { get; set; }
        public int Rows { get; set; }
        public int Cols { get; set; }
        public Encoding Encoding { get; set; }
        public string Ecc { get; set; }
        public int InputMode { get; set; }
    }
}

namespace aDesign2.Classes.LabelObjects.ExtInfo {
    /// <summary>A barcode's own counter.</summary>
    public class CntExtInfo {
        /// <summary>
        /// The string members have no initializer and start as null, unlike the empty-string
        /// defaults of the data sources. InternalCnt is a long, while StartValue, MaxValue and Step
        /// are ints.
        /// </summary>
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string PadChar { get; set; }
        public string Prompt { get; set; }
        public bool PromptUser { get; set; }
        public int StartValue { get; set; }
        public int MaxValue { get; set; }
        public long InternalCnt { get; set; }
        public int Step { get; set; }
        public int StepAt { get; set; }
        public int ValueAfterReset { get; set; }
    }

    /// <summary>A barcode's own variable.</summary>
    public class VarExtInfo {
        /// <summary>
        /// The strings here also start as null. MaxLength starts at 0 unless a loader sets it.
        /// </summary>
        public int MaxLength { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string PadChar { get; set; }
        public string Prompt { get; set; }
        public bool PromptUser { get; set; }
        public string Value { get; set; }
    }
}
