using System;

namespace TellaLin.Enums.Users
{
    public static class TimeFrameFilteringHelper
    {
        /// <summary>
        /// Bounds of the frames relative to today (the current month, today); null bounds for the others, whose dates the caller keeps.
        /// </summary>
        public static void CalculateTimeFrame(this TimeFrameFiltering timeFrame, out DateTime? start, out DateTime? end)
        {
            start = end = null;
            var today = DateTime.Today;
            switch (timeFrame)
            {
                case TimeFrameFiltering.MonthActive:
                    start = new DateTime(today.Year, today.Month, 1);
                    end = start.Value.AddMonths(1).AddDays(-1);
                    break;
                case TimeFrameFiltering.Now:
                    start = end = today;
                    break;
            }
        }
    }
}
