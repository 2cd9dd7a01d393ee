/*
 * Counter element of code C. The constructor parses six comma-separated integers: element number,
 * type, initial value, step, frequency and digit count. AssembleString writes them back as "C,..."
 * with the initial value zero-padded to NumberOfDigits. VariableContent edits the initial value.
 */
using System;
using System.Text;

namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public sealed class DefinitionCounter : BaseVariableDefinitionElement<int>
    {
        public DefinitionCounter(string properties, byte[] elementBytes)
        {
            ElementCode = ElementCodeTypes.C;
            ElementBytes = elementBytes;
            parse(properties);
        }

        private void parse(string properties)
        {
            try
            {
                string[] splittedProperties = properties.Split(',');
                ElementNumber = int.Parse(splittedProperties[0]);
                // The cast accepts any integer, even one that has no CounterTypes name.
                CounterType = (CounterTypes)int.Parse(splittedProperties[1]);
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
            string format = "";
            // Builds a pattern of NumberOfDigits zeros. With 5 digits the format is "{0:00000}",
            // so 42 becomes "00042". A longer value is not cut: 123456 stays "123456".
            for(int i=0;i<NumberOfDigits;i++)
            {
                format += "0";
            }

            format = "{0:" + format + "}";

            StringBuilder builder = new StringBuilder(100);
            // The type is written as its integer value, matching how parse reads it.
            builder.Append("C").Append(",").Append(ElementNumber).Append(",").Append((int)CounterType).Append(",").Append(String.Format(format, InitialValue)).Append(",").Append(Step).Append(",").Append(Frequency).Append(",").Append(NumberOfDigits);
            var array = Encoding.UTF8.GetBytes(builder.ToString());
            ElementBytes = array;
            return array;
        }

        #region Properties
        public CounterTypes CounterType { get; set; }
        public int InitialValue { get; set; }
        public int Step { get; set; }
        public int Frequency { get; set; }
        public int NumberOfDigits { get; set; }

        private string promptText { get; set; }

        public override int VariableContent { get { return InitialValue; } set { InitialValue = value; } }

        /// <summary>
        /// Kept only in memory; parse and AssembleString ignore it.
        /// </summary>
        public override string VariablePrompt { get { return promptText; } set { promptText = value; } }
        #endregion
    }
}
