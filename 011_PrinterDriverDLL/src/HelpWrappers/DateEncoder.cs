/*
 * Default date-encoder behavior. The limits are 999 and -999, support for substitution rules,
 * advanced time and text is on, and every other capability flag is false. The conversion methods
 * return null or true until a subclass overrides them. GetCalendarweek is the only member with its
 * own computation.
 */
using System;
using System.Collections;
using System.Globalization;
using PrinterDriverDLL.DataSources;
using PrinterDriverDLL.DataSources.Sources.Helpers;

namespace PrinterDriverDLL.HelpWrappers
{
    public class DateEncoder
    {
        public virtual int MaxAdvantage => 999;

        public virtual int MinAdvantage => -999;

        public virtual bool SupportsSubstitionRules { get; } = true;

        public virtual bool SupportsAdvancedTime { get; } = true;

        public virtual bool SupportsText { get; } = true;

        public virtual bool SupportsAM_PM { get; }

        public virtual bool Supports12HourFormat { get; }

        public virtual bool SupportsAdvancedDays { get; }

        public virtual bool SupportsAdvancedMonths { get; }

        public virtual bool SupportsAdvancedYears { get; }

        public virtual ArrayList GetAvailableDateFields()
        {
            return null;
        }

        public virtual bool CheckFieldsToExpression(ArrayList oDateFields)
        {
            return true;
        }

        public virtual string ConvertFieldsToExpression(ArrayList oDateFields)
        {
            return null;
        }

        public virtual string GetFieldPreview(DateFieldProxy oField, DateTimeSource obj)
        {
            return null;
        }

        public virtual ArrayList GetTemplateFields()
        {
            return null;
        }

        public virtual string GetDateValue(string sFormating, DateTimeSource obj)
        {
            return null;
        }

        public virtual ArrayList ConvertToDateFieldList(string sExpression)
        {
            return null;
        }

        public virtual string GetPrinterSequence(string sDateField, DateTimeSource oDateTime, bool upperCase = false, BarcodeProxy oBarcode = null, bool bAddValue = true)
        {
            return null;
        }

        /// <summary>
        /// Counts weeks from Monday, and week 1 is the first week with at least four days of the
        /// new year, using the current culture's calendar. Unlike ISO 8601, GetWeekOfYear keeps
        /// late-December days in the old year, so a date that ISO puts in week 1 can return 53.
        /// </summary>
        public static int GetCalendarweek(DateTime datetime)
        {
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(datetime, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }
    }
}
