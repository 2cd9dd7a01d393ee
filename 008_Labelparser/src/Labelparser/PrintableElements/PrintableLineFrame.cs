/*
 * Holds a line or frame element whose seven numeric properties are parsed once in the constructor.
 * AssembleString returns the original element bytes, so changed properties are not written back by
 * Rebuild.
 */
using System;
using Labelparser.MessageSymbols;

namespace Labelparser.PrintableElements
{
    [Serializable]
    public class PrintableLineFrame : BasePrintableElement
    {
        public PrintableLineFrame(string properties, byte[] elementBytes)
        {
            ElementCode = ElementCodeTypes.L;
            ElementBytes = elementBytes;
            parse(properties);
        }

        private void parse(string properties)
        {
            try
            {
                String[] splitedProperties = properties.Split(',');

                XPosition = int.Parse(splitedProperties[0]);

                YPosition = int.Parse(splitedProperties[1]);

                // Here the stored digit is reduced by one and then multiplied by 90,
                // as the graphic and barcode parsers do; for example 1 becomes 0.
                PrintDirection = (PrintDirections)((int.Parse(splitedProperties[2]) - 1) * 90);

                this.Thickness = int.Parse(splitedProperties[3]);

                this.Length = int.Parse(splitedProperties[4]);

                this.Height = int.Parse(splitedProperties[5]);

                this.LineAttributes = int.Parse(splitedProperties[6]);

            }
            catch (Exception ex)
            {
                // Any failure, including missing fields, is wrapped together with the full
                // property string.
                throw new LabelException("Error in parsing a lineFrame of a label :" + properties, ex);
            }
        }

        public override void EvaluateMessage()
        {
            //nothing to do here because linieframes doesn't have a message.
        }

        public override byte[] AssembleString()
        {
            return ElementBytes;
        }

        public int Thickness { get; set; }

        public int Length { get; set; }

        public int Height { get; set; }

        public int LineAttributes { get; set; }
    }
}
