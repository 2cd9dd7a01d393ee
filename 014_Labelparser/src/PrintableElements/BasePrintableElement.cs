/*
 * Defines the shared shape of a printable label element: its position, direction, raw element
 * bytes and extracted symbols. Subclasses supply the parsing, the symbol evaluation and the bytes
 * that are sent back.
 */
using System.Collections.Generic;
using Labelparser.DefinitionElement;
using Labelparser.MessageSymbols;

namespace Labelparser.PrintableElements
{
	public abstract class BasePrintableElement : IElement
	{
		public int XPosition { get; set; }

		public int YPosition { get; set; }

		public PrintDirections PrintDirection { get; set; }

		public Label AssociatedLabel { get; set; }

		public string Message { get; set; }

		public ElementCodeTypes ElementCode { get; set; }

		/// <summary>
		/// Derived from ElementBytes, so reading it before the bytes are set throws.
		/// </summary>
		public int ElementDataLength { get { return ElementBytes.Length; } }

		public byte[] ElementBytes { get; set; }

		public List<BaseMessageSymbol > MessageSymbols = new List<BaseMessageSymbol>();

		public abstract byte[] AssembleString();	
		
		public abstract void EvaluateMessage();
	}
}
