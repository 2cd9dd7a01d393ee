/*
 * Stores all counter settings as strings. The constructor sets start, reset, stop, step and
 * duration to "0", CounterBase to "10" and Base to the ten decimal digits, and TriggerFlag starts
 * at 0.
 */
namespace PrinterDriverDLL.DataSources
{
	public class Counter : DataSourceProxy
	{
		public string CounterBase { get; set; }

		public string Base { get; set; }

		public string StartValue { get; set; }

		public string ResetValue { get; set; }

		public string StopValue { get; set; }

		public string StepValue { get; set; }

		public string Duration { get; set; }

		public int TriggerFlag { get; set; }

		public Counter()
		{
			Duration = "0";
			StepValue = "0";
			StopValue = "0";
			ResetValue = "0";
			StartValue = "0";
			CounterBase = "10";
			Base = "0123456789";
		}

		public override string ToString()
		{
			return "Counter";
		}
	}
}
