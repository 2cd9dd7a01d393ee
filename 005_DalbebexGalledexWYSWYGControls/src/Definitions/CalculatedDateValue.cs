/*
 * Holds a value string together with an array of extra property tokens; both are set once in the
 * constructor and are read-only afterwards.
 */
namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    public class CalculatedDateValue
    {
        public CalculatedDateValue(string[] extraProperties, string value)
        {
            ExtraProperties = extraProperties;
            Value = value;
        }

        public string[] ExtraProperties { get; }

        public string Value { get; }
    }
}
