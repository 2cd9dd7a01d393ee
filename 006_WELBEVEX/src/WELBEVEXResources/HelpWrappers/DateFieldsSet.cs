namespace WELBEVEX.WELBEVEXResources.HelpWrappers
{
    /// <summary>
    /// The NG date fields, used as DateFieldProxy.FieldID by NGDateEncoder.
    /// </summary>
    public enum DateFieldsSet
    {
        Days,
        CalendarWeek,
        Weekday,
        Months,
        MonthName,
        YearShort1,
        YearShort,
        YearLong,
        Hour,
        Minute,
        Second,
        Julian365,
        Julian20000101,
        Text,
        DayCode,
        DoWCode,
        MonthCode,
        YearCode,
        HourCode
    }
}
