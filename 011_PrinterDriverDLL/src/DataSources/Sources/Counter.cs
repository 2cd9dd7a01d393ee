namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Counter data source. All values are kept as strings; the default counts in base 10 over the
    /// digits in Base.
    /// </summary>
    public class Counter : PrinterDriverDLL.DataSources.Sources.DataSourceProxy
    {
        public Counter()
        {
            Duration = "0";
            StepValue = "0";
            StopValue = "0";
            ResetValue = "0";
            StartValue = "0";
            // CounterBase and Base are separate fields and need to stay consistent, for example
            // radix 10 with ten digits.
            CounterBase = "10";
            Base = "0123456789";
        }

        public string CounterBase { get; set; }

        public string Base { get; set; }

        public string StartValue { get; set; }

        public string ResetValue { get; set;}

        public string StopValue { get; set; }

        public string StepValue { get; set; }

        public string Duration { get; set; }

        public int TriggerFlag { get; set; }

        public override string ToString()
        {
            return "Counter";
        }
    }
}
