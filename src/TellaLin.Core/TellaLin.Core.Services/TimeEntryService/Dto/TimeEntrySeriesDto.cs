/*
 * Describes a series for ValidateAndSaveTimeEntrySeriesMultipleUsers: a LogonDate to LogoffDate
 * span, a time-of-day window for each end, a weekday set, and the customer, project, task, usage
 * and description. TimeEntryMapping declares a map to it from TimeEntryDto with no member rules.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class TimeEntrySeriesDto
    {
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DateTime LogoffDate { get; set; }

        [DataMember]
        public TimeOfDay LogoffTimeOfDay { get; set; }

        [DataMember]
        public DateTime LogonDate { get; set; }

        [DataMember]
        public TimeOfDay LogonTimeOfDay { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }

        [DataMember]
        public Weekdays Weekdays { get; set; }
    }
}
