/*
 * Base for placeholder symbols: the symbol letter, plus the referenced definition element where
 * there is one.
 */
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public abstract class BaseMessageSymbol 
    {
          public BaseDefinitionElement DefinitionElementReference { get; set; }

         public MessageSymbolCharacterEnum Symbol { get ; set ; }
    }
}
