#region

using System;
using PrilaVia.Utils;
using Ical.Net.DataTypes;
using JetBrains.Annotations;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

#endregion

namespace TellaLin.Business.Client.Timesheet
{

    /// <summary>
    /// This class is a decorator for <see cref="TimeEntryDto"/> and <see cref="ActiveTimeEntryDto"/>, it contains the common properties of the two classes
    /// </summary>
    public class TimeEntryDecorator : ITimeEntry
    {

        /// <summary>
        /// Leaves both TimeEntry and ActiveTimeEntry null. One of them must be assigned through its
        /// property before any getter that falls back to ActiveTimeEntry is used.
        /// </summary>
        public TimeEntryDecorator() { }

        /// <summary>
        /// This constructor is used to create a decorator for a time entry
        /// </summary>
        /// <param name="timeEntry">TimeEntry object</param>
        public TimeEntryDecorator([NotNull] TimeEntryDto timeEntry)
        {
            // Only TimeEntry is set here, so IsActiveTimeEntry is false and every getter reads
            // from the finished entry.
            TimeEntry = timeEntry;
        }

        /// <summary>
        /// This constructor is used to create a decorator on a time entry taken from <see cref="ActiveTimeEntryDto"/>
        /// </summary>
        public TimeEntryDecorator([NotNull] ActiveTimeEntryDto activeTimeEntry)
        {
            // Only ActiveTimeEntry is set here, so IsActiveTimeEntry is true. Values that exist
            // only on a finished entry fall back to fixed defaults such as DateTime.MinValue, 0 or
            // false.
            ActiveTimeEntry = activeTimeEntry;
        }

        /// <summary>
        /// Active TimeEntry object
        /// </summary>
        public ActiveTimeEntryDto ActiveTimeEntry { get; set; }

        /// <summary>
        /// TimeEntry object
        /// </summary>
        public TimeEntryDto TimeEntry { get; set; }

        /// <summary>
        /// Checks if <see cref="ActiveTimeEntry"/> is being used.
        /// </summary>
        public bool IsActiveTimeEntry => ActiveTimeEntry != null;



        #region Most common data

        /// <summary>
        /// Represents the unique identifier of an entity.
        /// </summary>
        public Guid Id
        {
            // Every getter of this form prefers TimeEntry and falls back to ActiveTimeEntry. If
            // neither is set, dereferencing ActiveTimeEntry throws a NullReferenceException. At
            // least one of the two must be assigned before such properties are read.
            get => TimeEntry?.Id ?? ActiveTimeEntry.Id;
            set
            {
                // Setters of this form write to every entry that is set. If both are assigned,
                // both stay in sync. If neither is assigned, the value is silently dropped.
                if (TimeEntry != null)
                    TimeEntry.Id = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.Id = value;
            }
        }

        /// <summary>
        /// Always false, the decorated entity is never treated as new
        /// </summary>
        public bool IsNew
        {
            // The setter discards any assignment, so IsNew always reads false whatever a caller
            // sets.
            get => false;
            set { }
        }

        #endregion



        /// <summary>
        /// Represents the unique identifier of a user profile.
        /// </summary>
        public Guid CreatedBy
        {
            // CreatedByUser comes only from TimeEntry, so a running entry always reports
            // Guid.Empty here.
            get => CreatedByUser?.UserId ?? Guid.Empty;
            set { if (CreatedByUser != null) CreatedByUser.UserId = value; }
        }

        /// <summary>
        /// Represents the date and time when an entity was created.
        /// </summary>
        public DateTime Created
        {
            get => TimeEntry?.Created ?? ActiveTimeEntry.Created;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.Created = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.Created = value;
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier of the user who last updated the entry.
        /// </summary>
        /// <value>
        /// The unique identifier of the user.
        /// </value>
        public Guid LastUpdateBy
        {
            // As we don't want to have an update entry in the database when there are no changes,
            // we need to return an empty guid if the last update is equal or less than 5 seconds after the creation time.
            get => TimeHelper.EqualsCreated(LastUpdate, Created, 5) || LastUpdate == DateTime.MinValue ? Guid.Empty : LastUpdateByUser?.UserId ?? Guid.Empty;

            // Writes through LastUpdateByUser, which is built only from TimeEntry.LastUpdatedBy.
            // The getter returns Guid.Empty within the 5 second window regardless of what was
            // written.
            set { if (LastUpdateByUser != null) LastUpdateByUser.UserId = value; }
        }

        /// <summary>
        /// Represents the timestamp of the last update made to the entity.
        /// </summary>
        public DateTime LastUpdate
        {
            get
            {
                // We need to return minimum value if the last update is equal or less than 5 seconds after the creation time.
                if (ActiveTimeEntry == null && (TimeEntry == null || TimeHelper.EqualsCreated(TimeEntry.LastUpdate, Created, 5)))
                {
                    return DateTime.MinValue;
                }

                // Reached only when the entry has a real update or is active. TimeEntry is
                // preferred when both entries are set.
                return TimeEntry?.LastUpdate ?? ActiveTimeEntry.LastUpdate;
            }
            set
            {
                if (TimeEntry != null)
                    TimeEntry.LastUpdate = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.LastUpdate = value;
            }
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position as the other object in the sort order.
        /// </summary>
        /// <param name="other">The other object to compare.</param>
        public int CompareTo(ITimeEntryBase other)
        {
            // Orders first by UserId, then by LogonTime, so sorting groups entries per user in
            // chronological order. The other entry must not be null.
            var firstResult = UserId.CompareTo(other.UserId);
            if (firstResult != 0)
                return firstResult;
            return LogonTime.CompareTo(other.LogonTime);
        }

        /// <summary>
        /// Common <see cref="ProjectDto"/> id
        /// </summary>
        public Guid ProjectId
        {
            get => TimeEntry?.ProjectId ?? ActiveTimeEntry.ProjectId;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.ProjectId = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.ProjectId = value;
            }
        }

        /// <summary>
        /// Common <see cref="TaskDto"/> id
        /// </summary>
        public Guid TaskId
        {
            get => TimeEntry?.TaskId ?? ActiveTimeEntry.TaskId;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.TaskId = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.TaskId = value;
            }
        }

        /// <summary>
        /// Common User's ID
        /// </summary>
        public Guid UserId
        {
            get => TimeEntry?.UserId ?? ActiveTimeEntry.UserId;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.UserId = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.UserId = value;
            }
        }
        /// <summary>
        /// Common <see cref="TimeEntryDto"/> logon time or <see cref="ActiveTimeEntryDto"/> logon time
        /// </summary>
        public DateTime LogonTime
        {
            get => TimeEntry?.LogonTime ?? ActiveTimeEntry.LogonTime;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.LogonTime = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.LogonTime = value;
            }
        }

        /// <summary>
        /// Logoff time, only <see cref="TimeEntryDto"/>
        /// </summary>
        public DateTime LogoffTime
        {
            // A running entry has no logoff, so it reports DateTime.MinValue. Assignments are
            // dropped while only ActiveTimeEntry is set.
            get => TimeEntry?.LogoffTime ?? DateTime.MinValue;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.LogoffTime = value;
            }
        }

        /// <summary>
        /// Is TimeEntry paid, default false
        /// </summary>
        public bool IsPaid
        {
            // Payment state exists only on a finished entry. A running entry always reads false,
            // and assignments to it are ignored.
            get => TimeEntry?.HasBeenPaid ?? false;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.HasBeenPaid = value;
            }
        }

        /// <summary>
        /// Common usage, e.g. work time or vacation / sickness
        /// </summary>
        public TimeEntryType Usage
        {
            get => TimeEntry?.Usage ?? ActiveTimeEntry.Usage;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.Usage = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.Usage = value;
            }
        }

        /// <summary>
        /// Break time in float (100)
        /// </summary>
        public double BreakTime100
        {
            get => TimeEntry?.BreakTime ?? ActiveTimeEntry.BreakTime;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.BreakTime = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.BreakTime = value;
            }
        }

        /// <summary>
        /// Common property for description, e.g. the description of a task
        /// </summary>
        public string Description
        {
            // Unlike the Guid properties, this uses ?. on ActiveTimeEntry, so it returns null
            // instead of throwing when neither entry is set.
            get => TimeEntry?.Description ?? ActiveTimeEntry?.Description;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.Description = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.Description = value;
            }
        }

        /// <summary>
        /// Common Customer's ID
        /// </summary>
        public Guid CustomerId
        {
            get => TimeEntry?.CustomerId ?? ActiveTimeEntry.CustomerId;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.CustomerId = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.CustomerId = value;
            }
        }

        /// <summary>
        /// Common <see cref="Id"/>
        /// </summary>
        public Guid TimeEntryId => TimeEntry?.Id ?? ActiveTimeEntry.Id;

        /// <summary>
        /// Total worktime in float (100)
        /// </summary>
        public double WorkTime100
        {
            // A finished entry returns its stored WorkTime. A running entry computes hours since
            // logon minus the break hours. For example, a logon at 08:00, a current time of 12:30
            // and a break of 0.5 give 4.5 - 0.5 = 4.0. The result can be negative when the break
            // is longer than the time elapsed since logon. Unlike Duration100, this uses
            // TimeHelper.Now() without the time zone conversion.
            get => TimeEntry?.WorkTime ?? (TimeHelper.Now() - ActiveTimeEntry.LogonTime).TotalHours - ActiveTimeEntry.BreakTime;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.WorkTime = value;
            }
        }

        /// <summary>
        /// Cut time in float (100)
        /// </summary>
        public double CutTime100
        {
            // A running entry has no cut time and reports 0.
            get => TimeEntry?.CutTime ?? 0;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.CutTime = value;
            }
        }

        /// <summary>
        /// Worktime TimeSpan
        /// </summary>
        public TimeSpan Worktime => TimeSpan.FromHours(WorkTime100);

        /// <summary>
        /// Is important
        /// </summary>
        public double WorktimeFactor { get; set; }

        public double BudgetWorktime100 { get; set; }

        public double BudgetFactor { get; set; }

        public TimesApproval ProjectTimesApproval { get; set; }

        public TimesApproval AttendanceTimesApproval { get; set; }

        public DateTime BookingDate { get; set; }

        public double UnfactoredWorktime100 { get; set; }

        public TimeSpan WorkTime => Worktime;

        public double WorkTimeAsDays => IsWorkTime ? DurationAsDay : 0;

        public bool IsRemoteWork => Usage == TimeEntryType.RemoteWork;

        public double RemoteWork100 => IsRemoteWork ? Duration100 : 0;

        public double RemoteWorkAsDays => IsRemoteWork ? DurationAsDay : 0;

        public bool IsImportant
        {
            get => TimeEntry?.IsImportant ?? ActiveTimeEntry.IsImportant;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.IsImportant = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.IsImportant = value;
            }
        }

        /// <summary>
        /// Is on-Site
        /// </summary>
        public bool IsOnSite
        {
            get => TimeEntry?.IsOnSite ?? ActiveTimeEntry.IsOnSite;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.IsOnSite = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.IsOnSite = value;
            }
        }

        /// <summary>
        /// Is not invoiced
        /// </summary>
        public bool IsNotInvoiced
        {
            get => TimeEntry?.IsNotInvoiced ?? ActiveTimeEntry.IsNotInvoiced;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.IsNotInvoiced = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.IsNotInvoiced = value;
            }
        }

        /// <summary>
        /// Only for <see cref="TimeEntryDto"/>
        /// </summary>
        public string TechnicalTags
        {
            get => TimeEntry?.TechnicalTags;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.TechnicalTags = value;
            }
        }

        /// <summary>
        /// Represents the logon time of a time entry.
        /// </summary>
        public double LogonTime100
        {
            // Returns the time of day of the logon in decimal hours, so 13:30 gives 13.5. The date
            // part is discarded.
            get => TimeEntry?.LogonTime.TimeOfDay.TotalHours ?? ActiveTimeEntry.LogonTime.TimeOfDay.TotalHours;
            set
            {
                // Builds a time from today plus the given hours and merges it into the existing
                // logon date. For example, 13.5 becomes 13:30 on that date. Both entries are
                // updated when both are set.
                if (TimeEntry != null)
                    TimeEntry.LogonTime = TimeEntry.LogonTime.Date.MergeDateTime(TimeHelper.Today.AddHours(value));
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.LogonTime = ActiveTimeEntry.LogonTime.Date.MergeDateTime(TimeHelper.Today.AddHours(value));
            }
        }


        /// <summary>
        /// Logon date, only date part
        /// </summary>
        public DateTime LogonDate => TimeEntry?.LogonTime.Date ?? ActiveTimeEntry.LogonTime.Date;

        /// <summary>
        /// Indicates whether the current <see cref="TimeEntryDto"/> represents work time.
        /// </summary>
        public bool IsWorkTime => Usage == TimeEntryType.Work;

        /// <summary>
        /// Represents the property to check if <see cref="TimeEntryDto"/> represents take overtime.
        /// </summary>
        public bool IsTakeOvertime => Usage == TimeEntryType.TakeOvertime;

        /// <summary>
        /// Represents an empty "time entry" that is later populated in the user interface as discount time.
        /// </summary>
        public bool IsCutTime => Usage == TimeEntryType.CutTime;

        /// <summary>
        /// Property to check if <see cref="TimeEntryDto"/>> represents special leave.
        /// </summary>
        public bool IsSpecialLeave => Usage == TimeEntryType.SpecialLeave;

        /// <summary>
        /// Represents the property to check if <see cref="TimeEntryDto"/> represents absence.
        /// </summary>
        public bool IsAbsence => Usage == TimeEntryType.Absence;

        /// <summary>
        /// Indicates whether the time entry represents a public holiday.
        /// </summary>
        public bool IsPublicHoliday => Usage == TimeEntryType.PublicHoliday;

        /// <summary>
        /// Represents if <see cref="TimeEntryDto"/> has been percieved as sickness and has been paid by the employer.
        /// </summary>
        public bool IsSickness => Usage == TimeEntryType.Sick;

        /// <summary>
        /// Represents the <see cref="TimeEntryDto"/> has been percieved as sickness and not been paid by the employer.
        /// </summary>
        public bool IsSicknessNotPaid => Usage == TimeEntryType.SickNotPaid;

        /// <summary>
        /// Represents the leave status of a time entry.
        /// </summary>
        public bool IsLeave => Usage == TimeEntryType.Leave;

        /// <summary>
        /// Property to check if an entry is from <see cref="ITimeEntryDataProvider"/>.
        /// </summary>
        public bool IsDataPreview => IsWorkTime && IsVirtual && WorkTime100 > 0;

        /// <summary>
        /// Indicates whether the work was done DrivingTime.
        /// </summary>
        public bool IsDrivingTime => Usage == TimeEntryType.DrivingTime;

        /// <summary>
        /// Represents a time entry as <see cref="TimeEntryType.OnCallService"/>
        /// </summary>
        public bool IsOnCallService => Usage == TimeEntryType.OnCallService;


        /// <summary>
        /// Represents the date and time when the break started in a time entry.
        /// </summary>
        public DateTime BreakTime
        {
            get
            {
                // The break is stored as decimal hours. Adding it to midnight of the logon date
                // expresses the break length as a time of day. For example, 0.5 on a given date
                // reads as 00:30 of that date.
                var date = LogonDate;
                return date.AddHours(TimeEntry?.BreakTime ?? ActiveTimeEntry.BreakTime);
            }
            set
            {
                // Only the time of day of the assigned value is kept, as decimal hours. A value of
                // 00:45 stores 0.75, and the date part of the value is ignored.
                if (TimeEntry != null)
                    TimeEntry.BreakTime = value.TimeOfDay.TotalHours;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.BreakTime = value.TimeOfDay.TotalHours;
            }
        }

        /// <summary>
        /// Represents the logon origin of a TimeEntry.
        /// </summary>
        public string LogonOrigin
        {
            // The setter discards assignments. Origin and location values can only be read through
            // this decorator, never changed. The getters use ?. and return null when neither entry
            // provides a value.
            get => TimeEntry?.LogonOrigin ?? ActiveTimeEntry?.LogonOrigin;
            set { }
        }

        /// <summary>
        /// Represents the logoff origin of a TimeEntry.
        /// </summary>
        public string LogoffOrigin
        {
            get => TimeEntry?.LogoffOrigin ?? ActiveTimeEntry?.LogoffOrigin;
            set { }
        }

        /// <summary>
        /// Represents the latitude coordinate of the logon location.
        /// </summary>
        public double? LogonLatitude
        {
            // Returns null when the chosen entry has no logon location. A finished entry without a
            // location falls through to the active entry if one is also set.
            get => TimeEntry?.LogonLocation?.Latitude ?? ActiveTimeEntry?.LogonLocation?.Latitude;
            set { }
        }

        /// <summary>
        /// Represents the longitude coordinate of the logon location.
        /// </summary>
        public double? LogonLongitude
        {
            get => TimeEntry?.LogonLocation?.Longitude ?? ActiveTimeEntry?.LogonLocation?.Longitude;
            set { }
        }

        /// <summary>
        /// Represents the accuracy of the GPS location when logon.
        /// </summary>
        public double? LogonGeoAccuracy
        {
            get => TimeEntry?.LogonLocation?.GeoAccuracy ?? ActiveTimeEntry?.LogonLocation?.GeoAccuracy;
            set { }
        }

        /// <summary>
        /// Represents the address of the GPS location.
        /// </summary>
        public string LogonGeoAddress
        {
            get => TimeEntry?.LogonLocation?.GeoAddress ?? ActiveTimeEntry?.LogonLocation?.GeoAddress;
            set { }
        }

        /// <summary>
        /// Represents the latitude coordinate of the logoff location.
        /// </summary>
        public double? LogoffLatitude
        {
            get => TimeEntry?.LogoffLocation?.Latitude ?? ActiveTimeEntry?.LogoffLocation?.Latitude;
            set { }
        }

        /// <summary>
        /// Represents the longitude coordinate of the logoff location.
        /// </summary>
        public double? LogoffLongitude
        {
            get => TimeEntry?.LogoffLocation?.Longitude ?? ActiveTimeEntry?.LogoffLocation?.Longitude;
            set { }
        }

        /// <summary>
        /// Represents the accuracy of the GPS location when logoff.
        /// </summary>
        public double? LogoffGeoAccuracy
        {
            get => TimeEntry?.LogoffLocation?.GeoAccuracy ?? ActiveTimeEntry?.LogoffLocation?.GeoAccuracy;
            set { }
        }

        /// <summary>
        /// Represents the address of the GPS location.
        /// </summary>
        public string LogoffGeoAddress
        {
            get => TimeEntry?.LogoffLocation?.GeoAddress ?? ActiveTimeEntry?.LogoffLocation?.GeoAddress;
            set { }
        }

        /// <summary>
        /// Represents the number of leave days.
        /// </summary>
        public double LeaveAsDays => IsLeave ? DurationAsDay : 0;

        /// <summary>
        /// Represents a leave in float (100)
        /// </summary>
        public double Leave100 => IsLeave ? Duration100 : 0;

        /// <summary>
        /// Represents a leave as <see cref="TimeSpan"/>
        /// </summary>
        public TimeSpan Leave => TimeSpan.FromHours(Leave100);

        /// <summary>
        /// Represents if time spent sick converted to days.
        /// </summary>
        public double SickAsDays => IsSickness ? DurationAsDay : 0;

        /// <summary>
        /// Represents if time spent sick, this property makes only sense if <see cref="IsSickness"/> is true 
        /// </summary>
        public double Sick100 => IsSickness ? Duration100 : 0;

        /// <summary>
        /// Gets the sickness duration as a <see cref="TimeSpan"/>
        /// </summary>
        public TimeSpan Sick => TimeSpan.FromHours(Sick100);

        /// <summary>
        /// Represents if time spent sick but not paid, converted to days.
        /// </summary>
        public double SickNotPaidAsDays => IsSicknessNotPaid ? DurationAsDay : 0;

        /// <summary>
        /// Represents time used as sickness but not paid, as decimal number
        /// </summary>
        public double SickNotPaid100 => IsSicknessNotPaid ? Duration100 : 0;

        /// <summary>
        /// Gets the sickness not paid duration as a <see cref="TimeSpan"/>
        /// </summary>
        public TimeSpan SickNotPaid => TimeSpan.FromHours(SickNotPaid100);

        /// <summary>
        /// Represents the driving time.
        /// </summary>
        public double DrivingTimeAsDays => IsDrivingTime ? DurationAsDay : 0;

        /// <summary>
        /// Represents if time was spent driving, this makes only sense if <see cref="IsDrivingTime"/> is true
        /// </summary>
        public double DrivingTime100 => IsDrivingTime ? Duration100 : 0;

        /// <summary>
        /// Gets the driving time as a <see cref="TimeSpan"/>
        /// </summary>
        public TimeSpan DrivingTime => TimeSpan.FromHours(DrivingTime100);

        /// <summary>
        /// Represents if time was spent on an on-call service.
        /// </summary>
        public double OnCallServiceAsDays => IsOnCallService ? DurationAsDay : 0;

        /// <summary>
        /// Represents time spent in "on-call service", his makes only sense if <see cref="IsOnCallService"/> is true.
        /// </summary>
        public double OnCallService100 => IsOnCallService ? (Duration100-BreakTime100) : 0;

        /// <summary>
        /// Gets the on-call service duration as a <see cref="TimeSpan"/>
        /// </summary>
        public TimeSpan OnCallService => TimeSpan.FromHours(OnCallService100);

        /// <summary>
        /// Gets the value in days if time has been taken ad overtime.
        /// </summary>
        public double TakenOvertimeAsDays => IsTakeOvertime ? DurationAsDay : 0;

        /// <summary>
        /// Represents the time taken from overtime, this makes only sense if <see cref="IsTakeOvertime"/> is true
        /// </summary>
        public double TakenOvertime100 => IsTakeOvertime ? Duration100 : 0;

        /// <summary>
        /// Gets the taken overtime as a <see cref="TimeSpan"/>
        /// </summary>
        public TimeSpan TakenOvertime => TimeSpan.FromHours(TakenOvertime100);

        /// <summary>
        /// Amount of days, e.g. for leaves
        /// </summary>
        public int Days
        {
            get
            {
                // Counts calendar days inclusively from the logon date to the logoff date. For
                // example, a logon on Monday with a logoff on Wednesday gives 2 + 1 = 3.
                var days = (LogoffDate - LogonDate).Days + 1;

                // A logoff at exactly midnight ends the entry at the start of the logoff date, so
                // that day is not counted. Monday 08:00 to Wednesday 00:00 gives 3 - 1 = 2. A
                // running entry uses the current time of day, so this reduction applies only at
                // the exact moment of midnight.
                if (LogoffTime100 == 0)
                    days--;

                return days;
            }
        }

        /// <summary>
        /// Represents the registration name of a time entry.
        /// </summary>
        public string LogonName
        {
            get => TimeEntry?.LogonName ?? ActiveTimeEntry?.LogonName;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.LogonName = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.LogonName = value;
            }
        }

        /// <summary>
        /// Represents the project display name with a description preceded by ', ' only if a description available
        /// </summary>
        public string ProjectDisplayName => string.IsNullOrEmpty(ProjectDescription) ? ProjectName : ProjectName + ", " + ProjectDescription;

        /// <summary>
        /// Represents the project name of a time entry.
        /// </summary>
        public string ProjectName
        {
            get => TimeEntry?.ProjectName ?? ActiveTimeEntry?.ProjectName;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.ProjectName = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.ProjectName = value;
            }
        }

        /// <summary>
        /// Represents the project description of a time entry.
        /// </summary>
        public string ProjectDescription
        {
            get => TimeEntry?.ProjectDescription ?? ActiveTimeEntry?.ProjectDescription;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.ProjectDescription = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.ProjectDescription = value;
            }
        }

        /// <summary>
        /// Represents the task name with a description preceded by ', ' only if a description available
        /// </summary>
        public string TaskName => string.IsNullOrEmpty(TaskNameId) ? TaskDescription : TaskNameId + ", " +  TaskDescription;

        /// <summary>
        /// Represents the task name of a time entry.
        /// </summary>
        public string TaskNameId
        {
            // Unlike the neighbouring properties, this does not fall back when TimeEntry is set
            // but its TaskNameId is null. A finished entry always wins here, even with a null
            // value.
            get => TimeEntry == null ? ActiveTimeEntry?.TaskNameId : TimeEntry.TaskNameId;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.TaskNameId = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.TaskNameId = value;
            }
        }

        /// <summary>
        /// Represents the task description of a time entry.
        /// </summary>
        public string TaskDescription
        {
            get => TimeEntry?.TaskDescription ?? ActiveTimeEntry?.TaskDescription;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.TaskDescription = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.TaskDescription = value;
            }
        }
        /// <summary>
        /// Represents the customer name of a time entry.
        /// </summary>
        public string CustomerName
        {
            get => TimeEntry?.CustomerName ?? ActiveTimeEntry?.CustomerName;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.CustomerName = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.CustomerName = value;
            }
        }

        /// <summary>
        /// Represents the customer's reference number.
        /// </summary>
        public string CustomerRefNr
        {
            get => TimeEntry?.CustomerRefNr ?? ActiveTimeEntry?.CustomerRefNr;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.CustomerRefNr = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.CustomerRefNr = value;
            }
        }

        /// <summary>
        /// Represents a TimeEntry that is auto generated by <see cref="TellaLin.Dao.TimeEntries.ITimeEntryDataProvider"/> and that cannot be saved.
        /// </summary>
        public bool IsVirtual 
        { 
            // Only a finished entry can be virtual. A running entry always reads false, so
            // IsDataPreview is false for it.
            get => TimeEntry?.IsVirtual ?? false;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.IsVirtual = value;
            }
                   
        }

        /// <summary>
        /// Represents the text color of an entity.
        /// </summary>
        public long TextColor
        {
            // Colors are value types, so the fallback to ActiveTimeEntry throws if neither entry
            // is set.
            get => TimeEntry?.TextColor ?? ActiveTimeEntry.TextColor;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.TextColor = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.TextColor = value;
            }
        }

        /// <summary>
        /// Represents the background color of an entity.
        /// </summary>
        public long BackgroundColor
        {
            get => TimeEntry?.BackgroundColor ?? ActiveTimeEntry.BackgroundColor;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.BackgroundColor = value;
                if (ActiveTimeEntry != null)
                    ActiveTimeEntry.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Represents the user profile of the creator of the entity
        /// </summary>
        public ICoreUser CreatedByUser
        {
            // The user profile is built from TimeEntry.CreatedBy only. A running entry, or a
            // finished entry without a creator, yields null.
            get => TimeEntry?.CreatedBy?.ToCoreUser();
            set { }
        }

        /// <summary>
        /// Represents the property for the last update user profile.
        /// </summary>
        public ICoreUser LastUpdateByUser
        {
            get => TimeEntry?.LastUpdatedBy?.ToCoreUser();
            set { }
        }

        /// <undoc/>
        public Guid SiblingId
        {
            // Reads Guid.Empty for a running entry. The setter ignores assignments.
            get => TimeEntry?.SiblingId ?? Guid.Empty;
            set { }
        }

        /// <summary>
        /// Sets the logon date for the time entry.
        /// </summary>
        /// <param name="logonDate">The logon date to be set.</param>
        public void SetLogonDate(DateTime logonDate)
        {
            // Combines the given date with the current LogonTime through MergeDateTime. The result
            // is written through the LogonTime setter, so every assigned entry is updated.
            LogonTime = logonDate.MergeDateTime(LogonTime);
        }

        /// <summary>
        /// Sets the logoff date for the time entry.
        /// </summary>
        /// <param name="logoffDate">The logoff date.</param>
        public void SetLogoffDate(DateTime logoffDate)
        {
            // Has an effect only on a finished entry, because the LogoffTime setter ignores a
            // running one.
            LogoffTime = logoffDate.MergeDateTime(LogoffTime);
        }


        /// <summary>
        /// Use only with customer. TimeEntries that are closed will have duration overwritten
        /// </summary>
        public double Duration100
        {
            // For a running entry the duration is the current time, converted into the time zone
            // stored on the active entry, minus the logon time, in decimal hours. For example, a
            // logon at 08:00 with a converted current time of 11:45 gives 3.75. A finished entry
            // returns its stored Duration unchanged, so the value only changes over time while the
            // entry is running.
            get => TimeEntry?.Duration ?? (TimeHelper.Now().ConvertToTargetTimeZone(UserStub.GetTimeZoneInfo(ActiveTimeEntry.TimeZone)) - ActiveTimeEntry.LogonTime).TotalHours;
            set
            {
                // Assignments are dropped for a running entry, whose duration is always computed
                // from the clock.
                if (TimeEntry != null)
                    TimeEntry.Duration = value;
            }
        }

        /// <summary>
        /// use only with customer. TimeEntries that are closed will have duration overwritten
        /// </summary>
        public double DurationAsDay
        {
            // Day values exist only on a finished entry. A running entry reports 0, so every
            // *AsDays property is 0 while the entry is running.
            get => TimeEntry?.DurationAsDay ?? 0;
            set
            {
                if (TimeEntry != null)
                    TimeEntry.DurationAsDay = value;
            }
        }

        /// <summary>
        /// Represents the <see cref="TimeSpan"/> of the duration
        /// </summary>
        public TimeSpan DurationTimeSpan => TimeSpan.FromHours(Duration100);

        /// <summary>
        /// Decimal representation of the logoff time of day
        /// </summary>
        public double LogoffTime100 => TimeEntry?.LogoffTime.TimeOfDay.TotalHours ?? TimeHelper.Now().TimeOfDay.TotalHours;

        /// <summary>
        /// logoff date
        /// </summary>
        public DateTime LogoffDate => TimeEntry?.LogoffTime.Date ?? TimeHelper.Today;

    }
}
