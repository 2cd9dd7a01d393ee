/*
 * Represents a graphic element built by Label.ParseGraphicElement, holding its position,
 * direction, the raw element bytes and the picture bytes. Messages are not evaluated for it.
 * AssembleString rebuilds the header from the current position, direction and picture length and
 * stores the result back in ElementBytes. Label.Rebuild relies on this, since it reads
 * ElementDataLength after calling AssembleString.
 */
using System.Linq;
using System.Text;

namespace Tortalin.Labelparser.RENRIRIA.PrintableElements
{
    public class PrintableGraphic : BasePrintableElement
    {
        public PrintableGraphic(int xpos, int ypos, PrintDirections printDirection, byte[] elementBytes, byte[] pictureContent)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.G;
            XPosition = xpos;
            YPosition = ypos;
            PrintDirection = printDirection;
            this.ContentInByteOfThePicture = pictureContent;
        }
        /// <summary>
        /// The Image is stored as a byte array
        /// </summary>
        public byte[] ContentInByteOfThePicture { get; set; }
        /// <summary>
        /// No message symbols evaluation at the moment for the PrintableGraphic
        /// </summary>
        public override void EvaluateMessage()
        {
            return;
        }

        public override byte[] AssembleString()
        {
            var elementString = new StringBuilder();
            elementString.Append("G,");
            elementString.Append(XPosition);
            elementString.Append(",");
            elementString.Append(YPosition);
            elementString.Append(",");
            // Writes the direction digit back as the inverse of the parse mapping: 0 gives 1, 90
            // gives 2, 180 gives 3 and 270 gives 4; any other value appends no digit.
            if (PrintDirection == PrintDirections.Degree0)
            {
                elementString.Append("1");
            }
            if (PrintDirection == PrintDirections.Degree90)
            {
                elementString.Append("2");
            }
            if (PrintDirection == PrintDirections.Degree180)
            {
                elementString.Append("3");
            }
            if (PrintDirection == PrintDirections.Degree270)
            {
                elementString.Append("4");
            }
            elementString.Append(",");
            elementString.Append(ContentInByteOfThePicture.Length);
            elementString.Append(",");
            // E.g. X 10, Y 20, Degree90 and a 5-byte picture give "G,10,20,2,5," followed by the 5
            // bytes, 17 bytes in all.
            var elementBytes = Label.CombineBytes(Encoding.UTF8.GetBytes(elementString.ToString()), ContentInByteOfThePicture);
            this.ElementBytes = elementBytes;
            return elementBytes;
        }


    }
}
