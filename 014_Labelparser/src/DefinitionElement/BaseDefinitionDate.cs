/*
 * Models a date element taken from the printer's internal clock. It stores day, month and year
 * shifts, an hour offset, a table number, a separator and a list of printing options. The
 * constructor first splits the data string into printing options and then reads the
 * comma-separated properties. AssembleString hands back the raw bytes it was given, so changing
 * any of these properties never alters the element bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Labelparser.DefinitionElement
{
    /// <summary>
    /// This class represents a datetime from the internal clock, additional to use the internal
    /// clock you can specify an offset of hours or a printer code table to print the time.
    /// </summary>
    public abstract class BaseDefinitionDate : BaseDefinitionElement
    {
        private int addDays;
        /// <summary>
        /// Gets/sets the number of days to add to the date.
        /// </summary>
        public int AddDays
        {
            get { return addDays; }
            set { addDays = value; }
        }
        private int addMonths;
        /// <summary>
        /// Gets/sets the number of months to add to the date, a negative number will subtract the months from the date.
        /// </summary>
        public int AddMonths
        {
            get { return addMonths; }
            set { addMonths = value; }
        }
        private int addYear;
        /// <summary>
        /// Gets/sets the years to add to the date, a negative number will subtract years from the date.
        /// </summary>
        public int AddYear
        {
            get { return addYear; }
            set { addYear = value; }
        }
        private int offsetTime;
        /// <summary>
        /// Gets/sets how many hours the date must be offset from the internal clock, a negative number will subtract Hours from the date.
        /// </summary>
        public int OffsetTime
        {
            get { return offsetTime; }
            set { offsetTime = value; }
        }
        private int tableNumber;
        /// <summary>
        /// Gets/sets the table number to print from the printer.
        /// </summary>
        public int TableNumber
        {
            get { return tableNumber; }
            set { tableNumber = value; }
        }
        private string separator;
        /// <summary>
        /// Gets/sets the characters to insert between day month and year.
        /// </summary>
        public string Separator
        {
            get { return separator; }
            set { separator = value; }
        }
        /// <summary>
        /// Stays null when the data string is null or empty, so readers must check for null before
        /// iterating.
        /// </summary>
        private List<string> printingOptions;
        /// <summary>
        /// Gets/sets the list of printing options.
        /// </summary>
        public List<string> PrintingOptions
        {
            get { return printingOptions; }
            set { printingOptions = value; }
        }
        /// <summary>
        /// Constructs a new Date element
        /// </summary>
        /// <param name="properties">A comma separeted string of elementnumber, days to be added to the date, months to subtract from the date, offset in hours, tablenumber and separator</param>
        /// <param name="data">A semi-colon and comma separeted string of separators to be inserted between the day month and year</param>
        /// <param name="elementBytes">the raw element of this dateelement in its current form</param>
        public BaseDefinitionDate(string properties, string data, byte[] elementBytes)
        {
            // Kept as received; AssembleString returns this same array.
            this.ElementBytes = elementBytes;
            //split the reveived string data.
            if (!string.IsNullOrEmpty(data))
            {
                PrintingOptions = new List<string>();
                // Only commas split the data, so any semicolon stays inside an entry: "a,b;c"
                // gives "a" and "b;c".
                var printingOptions = data.Split(',');
                for (int i = 0; i < printingOptions.Count(); i++)
                {
                    PrintingOptions.Add(printingOptions[i]);
                }
            }
            // Runs after PrintingOptions is filled, so a malformed properties string still fails
            // the whole construction with a LabelException.
            parseProperties(properties);
           
        }
        private void parseProperties(string properties)
        {
            try
            {
                // At least seven comma fields are needed; "3,1,0,0,2,1,/" gives element 3, one
                // added day, no month or year shift, a 2-hour offset, table 1 and separator "/".
                var split = properties.Split(',');
                this.ElementNumber = Int32.Parse(split[0]);
                this.AddDays = Int32.Parse(split[1]);
                this.AddMonths = Int32.Parse(split[2]);
                this.AddYear = Int32.Parse(split[3]);
                this.OffsetTime = Int32.Parse(split[4]);
                this.TableNumber = Int32.Parse(split[5]);
                // Fields after the seventh are ignored, and a separator containing a comma is cut
                // at that comma.
                this.Separator = split[6];
            }
            catch (Exception ex)
            {
                // Every failure is wrapped, including a missing field, a non-numeric or
                // overflowing number and a null properties string.
                throw new LabelException("Error parsing a date element : " + properties +  " - see inner exception for more details", ex);
            }
        }
        /// <summary>
        /// Simply returns the raw element when the element was constructed.
        /// </summary>
        /// <returns></returns>
        public override byte[] AssembleString()
        {
            return this.ElementBytes;
        }

    }
}
