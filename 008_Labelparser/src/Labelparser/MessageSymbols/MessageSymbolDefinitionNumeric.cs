/*
 * Placeholder symbol that links a placeholder to a DefinitionNumeric and parses its title and
 * prompt fields into flags. Any integer above zero counts as true. Non-numeric flags raise
 * LabelException, which the factory catches so that the placeholder yields no symbol.
 */
using System;
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionNumeric : BaseMessageSymbol
    {


        public MessageSymbolDefinitionNumeric( DefinitionNumeric definitionElementReference, String title, String prompt)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.N;
            parse(title, prompt);
        }

        public bool Title { get; set; }

        public bool Prompt { get; set; }

        private void parse(string title, string prompt)
        {
            try
            {
                Title = int.Parse(title) > 0;
                Prompt = int.Parse(prompt) > 0;
            }
            catch (FormatException e)
            {
                throw new LabelException("Error in parsing the Title bool and Prompt bool of an alphaNumeric: title: " + title + ", prompt: " + prompt, e);
            }

        }
    }
}
