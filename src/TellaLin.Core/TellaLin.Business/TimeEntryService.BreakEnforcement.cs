using System;
using System.Linq;
using TellaLin.Business.DataAccess.Externals;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class TimeEntryService
    {
        /// <summary>
        /// Makes every day of the range carry the break the user's break rules ask for its working
        /// time: a missing break is added to the day's last entry, which is calculated and saved
        /// again. True when an entry was changed.
        /// </summary>
        public bool EnforceBreakTime(ITellaLinConnection connection, Guid userId, DateTime from, DateTime to)
        {
            LogService.LogMethodInvocation(GetType(), nameof(EnforceBreakTime), userId, from, to);
            var rules = TimeEntryStorage.GetAllCutterBreaks(connection, userId);
            var changed = false;
            for (var day = from.Date; day <= to.Date; day = day.AddDays(1))
            {
                var entries = TimeEntryStorage.GetTimeEntriesAtDate(connection, userId, day, Guid.Empty, Guid.Empty)
                    .OrderBy(e => e.LogonTime).ToList();
                if (!entries.Any())
                    continue;

                var breakTime = entries.Sum(e => e.BreakTime100);
                var workingTime = entries.Sum(e => e.Duration100) - breakTime;
                var requiredBreak = rules
                    .Where(r => r.Weekdays.HasFlag(WeekdayConstants.Weekday(day)) && r.RequiredWorkingTime < workingTime)
                    .Select(r => r.MustHaveBreakTime)
                    .DefaultIfEmpty(0)
                    .Max();
                if (breakTime >= requiredBreak)
                    continue;

                var last = entries.Last();
                last.BreakTime100 += requiredBreak - breakTime;
                TimeEntryStorage.SaveTimeEntry(connection, RecalcCompleteTimeentry(connection, last));
                changed = true;
            }
            return changed;
        }
    }
}
