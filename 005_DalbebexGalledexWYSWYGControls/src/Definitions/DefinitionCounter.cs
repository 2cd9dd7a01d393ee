/*
 * Counter definition built from comma-separated properties. Each GetValue call returns the
 * formatted current value and then advances it by Step. It wraps back to InitialValue once the
 * next value would reach Frequency, so the counter's state persists across calls on the same
 * instance.
 */
using System;

namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    public class DefinitionCounter : DefinitionBase
    {
        /// <summary>
        /// Positions of tokens in the properties string. At least six tokens are required, and each
        /// must parse as an int, or the constructor throws.
        /// </summary>
        private enum CounterElementProperties
        {
            CounterNumber = 0,
            Type = 1,
            InitialValue = 2,
            Step = 3,
            Frequency = 4,
            DigitsNumber = 5
        }

        public DefinitionCounter(LabelViewer parent, string properties, string data, string content, byte[] contentArray)
        {
            Content = content;
            ContentArray = contentArray;
            ElementCodeType = Enumerations.ElementCodeTypes.C;
            Parent = parent;

            var propertyTokens = properties.Split(',');
            var numberOfCounter = int.Parse(propertyTokens[(int)CounterElementProperties.CounterNumber]);
            var type = int.Parse(propertyTokens[(int)CounterElementProperties.Type]);
            var initialValue = int.Parse(propertyTokens[(int)CounterElementProperties.InitialValue]);
            var step = int.Parse(propertyTokens[(int)CounterElementProperties.Step]);
            var frequency = int.Parse(propertyTokens[(int)CounterElementProperties.Frequency]);
            var digitsNumber = int.Parse(propertyTokens[(int)CounterElementProperties.DigitsNumber]);

            Number = numberOfCounter;
            Type = type;
            InitialValue = initialValue;
            CurrentValue = initialValue;
            Step = step;
            Frequency = frequency;
            // Type selects the format. Type 0 right-aligns the value in a field digitsNumber wide,
            // padding with spaces. Type 2 zero-pads it to digitsNumber digits. Any other type
            // prints it plainly. For value 7 with 3 digits, type 0 gives "  7" and type 2 gives
            // "007".
            switch (type)
            {
                case 0:
                    Format = "{0," + digitsNumber + "}";
                    break;

                case 1:
                    Format = "{0}";
                    break;

                case 2:
                    Format = "{0:D" + digitsNumber + "}";
                    break;

                default:
                    Format = "{0}";
                    break;
            }
        }

        /// <summary>
        /// Mutable between calls; it starts at InitialValue, so the first GetValue returns
        /// InitialValue.
        /// </summary>
        public int CurrentValue { get; private set; }

        public int Frequency { get; }

        public int InitialValue { get; }

        public int Step { get; }

        public int Type { get; }

        public override string GetValue()
        {
            return GetValue(null);
        }

        public override string GetValue(string[] extraProperties)
        {
            // The value is formatted before it advances, so the caller receives the value from
            // before the step.
            var currentValue = string.Format(Format, CurrentValue);

            // The check uses >=, so Frequency itself is never produced. With initial 1, step 1 and
            // frequency 4, successive calls return 1, 2, 3, then 1 again.
            var newValue = CurrentValue + Step >= Frequency ? InitialValue : CurrentValue + Step;
            CurrentValue = newValue;
            return currentValue;
        }
    }
}
