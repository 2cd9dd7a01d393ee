/*
 * Placeholder for symbol N that references a numeric definition. Two flags are read from integer
 * text, and any number greater than zero counts as true, e.g. "0" and "2" give Title false and
 * Prompt true.
 */
using System;
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public sealed class MessageSymbolDefinitionNumeric : BaseMessageSymbol
    {
        public bool Title { get; set; }
        public bool Prompt { get; set; }
        public MessageSymbolDefinitionNumeric(DefinitionNumeric definitionElementReference, string title,
                                              string prompt)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.N;
            parse(title, prompt);
        }

        private void parse(string title, string prompt)
        {
            try
            {
                Title = (int.Parse(title) > 0);
                Prompt = (int.Parse(prompt) > 0);
            }
            catch (FormatException e)
            {
                // Non-numeric text is wrapped here; null input or overflow propagates unchanged.
                throw new LabelException("Error in parsing the Title bool and Prompt bool of an alphaNumeric: title: " + title + ", prompt: " + prompt, e);
            }
        }
    }
}
