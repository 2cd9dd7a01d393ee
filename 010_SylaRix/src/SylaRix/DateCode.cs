using System.Collections.Generic;
using System.Linq;

namespace SylaRix
{
    /// <summary>
    /// List of available date code for this printer
    /// </summary>
    public enum DateCode : int
    {
        /// <summary>
        /// With leading zeros (dd)
        /// </summary>
        Day = 1,

        /// <summary>
        /// Without leading zeros (d)
        /// </summary>
        Day_WithoutLeadingZero = 2, // 02

        /// <summary>
        /// Week of year, numbering each week from 01 thru 53 based on the time of the print job (k)
        /// </summary>
        WeekOfYear_WithLeadingZeros = 3, // 03

        /// <summary>
        /// Day of week in Monday=1 (... Sunday=7) ISO 8601 standard format (week begins with Monday and first week has four days (w)
        /// </summary>
        DayOfWeek_ISO8601 = 4, // 04

        /// <summary>
        /// With leading zeros (MM)
        /// </summary>
        NumericMonth = 5, // 05

        /// <summary>
        /// Without leading zeros (M)
        /// </summary>
        NumericMonth_WithoutLeadingZero = 6, // 06

        /// <summary>
        /// A character string, for example, JAN-DEC (MMM)
        /// </summary>
        AlphaMonth = 7, // 07

        /// <summary>
        /// The last two digits (yy)
        /// </summary>
        Year_2Digits = 8, // 08

        /// <summary>
        /// The last two digits (y)
        /// </summary>
        Year2Digits_WithtoutLeadingZero = 9, // 09

        /// <summary>
        /// The four-digit year (yyyy)
        /// </summary>
        Year_4Digits = 10, // 10

        /// <summary>
        /// The last digit of the year (v)
        /// </summary>
        LastDigitOfYear = 11, // 11

        /// <summary>
        /// European Julian date, which is the last digit of the year and the 365-day order number, for example October 20 is 7293, 0 = exception for leap years (J)
        /// </summary>
        JulianDate_European = 12, // 12

        /// <summary>
        /// USA Julian date, which is the last two digits of the year and the 365-day order number, for example October 20 is 93293 (one less leading zero for two-digit printouts) (JJ)
        /// </summary>
        JulianDate_USA = 13, // 13

        /// <summary>
        /// The hour, in a 24-hour format, when the print job was executed (hh)
        /// </summary>
        Hours = 14, // 14

        /// <summary>
        /// The minutes when the print job was executed (mm)
        /// </summary>
        Minutes = 15, // 15

        /// <summary>
        /// The seconds when the print job was executed (ss)
        /// </summary>
        Seconds = 16, // 16

        /// <summary>
        /// “#” specifies a user-defined text. Enter the text after the “#” character
        /// </summary>
        Text = 17, // 17

        /// <summary>
        /// Week of year, numbering each week from 1 thru 53, based on the time of the print job.
        /// </summary>
        WeekOfYear_WithoutLeadingZero = 18, // 18

        /// <summary>
        /// Day of week, Sunday = 1 (... Saturday = 7)
        /// </summary>
        DayOfWeek_Sunday1 = 19, // 19

        /// <summary>
        /// Week of year (Sunday is first day of week. The first week has 1 day)
        /// </summary>
        WeekOfYear_USA = 20, // 20

        /// <summary>
        /// Week of yeas (Sunday is first day of week, therefore, the first week has 1 day) but without leading zeros
        /// </summary>
        WeekOfYear_USA_WithoutLeadingZero = 21, // 21

        /// <summary>
        /// The hour of the day (c5)
        /// </summary>
        HourCode = 22, // 22

        /// <summary>
        /// The day of the week (c1)
        /// </summary>
        DayCode = 50, // 50

        /// <summary>
        /// The day of the month (c1)
        /// </summary>
        DayOfMonthCode = 51, // 51

        /// <summary>
        /// The month (c3)
        /// </summary>
        MonthCode = 52, // 52

        /// <summary>
        /// The year (c4)
        /// </summary>
        YearCode = 53, // 53

        /// <summary>
        /// The day of the week in Monday=1 (... Sunday=7)
        /// </summary>
        DayOfWeekCode_Table = 54, // 54

        /// <summary>
        /// The day of the month
        /// </summary>
        DayOfMonthCode_Table = 55, // 55

        /// <summary>
        /// The month of the year
        /// </summary>
        MonthCode_Table = 56, // 56

        /// <summary>
        /// The year
        /// </summary>
        YearCode_Table = 57, // 57

        /// <summary>
        /// The hour of the day
        /// </summary>
        HourCode_Table = 61, // 61

        /// <summary>
        /// The current hour in 12-hour format
        /// </summary>
        HourFormat12 = 58, // 58

        /// <summary>
        /// AM/PM marker
        /// </summary>
        AM_PM = 590, // 590

        /// <summary>
        /// AM/PM marker in lowercase
        /// </summary>
        AM_PM_Lowercase = 591, // 591

        /// <summary>
        /// International week day (Period separated, 7-period) (Be aware of using international characters)
        /// </summary>
        WeekInternatinal = 60 // 60
    }
}
