/*
 * Shift-code definition. The constructor reads a code number followed by repeating groups of four
 * tokens: week day, shift text, start minute and end minute. GetValue returns the text of the
 * shift that covers the current time of day. Entries with week day 0 are checked first, against
 * any day. Day-specific entries are checked only if none of those matches. When nothing matches, a
 * placeholder built from the type code and number is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    public class DefinitionShiftCode : DefinitionBase
    {
        private enum ShiftCodeElementProperties
        {
            ShiftCodeNumber = 0
        }

        /// <summary>
        /// Offsets inside each four-token group; the parsing loop uses the same offsets as
        /// literals.
        /// </summary>
        private enum ShiftCodeElementRepetitiveProperties
        {
            WeekDay = 0,
            ShiftData = 1,
            ShiftStart = 2,
            ShiftEnd = 3
        }

        public DefinitionShiftCode(LabelViewer parent, string properties, string data, string content, byte[] contentArray)
        {
            Content = content;
            ContentArray = contentArray;
            ElementCodeType = Enumerations.ElementCodeTypes.K;
            Parent = parent;

            var propertyTokens = properties.Split(',');
            var number = int.Parse(propertyTokens[(int)ShiftCodeElementProperties.ShiftCodeNumber]);

            // A parse error in any group is swallowed, which keeps the shifts added before it. A
            // trailing group with fewer than four tokens is ignored.
            try
            {
                var shiftsBytes = propertyTokens.Skip(1).ToArray();
                Shifts = new List<ShiftElement>(shiftsBytes.Length / 4);

                var index = 0;
                while (shiftsBytes.Length >= index + 4)
                {
                    Shifts.Add(new ShiftElement(
                        int.Parse(shiftsBytes[index]),
                        shiftsBytes[index + 1],
                        int.Parse(shiftsBytes[index + 2]),
                        int.Parse(shiftsBytes[index + 3])));
                    index = index + 4;
                }
            }
            catch
            {
            }

            Number = number;
            Format = "{0}{1:000}";
        }

        public List<ShiftElement> Shifts { get; }

        public override string GetValue()
        {
            return GetValue(null);
        }

        public override string GetValue(string[] extraProperties)
        {
            ShiftElement shift = null;
            if (Shifts != null && Shifts.Count > 0)
            {
                var now = DateTime.Now;
                // Minutes since midnight, including the fraction. Start and end bounds are
                // inclusive, so a shift from 360 to 840 covers 06:00 up to exactly 14:00:00.
                var time = DateTime.Now - DateTime.Today;
                var totalMinutes = time.TotalMinutes;

                shift = Shifts.FirstOrDefault(s =>
                    s.WeekDay == 0
                    && s.ShiftStart <= totalMinutes
                    && s.ShiftEnd >= totalMinutes);

                if (shift == null)
                {
                    // Day-specific entries count Sunday as 1 through Saturday as 7, because
                    // DayOfWeek counts Sunday as 0.
                    var dayOfWeek = (int)now.DayOfWeek + 1;
                    shift = Shifts.FirstOrDefault(s =>
                        s.WeekDay == dayOfWeek
                        && s.ShiftStart <= totalMinutes
                        && s.ShiftEnd >= totalMinutes);
                }
            }

            // The placeholder uses the "{0}{1:000}" format, giving for example "K005" for number
            // 5.
            var value = shift != null ? shift.ShiftData : string.Format(Format, ElementCodeType, Number);
            return value;
        }
    }
}
