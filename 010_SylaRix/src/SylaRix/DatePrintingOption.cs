using System.Collections.Generic;

namespace SylaRix
{
    public struct DatePrintingOption
    {
        /// <summary>
        /// Date code
        /// </summary>
        public DateCode DateCode;

        /// <summary>
        /// Some date elements have a text table for printing
        /// </summary>
        public string Value;

        /// <summary>
        /// Date table
        /// </summary>
        public List<string> DateTable;
    }
}
