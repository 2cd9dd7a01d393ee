/*
 * Placeholder symbol tagged A that links a placeholder to a DefinitionAlphaNumeric and turns the
 * placeholder's title and prompt fields into flags. Any integer above zero counts as true, and
 * zero or a negative number counts as false.
 */
using System;
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionAlphaNumeric : BaseMessageSymbol
    {
        public MessageSymbolDefinitionAlphaNumeric( DefinitionAlphaNumeric definitionElementReference, String title, String prompt)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.A;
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
                // Non-numeric input becomes a LabelException; MessageSymbolFactory catches it and
                // returns null instead.
                throw new LabelException("Error in parsing the Title bool and Prompt bool of an alphaNumeric: title: "+title+", prompt: "+prompt, e);
            }

        }
    }
}
