/*
 * One shift entry of a shift-code element: day, shift text of at most four characters, and start
 * and end as minute counts.
 */
using System;

namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public sealed class Weekday
    {
        private String shiftdata;

        public Weekdays Day { get; set; }
        public String ShiftData
        {
            get
            {
                return shiftdata;
            }
            set
            {
                // Counts characters, so "ABCD" passes and "ABCDE" throws LabelException.
                if (value.Length > 4)
                    throw new LabelException("The Length of the shift code string (shiftdata) dont allow more than 4 characters");
                shiftdata = value;
            }
        }
        public int ShiftStartInMinutes { get; set; }
        public int ShiftEndInMinutes { get; set; }
    }
}
