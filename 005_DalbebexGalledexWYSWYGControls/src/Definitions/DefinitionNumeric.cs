/*
 * Numeric variable-field definition. The constructor reads the field number, title, default value,
 * digit count and decimal count from comma-separated properties. GetValue returns the default
 * value, optionally prefixed by the title. The raw default carries an implied decimal point. It
 * falls back to a generated digit pattern when the token is empty or fails to parse.
 */
using System;

namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    public class DefinitionNumeric : DefinitionBase
    {
        /// <summary>
        /// The number, digit and decimal tokens must parse as ints. They are read outside the try,
        /// so a bad token there throws instead of reaching the fallback.
        /// </summary>
        private enum NumericElementProperties
        {
            VariableFieldNumber = 0,
            Title = 1,
            DefaultValue = 2,
            DigitsNumber = 3,
            DecimalsNumber = 4
        }

        public DefinitionNumeric(LabelViewer parent, string properties, string data, string content, byte[] contentArray)
        {
            Content = content;
            ContentArray = contentArray;
            ElementCodeType = Enumerations.ElementCodeTypes.N;
            Parent = parent;

            var propertyTokens = properties.Split(',');
            var number = int.Parse(propertyTokens[(int)NumericElementProperties.VariableFieldNumber]);
            var digitsNumber = int.Parse(propertyTokens[(int)NumericElementProperties.DigitsNumber]);
            var decimalsNumber = int.Parse(propertyTokens[(int)NumericElementProperties.DecimalsNumber]);

            var rawTitle = propertyTokens[(int)NumericElementProperties.Title];
            // The title is encoded with the viewer's CurrentEncoding and the resulting bytes are
            // decoded as UTF-8. parent must therefore be non-null.
            var titleBytes = parent.CurrentEncoding.GetBytes(rawTitle);
            var title = System.Text.Encoding.UTF8.GetString(titleBytes, 0, titleBytes.Length);

            double defaultValue;
            try
            {
                var rawDefaultValue = propertyTokens[(int)NumericElementProperties.DefaultValue];
                // The raw default is an integer scaled by the decimal count: "12345" with 2
                // decimals becomes 123.45. An empty token, a missing token or a non-integer all
                // fall back to CalculatedDefaultValue.
                defaultValue = string.IsNullOrEmpty(rawDefaultValue) ? CalculatedDefaultValue(digitsNumber, decimalsNumber) : int.Parse(rawDefaultValue) / Math.Pow(10, decimalsNumber);
            }
            catch
            {
                defaultValue = CalculatedDefaultValue(digitsNumber, decimalsNumber);
            }

            Number = number;
            Title = title;
            DefaultValue = defaultValue;
            DigitsNumber = digitsNumber;
            DecimalsNumber = decimalsNumber;
        }

        public int DecimalsNumber { get; }

        public double DefaultValue { get; }

        public int DigitsNumber { get; }

        public string Title { get; }

        /// <summary>
        /// Builds the number whose digits run 1, 2, and so on up to digitsNumber from left to
        /// right, then divides by 10^decimalsNumber. With 4 digits and 1 decimal the terms are 4 +
        /// 30 + 200 + 1000 = 1234, giving 123.4. With zero digits the result is 0.
        /// </summary>
        private static double CalculatedDefaultValue(int digitsNumber, int decimalsNumber)
        {
            double defaultValue = 0;
            for (int index = 0, newValue = digitsNumber; index < digitsNumber; index++, newValue--)
            {
                defaultValue += newValue * (int)Math.Pow(10, index);
            }
            defaultValue /= Math.Pow(10, decimalsNumber);
            return defaultValue;
        }

        public override string GetValue()
        {
            return GetValue(null);
        }

        public override string GetValue(string[] extraProperties)
        {
            string currentValue;

            // The title is added only when the first extra property is exactly "1". Null or empty
            // extras give the bare value. Both branches format with en-US, so the decimal
            // separator is a dot: for example, "Weight 123.45".
            if (extraProperties == null || extraProperties.Length == 0 || extraProperties[0] != "1")
            {
                currentValue = DefaultValue.ToString(new System.Globalization.CultureInfo("en-US"));
            }
            else
            {
                var title = Title;
                var value = DefaultValue;
                currentValue = string.Format("{0} {1}", title, value.ToString(new System.Globalization.CultureInfo("en-US")));
            }

            return currentValue;
        }
    }
}
