/*
 * Shift code definition. After the element number, the property string holds groups of four
 * fields: weekday, shift code text, start minute and end minute. Each group becomes one Weekday in
 * Weekdays. The stored bytes are a copy of the given bytes with one extra byte appended, and
 * AssembleString returns them unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionShiftCode : BaseDefinitionElement
    {
        public DefinitionShiftCode(string properties, byte[] elementBytes)
        {
            // Copying into a list lets the extra byte be appended without touching the caller's
            // array.
            var tmpElementBytes = new List<byte>();
            tmpElementBytes.AddRange(elementBytes);

            tmpElementBytes.Add(0x3b);
            ElementBytes = tmpElementBytes.ToArray();
            ElementCode = ElementCodeTypes.K;
            ParseProperties(properties);
        }

        private void ParseProperties(string properties)
        {
            try
            {
                var propertyArray = properties.Split(',');
                ElementNumber = int.Parse(propertyArray[0]);
                var length = propertyArray.Count() - 1;
                // Each pass advances i four times, three times inside and once in the loop header.
                // For example "1,0,A,360,840" gives one entry for Every_Day with code "A" from
                // minute 360 to minute 840. A field count after the number that is not a multiple
                // of four runs past the array and becomes LabelException.
                for (var i = 1; i <= length; i++)
                {

                    aWeekday = new Weekday();

                    int weekday = int.Parse(propertyArray[i]);
                    aWeekday.Day = (Weekdays)weekday;
                    i++;
                    aWeekday.ShiftData = propertyArray[i];
                    i++;
                    aWeekday.ShiftStartInMinutes = int.Parse(propertyArray[i]);
                    i++;
                    aWeekday.ShiftEndInMinutes = int.Parse(propertyArray[i]);

                    Weekdays.Add(aWeekday);
                }
                // aWeekday is only scratch storage while parsing and is cleared once all groups
                // are read.
                aWeekday = null;
            }
            catch (Exception e)
            {
                throw new LabelException("Error while parsing a shiftcode element: " + properties, e);
            }
        }

        private Weekday aWeekday;
        public List<Weekday> Weekdays = new List<Weekday>();


        public override byte[] AssembleString()
        {
            return ElementBytes;
        }
    }
}
