/*
 * A base for printable label elements. Subclasses parse their message into MessageSymbols through
 * EvaluateMessage and turn themselves back into bytes through AssembleString, while this class
 * holds the shared position, orientation and raw bytes.
 */
using System.Collections.Generic;
using SylaRix.DefinitionElement;
using SylaRix.MessageSymbols;

namespace SylaRix.PrintableElements
{
    public abstract class BasePrintableElement : IElement
    {
        public int XPosition { get; set; }

        public int YPosition { get; set; }

        public Orientation Orientation { get; set; }
        public bool Reverse { get; set; }
        public Label Label { get; set; }
        public List<BaseMessageSymbol> MessageSymbols = new List<BaseMessageSymbol>();
        public abstract void EvaluateMessage();
        public abstract byte[] AssembleString();
        public ElementCodeTypes ElementCode { get; set; }

        /// <summary>
        /// Reads ElementBytes.Length, so it throws until ElementBytes has been set.
        /// </summary>
        public int ElementDataLength
        {
            get { return ElementBytes.Length; }
        }

        public byte[] ElementBytes { get; set; }
    }
}
