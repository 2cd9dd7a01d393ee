/*
 * Builds the A message symbol. It keeps the DefinitionAlphaNumeric it refers to and turns the
 * title and prompt text fields into two flags. The constructor sets the reference and the symbol
 * before parsing, so a bad field aborts construction with an exception.
 */
using System;
using Labelparser.DefinitionElement;
namespace Labelparser.MessageSymbols
{
    /// <summary>
    /// Represents the message symbol with A symbol in the format specifier (specified in the definition).  
    /// Its information is contained in the definition object.
    /// </summary>
    public sealed class MessageSymbolDefinitionAlphaNumeric : BaseMessageSymbol
    {
        private bool title;
        private bool prompt;
        public MessageSymbolDefinitionAlphaNumeric(DefinitionAlphaNumeric definitionElementReference, string title, string prompt)
        {
            DefinitionElementReference = definitionElementReference;
            Symbol = MessageSymbolCharacterEnum.A;
            parse(title, prompt);
        }
        public bool Title
        {
            get { return title; }
            set { title = value; }
        }
        public bool Prompt
        {
            get { return prompt; }
            set { prompt = value; }
        }

        private void parse(string title, string prompt)
        {
            try
            {
                // Any integer above zero counts as true, so "0" or "-3" give false and "2" gives
                // true. Text that is not an integer becomes a LabelException that wraps the
                // FormatException. Other parse errors are not caught here and pass through as they
                // are.
                Title = int.Parse(title) > 0;
                Prompt = int.Parse(prompt) > 0;
            }
            catch (System.FormatException ex)
            {
                throw new LabelException("Error in parsing the Title bool and Prompt bool of an alphaNumeric: title: "+title+", prompt: "+prompt+"-see inner exception for more details", ex);
            }
        }
    }
}
