/*
 * Weekday bit flags run from Monday 1 to Sunday 64, and All is 127. A helper maps a date to its
 * flag.
 */
namespace TellaLin.Enums.TimeEntries
{
    [System.Flags]
    public enum Weekdays
    {
        None = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
        All = 127
    }

    public static class WeekdayConstants
    {
        /// <summary>
        /// The flag of the weekday of the date.
        /// </summary>
        public static Weekdays Weekday(System.DateTime date)
        {
            // DayOfWeek counts Sunday as 0, so adding 6 and taking mod 7 makes Monday 0 and Sunday
            // 6; a Sunday gives 1 << 6 = 64.
            return (Weekdays)(1 << (((int)date.DayOfWeek + 6) % 7));
        }
    }
}
