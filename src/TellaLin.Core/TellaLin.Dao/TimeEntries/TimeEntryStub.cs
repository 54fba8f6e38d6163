/*
 * Serializable data holder for one time entry, implementing ITimeEntry over AuditEntityStub.
 * Nearly every member is stored as assigned, and nothing checks the totals against each other.
 * LogonTime and LogoffTime drive LogonDate, LogoffDate and, until it is set explicitly,
 * BookingDate. Writing a date rewrites the matching full time through TimeHelper.MergeDateTime.
 * The work-time and remote-work figures at the end are derived on each read.
 */
using System;
using PrilaVia.Utils;
using TellaLin.Dao.Core;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class TimeEntryStub : AuditEntityStub, ITimeEntry
    {
        /// <summary>Marks an entry that stands for a deleted one (sync).</summary>
        public bool IsDeleted { get; set; }
        public double DurationAsDay { get; set; }
        public TimeSpan DurationTimeSpan { get; set; }
        public double LogoffTime100 { get; set; }
        public DateTime LogoffDate { get => LogoffTime.Date; set => SetLogoffDate(value); }
        public TimesApproval ProjectTimesApproval { get; set; }
        public TimesApproval AttendanceTimesApproval { get; set; }
        public Guid TimeEntryId { get; set; }
        public double WorkTime100 { get; set; }
        public double CutTime100 { get; set; }
        public double WorktimeFactor { get; set; }
        public double BudgetWorktime100 { get; set; }
        public double BudgetFactor { get; set; }
        public bool IsImportant { get; set; }
        public bool IsOnSite { get; set; }
        public bool IsNotInvoiced { get; set; }
        public string TechnicalTags { get; set; }
        public double LogonTime100 { get; set; }
        /// <summary>
        /// Writing LogonDate rebuilds LogonTime from its current value, so assign LogonTime first.
        /// In an initializer that sets LogonDate before LogonTime, the later LogonTime replaces the
        /// merged date. LogoffDate and LogoffTime behave the same way.
        /// </summary>
        public DateTime LogonDate { get => LogonTime.Date; set => SetLogonDate(value); }
        public bool IsWorkTime { get; set; }
        public bool IsTakeOvertime { get; set; }
        public bool IsCutTime { get; set; }
        public bool IsSpecialLeave { get; set; }
        public bool IsAbsence { get; set; }
        public bool IsPublicHoliday { get; set; }
        public bool IsSickness { get; set; }
        public bool IsSicknessNotPaid { get; set; }
        public bool IsLeave { get; set; }
        public bool IsDrivingTime { get; set; }
        public bool IsDataPreview { get; set; }
        public bool IsOnCallService { get; set; }
        public DateTime BreakTime { get; set; }
        public string LogonOrigin { get; set; }
        public double? LogonLatitude { get; set; }
        public double? LogonLongitude { get; set; }
        public double? LogonGeoAccuracy { get; set; }
        public string LogonGeoAddress { get; set; }
        public string LogoffOrigin { get; set; }
        public double? LogoffLatitude { get; set; }
        public double? LogoffLongitude { get; set; }
        public double? LogoffGeoAccuracy { get; set; }
        public string LogoffGeoAddress { get; set; }
        public double LeaveAsDays { get; set; }
        public double Leave100 { get; set; }
        public TimeSpan Leave { get; set; }
        public double SickAsDays { get; set; }
        public double Sick100 { get; set; }
        public double SickNotPaidAsDays { get; set; }
        public double SickNotPaid100 { get; set; }
        public TimeSpan Sick { get; set; }
        public double DrivingTimeAsDays { get; set; }
        public double DrivingTime100 { get; set; }
        public TimeSpan DrivingTime { get; set; }
        public double OnCallServiceAsDays { get; set; }
        public double OnCallService100 { get; set; }
        public TimeSpan OnCallService { get; set; }
        public double TakenOvertimeAsDays { get; set; }
        public double TakenOvertime100 { get; set; }
        public TimeSpan TakenOvertime { get; set; }
        /// <summary>
        /// This stored TimeSpan is independent of WorkTime100. The computed WorkTime below,
        /// differing only in letter case, is derived from WorkTime100, so the two can disagree.
        /// </summary>
        public TimeSpan Worktime { get; set; }
        public Int32 Days { get; set; }
        public String LogonName { get; set; }
        public String ProjectDisplayName { get; set; }
        public String ProjectName { get; set; }
        public String ProjectDescription { get; set; }
        public String TaskName { get; set; }
        public String TaskNameId { get; set; }
        public String TaskDescription { get; set; }
        public String CustomerName { get; set; }
        public String CustomerRefNr { get; set; }
        public Boolean IsVirtual { get; set; }
        public Int64 TextColor { get; set; }
        public Int64 BackgroundColor { get; set; }
        public Guid SiblingId { get; set; }
        public Guid ProjectId { get; set; }
        public Guid TaskId { get; set; }
        public Guid UserId { get; set; }
        public DateTime LogonTime { get; set; }
        public DateTime LogoffTime { get; set; }
        public double Duration100 { get; set; }
        public bool IsPaid { get; set; }
        public TimeEntryType Usage { get; set; }
        public double BreakTime100 { get; set; }
        public string Description { get; set; }
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Orders by UserId first and only then by LogonTime, so each user's entries stay together,
        /// sorted by start. For two entries of the same user, one at 08:00 sorts before one at
        /// 09:30. other is dereferenced without a null check.
        /// </summary>
        public int CompareTo(ITimeEntryBase other)
        {
            var compUser = UserId.CompareTo(other.UserId);
            return compUser != 0 ? compUser : LogonTime.CompareTo(other.LogonTime);
        }

        /// <summary>
        /// Passes the new date and the current LogonTime to TimeHelper.MergeDateTime and stores the
        /// result as LogonTime. SetLogoffDate below does the same for LogoffTime.
        /// </summary>
        public void SetLogonDate(DateTime logonDate) => LogonTime = TimeHelper.MergeDateTime(logonDate, LogonTime);

        public void SetLogoffDate(DateTime logoffDate) => LogoffTime = TimeHelper.MergeDateTime(logoffDate, LogoffTime);
        /// <summary>
        /// Follows LogonDate while the backing field is null. Once any value is assigned, even one
        /// equal to LogonDate, it stays fixed and no longer tracks LogonTime.
        /// </summary>
        public DateTime BookingDate { get => bookingDate ?? LogonDate; set => bookingDate = value; }
        /// <summary>
        /// Uses the stored IsWorkTime flag, not Usage: DurationAsDay 0.5 with IsWorkTime true gives
        /// 0.5; otherwise the result is 0.
        /// </summary>
        public double WorkTimeAsDays => IsWorkTime ? DurationAsDay : 0;
        public double UnfactoredWorktime100 { get; set; }
        public TimeSpan WorkTime => TimeHelper.ToTimeSpan(WorkTime100);
        /// <summary>
        /// The remote-work values depend on Usage alone. With Usage RemoteWork and WorkTime100 at
        /// 8, RemoteWork100 is 8 and RemoteWorkAsDays equals DurationAsDay. Any other Usage gives 0
        /// for both.
        /// </summary>
        public bool IsRemoteWork => Usage == TimeEntryType.RemoteWork;
        public double RemoteWork100 => IsRemoteWork ? WorkTime100 : 0;
        public double RemoteWorkAsDays => IsRemoteWork ? DurationAsDay : 0;
        private DateTime? bookingDate;
    }
}
