/*
 * Validates time entries against booking, absence and approval rules, and updates stored entries
 * in bulk for this part of TimeEntryService. ValidateTimeEntry adjusts the entry first and then
 * throws a specific exception for the first rule it breaks, with one set of checks for the running
 * active entry and another for all other entries. MarkTimeEntries and UnmarkTimeEntries load plain
 * and active entries through one mapper and set or clear flag bits inside a transaction, stopping
 * at any locked monthly summary. The Assign methods load entries by id, change customer, project,
 * task, usage or description, and save them in one transaction, returning what storage gives back.
 * The overlap, range and approval methods pass their work on to TimeEntryStorage or UserService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using TellaLin.Common;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.CustomFields;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Business.DataAccess;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using IUserService = TellaLin.Interfaces.UserService.IUserService;

namespace TellaLin.Business
{
    public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
    {
        public void ValidateTimeEntry(ITellaLinConnection connection, ITimeEntryEssentials timeEntryToValidate, bool timeEntrySeries, bool isDurationEntry = false)
        {
            LogService.LogMethodInvocation(GetType(), "ValidateTimeEntry", timeEntryToValidate, timeEntrySeries);

            // Every check below sees the entry as AdjustTimeEntry leaves it, not as the caller
            // passed it.
            AdjustTimeEntry(timeEntryToValidate);

            // The lock is looked up only for the month and year of the logon date, so an entry
            // ending in the next month is judged by its start month alone.
            if (SummaryService.IsSummaryLocked(connection, timeEntryToValidate.UserId, timeEntryToValidate.LogonTime.Date.Month, timeEntryToValidate.LogonTime.Date.Year))
                throw new SummaryIsLockedException(timeEntryToValidate.LogonTime.Date); 
            // Null or empty descriptions skip the length check; 4000 characters or more is
            // rejected, so 3999 is the longest description accepted.
            if (!string.IsNullOrEmpty(timeEntryToValidate.Description))
                if (timeEntryToValidate.Description.Length >= 4000)
                    throw new DescriptionIsTooLongException();
            // An empty Guid counts as no project.
            if (timeEntryToValidate.ProjectId == Guid.Empty)
                throw new ProjectIsRequiredException();

            // Only the concrete TimeEntry type carries OriginalIsPaid, so other
            // ITimeEntryEssentials implementations pass this check; the cast cannot yield null
            // after the type test.
            if (timeEntryToValidate is TimeEntry)
                if ((timeEntryToValidate as TimeEntry).OriginalIsPaid)
                    throw new CantChangePaidEntryException();

            // Alle Verbuchungen die nicht die aktive Verbuchung sind 
            if (!(timeEntryToValidate is IActiveTimeEntry))
            {
                var duration = TimeEntryHelper.DurationTimeSpan(timeEntryToValidate);

                // The rounded duration is compared with SingleDayTimeSpan, and series entries may
                // exceed a single day.
                if (duration.Round(1) > SingleDayTimeSpan && !timeEntrySeries)
                    throw new SingleTimeEntryTooLongException();
                // Equal start and end times are rejected unless the entry is a series, a duration
                // entry, or has Duration100 of exactly 24.
                if (timeEntryToValidate.LogonTime == timeEntryToValidate.LogoffTime && !(timeEntryToValidate is ITimeEntrySeries) && !isDurationEntry)
                    if (timeEntryToValidate.Duration100 != 24)
                        throw new StartAndEndAreTheSameException();

                // Only usages outside the six listed here must fall on a workday, and only when
                // CalculateDays reports exactly one day; multi-day entries skip the workday model
                // lookup.
                if (timeEntryToValidate.Usage != TimeEntryType.Unspecified && timeEntryToValidate.Usage != TimeEntryType.ProjectTimes && timeEntryToValidate.Usage != TimeEntryType.TimeComp &&
                    timeEntryToValidate.Usage != TimeEntryType.AttendanceTime && timeEntryToValidate.Usage != TimeEntryType.Overtime && timeEntryToValidate.Usage != TimeEntryType.Undertime)
                    if (TimeEntryHelper.CalculateDays(timeEntryToValidate, timeEntrySeries) == 1)
                        if (!WorkModelService.GetWorkDayModel(connection, timeEntryToValidate.UserId, timeEntryToValidate.LogonTime.Date).HasToWork)
                            throw new DayIsntAWorkdayException();

                // The >= 0 guard skips the check when the duration is negative. With 7.5 rounded
                // hours and BreakTime100 of 8, the entry is rejected; with a break of 7.5 it
                // passes.
                if (timeEntryToValidate.BreakTime100 > duration.TotalHoursRounded() && duration.TotalHoursRounded() >= 0)
                    throw new BreakTimeIsLongerThanDurationException();
            }
            else
            {
                // A running entry may start at most one hour after the user's current time.
                if (timeEntryToValidate.LogonTime > UserService.GetCurrentUserTime(connection, timeEntryToValidate.UserId).AddHours(1))
                    throw new LogonTimeIsTooFarInFutureException();

                // The running entry has no end yet, so its duration so far is measured against the
                // user's current time. A logon up to an hour ahead gives a negative duration,
                // which makes the break check below skip.
                var duration = UserService.GetCurrentUserTime(connection, timeEntryToValidate.UserId) - timeEntryToValidate.LogonTime;

                if (timeEntryToValidate.BreakTime100 > duration.TotalHoursRounded() && duration.TotalHoursRounded() >= 0)
                    throw new BreakTimeIsLongerThanDurationException();
            }
        }

        //Check restrictions in calculation internals
        public void CheckForBookingRestrictions(ITellaLinConnection connection, string userName, DateTime date)
        {

            LogService.LogMethodInvocation(GetType(), "CheckForBookingRestrictions", userName, date);

            // The user is resolved by name, and the summary for that user and date supplies the
            // Usage and Overtime that the planned-absence rule tests.
            IUser user =  UserService.GetCurrentUser(connection, userName);
            ICalculationInternals calculationInternals =
                ConfigurationProvider.LoadCalculationInternals(connection);

            // A date equal to the joining or leaving date is still allowed by the tenure rule. The
            // absence rule blocks bookings on days whose summary usage is one of the listed
            // absence types only while Overtime is zero or more, so a day with negative overtime
            // still accepts bookings.
            IDailyBasedSummary summary = SummaryService.LoadDailySummary(connection, user.UserId, date);

            //Any restrictions for bookings outside of tenure
            if (calculationInternals.UserCanOnlyBookInBetweenJoiningAndLeaving 
                && (date < user.DateOfJoining  || date > user.DateOfLeaving))

                throw new UserCanOnlyBookInBetweenJoiningAndLeavingException();

            //Any restrictions for bookings on vacation or holiday
            if (calculationInternals.UserCanNotBookOnPlannedAbsence && (summary.Usage == TimeEntryType.Vacation
                || summary.Usage == TimeEntryType.Holiday || summary.Usage == TimeEntryType.BonusDay || summary.Usage == TimeEntryType.Sickness
                || summary.Usage == TimeEntryType.SpecialLeave || summary.Usage == TimeEntryType.Undertime)
                && summary.Usage != TimeEntryType.TimeComp && summary.Overtime >= 0)

                throw new UserCanNotBookOnPlannedAbsenceException();

            //Any restrictions for bookings on non-workdays
            IWorkday workingTimes = WorkModelService.GetWorkDayModel(connection, user.UserId, date);
            // The workday model is fetched for every call, but it blocks the booking only when the
            // configuration flag is on and the day is not a working day.
            if (calculationInternals.UserCanOnlyBookOnRegularWorkdays &&
                !workingTimes.HasToWork)
                throw new UserCanOnlyBookOnRegularWorkdaysException();
        }

        /// <summary>
        /// Entries in review on either side are reset to Permitted on both sides; this changes the
        /// passed object and does not save it. Otherwise approved project times are tested before
        /// approved attendance times, and any other state passes. An entry with project times in
        /// review and attendance times approved takes the first branch and has both set to
        /// Permitted.
        /// </summary>
        public void CheckForTimesApprovalRestrictions(ITellaLinConnection connection ,ITimeEntry timeEntry)
        {
            LogService.LogMethodInvocation(GetType(), "CheckForTimesApprovalRestrictions", timeEntry.LogonTime);

            if (timeEntry.ProjectTimesApproval == TimesApproval.InReview || timeEntry.AttendanceTimesApproval == TimesApproval.InReview)
            {
                timeEntry.ProjectTimesApproval = timeEntry.AttendanceTimesApproval = TimesApproval.Permitted;
            }
            else if (timeEntry.ProjectTimesApproval == TimesApproval.Approved)
                throw new TimeEntryProjectTimesAlreadyApprovedException();
            else if (timeEntry.AttendanceTimesApproval == TimesApproval.Approved)
                throw new TimeEntryAttendanceTimesAlreadyApprovedException();

        }

        public bool CheckTimeEntryOverlapping(ITellaLinConnection connection, ITimeEntry entryToCheckOverlapping, out List<Guid> underlyingProjectIds)
        {
            LogService.LogMethodInvocation(GetType(), "CheckTimeEntryOverlapping", entryToCheckOverlapping);

            // The overlap test and the list of project ids behind it come entirely from storage.
            return TimeEntryStorage.CheckTimeEntryOverlapping(connection, entryToCheckOverlapping, out underlyingProjectIds);
        }

        public void DeleteTimeEntryOverlapping(ITellaLinConnection connection, ITimeEntry entryToCheckOverlapping)
        {
            LogService.LogMethodInvocation(GetType(), "DeleteTimeEntryOverlapping", entryToCheckOverlapping);

            // Storage calls this delegate with the ids of the entries it removes, so their
            // documents and custom fields are deleted in the same flow.
            Action<List<Guid>> deleteRelatedObjects = delegate(List<Guid> timeEntries)
            {
                DocumentService.DeleteDocuments(connection, SourceData.TimeEntry, timeEntries);
                CustomFieldService.DeleteCustomFields(connection, SourceData.TimeEntry, timeEntries);
            };
            TimeEntryStorage.DeleteTimeEntryOverlapping(connection, entryToCheckOverlapping, deleteRelatedObjects);
        }

        public void GetTimeEntryRange(ITellaLinConnection connection, Guid userId, out DateTime? firstEntry, out DateTime? lastEntry)
        {
            TimeEntryStorage.GetTimeEntryRange(connection, userId, out firstEntry, out lastEntry);
        }

        public List<ITimeEntryRangeProjection> GetTimeEntryRange(ITellaLinConnection connection, List<Guid> userIds)
        {
            // One projection is built per logon that GetAuthorizedUserLogons returns, so the
            // result can be shorter than userIds. A missing first or last entry becomes
            // DateTime.MinValue, which callers cannot tell apart from a real value.
            return
                new List<ITimeEntryRangeProjection>(
                    UserService.GetAuthorizedUserLogons(connection, userIds).Select(lv => new TimeEntryRangeProjectionStub()
                    {
                        LogonTime = lv.FirstEntry ?? DateTime.MinValue,
                        LogoffTime = lv.LastEntry ?? DateTime.MinValue,
                        UserId = lv.Id
                    }));
        }


        public void MarkTimeEntries(ITellaLinConnection connection, List<Guid> timeEntryIds, TimeEntryMarkAs mark)
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(timeEntryIds, "Time Entry Collection");
            // An empty list returns before logging or opening a mapper.
            if (timeEntryIds.Count == 0)
                return;

            LogService.LogMethodInvocation(GetType(), "MarkTimeEntries", timeEntryIds, mark);

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                // Plain and active entries are mapped as separate types, so both are selected with
                // the same id filter. Adding the active ones to a List<TimeEntry> relies on
                // ActiveTimeEntry being a TimeEntry.
                List<TimeEntry> timeEntries =
                        new List<TimeEntry>(new ListAdapter<TimeEntry>(mapper.FlatSelect(typeof (TimeEntry),
                                new InCondition(typeof(TimeEntry), "Id", timeEntryIds))));
                
                List<ActiveTimeEntry> activeTimeEntries =
                        new List<ActiveTimeEntry>(new ListAdapter<ActiveTimeEntry>(mapper.FlatSelect(typeof (ActiveTimeEntry),
                                new InCondition(typeof(ActiveTimeEntry), "Id", timeEntryIds))));

                timeEntries.AddRange(activeTimeEntries);

                // A locked summary throws in the middle of the loop, so Commit is never reached
                // for any entry of the batch.
                using (Transaction tx = new Transaction(mapper))
                {
                    foreach (TimeEntry timeEntry in timeEntries)
                    {
                        if (SummaryService.IsSummaryLocked(connection, timeEntry.UserId, timeEntry.LogonDate.Month, timeEntry.LogonDate.Year))
                            throw new SummaryIsLockedException(timeEntry.LogonDate);

                        // Each flag is tested bitwise, so a mark of Paid combined with OnSite sets
                        // both fields. Bits missing from mark leave their field untouched, so
                        // marking never clears a flag.
                        if (((int) mark & (int) TimeEntryMarkAs.Paid) == (int) TimeEntryMarkAs.Paid)
                            timeEntry.IsPaid = true;
                        
                        if (((int) mark & (int) TimeEntryMarkAs.Important) == (int) TimeEntryMarkAs.Important)
                            timeEntry.IsImportant = true;
                        
                        if (((int) mark & (int) TimeEntryMarkAs.OnSite) == (int) TimeEntryMarkAs.OnSite)
                            timeEntry.IsOnSite = true;
                        
                        if (((int) mark & (int) TimeEntryMarkAs.NotInvoiced) == (int) TimeEntryMarkAs.NotInvoiced)
                            timeEntry.IsNotInvoiced = true;

                        // Each loaded entry is saved, even when no bit in mark matched.
                        mapper.FlatSave(timeEntry);
                    }

                    tx.Commit();
                }
            }
        }

        public void UnmarkTimeEntries(ITellaLinConnection connection, List<Guid> timeEntryIds, TimeEntryMarkAs unmark)
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(timeEntryIds, "Time Entry Collection");
            if (timeEntryIds.Count == 0)
                return;

            LogService.LogMethodInvocation(GetType(), "MarkTimeEntries", timeEntryIds, unmark);

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                List<TimeEntry> timeEntries =
                        new List<TimeEntry>(new ListAdapter<TimeEntry>(mapper.FlatSelect(typeof (TimeEntry),
                                new InCondition(typeof(TimeEntry), "Id", timeEntryIds))));

                List<ActiveTimeEntry> activeTimeEntries =
                        new List<ActiveTimeEntry>(new ListAdapter<ActiveTimeEntry>(mapper.FlatSelect(typeof (ActiveTimeEntry),
                                new InCondition(typeof(ActiveTimeEntry), "Id", timeEntryIds))));

                timeEntries.AddRange(activeTimeEntries);

                using (Transaction tx = new Transaction(mapper))
                {
                    foreach (TimeEntry timeEntry in timeEntries)
                    {
                        if (SummaryService.IsSummaryLocked(connection, timeEntry.UserId, timeEntry.LogonDate.Month, timeEntry.LogonDate.Year))
                            throw new SummaryIsLockedException(timeEntry.LogonDate);

                        // This mirrors MarkTimeEntries but clears only the given bits; unmarking
                        // Important leaves IsPaid as it was.
                        if (((int) unmark & (int) TimeEntryMarkAs.Paid) == (int) TimeEntryMarkAs.Paid)
                            timeEntry.IsPaid = false;
                        
                        if (((int) unmark & (int) TimeEntryMarkAs.Important) == (int) TimeEntryMarkAs.Important)
                            timeEntry.IsImportant = false;
                        
                        if (((int) unmark & (int) TimeEntryMarkAs.OnSite) == (int) TimeEntryMarkAs.OnSite)
                            timeEntry.IsOnSite = false;
                        
                        if (((int) unmark & (int) TimeEntryMarkAs.NotInvoiced) == (int) TimeEntryMarkAs.NotInvoiced)
                            timeEntry.IsNotInvoiced = false;

                        mapper.FlatSave(timeEntry);
                    }

                    tx.Commit();
                }
            }
        }


        public void AttendanceTimeApproval(ITellaLinConnection connection, List<Guid> timeEntryIds,
                                             TimesApproval state, string declineReason = "")
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(timeEntryIds, "Time Entry Collection");
            if (timeEntryIds.Count == 0)
                return;

            LogService.LogMethodInvocation(GetType(), "AttendanceTimeApproval", timeEntryIds, state, declineReason);

            // The state and decline reason go to storage unchanged; the reason defaults to an
            // empty string.
            TimeEntryStorage.SaveAttendanceTimeApproval(connection, timeEntryIds, state, declineReason);
        }

        public void ProjectTimeApproval(ITellaLinConnection connection, List<Guid> timeEntryIds,
                                             TimesApproval state, string declineReason = "")
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(timeEntryIds, "Time Entry Collection");
            if (timeEntryIds.Count == 0)
                return;

            LogService.LogMethodInvocation(GetType(), "ProjectTimeApproval", timeEntryIds, state, declineReason);
            
            // The state and decline reason go to storage unchanged, the same way as for attendance
            // times.
            TimeEntryStorage.SaveProjectTimeApproval(connection, timeEntryIds, state, declineReason);
        }

        public List<ITimeEntry> AssignTimeEntriesToCustomer(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds, Guid customerId)
        {
            // A null or empty id sequence returns a new empty list without opening a transaction.
            if (timeEntryIds == null || !timeEntryIds.Any())
                return new List<ITimeEntry>();

            List<ITimeEntry> timeEntries = new List<ITimeEntry>();
            using (ITransaction tx = Transaction(connection))
            {
                foreach (ITimeEntry timeEntry in TimeEntryStorage.LoadTimeEntriesById(connection, timeEntryIds))
                {
                    // Entries already on this customer are neither saved nor returned, so the
                    // result holds only changed entries.
                    if (timeEntry.CustomerId == customerId)
                        continue;
                    
                    timeEntry.CustomerId = customerId;

                    // The object returned by SaveTimeEntry is collected, not the loaded one.
                    ITimeEntry updatedTimeEntry = TimeEntryStorage.SaveTimeEntry(connection, timeEntry);
                    timeEntries.Add(updatedTimeEntry);
                }

                tx.Commit();
            }

            return timeEntries;
        }

        public List<ITimeEntry> AssignTimeEntriesProject(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds, Guid projectId, Guid taskId)
        {
            if (timeEntryIds == null || !timeEntryIds.Any())
                return new List<ITimeEntry>();

            // Retrieve the project to get the customer id
            IProject project =
                                ProjectStorage.LoadProjectsById(connection, new AtLeast<Guid>(projectId))
                            .FirstOrDefault();

            // Usage stays Unspecified when no task is given or the task is not found, and that
            // value is written to every changed entry.
            TimeEntryType usage = TimeEntryType.Unspecified;

            if (taskId != Guid.Empty)
            {
                ITask timeEntryAssignmentTask =
                ProjectStorage.LoadTasksById(connection, new List<Guid>() { taskId }).FirstOrDefault();

                if (timeEntryAssignmentTask != null)
                    usage = timeEntryAssignmentTask.Usage;
            }

            List<ITimeEntry> timeEntries = new List<ITimeEntry>();
            using (ITransaction tx = Transaction(connection))
            {
                foreach (ITimeEntry timeEntry in TimeEntryStorage.LoadTimeEntriesById(connection, timeEntryIds.ToList()))
                {
                    // An entry is skipped only when project, task and usage all already match.
                    if (timeEntry.ProjectId == projectId && timeEntry.TaskId == taskId && timeEntry.Usage == usage)
                        continue;
                    
                    timeEntry.ProjectId = projectId;
                    timeEntry.TaskId = taskId;
                    // Only change the customer id if it is set on the project
                    if (project != null && project.CustomerId != Guid.Empty)
                        timeEntry.CustomerId = project.CustomerId;

                    timeEntry.Usage = usage;

                    ITimeEntry updatedTimeEntry = TimeEntryStorage.SaveTimeEntry(connection, timeEntry);
                    timeEntries.Add(updatedTimeEntry);
                }
                tx.Commit();
            }

            return timeEntries;
        }

        public List<ITimeEntry> AssignAdditionsToTimeEntries(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds, string description)
        {
            // An empty description returns an empty list, but an empty id sequence still opens a
            // transaction and loads nothing.
            if (timeEntryIds == null || description.IsNullOrEmpty())
                return new List<ITimeEntry>();
            
            List<ITimeEntry> timeEntries = new List<ITimeEntry>();
            using (ITransaction tx = Transaction(connection))
            {
                foreach (ITimeEntry timeEntry in TimeEntryStorage.LoadTimeEntriesById(connection, timeEntryIds.ToList()))
                {
                    // Every loaded entry is overwritten, saved and returned, even when its
                    // description already matches.
                    timeEntry.Description = description;
                    timeEntries.Add(TimeEntryStorage.SaveTimeEntry(connection, timeEntry));
                }

                tx.Commit();
            }

            return timeEntries;
        }
    }
}
