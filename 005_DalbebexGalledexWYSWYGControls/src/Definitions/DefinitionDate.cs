/*
 * Reads a date field line into its number, its day, month and year offsets, its separator and its
 * printing options, and for F lines an optional fixed date. GetValue starts from the fixed date,
 * or from the current time at each call, moves it by the offsets and formats every option through
 * FormatOption.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    /// <summary>
    /// Date definitions D (one-day batch), H (seven-day batch) and F (calendar date). The text is
    /// the date, moved by the day, month and year offsets, written by the printing options
    /// ("D:2,M:2,A:4") and joined by the separator. F carries its own date after the options
    /// ("options;title,day,month,year"); a year of 0 means today.
    /// </summary>
    public class DefinitionDate : DefinitionBase
    {
        /// <summary>
        /// Token positions in the properties line: tokens 4 and 5 are not read, and a line with
        /// fewer than seven tokens throws IndexOutOfRangeException at the Separator read.
        /// </summary>
        private enum DateElementProperties
        {
            DateNumber = 0,
            AddDays = 1,
            AddMonths = 2,
            AddYears = 3,
            Separator = 6
        }

        public DefinitionDate(LabelViewer parent, Enumerations.ElementCodeTypes header, string properties, string data, string content, byte[] contentArray)
        {
            Content = content;
            ContentArray = contentArray;
            ElementCodeType = header;
            Parent = parent;

            var propertyTokens = properties.Split(',');
            Number = int.Parse(propertyTokens[(int)DateElementProperties.DateNumber]);
            AddDays = int.Parse(propertyTokens[(int)DateElementProperties.AddDays]);
            AddMonths = int.Parse(propertyTokens[(int)DateElementProperties.AddMonths]);
            AddYears = int.Parse(propertyTokens[(int)DateElementProperties.AddYears]);
            Separator = propertyTokens[(int)DateElementProperties.Separator];

            // The text before the first semicolon is the option list, and the second part is read
            // only for F lines.
            var dataTokens = data.Split(';');
            PrintingOptions = dataTokens[0].Split(',');
            if (header == Enumerations.ElementCodeTypes.F && dataTokens.Length > 1)
            {
                var dateTokens = dataTokens[1].Split(',');
                // The date tokens are title, day, month and year, so index 1 is the day; a year of
                // 0 or less leaves FixedDate null, and an impossible day or month makes the
                // DateTime constructor throw.
                var year = int.Parse(dateTokens[3]);
                if (year > 0)
                    FixedDate = new DateTime(year, int.Parse(dateTokens[2]), int.Parse(dateTokens[1]));
            }
        }

        public int AddDays { get; }

        public int AddMonths { get; }

        public int AddYears { get; }

        public DateTime? FixedDate { get; }

        public string[] PrintingOptions { get; }

        public string Separator { get; }

        public override string GetValue()
        {
            return GetValue(null);
        }

        public override string GetValue(string[] extraProperties)
        {
            // Days are added first, then months, then years; a one-month step from the 31st into a
            // shorter month lands on that month's last day.
            var date = (FixedDate ?? DateTime.Now).AddDays(AddDays).AddMonths(AddMonths).AddYears(AddYears);
            // Example: options D:2, M:2 and A:4 with separator "." on the fifth of March give
            // "05.03." and the four-digit year; an unknown option yields null and is dropped, so
            // it leaves no doubled separator.
            return string.Join(Separator, PrintingOptions.Select(option => FormatOption(date, option)).Where(text => text != null));
        }

        private string FormatOption(DateTime date, string option)
        {
            switch (option)
            {
                case "D:1": return date.Day.ToString(CultureInfo.InvariantCulture);
                case "D:2": return date.ToString("dd", DefaultCulture);
                case "M:1": return date.Month.ToString(CultureInfo.InvariantCulture);
                case "M:2": return date.ToString("MM", DefaultCulture);
                case "M:3": return date.ToString("MMM", DefaultCulture);
                case "M:4": return date.ToString("MMMM", DefaultCulture);
                // The last digit of the year only.
                case "A:1": return (date.Year % 10).ToString(CultureInfo.InvariantCulture);
                case "A:2": return date.ToString("yy", DefaultCulture);
                case "A:4": return date.ToString("yyyy", DefaultCulture);
                // Day of the year padded to three digits, so day 32 gives "032".
                case "J:3": return date.DayOfYear.ToString("000", CultureInfo.InvariantCulture);
                case "W:1": return WeekOfYear(date).ToString(CultureInfo.InvariantCulture);
                case "W:2": return WeekOfYear(date).ToString("00", CultureInfo.InvariantCulture);
                default: return null;
            }
        }

        private int WeekOfYear(DateTime date)
        {
            // Week 1 is the first week with at least four days in the new year, and weeks start on
            // Monday.
            return DefaultCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }
    }
}
