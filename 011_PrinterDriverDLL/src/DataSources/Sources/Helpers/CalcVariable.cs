/*
 * A name and value pair that CalcExecuter searches for by exact, case-sensitive Name, swapping the
 * token for Value; ToString shows it as Name<<Value>>.
 */
namespace PrinterDriverDLL.DataSources.Sources.Helpers
{
    public class CalcVariable
    {
        public CalcVariable()
        {
            Value = string.Empty;
            Name = string.Empty;
        }

        public CalcVariable(string Name, string Value)
        {
            this.Name = Name;
            this.Value = Value;
        }

        public string Name { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Name + "<<" + Value + ">>";
        }
    }
}
