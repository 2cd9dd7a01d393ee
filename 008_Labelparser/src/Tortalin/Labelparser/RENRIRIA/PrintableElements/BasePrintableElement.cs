using Tortalin.Labelparser.RENRIRIA.MessageSymbols;
using System;
using System.Collections.Generic;

namespace Tortalin.Labelparser.RENRIRIA.PrintableElements
{
    /// <summary>
    /// Shared base for printable elements; ElementDataLength is the byte length Rebuild uses to
    /// compute the header size.
    /// </summary>
    public abstract class BasePrintableElement : IElement
    {
        /// <summary>
        /// The X position of the element. Starts at the top left corner. 1 is one millimeter. Exception: Barcode.
        /// </summary>
        public int XPosition { get; set; }
        /// <summary>
        /// The Y position of the element. Starts at the top left corner. 1 is one millimeter. Exception: Barcodes.
        /// </summary>
        public int YPosition { get; set; }
        public PrintDirections PrintDirection { get; set; }

        public Label AssociatedLabel { get; set; }
        public string Message { get; set; }

        public List<BaseMessageSymbol> MessageSymbols = new List<BaseMessageSymbol>();

        public ElementCodeTypes ElementCode { get; set; }

        /// <summary>
        /// Throws if ElementBytes has not been set.
        /// </summary>
        public int ElementDataLength
        {
            get
            {
                return ElementBytes.Length;
            }

        }
        public byte[] ElementBytes { get; set; }

        public abstract void EvaluateMessage();
        public abstract byte[] AssembleString();
    }
}
