/*
 * Editable calendar date definition with code F. The property string holds the element number,
 * day, month and year offsets, time offset, table number and separator. The data string has two
 * parts split by a semicolon: the printing options first, then the title followed by day, month
 * and year of the stored date. AssembleString writes everything back in that layout from the
 * current values, so a changed VariableDate or Title reaches the rebuilt bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionVariableDateCalendar : BaseVariableDefinitionElement<DateTime>
    {
        public DefinitionVariableDateCalendar(string properties, string data, byte[] elementBytes,
            Label parentLabel)
        {
            ParentLabel = parentLabel;
            ElementCode = ElementCodeTypes.F;
            ElementBytes = elementBytes;
            // parse needs both parts of data; data without a semicolon makes ElementAt(1) throw,
            // which surfaces as LabelException.
            parse(properties, data);

            if (!string.IsNullOrEmpty(data))
            {
                PrintingOptions = new List<string>();
                var splittedBracketContent = data.Split(';');
                var printingOptionString = splittedBracketContent.ElementAt(0);
                var options = printingOptionString.Split(',');
                for (int i = 0; i < options.Count(); i++)
                {
                    PrintingOptions.Add(options[i]);
                }
            }
        }

        private void parse(string properties, string data)
        {
            try
            {
                var propertiesAfterComma = properties.Split(',');
                var splittedBracketContent = data.Split(';');
                // The second part reads as title,day,month,year; for example "Exp,0,0,0" gives
                // title "Exp" with a zero year.
                var titleAndDate = splittedBracketContent.ElementAt(1);
                var titleAndDateFields = titleAndDate.Split(',');

                Title = titleAndDateFields[0];

                ElementNumber = int.Parse(propertiesAfterComma[0]);
                AddDays = int.Parse(propertiesAfterComma[1]);
                AddMonths = int.Parse(propertiesAfterComma[2]);
                AddYears = int.Parse(propertiesAfterComma[3]);
                OffsetTime = int.Parse(propertiesAfterComma[4]);
                TableNumber = int.Parse(propertiesAfterComma[5]);
                Seperator = propertiesAfterComma[6];

                var year = int.Parse(titleAndDateFields[3]);
                var month = int.Parse(titleAndDateFields[2]);
                var day = int.Parse(titleAndDateFields[1]);
                // A year above zero builds the date from the fields, and an impossible day or
                // month throws and becomes LabelException. A year of zero or less takes the
                // current date and time, which is kept so that AssembleString can tell it.
                VariableDate = year > 0
                    ? new DateTime(year, month, day)
                    : DateTime.Now;
                if (year <= 0) currentDate = VariableDate;
            }
            catch (Exception e)
            {
                throw new LabelException("Error while parsing a variable datelement ( calender ) Data : " + data, e);
            }
        }


        public override byte[] AssembleString()
        {
            var content = new StringBuilder(100);
            content.Append("F,").Append(ElementNumber).Append(",").Append(AddDays).Append(",").Append(AddMonths).Append(
                ",").Append(AddYears).Append(",").Append(OffsetTime).Append(",")
                   .Append(TableNumber).Append(",").Append(Seperator).Append(";");
            // Options are joined with commas and the last one ends with a semicolon; for example
            // options 1 and 2 give "1,2;".
            var index = PrintingOptions.Count - 1;
            for (var i = 0; i <= index; i++)
                if (i == index)
                    content.Append(PrintingOptions[i]).Append(";");
                else
                    content.Append(PrintingOptions[i]).Append(",");
            content.Append(Title).Append(",").Append(buildValue(VariableDate));
            var csvdatastring = Encoding.UTF8.GetBytes(content.ToString());
            ElementBytes = csvdatastring;
            return csvdatastring;
        }


        /// <summary>
        /// Writes day, month and year in the order parse reads them. A date that was parsed as
        /// "Exp,0,0,0" and not changed since is written back as "0,0,0", so it still means the
        /// current date.
        /// </summary>
        private string buildValue(DateTime value)
        {
            if (value == currentDate) return "0,0,0";
            return value.Day + "," + value.Month + "," + value.Year;
        }

        public int TableNumber { get; set; }

        public string Seperator { get; set; }

        public int AddMonths { get; set; }

        public int AddYears { get; set; }

        public int OffsetTime { get; set; }

        public int AddDays { get; set; }

        public List<string> PrintingOptions { get; set; }
        public string Title { get; set; }

        // The current date taken by parse for a year of zero or less; null for a fixed date.
        private DateTime? currentDate;

        public DateTime VariableDate { get; set; }

        public override DateTime VariableContent
        {
            get { return VariableDate; }
            set { VariableDate = value; }
        }

        public override string VariablePrompt
        {
            get { return Title; }
            set { Title = value; }
        }

       
    }
}
