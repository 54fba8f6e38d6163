using System;
using PrilaVia.Utils;
using TellaLin.Dao.Core;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class ActiveTimeEntryStub : TimeEntryStub, IActiveTimeEntry
    {
        public DateTime BreakStartTime { get; set; }
        public DateTime BreakEndTime { get; set; }
        public DateTime LockTime { get; set; }
        public Double CurrentWorktime100 { get; set; }
        public String TimeZone { get; set; }

        /// <summary>
        /// Hours from logon to logoff, or to now while the entry is still running.
        /// </summary>
        public static double CalcDuration100(IActiveTimeEntry entry)
        {
            var end = entry.LogoffTime == DateTime.MinValue ? TimeHelper.Now() : entry.LogoffTime;
            return Math.Max(0, (end - entry.LogonTime).TotalHoursRounded());
        }

        /// <summary>
        /// Duration less breaks and cut time; a break still open (started after the last break end) counts until now.
        /// </summary>
        public static double CalcWorktime100(IActiveTimeEntry entry)
        {
            var openBreak = entry.BreakStartTime > entry.BreakEndTime ? (TimeHelper.Now() - entry.BreakStartTime).TotalHoursRounded() : 0;
            return Math.Max(0, CalcDuration100(entry) - entry.BreakTime100 - openBreak - entry.CutTime100);
        }
    }
}
