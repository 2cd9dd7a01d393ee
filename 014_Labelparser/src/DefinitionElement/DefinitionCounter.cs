/*
 * Models a counter element of code C, built from six comma-separated properties: element number,
 * counter type, initial value, step, frequency and digit count. AssembleString rebuilds the
 * element text from those same properties, padding the initial value with zeros to the digit
 * count. VariableContent is the initial value, so a value the operator enters is rebuilt;
 * VariablePrompt is stored in its own field, which parsing never fills and AssembleString does
 * not read.
 */
using System;
using System.Linq;
using System.Text;

namespace Labelparser.DefinitionElement
{
    /// <summary>
    /// This class represents a countedlement in a label - a counterelement is a potential variableelement,
    /// therefore the NavigatableDatatype interface is implemented.
    /// </summary>
    public sealed class DefinitionCounter : BaseVariableDefinitionElement<int>
    {
        private CounterTypes counterType;
        /// <summary>
        /// Gets/sets the countertype
        /// </summary>
        public CounterTypes CounterType
        {
            get { return counterType; }
            set { counterType = value; }
        }
        private int initialValue;
        /// <summary>
        /// Gets/sets the initial value of this counter
        /// </summary>
        public int InitialValue
        {
            get { return initialValue; }
            set { initialValue = value; }
        }
        private int step;
        /// <summary>
        /// Gets/sets the step this counter is increased by.
        /// </summary>
        public int Step
        {
            get { return step; }
            set { step = value; }
        }
        private int frequency;
        /// <summary>
        /// Gets/sets the frequency of the increment.
        /// </summary>
        public int Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }
        private int numberOfDigits;
        /// <summary>
        /// Gets/sets the number of digits to show - I.E. leading zeroes are shown to fill up the digitcount.
        /// </summary>
        public int NumberOfDigits
        {
            get { return numberOfDigits; }
            set { numberOfDigits = value; }
        }
        #region INavigatableDataType Members

        /// <summary>
        /// Remains null until VariablePrompt is assigned.
        /// </summary>
        private string promptText;
        /// <summary>
        /// The initial value, which AssembleString writes.
        /// </summary>
        public override int VariableContent
        {
            get
            {
                return initialValue;
            }
            set
            {
                initialValue = value;
            }
        }
        public override string VariablePrompt
        {
            get
            {
                return promptText;
            }
            set
            {
               promptText = value;
            }
        }
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Constructs a new countedlement
        /// </summary>
        /// <param name="properties">A comma separated string containing elementnumber, countertype, initial value, 
        /// step, frequency and numberofdigits</param>
        /// <param name="elementBytes">The raw elementbytes that this element was constructed from.</param>
        public DefinitionCounter(string properties, byte[] elementBytes)
        {
            ElementCode = ElementCodeTypes.C;
            this.ElementBytes = elementBytes;
            parse(properties);
        }
        #endregion
        #region Methods
        private void parse(string properties)
        {
            try
            {
                // "4,1,100,1,1,6" gives element 4, type 1, start value 100, step 1, frequency 1
                // and 6 digits; fields after the sixth are ignored.
                var split = properties.Split(',');
                ElementNumber = Int32.Parse(split[0]);
                // The cast accepts any integer, including values not defined in CounterTypes.
                CounterType = (CounterTypes)Int32.Parse(split[1]);
                InitialValue = Int32.Parse(split[2]);
                Step = Int32.Parse(split[3]);
                Frequency = Int32.Parse(split[4]);
                this.NumberOfDigits = Int32.Parse(split[5]);
            }
            catch (Exception ex)
            {
                // Wraps any failure: missing fields, non-numeric text, overflow or a null string.
                throw new LabelException("Error parsing a counter element - see innerException for details", ex);
            }
        }
        /// <summary>
        /// Assembles the defined fields of the element into string usable to MERLIN, when assemebling
        /// RawElementBytes is changed to the new data reflecting the fields in this element.
        /// </summary>
        /// <returns>An array of raw bytes to be send to MERLIN</returns>
        public override byte[] AssembleString()
        {
            var returnString = "{0:";
            // Adds one zero per digit, giving "{0:000000}" for 6 digits, so 100 becomes "000100";
            // longer values are not cut.
            for (int i = 0; i < NumberOfDigits; i++)
                returnString += "0";
            returnString += "}";
            StringBuilder sb = new StringBuilder(100);
            sb.Append("C,").Append(ElementNumber).Append(",")
                .Append((int)CounterType).Append(",")
                .Append(string.Format(returnString,InitialValue)).Append(",")
                .Append(Step).Append(",")
                .Append(Frequency).Append(",")
                .Append(NumberOfDigits);
            var elementBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            // The rebuilt bytes replace ElementBytes.
            this.ElementBytes = elementBytes;
            return elementBytes;
        }
        #endregion
    }
}
