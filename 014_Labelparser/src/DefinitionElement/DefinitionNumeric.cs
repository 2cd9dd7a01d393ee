/*
 * Models a numeric element of code N that an operator can edit through VariableContent. The
 * properties give the element number, title, a default value written without a decimal point, the
 * digit count and the decimal count. Parsing divides the default by ten to the power of the
 * decimal count. AssembleString reverses this with a fixed-width format and then removes the
 * point. NumberOfDigits must be set before NumberOfDecimals, because the decimals setter checks
 * against it.
 */
using System;
using System.Linq;
using System.Text;

namespace Labelparser.DefinitionElement
{
    /// <summary>
    /// This class represents a numericelement in a label - A numericelement is potentially a variableelement,
    /// therefore the NavigatableDataType interface is implemented.
    /// </summary>
    public sealed class DefinitionNumeric : BaseVariableDefinitionElement<decimal>
    {
        private int numberOfDecimals;
        /// <summary>
        /// Gets/sets the number of decimals in the number, this property is required to be a value 
        /// between 0 and NumberOfDigits - 1
        /// </summary>
        public int NumberOfDecimals
        {
            get
            {
                return numberOfDecimals;
            }
            set
            {
                // With 5 digits, the decimal count may range from 0 to 4; with 0 digits, every
                // value is rejected.
                if (value < 0 || value > this.NumberOfDigits - 1)
                    throw new IndexOutOfRangeException("The value must be a value between 0 and NumberOfDigits (" + this.NumberOfDigits + ") -1");
                numberOfDecimals = value;
            }
        }
        private int numberOfDigits;
        /// <summary>
        /// Gets/sets the number of digits in the number, this property is required to be a value 
        /// between 0 and 9.
        /// </summary>
        public int NumberOfDigits
        {
            get
            {
                return numberOfDigits;
            }
            set
            {
                if (value < 0 || value > 9) throw new LabelException("The number of digits in the label must be a value from 0 to 9");
                numberOfDigits = value;
            }
        }
        private string title;
        /// <summary>
        /// Gets/sets the title of this element/
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // The limit counts UTF-8 bytes, not characters, and a null title throws from
                // GetByteCount.
                if (Encoding.UTF8.GetByteCount(value) > 60) throw new LabelException("The Title of an alphanumeric element cannot have more than 60 utf-8 bytes");
                title = value;
            }
        }
        private decimal defaultValue;
        /// <summary>
        /// Gets the default value of this element.
        /// </summary>
        public decimal DefaultValue
        {
            get { return defaultValue; }
            // The setter is private; outside code changes the value through VariableContent.
            private set { defaultValue = value; }
        }

        #region INavigatableDataType Members
        public override decimal VariableContent
        {
            get
            {
                return this.DefaultValue;
            }
            set
            {
                this.DefaultValue = value;
            }
        }
        public override string VariablePrompt
        {
            get
            {
                return Title;
            }
            set
            {
                Title = value;
            }
        }
        #endregion
        /// <summary>
        /// Constructs a new numeric element
        /// </summary>
        /// <param name="properties">A comma separeted string of properties, consisitng of elementnumber,title
        /// defaultvalue, number of digits, numberofdecimals
        /// A scaling factor of 10 to the power of numberof decimals will take place on the defaultvalue.</param>
        /// <param name="elementBytes">the raw element of this numericelement in its current form</param>
        public DefinitionNumeric(string properties,byte[] elementBytes, Label parentLabel)
        {
            this.ParentLabel = parentLabel;
            ElementCode = ElementCodeTypes.N;
            this.ElementBytes = elementBytes;
            parseProperties(properties);
        }
        #region Methods
        private void parseProperties(string properties)
        {
            try
            {
                var split = properties.Split(',');
                this.ElementNumber = Int32.Parse(split[0]);
                this.Title = split[1];
                // An empty default field leaves the value at 0; parsing uses the current culture.
                if(!string.IsNullOrEmpty(split[2]))
                    this.DefaultValue = Decimal.Parse(split[2]);
                // Must come before the decimal count, whose setter validates against the digit
                // count.
                this.NumberOfDigits = Int32.Parse(split[3]);
                this.NumberOfDecimals = Int32.Parse(split[4]);
                if (this.NumberOfDecimals > 0)
                    this.DefaultValue /= Convert.ToDecimal(Math.Pow(10, NumberOfDecimals));
            }
            catch (Exception ex)
            {
                throw new LabelException("Error parsing a numeric element: " + properties + " - see inner exceptin for more details", ex);
            }
        }
        /// <summary>
        /// Assembles the defined fields of the element into string usable to MERLIN, when assemebling
        /// RawElementBytes is changed to the new data reflecting the fields in this element.
        /// </summary>
        /// <returns>An array of raw bytes to be send to MERLIN</returns>
        public override byte[] AssembleString()
        {
            StringBuilder sb = new StringBuilder(100);
            // Appending the element code writes its name, "N", through the enum's ToString.
            sb.Append(ElementCode).Append(",") //elementcode
                .Append(ElementNumber).Append(",") //elementnumber
                .Append(Title).Append(",") //title
                .Append(buildValue(DefaultValue)).Append(",") // defaultvalue
                .Append(NumberOfDigits).Append(",") //numberOfDigits
                .Append(NumberOfDecimals); //numberOfDecimals
            byte[] elementBytes = Encoding.UTF8.GetBytes(sb.ToString());
            this.ElementBytes = elementBytes;
            return elementBytes;
        }
        /// <summary>
        /// Builds the printable value.
        /// </summary>
        /// <param name="value">the value to be built into a printable string</param>
        /// <returns>the built string</returns>
        private string buildValue(decimal value)
        {
            // Builds a custom format string such as "{0:000.00}" for 5 digits and 2 decimals.
            string sb = "{0:";

            // The integer part gets digits minus decimals zeros as its minimum width; a larger
            // value still prints all of its digits.
            for (int i = 0; i < this.NumberOfDigits - this.NumberOfDecimals; i++)
            {
                sb += "0";
            }
            if (NumberOfDecimals > 0)
            {
                sb += ".";
                // The value is rounded to this many decimals, so 12.345 with 2 decimals formats as
                // "012.35" under a 5-digit width.
                for (int i = 0; i < NumberOfDecimals; i++)
                {
                    sb += "0";
                }
            }
            sb += "}";
            // Removing the point gives the scaled integer form that parsing reads back: 12.50 with
            // 5 digits and 2 decimals becomes "01250".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, sb, value).Replace(".", "");
        }
        #endregion
    }
}
