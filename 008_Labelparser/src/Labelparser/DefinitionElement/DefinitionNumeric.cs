/*
 * Editable numeric definition with a fixed count of digits and decimals. The script stores the
 * value as an integer without a decimal point. Parsing divides it by ten to the power of
 * NumberOfDecimals, and AssembleString pads the value and strips the point to produce the same
 * form again. Title and DefaultValue are also reachable as VariablePrompt and VariableContent, and
 * each rebuild replaces ElementBytes.
 */
using System;
using System.Text;

namespace Labelparser.DefinitionElement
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
                var splittedProperties = properties.Split(',');
                ElementNumber = int.Parse(splittedProperties[0]);
                Title = splittedProperties[1];
                // An empty default field keeps DefaultValue at 0.
                if ( !string.IsNullOrEmpty(splittedProperties[2]))
                    DefaultValue = decimal.Parse(splittedProperties[2]);
                // NumberOfDigits must be set before NumberOfDecimals, because the decimals setter
                // checks against it.
                NumberOfDigits = int.Parse(splittedProperties[3]);
                NumberOfDecimals = int.Parse(splittedProperties[4]);

                // Restores the decimal point; for example "1234" with 2 decimals becomes 12.34.
                if (NumberOfDecimals > 0)
                    DefaultValue = DefaultValue/(decimal) Math.Pow(10, NumberOfDecimals);

            }
            catch (Exception e)
            {
                throw new LabelException("Error parsing a numeric element: "+properties
, e);
            }
        }

        public override byte[] AssembleString()
        {
            var content = new StringBuilder(100);
            content.Append(ElementCode).Append(",").Append(ElementNumber).Append(",").Append(Title).Append(",").Append(buildValue(DefaultValue)).Append(",").Append(NumberOfDigits).Append(",").Append(NumberOfDecimals);
            var csvdatastring = Encoding.UTF8.GetBytes(content.ToString());
            ElementBytes = csvdatastring;
            return csvdatastring;

        }

        /// <summary>
        /// Builds one zero per integer digit, a point, then one zero per decimal. For example 5
        /// digits and 2 decimals give "{0:000.00}", so 12.34 formats as "012.34" and leaves "01234"
        /// once the point is removed, matching the form parseProperties reads.
        /// </summary>
        private string buildValue(decimal value)
        {

            var  formatstring = "{0:";
            for (int i = 0; i < NumberOfDigits - NumberOfDecimals ; i++)
            {
                formatstring += "0";
            }
            if (NumberOfDecimals > 0)
            {
                formatstring += ".";
                for (int i = 0; i < NumberOfDecimals; i++)
                {
                    formatstring += "0";
                }
            }
            formatstring += "}";

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, formatstring, value).Replace(".","");

        }

        public string Title
        {
            get { return title ; }
            set
            {
                if (Encoding.UTF8.GetByteCount(value) > 60)
                    throw new LabelException("The Title of an alphanumeric element cannot have more than 60 utf-8 bytes");
                
                title = value;
            }
        }

        /// <summary>
        /// The private setter means outside code changes the value only through VariableContent.
        /// </summary>
        public decimal DefaultValue { get; private set; }

        public int NumberOfDigits
        {
            get { return numberOfDigits; }
            set
            {
                if (value < 0 || value > 9 )
                    throw new LabelException("The number of digits in the label must be a value from 0 to 9");

                numberOfDigits = value; 
            }
        }

        /// <summary>
        /// Allowed range is 0 to NumberOfDigits-1; for example 5 digits allow 0 to 4 decimals.
        /// Anything else throws IndexOutOfRangeException, which parseProperties wraps in a
        /// LabelException.
        /// </summary>
        public int NumberOfDecimals
        {
            get { return numberOfDecimals; } 
            set
            {
                if ( value < 0 || value > NumberOfDigits - 1) 
                    throw new IndexOutOfRangeException("The value must be a value between 0 and NumberOfDigits (" + NumberOfDigits+ ") -1");
 
                numberOfDecimals = value; 
            }
        } 

        public override decimal VariableContent
        {
            get { return DefaultValue; }
            set { DefaultValue = value; }
        }

        public override string VariablePrompt
        {
            get { return Title; }
            set { Title = value; }
        }

       

      
    }
}
