/*
 * Abstract base for command elements: each subclass parses its property text in its constructor
 * and rebuilds its command bytes in AssembleString, while ElementBytes keeps the bytes it was
 * built from.
 */
using System.Collections.Generic;
using SylaRix.MessageSymbols;
using SylaRix.DefinitionElement;

namespace SylaRix.CommandElement
{
    public abstract class BaseCommandElement : SylaRix.DefinitionElement.IElement
    {
        public abstract void EvaluateMessage();

	    public Label AssociatedLabel 
	    { 
		    get;set;
	    }

        
        public string Message { get; set; }


        public abstract byte[] AssembleString();


        public ElementCodeTypes ElementCode { get; set; }

        /// <summary>
        /// Reads ElementBytes directly, so ElementBytes must be set before this is read.
        /// </summary>
        public int ElementDataLength { get { return this.ElementBytes.Length; } }

        public byte [] ElementBytes { get; set; }

        public bool IsInFormat { get; set; }

        public List<BaseMessageSymbol> MessageSymbols = new List<BaseMessageSymbol>();
    }
}
