using System;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.TimeEntryService
{
    /// <summary>
    /// Rules on time entry DTOs, as TimeEntryHelper has them for ITimeEntryEssentials.
    /// </summary>
    public static class TimeEntryDtoHelper
    {
        /// <summary>
        /// An entry with a logoff time (not only a duration).
        /// </summary>
        public static bool IsTimeFrameEntry(TimeEntryDto timeEntry) => timeEntry.LogoffTime.Date != DateTime.MinValue;
    }
}
