using System;
using System.Collections.Generic;

namespace PrinterDriverDLL.DataSources.Sources
{
    public class DateTimeSource : DataSourceProxy
    {
        public DateTimeSource()
        {
            DateProperties = new List<DatePropertyProxy>();
        }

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

        /// <summary>
        /// Returns the first property with an exactly matching, case-sensitive name, or null if
        /// there is none.
        /// </summary>
        public DatePropertyProxy GetProperty(string propertyName)
        {
            foreach (DatePropertyProxy dpp in DateProperties)
            {
                if (dpp.PropertyName == propertyName)
                {
                    return dpp;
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
