/*
 * Calendar date element of code F whose date can be edited. Data has the form
 * "options;title,day,month,year": the options before ';' go into PrintingOptions, and the part
 * after it gives the prompt title and a fixed date. The properties hold the same seven date fields
 * as the batch elements. AssembleString rebuilds properties, options, title and date into new
 * ElementBytes, and buildValue with currentDate writes a clock-taken date back as zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public sealed class DefinitionVariableDateCalendar : BaseVariableDefinitionElement<DateTime>
    {
        

        public DefinitionVariableDateCalendar(string properties, string data, byte[] elementBytes, Label parentLabel)
        {
            ParentLabel = parentLabel;
            ElementCode = ElementCodeTypes.F;
            ElementBytes = elementBytes;
            // parse runs first and already reads the part after ';' in data, so data without ';'
            // fails there as LabelException.
            parse(properties, data);
            if (!string.IsNullOrEmpty(data))
            {
                PrintingOptions = new List<string>();
                // Only the text before the first ';' holds options. For example,
                // "1,2;Date,5,3,2031" gives the options "1" and "2".
                var printingOptionsData = data.Split(';').ElementAt(0).Split(',');
                for (int i = 0, n = printingOptionsData.Count(); i < n; i++)
                    PrintingOptions.Add(printingOptionsData[i]);
            }
        }

        private void parse(string properties, string data)
        {
            try
            {
                string[] splittedProperties = properties.Split(',');
                // The part after the first ';' holds title, day, month and year in that order, so
                // the title cannot contain a comma.
                string[] splittedInfo = data.Split(';').ElementAt(1).Split(',');
                Title = splittedInfo[0];

                ElementNumber = int.Parse(splittedProperties[0]);
               
                AddDays = int.Parse(splittedProperties[1]);
                AddMonths = int.Parse(splittedProperties[2]);
                AddYears = int.Parse(splittedProperties[3]);
                OffsetTime = int.Parse(splittedProperties[4]);
                TableNumber = int.Parse(splittedProperties[5]);
                Seperator = splittedProperties[6];

                int year = int.Parse(splittedInfo[3]);
                int month = int.Parse(splittedInfo[2]);
                int day = int.Parse(splittedInfo[1]);
                // A year of zero or less means no fixed date, so the current local date and time
                // are used and kept for AssembleString. An impossible day or month throws and is
                // wrapped in LabelException.
                VariableDate = year > 0 ? new DateTime(year, month, day) : DateTime.Now;
                if (year <= 0) currentDate = VariableDate;

            }
            catch (Exception e)
            {
                throw new LabelException("Error while parsing a variable datelement ( calender ) Data : " + data,e );
            }
        }


        public override byte[] AssembleString()
        {
            StringBuilder builder = new StringBuilder(100);
            builder.Append("F").Append(",").Append(ElementNumber).Append(",").Append(AddDays).Append(",").Append(AddMonths).Append(",").Append(AddYears).Append(",").Append(OffsetTime).Append(",").Append(TableNumber).Append(",").Append(Seperator).Append(";");
            // Options are separated by ','. The last entry is followed by ';'
            // instead.
            int size = PrintingOptions.Count - 1;
            // After construction PrintingOptions has at least one entry, because splitting always
            // yields one item.
            for (int i = 0; i <= size; i++)
            {
                var option = PrintingOptions[i];
                if (i == size)
                    builder.Append(option).Append(";");
                else
                    builder.Append(option).Append(",");
            }
            // For example, properties "3,0,0,0,0,1,/" with options 1,2, title "Date" and 5 March
            // 2031 give "F,3,0,0,0,0,1,/;1,2;Date,5,3,2031".
            builder.Append(Title).Append(",").Append(buildValue(VariableDate));
            var array = Encoding.UTF8.GetBytes(builder.ToString());
            ElementBytes = array;
            return array;
        }

        /// <summary>
        /// Writes day, month and year without padding. For example day 5, month 3, year 2031 gives
        /// "5,3,2031". The current date that parse took for a year of zero, unchanged, gives "0,0,0".
        /// </summary>
        private String buildValue(DateTime value)
        {
            // When parse found a fixed year, currentDate is null, the comparison is false, and the
            // real date is written.
            if (value == currentDate) return "0,0,0";
            String format = value.Day + "," + value.Month + "," + value.Year;
            return format;
        }

        #region Properties
        public int TableNumber { get; set; }
        public string Seperator { get; set; }
        public int AddMonths { get; set; }
        public int AddYears { get; set; }
        public int OffsetTime { get; set; }
        public int AddDays { get; set; }
        public List<string> PrintingOptions { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Set only when parse fell back to the clock. It is compared including time of day, so a
        /// date set later to the same day but a different time is written out in full.
        /// </summary>
        private DateTime? currentDate;

        public DateTime VariableDate { get;set; }
        public override DateTime VariableContent { get { return VariableDate; } set { VariableDate = value; } }
        public override string VariablePrompt { get { return Title; } set { Title = value; } }
        #endregion
    }
}
