/*
 * Declares the shared state of every printable element: position, direction, the back reference to
 * its label, and the raw bytes it was parsed from. Subclasses decide in AssembleString what bytes
 * Rebuild writes and in EvaluateMessage how MessageSymbols gets filled.
 */
using System;
using System.Collections.Generic;
using Labelparser.DefinitionElement;
using Labelparser.MessageSymbols;

namespace Labelparser.PrintableElements
{
    [Serializable]
    public abstract class BasePrintableElement : IElement
    {

        /// <summary>
        /// Filled by EvaluateMessage. Label reads it to find the definition elements in use and the
        /// unused ones.
        /// </summary>
        public List<BaseMessageSymbol> MessageSymbols = new List<BaseMessageSymbol>();

        /// <summary>
        /// x
        /// </summary>
        public int XPosition { set; get; }

        /// <summary>
        /// y
        /// </summary>
        public int YPosition { set; get; }

        public PrintDirections PrintDirection { set; get; }

        public Label AssociatedLabel { get; set; }    

        public abstract byte[] AssembleString();

        public abstract void EvaluateMessage();

        public string Message { get; set; }

        public ElementCodeTypes ElementCode { get; set; }

        public int ElementDataLength
        {
            // Always the length of the current ElementBytes, so it changes whenever a subclass
            // replaces those bytes.
            get { return this.ElementBytes.Length; }
        }

        public byte[] ElementBytes { get; set; }
    }
}
