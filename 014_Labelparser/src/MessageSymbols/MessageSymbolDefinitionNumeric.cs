/*
 * Message symbol that references a numeric definition element with symbol N. It also turns title
 * and prompt integer strings into two flags.
 */
using System;
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public sealed class MessageSymbolDefinitionNumeric : BaseMessageSymbol
    {
        private bool _title;
        private bool _prompt;

        public MessageSymbolDefinitionNumeric(DefinitionNumeric definitionElementReference, string title, string prompt)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.N;
            parse(title, prompt);
        }

        public bool Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public bool Prompt
        {
            get { return _prompt; }
            set { _prompt = value; }
        }

        /// <summary>
        /// A flag is true when its string parses to a number above zero, so "1" gives true and "0"
        /// or "-2" give false.
        /// </summary>
        private void parse(string title, string prompt)
        {
            try
            {
                // Title is parsed first, so a bad title string leaves Prompt at false.
                Title = int.Parse(title) > 0;
                Prompt = int.Parse(prompt) > 0;
            }
            catch (FormatException exce)
            {
                throw new LabelException("Error in parsing the Title bool and Prompt bool of an alphaNumeric: title: " + title + ", prompt: " + prompt + "-see inner exception for more details", exce);
            }
        }

    }
}
