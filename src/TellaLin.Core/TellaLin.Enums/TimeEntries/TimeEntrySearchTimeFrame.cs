using System;

// ReSharper disable once CheckNamespace

namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    ///     Describes the time frame a time entry should be searched in.
    /// </summary>
    public enum TimeEntrySearchTimeFrame
    {
        /// <summary>
        ///     Search all time entries.
        /// </summary>
        AllEntries = default,

        /// <summary>
        ///     User defined.
        /// </summary>
        UserDefined,

        /// <summary>
        ///     The current week.
        /// </summary>
        CurrentWeek,

        /// <summary>
        ///     The current month.
        /// </summary>
        CurrentMonth,

        /// <summary>
        ///     The current year.
        /// </summary>
        CurrentYear,

        /// <summary>
        ///     The previous week.
        /// </summary>
        PreviousWeek,

        /// <summary>
        ///     The previous month.
        /// </summary>
        PreviousMonth,

        /// <summary>
        ///     The previous year.
        /// </summary>
        PreviousYear,

        /// <summary>
        ///     Search all time entries for the last 30 days.
        /// </summary>
        Last30Days,

        /// <summary>
        ///     Search for the last 3 months.
        /// </summary>
        Last3Month,

        /// <summary>
        ///     Search for the last 6 months.
        /// </summary>
        Last6Month,

        /// <summary>
        ///     The today.
        /// </summary>
        Today,
        All = AllEntries, Month = CurrentMonth
    }

    /// <summary>
    ///     Extension methods for <see cref="TimeEntrySearchTimeFrame" />.
    /// </summary>
    public static class TimeEntrySearchTimeFrameHelper
    {
        /// <summary>
        ///     Calculates from and to <see cref="DateTime" /> for given <see cref="TimeEntrySearchTimeFrame" />.
        /// </summary>
        /// <param name="timeFrame">The <see cref="TimeEntrySearchTimeFrame" /> to calculate the <see cref="DateTime" />s from.</param>
        /// <param name="logonTime">Here the logon <see cref="DateTime" /> is stored.</param>
        /// <param name="logoffTime">Here the logoff <see cref="DateTime" /> is stored.</param>
        public static void CalculateTimeFrame(this TimeEntrySearchTimeFrame timeFrame, out DateTime? logonTime,
                                              out DateTime? logoffTime)
        {
            logonTime = null;
            logoffTime = null;
            // All bounds are whole dates at midnight local time; callers filtering by time of day
            // must extend the end bound themselves.
            var now = DateTime.Today;
            var currentMonth = new DateTime(now.Year, now.Month, 1);
            // currentMonth is the first day of this month; the previous-month and last-3/6-month
            // ranges end the day before it, so the current month is never included.
            switch (timeFrame)
            {
                case TimeEntrySearchTimeFrame.AllEntries:
                    // Both bounds are set to DateTime.MinValue rather than left null, so
                    // AllEntries can be told apart from UserDefined, which leaves both null.
                    logonTime = logoffTime = DateTime.MinValue;
                    break;
                case TimeEntrySearchTimeFrame.CurrentWeek:
                    // Weeks run Monday to Sunday; if today is Monday, today itself is the start,
                    // because PreviousWeekday returns its input when it already matches.
                    logonTime = PreviousWeekday(DayOfWeek.Monday, now.Date);
                    logoffTime = NextWeekday(DayOfWeek.Sunday, logonTime.Value);
                    break;
                case TimeEntrySearchTimeFrame.CurrentMonth:
                    logonTime = new DateTime(now.Year, now.Month, 1);
                    // Adding one month then subtracting a day gives the month's last day whatever
                    // its length, e.g. February 1 yields February 28 or 29.
                    logoffTime = logonTime.Value.AddMonths(1).AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.CurrentYear:
                    logonTime = new DateTime(now.Year, 1, 1);
                    logoffTime = logonTime.Value.AddYears(1).AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.PreviousWeek:
                    // Stepping back seven days first lands in last week; e.g. Wednesday the 17th
                    // gives Monday the 8th to Sunday the 14th.
                    logonTime = PreviousWeekday(DayOfWeek.Monday, now.Date.AddDays(-7));
                    logoffTime = NextWeekday(DayOfWeek.Sunday, logonTime.Value);
                    break;
                case TimeEntrySearchTimeFrame.PreviousMonth:
                    logonTime = currentMonth.AddMonths(-1);
                    logoffTime = currentMonth.AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.PreviousYear:
                    var currentYear = new DateTime(now.Year, 1, 1);
                    logonTime = currentYear.AddYears(-1);
                    logoffTime = logonTime.Value.AddYears(1).AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.Last30Days:
                    // The range spans 31 calendar days including today, e.g. today June 30 gives
                    // May 31 to June 30.
                    logonTime = now.AddDays(-30);
                    logoffTime = now;
                    break;
                case TimeEntrySearchTimeFrame.Last3Month:
                    // For today in May this gives February 1 to April 30, three full months before
                    // the current one.
                    logonTime = currentMonth.AddMonths(-3);
                    logoffTime = currentMonth.AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.Last6Month:
                    logonTime = currentMonth.AddMonths(-6);
                    logoffTime = currentMonth.AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.Today:
                    logonTime = now;
                    logoffTime = now;
                    break;
                // Both bounds stay null so the caller supplies its own dates.
                case TimeEntrySearchTimeFrame.UserDefined:
                    break;
                default:
                    // Only reached for numeric values outside the declared members.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        ///     Retrieves the previous week day.
        /// </summary>
        /// <param name="dayOfWeek">Day of the week.</param>
        /// <param name="date">The date.</param>
        /// <returns>Returns the previous week <see cref="DateTime" />.</returns>
        private static DateTime PreviousWeekday(DayOfWeek dayOfWeek, DateTime date)
        {
            var prevDate = date;
            // At most six steps back, since every weekday occurs within seven days.
            while (prevDate.DayOfWeek != dayOfWeek)
                prevDate = prevDate.AddDays(-1);

            return prevDate;
        }

        /// <summary>
        ///     Retrieves the next week day.
        /// </summary>
        /// <param name="dayOfWeek">Day of the week.</param>
        /// <param name="date">The date.</param>
        /// <returns>Returns the next week <see cref="DateTime" />.</returns>
        private static DateTime NextWeekday(DayOfWeek dayOfWeek, DateTime date)
        {
            var nextDate = date;
            // At most six steps forward; a start already on the target day is returned unchanged.
            while (nextDate.DayOfWeek != dayOfWeek)
                nextDate = nextDate.AddDays(1);

            return nextDate;
        }
    }
}
