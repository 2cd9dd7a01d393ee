/*
 * Counter definition parsed from six comma fields: element number, counter type, initial value,
 * step, frequency and number of digits. AssembleString writes the fields back in the same order.
 * It pads the initial value with leading zeros to NumberOfDigits and stores the result as the new
 * ElementBytes. VariableContent is the initial value, so a value the operator enters is rebuilt;
 * VariablePrompt is a plain stored value that the rebuilt entry never includes.
 */
using System;
using System.Text;

namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionCounter : BaseVariableDefinitionElement<int>
    {
        public DefinitionCounter(string properties,byte[] elementBytes)
        {
            ElementCode = ElementCodeTypes.C;
            ElementBytes = elementBytes;
            parse(properties);
        }

        private void parse(string properties)
        {
            try
            {
                var splittedProperties = properties.Split(',');
                ElementNumber = int.Parse(splittedProperties[0]);
                // The cast does not check the range, so numbers outside 0 to 2 give unnamed
                // CounterTypes values.
                CounterType = (CounterTypes) int.Parse(splittedProperties[1]);
                InitialValue = int.Parse(splittedProperties[2]);
                Step = int.Parse(splittedProperties[3]);
                Frequency = int.Parse(splittedProperties[4]);
                NumberOfDigits = int.Parse(splittedProperties[5]);

            }
            catch (Exception e)
            {
                throw new LabelException("Error parsing a counter element", e);
            }
        }

        public override byte[] AssembleString()
        {
            // Builds one zero per digit; for example NumberOfDigits 4 gives "{0:0000}" and turns 7
            // into "0007", and 0 digits gives "{0:}", which prints the number unpadded.
            var formatstring = "{0:";
            for (int i = 0; i < NumberOfDigits; i++)
            {
                formatstring += "0";
            }
            formatstring += "}";

            
            
           
            
            
            var content = new StringBuilder(100);
            // For example element 1, type 2, initial 7, step 1, frequency 1 and 4 digits give
            // "C,1,2,0007,1,1,4". A value wider than the digits is not cut: 12345 with 4 digits
            // prints all five digits.
            content.Append("C,").Append(ElementNumber).Append(",").Append((int)CounterType).Append(",").Append(string.Format(formatstring, InitialValue)).Append(",").Append(Step).Append(",").Append(Frequency).Append(",").Append(NumberOfDigits);
            var csvdatastring = Encoding.UTF8.GetBytes(content.ToString());
            ElementBytes = csvdatastring;
            return csvdatastring;
        }

        public CounterTypes CounterType { get; set; }

        public int InitialValue { get; set; }

        public int Step { get; set; }

        public int Frequency { get; set; }

        public int NumberOfDigits { get; set; }
        private string promptText { get; set; }

        public override int VariableContent { get { return InitialValue; } set { InitialValue = value; } }

        public override string VariablePrompt
        {
            get { return promptText; }
            set { promptText = value; }
        }
    }
}
