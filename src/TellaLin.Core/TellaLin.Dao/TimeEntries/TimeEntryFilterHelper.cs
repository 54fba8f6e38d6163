using System;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.TimeEntries
{
    public static class TimeEntryFilterHelper
    {
        /// <summary>
        /// No restriction on payment, approval or time frame.
        /// </summary>
        public static void SetDefault(TimeEntryFilter filter)
        {
            filter.Payment = TimeEntrySearchPayment.All;
            filter.TimesApprovalFilter = TimesApprovalFilter.All;
            filter.TimeFrame = TimeFrameFiltering.All;
            // Working-time entries are shown unless a caller hides them (the summary searches rely on it).
            filter.ShowWorkingTime = true;
        }

        /// <summary>
        /// Puts the bounds of a frame relative to today into the filter's logon and logoff times and returns the frame.
        /// </summary>
        public static TimeFrameFiltering SetTimeFrame(TimeEntryFilter filter, TimeFrameFiltering timeFrame)
        {
            CalculateTimeFrame(timeFrame, out var logonTime, out var logoffTime);
            if (logonTime.HasValue)
                filter.LogonTime = logonTime.Value;
            if (logoffTime.HasValue)
                filter.LogoffTime = logoffTime.Value;
            return timeFrame;
        }

        public static void CalculateTimeFrame(TimeFrameFiltering timeFrame, out DateTime? logonTime, out DateTime? logoffTime) =>
            TimeFrameFilteringHelper.CalculateTimeFrame(timeFrame, out logonTime, out logoffTime);
    }
}
