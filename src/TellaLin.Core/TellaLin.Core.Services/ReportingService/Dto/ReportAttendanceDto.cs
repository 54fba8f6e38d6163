/*
 * Attendance record for one user and date. DataMember properties hold the state, the log-on and
 * log-off times, and the linked daily summary, active time entry and user, while the other getters
 * read through those linked objects. Only DataMember properties travel under the data contract, so
 * derived values are recomputed from the linked objects after deserialisation.
 */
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

        /// <summary>
        /// Null when no DailySummary is attached, and never serialised.
        /// </summary>
        [IgnoreDataMember]
        public DateTime? BeginOfCoreTime => DailySummary?.BeginOfCoreTime;

        [DataMember]
        public ReportDailySummaryDto DailySummary { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [IgnoreDataMember]
        public DateTime? DateOfJoining => User?.DateOfJoining;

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

        [IgnoreDataMember]
        public DateTime? LogonTime => DailySummary?.LogonTime;

        [DataMember]
        public DateTime ReferenceDate { get; set; }

        [DataMember]
        public string SpecialInformation { get; set; }

        [DataMember]
        public ReportActiveTimeEntryDto TimeEntry { get; set; }

        [DataMember]
        public ReportUserDto User { get; set; }

        /// <summary>
        /// Unlike the other pass-throughs, this does not guard against a null User, so User must be
        /// set before UserId is read.
        /// </summary>
        public Guid UserId => User.UserId;

        /// <summary>
        /// Falls back to Guid.Empty when no time entry is attached; CustomerId and TaskId follow
        /// the same rule, and Project, Customer and Task return null instead.
        /// </summary>
        public Guid ProjectId => TimeEntry?.ProjectId ?? Guid.Empty;

        public ReportProjectDto Project => TimeEntry?.Project;

        public Guid CustomerId => TimeEntry?.CustomerId ?? Guid.Empty;

        public ReportCustomerDto Customer => TimeEntry?.Customer;

        public Guid TaskId => TimeEntry?.TaskId ?? Guid.Empty;

        public ReportTaskDto Task => TimeEntry?.Task;

        /// <summary>
        /// Without a daily summary, SummaryId is Guid.Empty and Month and Year are 0, so an
        /// attendance holding only User and Date reports Year 0.
        /// </summary>
        public Guid SummaryId => DailySummary?.SummaryId ?? Guid.Empty;

        public int Month => DailySummary?.Month ?? 0;

        public int Year => DailySummary?.Year ?? 0;

        /// <summary>
        /// Stored and serialised in its own right rather than read from User, so it can differ from
        /// the linked user's name.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }
    }
}
