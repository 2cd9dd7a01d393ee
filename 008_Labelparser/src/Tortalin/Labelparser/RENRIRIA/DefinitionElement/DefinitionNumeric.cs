/*
 * Numeric element of code N. The constructor parses number, title, default, digit count and
 * decimal count, and stores the default as a decimal scaled down by the decimal count.
 * AssembleString writes "N,number,title,value,digits,decimals", where buildValue zero-pads the
 * value and drops the point, undoing that scaling. NumberOfDigits must be set before
 * NumberOfDecimals, because the decimals check reads it.
 */
using System;
using System.Globalization;
using System.Text;

namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public sealed class DefinitionNumeric : BaseVariableDefinitionElement<decimal>
    {
        private int numberOfDecimals;
        private int numberOfDigits;
        private string title;

        public DefinitionNumeric(string properties, byte[] elementBytes, Label parentLabel)
        {
            ParentLabel = parentLabel;
            ElementCode = ElementCodeTypes.N;
            ElementBytes = elementBytes;
            parseProperties(properties);
        }

        private void parseProperties(string properties)
        {
            try
            {
                string[] splittedProperties = properties.Split(',');

                ElementNumber = int.Parse(splittedProperties[0]);
                Title = splittedProperties[1];
                // An empty default leaves DefaultValue at 0. The default is stored as digits with
                // no point.
                if (!string.IsNullOrEmpty(splittedProperties[2]))
                    DefaultValue = decimal.Parse(splittedProperties[2]);
                NumberOfDigits = int.Parse(splittedProperties[3]);
                NumberOfDecimals = int.Parse(splittedProperties[4]);
                // Turns the stored digits into the real value, so "1250" with 2 decimals becomes
                // 12.50. This runs after both counts are parsed, so the divisor uses the final
                // decimal count.
                if (NumberOfDecimals > 0)
                    DefaultValue = DefaultValue / (decimal)Math.Pow(10.0, NumberOfDecimals);

            }
            catch (Exception e)
            {
                throw new LabelException("Error parsing a numeric element: " + properties, e);
            }
        }

        public override byte[] AssembleString()
        {
            StringBuilder builder = new StringBuilder(100);
            builder.Append(ElementCode).Append(",").Append(ElementNumber).Append(",").Append(Title).Append(",").Append(buildValue(DefaultValue)).Append(",").Append(NumberOfDigits).Append(",").Append(NumberOfDecimals);
            var array = Encoding.UTF8.GetBytes(builder.ToString());
            ElementBytes = array;
            return array;
        }

        private string buildValue(decimal value)
        {
            String format = "{0:";
            // The integer part gets NumberOfDigits minus NumberOfDecimals zeros and the fraction
            // gets NumberOfDecimals zeros. With 5 digits and 2 decimals the format is
            // "{0:000.00}".
            for (int i = 0; i < (NumberOfDigits - NumberOfDecimals); i++)
            {
                format += "0";
            }

            if (NumberOfDecimals > 0)
            {
                format += ".";
                for (int i = 0; i < NumberOfDecimals; i++)
                {
                    format += "0";
                }
            }

            format += "}";
            // Invariant culture guarantees '.' as the separator, which Replace then strips. For
            // example, 12.5 formats as "012.50" and becomes "01250". Extra fraction digits are
            // rounded by the format, and integer digits beyond the pattern are kept.
            return String.Format(CultureInfo.InvariantCulture, format, value).Replace(".", "");
        }

        #region Properties
        public string Title
        {
            get { return title; }
            set
            {
                if (Encoding.UTF8.GetByteCount(value) > 60)
                    throw new LabelException("The Title of an alphanumeric element cannot have more than 60 utf-8 bytes");
                title = value;
            }
        }

        /// <summary>
        /// The setter is private, so outside code changes the value through VariableContent, which
        /// has no range check.
        /// </summary>
        public decimal DefaultValue { get; private set; }

        public int NumberOfDigits
        {
            get { return numberOfDigits; }
            set
            {
                // Caps the digit count at 9.
                if (value < 0 || value > 9)
                    throw new LabelException("The number of digits in the label must be a value from 0 to 9");
                numberOfDigits = value;
            }
        }

        /// <summary>
        /// Number of decimals must be a value from 0 to 8, and cannot exceed the number of digits
        /// </summary>
        public int NumberOfDecimals
        {
            get { return numberOfDecimals; }
            set
            {
                // The upper bound is NumberOfDigits minus one, so at least one integer digit
                // remains. While NumberOfDigits is 0, even 0 throws, because 0 > -1. During
                // parsing this exception is wrapped in LabelException.
                if (value < 0 || value > NumberOfDigits-1)
                    throw new System.IndexOutOfRangeException("The value must be a value between 0 and NumberOfDigits (" + NumberOfDigits + ") -1");
                numberOfDecimals = value;
            }
        }
        public override decimal VariableContent { get { return DefaultValue; } set { DefaultValue = value; } }
        public override string VariablePrompt { get { return Title; } set { Title = value; } }
        #endregion
    }
}
