/*
 * Holds one time booking stored in the TP_ENTRIES table: the user, project, task and customer it
 * is booked on, its logon and logoff times, its kind (Usage) and its hour values as doubles. The
 * constructors build an entry from defaults, from another ITimeEntry (followed by
 * TimeEntryHelper.RecalcDuration), from an IActiveTimeEntry, or from a public holiday. Usage has
 * no column of its own and is stored as a string through __specialKey. The per-kind properties at
 * the end return a value only when Usage matches that kind. IsPaid records the first value it is
 * given so later changes can be compared against it.
 */
using System;
using System.ComponentModel;
using PrilaVia.Data;
using PrilaVia.Data.Projection.Attributes;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure;

namespace TellaLin.Dao.TimeEntries
{
    #region Implementation
    using TellaLin.Dao.Projects;
    using TellaLin.Dao.Users;

    [Serializable]
    [Table("TP_ENTRIES")]
    public class TimeEntry : AuditEntity, ITimeEntry, IComparable<ITimeEntryBase>
    {
        /// <summary>
        /// Backing field for Description; it is written only through the Description setter, which
        /// applies the length limit.
        /// </summary>
        string description;

        /// <summary>
        /// Builds a blank entry; CreateNewObject returns entries made here.
        /// </summary>
        public TimeEntry()
        {
            // Going through the write-only User and Project setters sets UserId and ProjectId to
            // Guid.Empty and LogonName and ProjectName to empty strings.
            User = null;
            Project = null;

            // Both ends take TimeHelper's current time, so a new entry starts with logon and
            // logoff on the same day.
            LogonTime = TimeHelper.Now();
            LogoffTime = TimeHelper.Now();

            Usage = TimeEntryType.WorkTime;

            Description = "";

            BreakTime100 = 0;
            WorkTime100 = 0;
            DurationAsDay = 0;

            // Both factors start at 1, matching the DefaultValue(1d) declared on these properties.
            WorktimeFactor = 1;
            BudgetFactor = 1;
        }

        /// <summary>
        /// Copies the booking fields of another entry and then recalculates. IsImportant,
        /// IsNotInvoiced, TechnicalTags, UnfactoredWorktime100, the project description and the
        /// colours are not copied and keep their defaults.
        /// </summary>
        public TimeEntry(ITimeEntry entry)
        {
            UserId = entry.UserId;
            LogonName = entry.LogonName;

            ProjectName = entry.ProjectName;
            ProjectId = entry.ProjectId;

            TaskId = entry.TaskId;
            TaskNameId = entry.TaskNameId;
            TaskDescription = entry.TaskDescription;

            CustomerId = entry.CustomerId;
            CustomerName = entry.CustomerName;
            CustomerRefNr = entry.CustomerRefNr;

            LogonTime = entry.LogonTime;
            LogoffTime = entry.LogoffTime;

            Usage = entry.Usage;
            // Assigning through the Description setter cuts a copied text longer than 4000
            // characters.
            Description = entry.Description;

            BreakTime100 = entry.BreakTime100;
            WorkTime100 = entry.WorkTime100;
            Duration100 = entry.Duration100;
            DurationAsDay = entry.DurationAsDay;

            // This is the first assignment of IsPaid on the new object, so the copied value also
            // becomes OriginalIsPaid.
            IsPaid = entry.IsPaid;
            IsVirtual = entry.IsVirtual;

            IsOnSite = entry.IsOnSite;
            CutTime100 = entry.CutTime100;

            WorktimeFactor = entry.WorktimeFactor;
            BudgetWorktime100 = entry.BudgetWorktime100;
            BudgetFactor = entry.BudgetFactor;

            LogonGeoAddress = entry.LogonGeoAddress;
            LogonGeoAccuracy = entry.LogonGeoAccuracy;
            LogonLongitude = entry.LogonLongitude;
            LogonLatitude = entry.LogonLatitude;
            LogoffGeoAddress = entry.LogoffGeoAddress;
            LogoffGeoAccuracy = entry.LogoffGeoAccuracy;
            LogoffLongitude = entry.LogoffLongitude;
            LogoffLatitude = entry.LogoffLatitude;
            LogonOrigin = entry.LogonOrigin;
            LogoffOrigin = entry.LogoffOrigin;
            ProjectTimesApproval = entry.ProjectTimesApproval;
            AttendanceTimesApproval = entry.AttendanceTimesApproval;
            
            // Runs last, so the helper sees every copied field, including the copied Duration100
            // and DurationAsDay.
            TimeEntryHelper.RecalcDuration(this);
        }

        /// <summary>
        /// Copies an active entry. Unlike the ITimeEntry copy, it takes no Duration100 or
        /// DurationAsDay and calls no recalculation, so both stay 0.
        /// </summary>
        public TimeEntry(IActiveTimeEntry entry)
        {
            UserId = entry.UserId;
            LogonName = entry.LogonName;

            ProjectName = entry.ProjectName;
            ProjectId = entry.ProjectId;

            TaskId = entry.TaskId;
            TaskNameId = entry.TaskNameId;
            TaskDescription = entry.TaskDescription;

            CustomerId = entry.CustomerId;
            CustomerName = entry.CustomerName;
            CustomerRefNr = entry.CustomerRefNr;

            LogonTime = entry.LogonTime;
            LogoffTime = entry.LogoffTime;

            Usage = entry.Usage;
            Description = entry.Description;

            BreakTime100 = entry.BreakTime100;
            WorkTime100 = entry.WorkTime100;

            IsPaid = entry.IsPaid;
            IsVirtual = entry.IsVirtual;

            IsOnSite = entry.IsOnSite;
            CutTime100 = entry.CutTime100;

            WorktimeFactor = entry.WorktimeFactor;
            BudgetWorktime100 = entry.BudgetWorktime100;
            BudgetFactor = entry.BudgetFactor;

            LogonGeoAddress = entry.LogonGeoAddress;
            LogonGeoAccuracy = entry.LogonGeoAccuracy;
            LogonLongitude = entry.LogonLongitude;
            LogonLatitude = entry.LogonLatitude;
            LogoffGeoAddress = entry.LogoffGeoAddress;
            LogoffGeoAccuracy = entry.LogoffGeoAccuracy;
            LogoffLongitude = entry.LogoffLongitude;
            LogoffLatitude = entry.LogoffLatitude;
            LogonOrigin = entry.LogonOrigin;
            LogoffOrigin = entry.LogoffOrigin;

            // An active entry carries no approval state, so both approvals are set to not
            // required.
            ProjectTimesApproval = TimesApproval.ApprovalNotRequired;
            AttendanceTimesApproval = TimesApproval.ApprovalNotRequired;
        }

        /// <summary>
        /// Builds a whole-day marker for an official holiday in the given year. Logon and logoff
        /// fall on the same instant, and the length is expressed only in DurationAsDay.
        /// </summary>
        public TimeEntry(PrilaVia.Model.PublicHolidays.IOfficialHoliday holiday, int year)
        {
            User = null;
            Project = null;

            LogoffTime = LogonTime = holiday.GetDate(year);

            Usage = TimeEntryType.PublicHoliday;

            Description = holiday.Name;
            // A half-day holiday counts as 0.5 days, any other holiday as 1.
            DurationAsDay = (holiday.IsHalfDay) ? 0.5 : 1d;

            // Marked virtual so callers can tell the holiday entry apart from stored bookings.
            IsVirtual = true;
        }
        #endregion

        /// <summary>
        /// Write-only shortcut that copies a user's Id and LogonName into the entry. A null user
        /// clears both, to Guid.Empty and an empty string.
        /// </summary>
        [Ignore]
        public IUser User
        {
            set
            {
                UserId = (value != null) ? value.Id : Guid.Empty;
                LogonName = (value == null) ? string.Empty : value.LogonName;
            }
        }

        [Ignore]
        public Guid TimeEntryId => Id;

        #region User
        [PropertyName("USER")]
        [ForeignKey(typeof(User), "Id", DeleteCascade.Cascade)]
        public virtual Guid UserId { get; set; }

        /// <summary>
        /// No column of its own; it is linked to User.LogonName through User.Id matching UserId.
        /// </summary>
        [VirtualLink(typeof(User), "LogonName", "Id", "UserId")]
        public string LogonName { get; set; }
        #endregion

        /// <summary>
        /// Write-only shortcut that copies a project's name and Id. A null project clears both.
        /// </summary>
        [Ignore]
        public Project Project
        {
            set
            {
                ProjectName = (value != null) ? value.ProjectName : string.Empty;
                ProjectId = (value != null) ? value.Id : Guid.Empty;
            }
        }

        #region Project        
        [PropertyName("PROJECT")]
        [ForeignKey(typeof(Project), "Id", DeleteCascade.Cascade)]
        [Required]
        public Guid ProjectId { get; set; }

        [PropertyName("TASK")]
        [ForeignKey(typeof(Task), "Id", DeleteCascade.Cascade)]
        public Guid TaskId { get; set; }

        /// <summary>
        /// Joins the task code and text, for example "T1" and "Setup" give "T1, Setup". A null or
        /// empty TaskNameId gives TaskDescription alone.
        /// </summary>
        [Ignore]
        public string TaskName =>
            string.IsNullOrEmpty(TaskNameId) ?
                TaskDescription : TaskNameId + ", " + TaskDescription;

        [VirtualLink(typeof(Task), "TaskNameId", "Id", "TaskId")]
        public string TaskNameId { get; set; }

        [VirtualLink(typeof(Task), "Description", "Id", "TaskId")]
        public string TaskDescription { get; set; }

        [VirtualLink(typeof(Customer), "CustomerName", "Id", "CustomerId")]
        public string CustomerName { get; set; }

        [VirtualLink(typeof(Customer), "CustomerRefNr", "Id", "CustomerId")]
        public string CustomerRefNr { get; set; }

        /// <summary>
        /// Same pattern as TaskName: the name alone when ProjectDescription is null or empty,
        /// otherwise "name, description".
        /// </summary>
        [Ignore]
        public string ProjectDisplayName =>
            string.IsNullOrEmpty(ProjectDescription) ?
                ProjectName : ProjectName + ", " + ProjectDescription;

        [VirtualLink(typeof(Project), "ProjectName", "Id", "ProjectId")]
        public string ProjectName { get; set; }

        [VirtualLink(typeof(Project), "ProjectDescription", "Id", "ProjectId")]
        public string ProjectDescription { get; set; }

        [VirtualLink(typeof(Project), "TextColor", "Id", "ProjectId")]
        public long TextColor { get; set; }

        [VirtualLink(typeof(Project), "BackgroundColor", "Id", "ProjectId")]
        public long BackgroundColor { get; set; }
        #endregion

        [PropertyName("LOGON")]
        public DateTime LogonTime { get; set; }

        [PropertyName("CUT_TIME")]
        public double CutTime100 { get; set; }

        [PropertyName("IMPORTANT")]
        public bool IsImportant { get; set; }

        [PropertyName("ONSITE")]
        public bool IsOnSite { get; set; }

        [PropertyName("NOT_INVOICED")]
        public bool IsNotInvoiced { get; set; }

        [PropertyName("TEC_TAGS")]
        public string TechnicalTags { get; set; }

        [PropertyName("BUDGETFACTOR")]
        [DefaultValue(1d)]
        [Required]
        public double BudgetFactor { get; set; }

        /// <summary>
        /// Hour-of-day view of LogonTime. The getter returns the time of day in hours, rounded by
        /// TimeHelper, so 08:30 reads as 8.5. The setter keeps the date, adds the given hours to
        /// midnight and rounds.
        /// </summary>
        [Ignore]
        public double LogonTime100
        {
            get => TimeHelper.TotalHoursRounded(LogonTime.TimeOfDay);

            set
            {
                // AddHours moves a value of 24 or more into the following day, for example 25
                // gives 01:00 on the next date.
                LogonTime = TimeHelper.Round(LogonTime.Date.AddHours(value));
            }
        }

        [PropertyName("LOGOFF")]
        public DateTime LogoffTime { get; set; }

        /// <summary>
        /// Same conversion as LogonTime100, applied to LogoffTime.
        /// </summary>
        [Ignore]
        public double LogoffTime100
        {
            get => TimeHelper.TotalHoursRounded(LogoffTime.TimeOfDay);

            set
            {
                LogoffTime = TimeHelper.Round(LogoffTime.Date.AddHours(value));
            }
        }

        #region Description        
        [PropertyName("DESCRIPTION")]
        [PropertyLength(4000)] // max allowed length is 4000
        public string Description
        {
            get => description;

            // A null value stays null rather than becoming an empty string; only the default
            // constructor sets "".
            set => description = (value != null) ? StringHelper.Limit(value, 4000) : null;
        }
        #endregion

        [PropertyName("PROJECT_TIMES_APPROVAL")]
        [DefaultValue(TimesApproval.ApprovalNotRequired)]
        public TimesApproval ProjectTimesApproval { get; set; }

        [PropertyName("ATTENDANCE_TIMES_APPROVAL")]
        [DefaultValue(TimesApproval.ApprovalNotRequired)]
        public TimesApproval AttendanceTimesApproval { get; set; }

        #region TimeEntryType        
        /// <summary>
        /// Not a column itself; it is persisted through __specialKey.
        /// </summary>
        [Ignore]
        public TimeEntryType Usage { get; set; }

        [Ignore]
        public bool IsWorkTime => Usage == TimeEntryType.WorkTime;

        [Ignore]
        public bool IsTakeOvertime => Usage == TimeEntryType.TakeOvertime;

        [Ignore]
        public bool IsCutTime => Usage == TimeEntryType.CutTime;

        [Ignore]
        public bool IsSpecialLeave => Usage == TimeEntryType.SpecialLeave;

        [Ignore]
        public bool IsAbsence => Usage == TimeEntryType.Absence;

        [Ignore]
        public bool IsPublicHoliday => Usage == TimeEntryType.PublicHoliday;

        [Ignore]
        public bool IsSickness => Usage == TimeEntryType.Sickness;

        [Ignore]
        public bool IsSicknessNotPaid => Usage == TimeEntryType.SicknessNotPaid;

        [Ignore]
        public bool IsLeave => Usage == TimeEntryType.Leave;

        [Ignore]
        public bool IsDrivingTime => Usage == TimeEntryType.DrivingTime;

        /// <summary>
        /// True only for a virtual work-time entry that has a positive WorkTime100.
        /// </summary>
        [Ignore]
        public bool IsDataPreview => IsWorkTime && IsVirtual && WorkTime100 > 0;

        [Ignore]
        public bool IsOnCallService => Usage == TimeEntryType.OnCallService;

        [Ignore]
        public bool IsRemoteWork => Usage == TimeEntryType.RemoteWork;

        /// <summary>
        /// Maps the SPECIAL column to Usage. Loading a row converts the stored string with
        /// ToTimeEntryType, and saving converts Usage back with ToTimeEntryUsage.
        /// </summary>
        [PropertyName("SPECIAL")]
        public string __specialKey
        {
            get => TimeEntryHelper.ToTimeEntryUsage(Usage);

            set => Usage = TimeEntryHelper.ToTimeEntryType(value);
        }
        #endregion

        #region Break Time        
        [PropertyName("BREAKTIME")]
        public double BreakTime100 { get; set; }

        /// <summary>
        /// DateTime view of BreakTime100. The setter takes only the time of day and drops the date,
        /// so a value of 00:45 stores 0.75 hours before TimeHelper's rounding.
        /// </summary>
        [Ignore]
        public DateTime BreakTime
        {
            get => TimeHelper.ToDateTime(BreakTime100);

            set => BreakTime100 = TimeHelper.TotalHoursRounded(value.TimeOfDay);
        }
        #endregion

        #region Logon and Logoff Date        
        [Ignore]
        public DateTime LogonDate
        {
            get => LogonTime.Date;

            // Swaps in the new date and keeps the current time of LogonTime, in the same way as
            // SetLogonDate.
            set => LogonTime = TimeHelper.MergeDateTime(value, LogonTime);
        }

        /// <summary>
        /// Null until BookingDate is assigned. It is not persisted.
        /// </summary>
        DateTime? bookingDate;

        [Ignore]
        public DateTime BookingDate
        {
            // While unset, BookingDate follows LogonDate, so it changes whenever LogonTime does.
            // Once set, it no longer follows LogonTime, and it cannot be set back to null through
            // this property.
            get => bookingDate ?? LogonDate;

            set => bookingDate = value;
        }

        [Ignore]
        public DateTime LogoffDate
        {
            get => LogoffTime.Date;

            set => LogoffTime = TimeHelper.MergeDateTime(value, LogoffTime);
        }
        #endregion

        [PropertyName("DURATION")]
        public virtual double Duration100 { get; set; }

        [Ignore]
        public TimeSpan DurationTimeSpan => TimeHelper.ToTimeSpan(Duration100);

        [PropertyName("DURATIONASDAY")]
        public double DurationAsDay { get; set; }

        #region Geo Positioning Information        
        /// <summary>
        /// The geo fields are nullable so that an entry with no recorded position keeps null
        /// instead of a 0/0 coordinate.
        /// </summary>
        [PropertyName("START_LATITUDE")]
        public double? LogonLatitude { get; set; }

        [PropertyName("START_LONGITUDE")]
        public double? LogonLongitude { get; set; }

        [PropertyName("START_ACCURACY")]
        public double? LogonGeoAccuracy { get; set; }

        [PropertyName("START_ADDRESS")]
        public string LogonGeoAddress { get; set; }

        [PropertyName("START_ORIGIN")]
        [PropertyLength(64)]
        public string LogonOrigin { get; set; }

        [PropertyName("END_LATITUDE")]
        public double? LogoffLatitude { get; set; }

        [PropertyName("END_LONGITUDE")]
        public double? LogoffLongitude { get; set; }

        [PropertyName("END_ACCURACY")]
        public double? LogoffGeoAccuracy { get; set; }

        [PropertyName("END_ADDRESS")]
        public string LogoffGeoAddress { get; set; }

        [PropertyName("END_ORIGIN")]
        [PropertyLength(64)]
        public string LogoffOrigin { get; set; }
        #endregion

        #region Specific values        
        /// <summary>
        /// Each of the per-kind values below returns the duration only when Usage is that kind, and
        /// 0 otherwise. Summing one of them over a mixed list therefore totals just that kind.
        /// </summary>
        [Ignore]
        public double LeaveAsDays => IsLeave ? DurationAsDay : 0;

        [Ignore]
        public double Leave100 => IsLeave ? Duration100 : 0;

        [Ignore]
        public TimeSpan Leave => TimeHelper.ToTimeSpan(Leave100);

        [Ignore]
        public double SickAsDays => IsSickness ? DurationAsDay : 0;

        [Ignore]
        public double Sick100 => IsSickness ? Duration100 : 0;

        [Ignore]
        public TimeSpan Sick => TimeHelper.ToTimeSpan(Sick100);

        public TimeSpan Worktime => TimeHelper.ToTimeSpan(WorkTime100);

        [Ignore]
        public double SickNotPaidAsDays => IsSicknessNotPaid ? DurationAsDay : 0;

        [Ignore]
        public double SickNotPaid100 => IsSicknessNotPaid ? Duration100 : 0;

        [Ignore]
        public TimeSpan SickNotPaid => TimeHelper.ToTimeSpan(SickNotPaid100);

        [Ignore]
        public double DrivingTimeAsDays => IsDrivingTime ? DurationAsDay : 0;

        /// <summary>
        /// Driving time excludes breaks, for example Duration100 3.5 with BreakTime100 0.5 gives
        /// 3.0 hours; leave, sickness and taken overtime use Duration100 unchanged.
        /// </summary>
        [Ignore]
        public double DrivingTime100 => IsDrivingTime ? Duration100 - BreakTime100 : 0;

        [Ignore]
        public TimeSpan DrivingTime => TimeHelper.ToTimeSpan(DrivingTime100);

        [Ignore]
        public double OnCallServiceAsDays => IsOnCallService ? DurationAsDay : 0;

        /// <summary>
        /// On-call service subtracts BreakTime100 in the same way as DrivingTime100.
        /// </summary>
        [Ignore]
        public double OnCallService100 => IsOnCallService ? Duration100 - BreakTime100 : 0;

        [Ignore]
        public TimeSpan OnCallService => TimeHelper.ToTimeSpan(OnCallService100);

        [Ignore]
        public double TakenOvertimeAsDays => IsTakeOvertime ? DurationAsDay : 0;

        [Ignore]
        public double TakenOvertime100 => IsTakeOvertime ? Duration100 : 0;

        [Ignore]
        public TimeSpan TakenOvertime => TimeHelper.ToTimeSpan(TakenOvertime100);

        [Ignore]
        public double RemoteWorkAsDays => IsRemoteWork ? DurationAsDay : 0;

        /// <summary>
        /// Remote work is measured from WorkTime100, not Duration100.
        /// </summary>
        [Ignore]
        public double RemoteWork100 => IsRemoteWork ? WorkTime100 : 0;

        [Ignore]
        public TimeSpan RemoteWork => TimeHelper.ToTimeSpan(RemoteWork100);

        [Ignore]
        public double WorkTimeAsDays => IsWorkTime ? DurationAsDay : 0;

        /// <summary>
        /// Not gated by Usage; WorkTime and Worktime both convert this value whatever the entry's
        /// kind.
        /// </summary>
        [PropertyName("WORKTIME")]
        public double WorkTime100 { get; set; }

        [Ignore]
        public TimeSpan WorkTime => TimeHelper.ToTimeSpan(WorkTime100);

        //worktime or on call service factor
        [PropertyName("WORKTIMEFACTOR")]
        [DefaultValue(1d)]
        [Required]
        public double WorktimeFactor { get; set; }

        [PropertyName("BUDGETWORKTIME")]
        public double BudgetWorktime100 { get; set; }

        [PropertyName("UNFACTOREDWORKTIME")]
        public double UnfactoredWorktime100 { get; set; }
        #endregion

        #region Is Paid        
        bool isPaid;
        /// <summary>
        /// Stays null until IsPaid is first assigned, and after that keeps the first assigned
        /// value.
        /// </summary>
        bool? originalIsPaid;

        [PropertyName("IS_PAID")]
        public bool IsPaid
        {
            get => isPaid;

            // Only the first assignment is recorded as the original. For example, loading true and
            // then setting false gives IsPaid false and OriginalIsPaid true.
            set
            {
                isPaid = value;

                if (!originalIsPaid.HasValue)
                    originalIsPaid = isPaid;
            }
        }

        // the value of an time entry when loaded from db
        [Ignore]
        public bool OriginalIsPaid => originalIsPaid ?? IsPaid;
        #endregion

        #region Customer Class        
        [PropertyName("CUSTOMER")]
        [ForeignKey(typeof(Customer), "Id", DeleteCascade.Cascade)]
        public Guid CustomerId { get; set; }

        #endregion

        [Ignore]
        public int Days => TimeEntryHelper.CalculateDays(this);

        [Ignore]
        public bool IsVirtual { get; set; }

        /// <summary>
        /// Returns a fresh entry built by the default constructor, with its defaults applied.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new TimeEntry();
        }

        /// <summary>
        /// Sorts by user first and then by logon time. For two entries with the same UserId, the
        /// earlier LogonTime sorts first. A null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(ITimeEntryBase other)
        {
            var compUser = UserId.CompareTo(other.UserId);

            return compUser != 0 ? compUser : LogonTime.CompareTo(other.LogonTime);
        }

        [Ignore]
        public Guid SiblingId { get; set; }

        /// <summary>
        /// Sets only the date part of the <see cref="LogonTime" />
        /// but maintains it's time.
        /// </summary>
        public void SetLogonDate(DateTime logonDate)
        {
            // Same effect as assigning LogonDate.
            LogonTime = TimeHelper.MergeDateTime(logonDate, LogonTime);
        }

        /// <summary>
        /// Sets only the date part of the <see cref="LogoffTime" />
        /// but maintains it's time.
        /// </summary>
        public void SetLogoffDate(DateTime logoffDate)
        {
            // Same effect as assigning LogoffDate.
            LogoffTime = TimeHelper.MergeDateTime(logoffDate, LogoffTime);
        }
    }
}
