/*
 * Serializable shape of a change request for a time entry, extending AuditEntityDto. It carries
 * the booking date, logon and logoff times with their origins and geo locations, and the customer,
 * project and task it is booked to. The duration is split into work, break, driving, leave, sick,
 * on-call and overtime amounts with budget and worktime factors. It also holds approval states,
 * flags, display colours, and the change request's type, reason and decline reason.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.ChangeRequestTimeEntryService.Dto
{
    /// <summary>
    /// With DataContract present, DataContractSerializer writes only the members marked DataMember
    /// here, on top of whatever AuditEntityDto contributes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ChangeRequestTimeEntryDto : AuditEntityDto
    {
        /// <summary>
        /// Attendance and project time each have their own TimesApproval state, so the two can
        /// differ.
        /// </summary>
        [DataMember]
        public TimesApproval AttendanceTimesApproval { get; set; }

        /// <summary>
        /// Colours are sent as plain long numbers rather than a colour type, and TextColor uses the
        /// same form.
        /// </summary>
        [DataMember]
        public long BackgroundColor { get; set; }

        [DataMember]
        public DateTime BookingDate { get; set; }

        [DataMember]
        public double BreakTime { get; set; }

        [DataMember]
        public double BudgetFactor { get; set; }

        [DataMember]
        public double BudgetWorktime { get; set; }

        [DataMember]
        public string ChangeReason { get; set; }

        [DataMember]
        public ChangeRequestType ChangeRequestType { get; set; }

        /// <summary>
        /// The creator and the last editor are sent as whole UserProfileDto objects rather than as
        /// ids.
        /// </summary>
        [DataMember]
        public UserProfileDto CreatedBy { get; set; }

        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerRefNr { get; set; }

        [DataMember]
        public double CutTime { get; set; }

        [DataMember]
        public string DeclineReason { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double DrivingTime { get; set; }

        [DataMember]
        public double Duration { get; set; }

        [DataMember]
        public double DurationAsDay { get; set; }

        [DataMember]
        public bool HasBeenPaid { get; set; }

        [DataMember]
        public bool HasChangeRequest { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public bool IsExpanded { get; set; }

        [DataMember]
        public bool IsImportant { get; set; }

        [DataMember]
        public bool IsNotInvoiced { get; set; }

        [DataMember]
        public bool IsOnSite { get; set; }

        [DataMember]
        public bool IsVirtual { get; set; }

        [DataMember]
        public UserProfileDto LastUpdatedBy { get; set; }

        [DataMember]
        public double Leave { get; set; }

        [DataMember]
        public GeoLocationDto LogoffLocation { get; set; }

        [DataMember]
        public string LogoffOrigin { get; set; }

        /// <summary>
        /// This is non-nullable, so it always holds a value; when never set it is
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime LogoffTime { get; set; }

        [DataMember]
        public GeoLocationDto LogonLocation { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public string LogonOrigin { get; set; }

        [DataMember]
        public DateTime LogonTime { get; set; }

        [DataMember]
        public double OnCallServiceTime { get; set; }

        [DataMember]
        public string ProjectDescription { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public TimesApproval ProjectTimesApproval { get; set; }

        [DataMember]
        public Guid SiblingId { get; set; }

        [DataMember]
        public double Sick { get; set; }

        [DataMember]
        public double TakenOvertime { get; set; }

        [DataMember]
        public string TaskDescription { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public string TaskName { get; set; }

        /// <summary>
        /// TaskNameId is a string, separate from the Guid TaskId, and both are sent.
        /// </summary>
        [DataMember]
        public string TaskNameId { get; set; }

        [DataMember]
        public string TechnicalTags { get; set; }

        [DataMember]
        public long TextColor { get; set; }

        [DataMember]
        public double UnfactoredWorktime { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public double WorkTime { get; set; }

        [DataMember]
        public double WorktimeFactor { get; set; }
    }
}
