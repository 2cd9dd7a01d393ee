using System.Collections.Generic;

namespace SylaRix
{
    /// <summary>
    /// List of days of the week including EveryDay
    /// </summary>
    public enum Weekdays : int
    {
        /// <summary>
        /// Every day
        /// </summary>
        Every_Day = 0,

        /// <summary>
        /// Sunday
        /// </summary>
        Sunday = 1,

        /// <summary>
        /// Monday
        /// </summary>
        Monday,

        /// <summary>
        /// Tuesday
        /// </summary>
        Tuesday,

        /// <summary>
        /// Wednesday
        /// </summary>
        Wednesday,

        /// <summary>
        /// Thursday
        /// </summary>
        Thursday,

        /// <summary>
        /// Friday
        /// </summary>
        Friday,

        /// <summary>
        /// Saturday
        /// </summary>
        Saturday
    }
}
