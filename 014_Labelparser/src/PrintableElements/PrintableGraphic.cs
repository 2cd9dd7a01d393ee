/*
 * Graphic element holding raw picture bytes with a position and a print direction. AssembleString
 * writes a text header with the position, a direction code and the picture length, then appends
 * the picture bytes. It stores the combined array as the element's bytes.
 */
using System.Text;


namespace Labelparser.PrintableElements
{
    /// <summary>
    /// A Graphic to print, holding the byte content of the picture
    /// </summary>
    public class PrintableGraphic : BasePrintableElement
    {
        private byte[] _contentInByteOfThePicture;

        /// <summary>
        /// the constructor incorporates the picture byte content
        /// </summary>
        public PrintableGraphic(
            int xpos,
            int ypos,
            PrintDirections printDirection,
            byte[] elementBytes,
            byte[] pictureContent)
        {
            // These bytes are replaced by the rebuilt array on the first AssembleString call.
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.G;

            XPosition = xpos;
            YPosition = ypos;
            PrintDirection = printDirection;
            ContentInByteOfThePicture = pictureContent;
        }

        public byte[] ContentInByteOfThePicture
        {
            get { return _contentInByteOfThePicture; }
            set { _contentInByteOfThePicture = value; }
        }

        public override void EvaluateMessage()
        {
            //not needed in this element
        }

        public override byte[] AssembleString()
        {
            var bytes = new StringBuilder();
            bytes.Append("G,");
            bytes.Append(XPosition);
            bytes.Append(",");
            bytes.Append(YPosition);
            bytes.Append(",");

            // Degree values map to codes 1 to 4, so Degree90 writes "2".
            if (PrintDirection == PrintDirections.Degree0) bytes.Append("1");
            if (PrintDirection == PrintDirections.Degree90) bytes.Append("2");
            if (PrintDirection == PrintDirections.Degree180) bytes.Append("3");
            if (PrintDirection == PrintDirections.Degree270) bytes.Append("4");

            bytes.Append(",");
            // For x 10, y 20, Degree90 and a 500-byte picture, the header is "G,10,20,2,500,",
            // followed by exactly those 500 raw bytes. A null picture throws here.
            bytes.Append(ContentInByteOfThePicture.Length);
            bytes.Append(",");

            // Only the text header is encoded as UTF-8, and the picture bytes are appended
            // unchanged after it.
            var combinedByteArray = Label.CombineBytes(Encoding.UTF8.GetBytes(bytes.ToString()), ContentInByteOfThePicture);

            ElementBytes = combinedByteArray;

            return combinedByteArray;
        }
    }
}
