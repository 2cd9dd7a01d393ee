/*
 * Models a date element of code F whose value comes from the host and can be edited by an operator
 * through VariableContent. The properties string supplies the element number, table number and
 * separator. The data string holds the printing options before its first semicolon and
 * "title,day,month,year" after it. The two-digit year is stored with 2000 added and is reduced by
 * 2000 again when AssembleString rebuilds the element text. PrintingOptions must be non-null
 * before AssembleString is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Labelparser.DefinitionElement
{
    /// <summary>
    /// This class represents a dateelement of type F ( Transfer date from host with calendar) - these are
    /// date values from a host via the datacommunications
    /// </summary>
    public sealed class DefinitionVariableDateCalendar : BaseVariableDefinitionElement<DateTime>
    {
        private int tableNumber;
        /// <summary>
        /// Gets/sets the table number to print the printing options from when MERLIN prints the date
        /// </summary>
        public int TableNumber
        {
            get { return tableNumber; }
            set { tableNumber = value; }
        }
        private string seperator;
        /// <summary>
        /// Gets/sets the charactes to insert between year/month and day.
        /// </summary>
        public string Seperator
        {
            get { return seperator; }
            set { seperator = value; }
        }
        #region PrintingOptions

        private List<string> printingOptions;
        /// <summary>
        /// Gets/sets a list of printing options
        /// </summary>
        public List<string> PrintingOptions
        {
            get { return printingOptions; }
            set { printingOptions = value; }
        }
        #endregion
        private string title;
        /// <summary>
        /// Gets/sets the title of the element, this will be shown to the operator upon entering data
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// Holds the year already shifted by 2000, so year 24 from the printer is held as 2024.
        /// </summary>
        private DateTime variableDate;
        /// <summary>
        /// True while the date stands for a zero month or day read by parse; a date set later clears it.
        /// </summary>
        private bool zeroDate;
        /// <summary>
        /// Gets/sets the default date of this element
        /// </summary>
        public DateTime VariableDate
        {
            get { return variableDate; }
            set { variableDate = value; zeroDate = false; }
        }
        #region INavigatableDataType Members
        /// <summary>
        /// Maps straight onto VariableDate, so a date entered by the operator is what
        /// AssembleString writes out.
        /// </summary>
        public override DateTime VariableContent
        {
            get
            {
                return this.VariableDate;
            }
            set
            {
                VariableDate = value;
            }
        }
        public override string VariablePrompt
        {
            get
            {
                return Title;
            }
            set
            {
                Title = value;
            }
        }
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Constructs a new DefinitionVariableDateCalendar
        /// </summary>
        /// <param name="properties"> A comma separeted string with three parts, elementnumber, tablenumber, seperator</param>
        /// <param name="data">A semi-colon separeted string with two parts, Printingoptions, title-date - where title is the title of the element and date is the default-date of the element.
        /// The title is seperated from the date by a comma.</param>
        /// <param name="elementBytes">the raw element of this dateelement in its current form</param>
        public DefinitionVariableDateCalendar(string properties, string data, byte[] elementBytes, Label parentLabel)
        {
            this.ParentLabel = parentLabel;
            ElementCode = ElementCodeTypes.F;
            this.ElementBytes = elementBytes;
            //parse the properties.
            parse(properties, data);
            //split the receive string data.
            if (!string.IsNullOrEmpty(data))
            {
                this.printingOptions = new List<string>();
                // Only the part before the first semicolon is used, so data "1,2;Best
                // before,15,6,24" gives the options "1" and "2".
                var printingOptions = data.Split(';').ElementAt(0).Split(',');
                for (int i = 0; i < printingOptions.Count(); i++)
                {
                    this.printingOptions.Add(printingOptions[i]);
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Parses the given properties, throws LabelException when the given properties are not formatted as expected.
        /// </summary>
        /// <param name="properties">The comma separated string containing the properties of this datecalendar element</param>
        /// <param name="data">The string containing titles and such</param>
        private void parse(string properties, string data)
        {
            try
            {
                // Indexes 1 to 4 are skipped, and index 5 (table number) and index 6 (separator)
                // require at least seven fields.
                var splitProperties = properties.Split(',');
                this.ElementNumber = Int32.Parse(splitProperties[0]);
                this.TableNumber = Int32.Parse(splitProperties[5]);
                this.Seperator = splitProperties[6];
                // The second semicolon part supplies title, day, month and year in that order;
                // "Best before,15,6,24" gives day 15, month 6 and year 24.
                var dataSplit = data.Split(';').ElementAt(1).Split(',');
                this.Title = dataSplit[0];
                var year = Int32.Parse(dataSplit[3]);
                var month = Int32.Parse(dataSplit[2]);
                var day = Int32.Parse(dataSplit[1]);
                // A zero month or day gives the default DateTime (1 January of year 1) moved on
                // to 1 January 2001; a year of 0 means 2000.
                if (month == 0 || day == 0) this.VariableDate = default(DateTime).AddYears(2000);
                else this.VariableDate = new DateTime(year + 2000, month, day);
                zeroDate = month == 0 || day == 0;
                // The 2000 added here is subtracted again in buildValue.
            }
            catch (Exception ex)
            {
                // Wraps every parse failure, including a data string without a semicolon or with
                // too few title/date fields.
                throw new LabelException("Error while parsing a variable datelement ( calender ) Data : " + data + " - see inner excpetion for more details:", ex);
            }
        }
        /// <summary>
        /// Assembles the defined fields of the element into string usable to MERLIN, when assemebling
        /// RawElementBytes is changed to the new data reflecting the fields in this element.
        /// </summary>
        /// <returns>An array of raw bytes to be send to MERLIN</returns>
        public override byte[] AssembleString()
        {
            StringBuilder sb = new StringBuilder(100);
            // The day, month, year and hour fields are always written as zeros, so element 7 with
            // table 3 and "/" starts as "F,7,0,0,0,0,3,/;".
            sb.Append("F,") //elementcode
                .Append(ElementNumber).Append(",0,0,0,0,") //elementnumber
                .Append(TableNumber).Append(",") //Tablenumber
                .Append(Seperator).Append(";"); //Seperator
            // Index of the last option; the loop ends the list with ";" and separates the other
            // entries with ",", comparing them by position.
            int pocount =PrintingOptions.Count - 1;
            for (int i = 0; i <= pocount; i++)
            {
                string printingOption = PrintingOptions[i];
                if (i == pocount)
                    sb.Append(printingOption).Append(";");
                else 
                    sb.Append(printingOption).Append(",");
            }
            // Appends the title, then the date in the day,month,year order that parse reads.
            sb.Append(Title).Append(",")
                .Append(buildValue(VariableDate)); //reconstitute the complete string.
            byte[] elementBytes = Encoding.UTF8.GetBytes(sb.ToString());
            // The rebuilt bytes replace ElementBytes, so later readers see the edited date.
            this.ElementBytes = elementBytes;
            return elementBytes;
        }
        /// <summary>
        /// Builds the printable string.
        /// </summary>
        /// <param name="value">the date to be built to a readable string</param>
        /// <returns>the built string.</returns>
        private string buildValue(DateTime value)
        {
            // 15 June 2024 becomes "15,6,24", without zero padding; a zero date read by parse
            // and not changed since is written back as "0,0,0".
            if (zeroDate) return "0,0,0";
            return value.Day + "," + value.Month + "," + (value.Year - 2000);
        }
        #endregion
    }
}
