using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Reporting;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportAttendanceDto : ReportAuditEntityDto, IReportAttendance
    {
        [DataMember]
        public AttendanceState AttendanceState { get; set; }

        [DataMember]
        public DateTime? BeginOfCoreTime { get; set; }

        [DataMember]
        public ReportDailySummaryDto DailySummary { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public DateTime? DateOfJoining { get; set; }

        [DataMember]
        public bool IsUserInCoverage { get; set; }

        [DataMember]
        public DateTime? LastLogOff { get; set; }

        [DataMember]
        public DateTime? LastLogOn { get; set; }

        [DataMember]
        public DateTime? LogoffOfCurrentEntry { get; set; }

        [DataMember]
        public DateTime? LogonOfNextEntry { get; set; }

        [DataMember]
        public DateTime? LogonTime { get; set; }

        [DataMember]
        public DateTime ReferenceDate { get; set; }

        [DataMember]
        public string SpecialInformation { get; set; }

        [DataMember]
        public ReportActiveTimeEntryDto TimeEntry { get; set; }

        [DataMember]
        public ReportUserDto User { get; set; }

        public Guid UserId => User.UserId;

        [DataMember]
        public string UserName { get; set; }
    }
}
