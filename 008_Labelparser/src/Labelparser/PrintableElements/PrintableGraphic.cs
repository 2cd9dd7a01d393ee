/*
 * Holds one graphic element: its position, its direction and its binary picture data. It is built
 * by Label from bytes the parser has already bounds-checked. Unlike the other elements,
 * AssembleString rebuilds the textual header from the current properties and the payload length,
 * then stores the result as ElementBytes, so Rebuild reflects changes made to the picture or
 * position.
 */
using System;
using System.Linq;
using System.Text;
using Labelparser.DefinitionElement;
using Labelparser.MessageSymbols;

namespace Labelparser.PrintableElements
{
    [Serializable]
    public class PrintableGraphic : BasePrintableElement
    {
        /// <param name="pictureContent">The content of the picture as byteformat</param>
        public PrintableGraphic(int xpos, int ypos, PrintDirections printDirection, byte[] elementBytes, byte[] pictureContent)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.G;
            this.XPosition = xpos;
            this.YPosition = ypos;
            this.PrintDirection = printDirection;
            ContentInByteOfThePicture = pictureContent;
        }

        #region PrintableElement

        /// <summary>
        /// Stores this graphic to the label.
        /// </summary>
        public byte[] ContentInByteOfThePicture { get; set; }

        public override void EvaluateMessage()
        {
            //nothing to do here because graphics doesn't have a message.
        }

        #endregion

        #region Element

        /// <summary>
        /// Rebuild reads ElementDataLength right after calling this method, so the size it counts
        /// matches the bytes produced here.
        /// </summary>
        public override byte[] AssembleString()
        {
            StringBuilder elementBuilder = new StringBuilder();
            elementBuilder.Append("G,");
            elementBuilder.Append(this.XPosition);
            elementBuilder.Append(",");
            elementBuilder.Append(this.YPosition);
            elementBuilder.Append(",");

            // The inverse of the parser's mapping, where (n - 1) * 90 gives 0 for 1 up to 270 for
            // 4. Any other direction appends no digit, and the header then has an empty field.
            if (this.PrintDirection == PrintDirections.Degree0)
                elementBuilder.Append("1");
            if (this.PrintDirection == PrintDirections.Degree90)
                elementBuilder.Append("2");
            if (this.PrintDirection == PrintDirections.Degree180)
                elementBuilder.Append("3");
            if (this.PrintDirection == PrintDirections.Degree270)
                elementBuilder.Append("4");


            elementBuilder.Append(",");
            // The length field is the payload's byte count, so replacing the picture data keeps
            // the header consistent.
            elementBuilder.Append(this.ContentInByteOfThePicture.Length);
            elementBuilder.Append(",");

            byte[] bytes = Label.CombineBytes(Encoding.UTF8.GetBytes(elementBuilder.ToString()), this.ContentInByteOfThePicture);

            this.ElementBytes = bytes;
            return bytes;
        }

        #endregion
    }
}
