/*
 * Books time entries over a date range and prepares new, pre-filled entries for a user.
 * SaveTimeEntrySeries and SaveTimeEntryCopies both walk one day at a time from the start date to
 * the end date. They filter each day by weekday flags, joining and leaving dates, daily summaries
 * and the work model, pass each surviving entry to SaveTimeEntry, and finally recalculate the
 * summary for the start month. The series path works out each day's duration from the work model,
 * absences and break rules, while the copies path repeats the given clock times on every selected
 * day. CreateNewTimeEntry and CreateNewTimeEntryWithGivenDate build unsaved entries from the last
 * used or a default project and the next free time frame.
 */
namespace TellaLin.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PrilaVia.Utils;
    using TellaLin.Business.DataAccess;
    using TellaLin.Business.DataAccess.Externals;
    using TellaLin.Dao.Projects;
    using TellaLin.Dao.Settings;
    using TellaLin.Dao.TimeEntries;
    using TellaLin.Dao.TimeEntries.Mappings;
    using TellaLin.Dao.Users;
    using TellaLin.Enums.Projects;
    using TellaLin.Enums.TimeEntries;
    using TellaLin.Interfaces.ConfigurationProvider;
    using TellaLin.Interfaces.HolidayService;
    using TellaLin.Interfaces.ProjectService;
    using TellaLin.Interfaces.SummaryService;
    using TellaLin.Interfaces.TimeEntryService;
    using TellaLin.Interfaces.UserService;
    using TellaLin.Interfaces.WorkModelService;
    using TellaLin.Module.Infrastructure.DatabaseProvider;


    public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
    {
        /// <summary>
        /// Expands one series entry into one saved entry per qualifying day and returns all saved
        /// entries. The result reports the first non-Valid save code, if any.
        /// </summary>
        public List<ITimeEntry> SaveTimeEntrySeries(ITellaLinConnection connection, ITimeEntrySeries timeEntry, out TimeEntrySaveResult result, bool ignoreBookingRestrictions = false)
        {
            LogService.LogMethodInvocation(GetType(), "SaveTimeEntrySeries");

            IsNotNull(connection, "connection");
            IsNotNull(timeEntry, "timeEntry");

            // Collects whatever SaveTimeEntry returns for each day, so the list can hold more or
            // fewer items than booked days.
            List<ITimeEntry> timeEntryDbos = new List<ITimeEntry>();
            result = TimeEntrySaveResult.Valid;

            ICalculationInternals calculationInternals = ConfigurationProvider.LoadCalculationInternals(connection);
            IUser user = UserService.LoadUser(connection, timeEntry.UserId);
            List<DynamicBreakDbo> specialBreakRules = TimeEntryStorage.GetAllCutterBreaks(connection, timeEntry.UserId);

            // The daily summaries for the whole range are flattened into one list, which is later
            // read as dailySummaries[i] by day offset. Position i is therefore assumed to belong
            // to the i-th calendar day of the range.
            List<IDailyBasedSummary> dailySummaries = SummaryService.LoadDailySummaries(connection, timeEntry.UserId, timeEntry.LogonTime.Date, timeEntry.LogoffTime.Date)
                .SelectMany(ds => ds.Item2)
                .ToList();

            // Loaded lazily, at most once per call, and only when a day with dynamic work time is
            // reached.
            List<IYearlySummary> yearlySummaries = null;

            // Starts at -1 so the first increment gives 0. It is incremented for every calendar
            // day, including days later skipped by continue, so it stays aligned with the day
            // offset.
            int i = -1;
            for (DateTime currentDate = timeEntry.LogonTime.Date; currentDate <= timeEntry.LogoffTime.Date; currentDate = currentDate.AddDays(1))
            {
                i++;

                // Prüfung, ob die Arbeitszeit innerhalb der Ein- und Austrittsdaten liegt
                if (ignoreBookingRestrictions && calculationInternals.UserCanOnlyBookInBetweenJoiningAndLeaving)
                {
                    // Days before joining or after leaving are skipped only when both
                    // ignoreBookingRestrictions and the configuration flag are set.
                    if (currentDate < user.DateOfJoining || currentDate > user.DateOfLeaving)
                        continue;
                }

                // Only days whose weekday flag is set in the series' Weekdays mask are considered.
                if (timeEntry.Weekdays.HasFlag(WeekdayConstants.Weekday(currentDate)))
                {
                    // May be null when the user has no work model for the day. In that case only
                    // monitoring time passes the next check.
                    IWorkday workday = WorkModelService.GetWorkDayModel(connection, timeEntry.UserId, currentDate);

                    // Monitoring time is considered even on days the work model does not require work,
                    // or has no model at all; a day still without a model below is not booked.
                    if (((workday != null) && workday.HasToWork) ||
                        (timeEntry.Usage == TimeEntryType.MonitoringTime))
                    {
                        // Die Soll- und Fehlzeit darf nicht angerechent werden
                        bool isNotInclude8and10Type = ignoreBookingRestrictions && calculationInternals.UserCanOnlyBookInBetweenJoiningAndLeaving;
                        // Only with both flags set is the day's existing summary classified.
                        // Monitoring, planned illness, the illness types, work transfer and
                        // vacation mark the day as one that must not be counted again.
                        if (isNotInclude8and10Type)
                        {
                            switch (dailySummaries[i].Usage)
                            {
                                case TimeEntryType.MonitoringTime:
                                case TimeEntryType.PlanedIllness:
                                case TimeEntryType.IllnessWithCertificate:
                                case TimeEntryType.IllnessWithoutCertificate:
                                case TimeEntryType.WorkTransfer:
                                case TimeEntryType.Vacation:
                                    isNotInclude8and10Type = true;
                                    break;
                                default:
                                    isNotInclude8and10Type = false;
                                    break;
                            }
                        }

                        // The day is booked if it was not marked above, if it is a public holiday,
                        // or if its overtime is not at least 0. A negative or NaN overtime
                        // therefore lets a marked day through.
                        if (!isNotInclude8and10Type ||
                            dailySummaries[i].Usage == TimeEntryType.PublicHoliday ||
                            !(dailySummaries[i].Overtime >= 0))
                        {
                            // Berechne Dauer der Zeiterfassung für einen transparenten Tag
                            TimeEntry entry = TimeEntryMapping.ToTimeEntry(timeEntry);

                            // Berücksichtige effektive Wochenarbeitszeit beim Workday
                            workday = AdjustWorkdayInShortTimeWork(entry, workday);
                            // The short-time-work adjustment can yield no workday, for example
                            // when monitoring time arrived here without a model; such a day is
                            // skipped.
                            if (workday == null)
                            {
                                continue;
                            }

                            // Berücksichtige Feiertage
                            bool isHoliday;
                            // Booking continues when the holiday lookup returns false, when the
                            // day is a holiday, or when the entry is a sickness, unpaid sickness
                            // or absence type.
                            if (!HolidayService.IsBankHoliday(connection, timeEntry.UserId, currentDate, out isHoliday) ||
                                isHoliday ||
                                entry.IsSickness ||
                                entry.IsSicknessNotPaid ||
                                entry.IsAbsence)
                            {
                                // Arbeitstage haben entweder eine dynamische oder fixe Arbeitszeit

                                double? mustHaveBreakTime = specialBreakRules.FirstOrDefault(b => b.IsValidFor(workday))?.MustHaveBreakTime;

                                // Im Falle eines Krankheitstages ist die Sollarbeitszeit um den krankheitsstunden anzupassen.
                                double absence = dailySummaries.FirstOrDefault(ds => ds.Date == currentDate)?.Absence ?? 0d;
                                // Example: WorkTime 8 with 2 hours of absence already recorded for
                                // the date gives 6 bookable hours. With no summary for the date,
                                // the absence counts as 0.
                                double usableWorkTime = workday.WorkTime - absence;

                                // A negative remainder, where absence exceeds the work time, means
                                // nothing is booked for the day.
                                if (usableWorkTime >= 0)
                                {
                                    if (workday.DynamicWorktime)
                                    {
                                        // With dynamic work time the absence-reduced value is
                                        // replaced by the LeavePerDay of the yearly summary
                                        // covering the booking date, or by the user's
                                        // DefaultLeavePerDay if no summary covers it.
                                        if (yearlySummaries == null)
                                        {
                                            yearlySummaries = SummaryService.LoadAllYearlySummaries(connection, timeEntry.UserId);
                                        }
                                        // Berechne die Arbeitszeit pro Tag
                                        usableWorkTime = yearlySummaries.FirstOrDefault(ys => (entry.BookingDate >= ys.StartOfYearlySummary) && (entry.BookingDate <= ys.EndOfYearlySummary))?.LeavePerDay ?? user.DefaultLeavePerDay;
                                    }

                                    // Inkludiere die Sollarbeitspause in den Datenbankeintrag
                                    if (entry.IsWorkTime && (mustHaveBreakTime != null))
                                    {
                                        // Work-time entries with a matching break rule carry the
                                        // mandatory break in the duration. Example: 6 work hours
                                        // plus a 0.5 break gives Duration100 6.5 and BreakTime100
                                        // 0.5.
                                        entry.Duration100 = usableWorkTime + mustHaveBreakTime.Value;
                                        entry.BreakTime100 = mustHaveBreakTime.Value;
                                        entry.WorkTime100 = usableWorkTime;
                                    }
                                    else
                                    {
                                        // Without a break rule, or for non-work entries, duration
                                        // and work time are equal and the break is zero.
                                        entry.Duration100 = usableWorkTime;
                                        entry.BreakTime100 = 0d;
                                        entry.WorkTime100 = usableWorkTime;
                                    }
                                    // Passe Anfangs- und Endzeit an
                                    bool changeDurationAsDay = false;
                                    // A holiday on a day modelled as a full day switches the entry
                                    // to a half-day booking further below.
                                    if ((isHoliday) && (workday.EstimatedFractionOfDay == 1))
                                    {
                                        changeDurationAsDay = true;
                                    }
                                    else if ((isHoliday) && (workday.EstimatedFractionOfDay == 0.5))
                                    {
                                        // Vormittag als frei
                                        if (workday.BeginOfWork.TimeOfDay >= TimeHelper.Midday)
                                        {
                                            // On a half-day holiday whose work begins at or after
                                            // noon, the day is skipped entirely.
                                            continue;
                                        }
                                    }
                                    // Series days are stored as date-only entries: the logon is
                                    // midnight of the day and no real logoff time is set.
                                    entry.LogonTime = currentDate.Date;
                                    entry.LogoffTime = DateTime.MinValue;
                                    // Time-of-day handling applies only to the first and last day
                                    // of the range; a single-day series runs through both
                                    // switches.
                                    if (currentDate == timeEntry.LogonTime.Date)
                                    {
                                        switch (timeEntry.LogonTimeOfDay)
                                        {
                                            case TimeOfDay.Morning:
                                                if ((workday.BeginOfWork.TimeOfDay >= TimeHelper.Midday) && (timeEntry.LogoffTimeOfDay == TimeOfDay.Midday))
                                                {
                                                    // This continue leaves the switch and skips the
                                                    // whole day: a morning-to-midday request on a day
                                                    // whose work begins at or after noon books nothing.
                                                    continue;
                                                }
                                                break;
                                            case TimeOfDay.Midday:
                                                // A first day starting at midday is tagged and
                                                // booked as a half day.
                                                entry.AddTechnicalTag("MiddayToEvening");
                                                changeDurationAsDay = true;
                                                break;
                                            default:
                                                // Any other start value aborts the loop. Entries for
                                                // earlier days have already been passed to
                                                // SaveTimeEntry by then.
                                                throw new ArgumentOutOfRangeException(nameof(timeEntry), "LogonTimeOfDay");
                                        }
                                    }
                                    // On the last day, an evening end keeps a full day, while a
                                    // midday end tags the entry and books a half day.
                                    if (currentDate == timeEntry.LogoffTime.Date)
                                    {
                                        switch (timeEntry.LogoffTimeOfDay)
                                        {
                                            case TimeOfDay.Evening:
                                                break;
                                            case TimeOfDay.Midday:
                                                entry.AddTechnicalTag("MorningToMidday");
                                                changeDurationAsDay = true;
                                                break;
                                            default:
                                                throw new ArgumentOutOfRangeException(nameof(timeEntry), "LogoffTimeOfDay");
                                        }
                                    }
                                    // Halving changes the hours only for workdays modelled as a
                                    // full day; other fractions keep their hours but still get
                                    // DurationAsDay 0.5.
                                    if (changeDurationAsDay)
                                    {
                                        if (workday.EstimatedFractionOfDay == 1)
                                        {
                                            if (absence == 0)
                                            {
                                                // Example: without absence, 8 usable hours become 4
                                                // for duration and work time.
                                                entry.Duration100 = usableWorkTime / 2;
                                                entry.WorkTime100 = usableWorkTime / 2;
                                            }
                                            else
                                            {
                                                if (absence <= usableWorkTime)
                                                {
                                                    // When absence exists but does not exceed the
                                                    // remaining hours, half of the model's estimated
                                                    // work time is used instead of the reduced value.
                                                    // Example: EstimatedWorkTime 8 gives 4.
                                                    entry.Duration100 = workday.EstimatedWorkTime * 0.5;
                                                    entry.WorkTime100 = workday.EstimatedWorkTime * 0.5;
                                                }
                                                else
                                                {
                                                    if (absence > usableWorkTime)
                                                    {
                                                        // When the absence exceeds the remaining hours, the
                                                        // remaining hours are kept unhalved.
                                                        entry.Duration100 = usableWorkTime;
                                                        entry.WorkTime100 = usableWorkTime;
                                                    }
                                                }
                                            }
                                        }                                           
                                        // Half days never carry a break, even if a break rule
                                        // added one above.
                                        entry.BreakTime100 = 0d;
                                        entry.DurationAsDay = 0.5;
                                    }
                                    else
                                    {
                                        // Full days count as one day.
                                        entry.DurationAsDay = 1;
                                    }

                                    // Bei getauschter Arbeitszeit ist die Arbeitszeit 0
                                    if (entry.Usage == TimeEntryType.OffInLieu)
                                    {
                                        // Off-in-lieu entries keep their duration but add no work
                                        // time.
                                        entry.WorkTime100 = 0;
                                    }

                                    TimeEntrySaveResult theSaveResultCode;
                                    // Each day is saved on its own. The first non-Valid code is
                                    // kept and later codes are ignored, so Valid means every save
                                    // reported Valid.
                                    timeEntryDbos.AddRange(SaveTimeEntry(connection, entry, false, out theSaveResultCode));
                                    if (result == TimeEntrySaveResult.Valid)
                                    {
                                        result = theSaveResultCode;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Only the month and year of the start date are recalculated, even when the range
            // crosses into later months.
            SummaryService.CalculateSummary(connection, timeEntry.UserId, timeEntry.LogonTime.Date.Month, timeEntry.LogonTime.Date.Year);
            return timeEntryDbos;
        }

        /// <summary>
        /// Repeats the given entry's clock times or duration on each selected weekday in its date
        /// range. It returns the saved entries together with the first non-Valid save code, if any.
        /// </summary>
        public List<ITimeEntry> SaveTimeEntryCopies(ITellaLinConnection connection, ITimeEntry timeEntry, Weekdays weekdays, out TimeEntrySaveResult result, bool isDurationEntry, bool isWholeDayEntry, bool ignoreBookingRestrictions = false)
        {
            LogService.LogMethodInvocation(GetType(), "SaveTimeEntryCopies");

            IsNotNull(connection, "connection");
            IsNotNull(timeEntry, "timeEntry");

            List<ITimeEntry> timeEntryDbos = new List<ITimeEntry>();
            ICalculationInternals calculationInternals = ConfigurationProvider.LoadCalculationInternals(connection);
            IUser user = UserService.LoadUser(connection, timeEntry.UserId);
            // As in the series method, the flattened summaries are read by day offset i, which
            // counts every calendar day of the range.
            List<IDailyBasedSummary> dailySummaries = SummaryService.LoadDailySummaries(connection, timeEntry.UserId, timeEntry.LogonTime.Date, timeEntry.LogoffTime.Date)
                .SelectMany(ds => ds.Item2)
                .ToList();

            // Iteriere über alle Tage der Zeiterfassung
            int i = -1;
            // Stays Valid until a save reports something else.
            result = TimeEntrySaveResult.Valid;
            for (DateTime currentDate = timeEntry.LogonTime.Date; currentDate <= timeEntry.LogoffTime.Date; currentDate = currentDate.AddDays(1))
            {
                i++;

                // Prüfung, ob die Arbeitszeit innerhalb der Ein- und Austrittsdaten liegt
                if (ignoreBookingRestrictions && calculationInternals.UserCanOnlyBookInBetweenJoiningAndLeaving)
                {
                    if (currentDate < user.DateOfJoining || currentDate > user.DateOfLeaving)
                        continue;
                }

                // The weekdays mask comes from the caller here, not from the entry.
                if (weekdays.HasFlag(WeekdayConstants.Weekday(currentDate)))
                {
                    // Die Soll- und Fehlzeit darf nicht angerechent werden
                    bool isNotInclude8and10Type = ignoreBookingRestrictions && calculationInternals.UserCanOnlyBookInBetweenJoiningAndLeaving;
                    // The same summary classification as in the series method, applied only when
                    // both flags are set.
                    if (isNotInclude8and10Type)
                    {
                        switch (dailySummaries[i].Usage)
                        {
                            case TimeEntryType.MonitoringTime:
                            case TimeEntryType.PlanedIllness:
                            case TimeEntryType.IllnessWithCertificate:
                            case TimeEntryType.IllnessWithoutCertificate:
                            case TimeEntryType.WorkTransfer:
                            case TimeEntryType.Vacation:
                                isNotInclude8and10Type = true;
                                break;
                            default:
                                isNotInclude8and10Type = false;
                                break;
                        }
                    }

                    // Unlike the series method, the work model is loaded only after the summary
                    // check, and a missing model always skips the day.
                    if (!isNotInclude8and10Type ||
                        dailySummaries[i].Usage == TimeEntryType.PublicHoliday ||
                        !(dailySummaries[i].Overtime >= 0))
                    {
                        IWorkday workday = WorkModelService.GetWorkDayModel(connection, timeEntry.UserId, currentDate);
                        if (workday == null)
                        {
                            continue;
                        }

                        // The day passes unless the caller enforces restrictions, the
                        // configuration limits booking to regular workdays, and the model says the
                        // day is not a workday.
                        if (!ignoreBookingRestrictions || !calculationInternals.UserCanOnlyBookOnRegularWorkdays || workday.HasToWork)
                        {
                            // The copy takes the source's fields; only its dates are moved to the
                            // current day.
                            TimeEntry entry = new TimeEntry(timeEntry)
                            {
                                LogonTime = isDurationEntry ? currentDate.Date : TimeHelper.MergeDateTime(currentDate.Date, timeEntry.LogonTime)
                            };
                            // Duration entries get a midnight logon and a MinValue logoff.
                            // Whole-day entries end on the following day at the source's logoff
                            // time. Otherwise the source's logoff time is placed on the current
                            // day.
                            entry.LogoffTime = isDurationEntry == true ? DateTime.MinValue : isWholeDayEntry == false ? TimeHelper.MergeDateTime(currentDate.Date, timeEntry.LogoffTime) : TimeHelper.MergeDateTime(currentDate.Date.AddDays(1), timeEntry.LogoffTime);
                            entry.Duration100 = timeEntry.Duration100;
                            // Handles ranges across midnight. Example: 22:00 to 06:00 on the same
                            // date moves the logoff to 06:00 of the next day.
                            if (entry.LogoffTime.TimeOfDay < entry.LogonTime.TimeOfDay)
                            {
                                entry.LogoffTime = entry.LogoffTime.AddDays(1);
                            }

                            // Prüfung auf arbeitsfreie Tage
                            bool isHoliday = HolidayService.IsBankHoliday(connection, timeEntry.UserId, currentDate, out isHoliday);
                            // The copy is saved unless the day is a non-working day or a holiday
                            // and the entry is neither work time, on-call service nor absence.
                            if (!(((workday.HasToWork == false) || (isHoliday == true)) && (entry.IsWorkTime == false) && (entry.IsOnCallService == false) && (entry.IsAbsence == false)))
                            {
                                TimeEntrySaveResult theSaveResultCode;
                                // Saves the copy; the first non-Valid code is kept in result and
                                // later codes are ignored.
                                timeEntryDbos.AddRange(SaveTimeEntry(connection, entry, false, out theSaveResultCode));
                                if (result == TimeEntrySaveResult.Valid)
                                {
                                    result = theSaveResultCode;
                                }
                            }
                        }
                    }
                }
            }
            // Recalculation covers only the month of the entry's logon date.
            SummaryService.CalculateSummary(connection, timeEntry.UserId, timeEntry.LogonDate.Month, timeEntry.LogonDate.Year);
            return timeEntryDbos;
        }

        /// <summary>
        /// Builds an unsaved entry for the next free time frame after baseDate, with project data
        /// from the user's last used project or the default project.
        /// </summary>
        public ITimeEntry CreateNewTimeEntry(ITellaLinConnection connection, Guid userId, DateTime baseDate)
        {
            LogService.LogMethodInvocation(GetType(), "CreateNewTimeEntryWithGivenDate", new object[] { baseDate });

            IUser user = UserService.LoadUser(connection, userId);
            IWorkday workday;
            // Returns the next possible start time and, through out, the workday model for it. The
            // model's WorkTime is read right away without a null check.
            DateTime nextPossibleDate = GetNextFreeTimeFrame(connection, user, baseDate, out workday);
            IDailyBasedSummary dailySummary = SummaryService.LoadDailySummary(connection, userId, baseDate);
            // The default break depends on the day's planned work time.
            double breakTime = TimeEntryStorage.GetCutterDefaultBreak(connection, user.Id, baseDate, workday.WorkTime);

            // Ermittle letztes Tätigkeitsfeld
            ILastUsedProject lastProject = ProjectService.GetLastProjectUsedByUser(connection, userId);

            TimeEntry entry = new TimeEntry { User = user };
            // The last used project supplies project, task, usage and customer together. Without
            // one, the default project with no task, usage Work and no customer is used.
            if (lastProject != null)
            {
                entry.ProjectId = lastProject.ProjectId;
                entry.TaskId = lastProject.TaskId;
                entry.Usage = lastProject.Usage;
                entry.CustomerId = lastProject.CustomerId;
            }
            else
            {
                entry.ProjectId = ProjectService.GetDefaultProjectId(connection);
                entry.TaskId = Guid.Empty;
                entry.Usage = TimeEntryType.Work;
                entry.CustomerId = Guid.Empty;
            }
            entry.LogonTime = nextPossibleDate;
            // The logoff is the model's begin of work moved forward by the break hours and placed
            // on the start date.
            entry.LogoffTime = TimeHelper.MergeDateTime(nextPossibleDate.Date, workday.BeginOfWork.AddHours(breakTime));

            // Example: start 09:00, begin of work 08:00 and a 0.5-hour break give 08:30, which is
            // not after the start, so the logoff becomes 10:00.
            if (entry.LogoffTime <= entry.LogonTime)
            {
                // Fall BeginOfWork + Break > EndOfWork
                entry.LogoffTime = entry.LogonTime.AddHours(1);
            }
            if (dailySummary == null)
            {
                entry.BreakTime100 = breakTime;
            }
            else
            {
                // Only the part of the default break not already recorded for the day is
                // suggested. Example: 0.75 default minus 0.5 recorded gives 0.25; the value never
                // drops below 0.
                entry.BreakTime100 = Math.Max(breakTime - dailySummary.Breaktime, 0);
            }
            return entry;
        }

        /// <summary>
        /// Returns the configured default break for the user's planned work time on the date.
        /// </summary>
        public double GetDefaultBreakForIdentity(ITellaLinConnection connection, Guid userId, DateTime date)
        {
            LogService.LogMethodInvocation(GetType(), "GetDefaultBreakForIdentity", new object[] { userId, date });

            IWorkday workday = WorkModelService.GetWorkDayModel(connection, userId, date);
            if (workday == null)
            {
                // Without a work model for the date there is no default break.
                return 0;
            }
            return TimeEntryStorage.GetCutterDefaultBreak(connection, userId, date, workday.WorkTime);
        }

        /// <summary>
        /// Builds an unsaved work entry for the next free frame on or after the date, with project,
        /// task and customer defaults filled in.
        /// </summary>
        public ITimeEntry CreateNewTimeEntryWithGivenDate(ITellaLinConnection connection, Guid userId, DateTime date)
        {
            LogService.LogMethodInvocation(GetType(), "CreateNewTimeEntryWithGivenDate", new object[] { date });

            TimeEntry entry = new TimeEntry();

            // Ermittle letztes Tätigkeitsfeld
            IUser user;
            ILastUsedProject lastProject = ProjectService.GetLastProjectUsedByUser(connection, userId);
            // A last used project with an end date is kept only if the date lies within its start
            // and end. A MinValue end date counts as open-ended and is always kept.
            if ((lastProject != null) && (lastProject.EndDate != DateTime.MinValue))
            {
                if ((date < lastProject.StartDate) || (date > lastProject.EndDate))
                {
                    lastProject = null;
                }
            }

            // Ermittle Default Projekt
            if (lastProject == null)
            {
                // Falls back to the first active project the user is authorised for; RowCount 1
                // limits the search to one result.
                ProjectSearchStub searchStub = new ProjectSearchStub { ProjectLifeCycle = ProjectLifeCycle.Active, EnrichWithUserRelations = false, EnrichWithUserDefinedCustomer = false, EnrichWithTasks = false };
                searchStub.RowCount = 1;
                IProject defaultProject = ProjectService.SearchAuthorizedProjects(connection, searchStub).FirstOrDefault();
                if (defaultProject != null)
                {
                    // The fallback project comes with no task and empty task texts.
                    lastProject = new LastUsedProject(defaultProject.Id, defaultProject.ProjectName, Guid.Empty, String.Empty, String.Empty, String.Empty);
                }
            }

            // Erstelle Zeiterfassung
            entry.User = user = UserService.LoadUser(connection, userId);
            // If neither a last used nor an authorised project exists, the system default project
            // is used under the name "NN".
            entry.ProjectId = lastProject != null ? lastProject.ProjectId : ProjectService.GetDefaultProjectId(connection);
            entry.ProjectName = lastProject != null ? lastProject.ProjectName : "NN";
            entry.TaskId = lastProject != null ? lastProject.TaskId : Guid.Empty;
            entry.TaskNameId = lastProject != null ? lastProject.TaskNameId : String.Empty;
            entry.TaskDescription = lastProject != null ? lastProject.TaskDescription : String.Empty;
            // Usage is always Work here, even when a last used project carried another usage.
            entry.Usage = TimeEntryType.Work;
            // The customer is taken from the user's relation to the project when set, otherwise
            // from the project itself.
            entry.CustomerId = lastProject != null ? EvaluateDefaultCustomerId(connection, userId, lastProject.ProjectId) : Guid.Empty;
            // The tuple supplies logon, logoff, duration and break in that order.
            var frame = GetNextFreeTimeFrame(connection, user, date);
            entry.LogonTime = frame.Item1;
            entry.LogoffTime = frame.Item2;
            entry.Duration100 = frame.Item3;
            entry.BreakTime100 = frame.Item4;
            // Called after all four times are set, so the derived work times are based on the
            // final frame.
            entry.RecalcExactWorktimes();
            return entry;
        }

        /// <summary>
        /// Returns the customer to book for a user on a project: the user's own customer in the
        /// project relation if set, otherwise the project's customer, or an empty Guid without a
        /// project.
        /// </summary>
        private Guid EvaluateDefaultCustomerId(ITellaLinConnection connection, Guid userId, Guid projectId)
        {
            // An empty project id, or a project the load does not return, yields an empty Guid
            // without further lookups.
            IProject project = projectId != Guid.Empty ? ProjectService.LoadProject(connection, projectId, TaskLifeCycle.Active) : null;
            IProjectUserRelation userRelation = project?.UserRelations?.FirstOrDefault(ur => ur.UserId == userId);
            if (project != null)
            {
                if (userRelation == null)
                {
                    return project.CustomerId;
                }
                // A relation whose CustomerId is null falls back to the project's customer.
                return userRelation.CustomerId ?? project.CustomerId;
            }
            return Guid.Empty;
        }
    }
}
