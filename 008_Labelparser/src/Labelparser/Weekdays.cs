/*
 * Day selector for shift entries: 0 means every day, then Sunday is 1 through Saturday 7.
 */
namespace Labelparser
{
    public enum Weekdays
    {
        Every_Day = 0,
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
    }
}
