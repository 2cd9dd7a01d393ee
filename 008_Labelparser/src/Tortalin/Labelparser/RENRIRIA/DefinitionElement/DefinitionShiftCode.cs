/*
 * Shift-code element of code K. The constructor stores the raw bytes with a ';' appended, then
 * parses the element number followed by groups of four fields. Each group becomes a Weekday with
 * day, shift text, start minutes and end minutes. AssembleString returns those stored bytes, so
 * changes to Weekdays are not written out.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public sealed class DefinitionShiftCode : BaseDefinitionElement
    {
       
        /// <summary>
        /// Scratch object for the group being parsed; set back to null once parsing ends.
        /// </summary>
        private Weekday aWeekday;
        public List<Weekday> Weekdays = new List<Weekday>();
        
        public DefinitionShiftCode(string properties, byte[] elementBytes)
        {
            List<byte> lst = new List<byte>();
            lst.AddRange(elementBytes);
            lst.Add((byte)';');
            ElementBytes = lst.ToArray();
            ElementCode = ElementCodeTypes.K;
            ParseProperties(properties);
        }

        private void ParseProperties(string properties)
        {
            try
            {
                string[] splittedProperties = properties.Split(',');
                ElementNumber = int.Parse(splittedProperties[0]);
                // Each pass consumes four fields by advancing i inside the body. For example,
                // "1,2,AB,360,840" yields one entry with day 2, shift "AB", start 360 and end 840.
                // An incomplete trailing group, or shift text longer than 4 characters, throws and
                // is wrapped in LabelException.
                for (int i = 1, n = splittedProperties.Count() - 1; i <= n; i++)
                {
                    aWeekday = new Weekday();
                    int day = int.Parse(splittedProperties[i]);
                    aWeekday.Day=(Weekdays)day;
                    i++;
                    aWeekday.ShiftData = splittedProperties[i];
                    i++;
                    aWeekday.ShiftStartInMinutes = int.Parse(splittedProperties[i]);
                    i++;
                    aWeekday.ShiftEndInMinutes = int.Parse(splittedProperties[i]);
                    Weekdays.Add(aWeekday);
                }
                aWeekday = null;
            }
            catch (Exception e)
            {
                throw new LabelException("Error while parsing a shiftcode element: " + properties, e);
            }
        }

        public override byte[] AssembleString()
        {
            return ElementBytes;
        }
    }
}
