/*
 * Turns an alphanumeric variable field line into its number, title and default value. It then
 * gives the text to show for the field: the default value alone, or the title followed by the
 * value when asked.
 */
using System;

namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    public class DefinitionAlphaNumeric : DefinitionBase
    {
        private enum AlphaNumericElementProperties
        {
            VariableFieldNumber = 0,
            Title = 1,
            DefaultValue = 2
        }

        public DefinitionAlphaNumeric(LabelViewer parent, string properties, string data, string content, byte[] contentArray)
        {
            Content = content;
            ContentArray = contentArray;
            ElementCodeType = Enumerations.ElementCodeTypes.A;
            Parent = parent;

            // The line holds UTF-8 text; the value may itself contain commas, so it is the rest of the line.
            var propertiesBytes = parent.CurrentEncoding.GetBytes(properties);
            var propertyTokens = System.Text.Encoding.UTF8.GetString(propertiesBytes, 0, propertiesBytes.Length).Split(',');
            // int.Parse throws FormatException when the first token is not a number, and a line
            // without a comma throws at the Title read.
            var number = int.Parse(propertyTokens[(int)AlphaNumericElementProperties.VariableFieldNumber]);
            var defaultIndex = (int)AlphaNumericElementProperties.DefaultValue;

            Number = number;
            Title = propertyTokens[(int)AlphaNumericElementProperties.Title];
            // Example: "3,Lot,A,B" gives Number 3, Title "Lot" and DefaultValue "A,B"; a line with
            // only two tokens gets an empty default value.
            DefaultValue = propertyTokens.Length > defaultIndex ? string.Join(",", propertyTokens, defaultIndex, propertyTokens.Length - defaultIndex) : string.Empty;
        }

        public string DefaultValue { get; }

        public string Title { get; }

        public override string GetValue()
        {
            return GetValue(null);
        }

        public override string GetValue(string[] extraProperties)
        {
            // Only a first extra property of exactly "1" adds the title, giving "Lot A,B" instead
            // of "A,B"; null, empty or any other value returns the default value alone.
            if (extraProperties == null || extraProperties.Length == 0 || extraProperties[0] != "1")
            {
                return DefaultValue;
            }

            return string.Format("{0} {1}", Title, DefaultValue);
        }
    }
}
