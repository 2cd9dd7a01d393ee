/*
 * Holds the settings of a date/time data source: a list of date properties, table number, flags,
 * offsets and an optional nested data source, plus a lookup of date properties by name.
 */
using System;
using System.Collections.Generic;
using PrinterDriverDLL.DataSources.Sources;

namespace PrinterDriverDLL.DataSources
{
	public class DateTimeSource : DataSourceProxy
	{
		public int Number { get; set; }

		public bool HasVariableData { get; set; }

		public DataSourceProxy DataSource { get; set; }

		public List<DatePropertyProxy> DateProperties { get; set; }

		public bool HasSubstitutionRules { get; set; }

		public DateTime CurrentDate { get; set; }

		public bool SevenDayBatch { get; set; }

		public bool TimeOffset { get; set; }

		public int TableNumber { get; set; }

		public int Flags { get; set; }

		public bool DateChangeable { get; set; }

		public string SpecialOffset { get; set; }

		public DateTimeSource()
		{
			DateProperties = new List<DatePropertyProxy>();
		}

		/// <summary>
		/// Scans the list in order with case-sensitive ordinal comparison. If names repeat, the
		/// first match wins; if nothing matches or the list is empty, it returns null, so callers
		/// must check the result.
		/// </summary>
		public DatePropertyProxy GetProperty(string propertyName)
		{
			foreach (DatePropertyProxy dateProperty in DateProperties)
			{
				if (dateProperty.PropertyName == propertyName)
				{
					return dateProperty;
				}
			}

			return null;
		}

		public override string ToString()
		{
			return "DateTime";
		}
	}
}
