/*
 * Links a message symbol's kind to the definition element that supplies its value.
 */
using SylaRix.DefinitionElement;


namespace SylaRix.MessageSymbols
{
    public abstract class BaseMessageSymbol
    {
        public BaseDefinitionElement DefinitionElementReference { get; set; }
        public MessageSymbol Symbol { get; set; }
    }
}
