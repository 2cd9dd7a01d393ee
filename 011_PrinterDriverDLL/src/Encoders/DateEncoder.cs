/*
 * Base class for date encoders. Each virtual member returns a neutral default: null for lists and
 * strings, true for the field check, limits of -999 and 999, and fixed capability flags. A
 * printer-specific encoder overrides these to build date expressions, previews and printer
 * sequences from DateTimeSource data. Only the static GetCalendarweek has real logic.
 */
using System;
using System.Collections;
using System.Globalization;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.Sources.Helpers;
using PrinterDriverDLL.DataSources.ViewLayer;
using Logger = Tortalin.Common.Logging.Logger;

namespace PrinterDriverDLL.Encoders
{
    public class DateEncoder 
    {
        /// <summary>
        /// Flags without an initializer are get-only and stay false unless an override supplies a
        /// value; the three flags further down default to true.
        /// </summary>
        public virtual bool SupportsAM_PM { get; }
        public virtual int MaxAdvantage { get { return 999; } }
        public virtual int MinAdvantage { get { return -999; } }
        public virtual bool Supports12HourFormat { get; }
        public virtual bool SupportsAdvancedDays { get; }
        public virtual bool SupportsAdvancedMonths { get; }
        public virtual bool SupportsAdvancedYears { get; }
        public virtual bool SupportsSubstitionRules { get; } = true;
        public virtual bool SupportsAdvancedTime { get; } = true;
        public virtual bool SupportsText { get; } = true;

        public virtual ArrayList GetAvailableDateFields()
        {
            // Every list and string default returns null, so an encoder that does not override
            // these gives callers null rather than an empty result.
            return null;
        }
		public virtual bool CheckFieldsToExpression(ArrayList oDateFields)
        {
			// Accepts any field list unless overridden.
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
        public virtual string GetPrinterSequence(string sDateField, DateTimeSource oDateTime, bool upperCase = false,
            BarcodeProxy oBarcode = null, bool bAddValue = true)
        {
            return null;
        }
        public static int GetCalendarweek(DateTime datetime)
        {
            // Weeks start on Monday, and week 1 is the first week with at least four days in the
            // year. Days before it get the previous year's last week number, e.g. a Friday 1
            // January gets 52 or 53.
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(datetime, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

    }
}
