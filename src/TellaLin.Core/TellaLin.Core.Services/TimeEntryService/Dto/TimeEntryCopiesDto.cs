/*
 * Extends the save request with a time-of-day window and a weekday set for the copies operations,
 * which take it for one user or, with an id array, for several.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class TimeEntryCopiesDto : TimeEntrySaveDto
    {
        [DataMember]
        public TimeOfDay LogoffTimeOfDay { get; set; }
        [DataMember]
        public TimeOfDay LogonTimeOfDay { get; set; }

        [DataMember]
        public Weekdays Weekdays { get; set; }
    }
}
