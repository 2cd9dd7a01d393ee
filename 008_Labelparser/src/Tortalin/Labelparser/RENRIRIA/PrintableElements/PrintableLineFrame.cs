using System;

namespace Tortalin.Labelparser.RENRIRIA.PrintableElements
{
    /// <summary>
    /// An L element for lines and frames; it is rebuilt from its parsed bytes, not from its
    /// properties.
    /// </summary>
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
                var propsAsArray = properties.Split(',');
                XPosition = Int32.Parse(propsAsArray[0]);
                YPosition = Int32.Parse(propsAsArray[1]);
                // As with barcodes and graphics there is a -1 offset here, so 1 maps to 0
                // degrees.
                PrintDirection = (PrintDirections)((Int32.Parse(propsAsArray[2]) - 1) * 90);
                Thickness = Int32.Parse(propsAsArray[3]);
                Length = Int32.Parse(propsAsArray[4]);
                Height = Int32.Parse(propsAsArray[5]);
                LineAttributes = Int32.Parse(propsAsArray[6]);

            }
            catch (Exception ex)
            {
                throw new LabelException("Error in parsing a lineFrame of a label :" + properties, ex);
            }
        }
        /// <summary>
        /// Lines carry no message, so there are no symbols to evaluate.
        /// </summary>
        public override void EvaluateMessage()
        {
        }
        public override byte[] AssembleString()
        {
            return ElementBytes;
        }
        /// <summary>
        /// The thickness of the line.
        /// </summary>
        public int Thickness
        {
            get;
            set;
        }
        /// <summary>
        /// The Length of the line.
        /// </summary>
        public int Length
        {
            get;
            set;
        }
        /// <summary>
        /// The height of the line
        /// </summary>
        public int Height
        {
            get;
            set;
        }
        /// <summary>
        /// The attributes of the line. 0,4 solid;1 = dashed;2=slant left;3=slant right
        /// </summary>
        public int LineAttributes
        {
            get;
            set;
        }
    }
}
