/*
 * Carries one booking that moves time between overtime and leave for the users passed with it to
 * ConvertOvertimeAndLeave, and TimeEntryUsage picks the direction.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class ConvertOvertimeAndLeaveDto
    {
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double Duration { get; set; }

        [DataMember]
        public double DurationAsDay { get; set; }

        [DataMember]
        public TimeEntryConvertOvertimeLeaveEnum TimeEntryUsage { get; set; }
    }
}
