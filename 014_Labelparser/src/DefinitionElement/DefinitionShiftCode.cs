/*
 * Parses a shift code definition into a list of weekday shift entries. The raw element bytes are
 * kept with a semicolon appended. The constructor stores those bytes, sets the element code to K,
 * then parses the comma-separated properties. The first field is the element number, followed by
 * groups of four fields: day, shift data, start minutes and end minutes. AssembleString returns
 * the stored bytes and does not rebuild them from the parsed entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionShiftCode : BaseDefinitionElement
    {
        /// <summary>
        /// Holds the entry being filled during parsing and is set back to null once the loop
        /// finishes.
        /// </summary>
        private Weekday aWeekday;

        /// <summary>
        /// One entry per four-field group, in input order.
        /// </summary>
        public List<Weekday> Weekdays = new List<Weekday>();

        public DefinitionShiftCode(string properties,byte[] elementBytes)
        {
            var bytes = new List<byte>();
            bytes.AddRange(elementBytes);
            // The stored bytes end with a semicolon, which AssembleString returns as-is.
            bytes.Add((byte)';');
            ElementBytes = bytes.ToArray();
            ElementCode = ElementCodeTypes.K;
            ParseProperties(properties);
        }

        private void ParseProperties(string properties)
        {
            try
            {
            var parts = properties.Split(',');
            ElementNumber = int.Parse(parts[0]);

            // Each pass consumes four fields (three manual increments plus the loop's own), so
            // "3,2,A1,390,870" gives ElementNumber 3 and one entry: Monday, "A1", 390, 870.
            for (int counter = parts.Count() - 1, i = 1; i <= counter; i++)
            {
                aWeekday = new Weekday();

                var int32 = int.Parse(parts[i]);
                // The enum cast keeps any integer, including values outside 0 to 7.
                aWeekday.Day = (Weekdays)int32;
                i++;
                // If a trailing group has fewer than four fields, indexing past the end throws
                // here or below, and the catch rewraps it.
                aWeekday.ShiftData = parts[i];
                i++;
                aWeekday.ShiftStartInMinutes = int.Parse(parts[i]);
                i++;
                aWeekday.ShiftEndInMinutes = int.Parse(parts[i]);

                Weekdays.Add(aWeekday);
            }

            aWeekday = null;
            }
            catch (Exception exce)
            {
                // Every failure is rethrown as LabelException with the original as inner
                // exception, including a ShiftData value longer than 4 characters and a null
                // properties string.
                throw new LabelException("Error while parsing a shiftcode element: " + properties + " - see inner exception for more details", exce);
            }
        }

        public override byte[] AssembleString()
        {
            return ElementBytes;
        }

    }
}
