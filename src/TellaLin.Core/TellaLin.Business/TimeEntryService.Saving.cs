/*
 * Saves a time entry: it checks the month's summary lock and that the entry belongs to the
 * signed-in user, and it sets the work and budget factors from the entry's task. A multi-day entry
 * is split into one entry per calendar day, and each day is saved through the same method. A
 * single-day entry is saved inside a mapper transaction. Before that save, absences longer than
 * the day's expected work are capped, cut-off entries are written, and entries covered by the new
 * one are removed by DeleteInnerEntries. SaveTimeEntry is the public entry point, and the month
 * summary is recalculated once, after the outermost save.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;

namespace TellaLin.Business
{
    public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
    {

        /// <summary>
        /// Returns the entries actually stored. saveResult starts as Saved and becomes Deleted when
        /// the entry is removed instead of stored. For a split entry, saveResult holds the result
        /// of the last day's save.
        /// </summary>
        private List<ITimeEntry> InternalSaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry, bool calculateSummary, out TimeEntrySaveResult saveResult)
        {
            IsNotNull(connection, nameof(connection));
            IsNotNull(timeEntry, nameof(timeEntry));
            LogService.LogMethodInvocation(GetType(), "SaveTimeEntry");
            // A split entry reaches this check once per day through the recursive saves, so a day
            // falling in a locked month stops the save there, even if earlier days were already
            // stored.
            if (SummaryService.IsSummaryLocked(connection, timeEntry.UserId, timeEntry.LogonDate.Month, timeEntry.LogonDate.Year))
            {
                throw new SummaryIsLockedException(timeEntry.LogonDate);
            }

            List<ITimeEntry> savedTimeEntries = new List<ITimeEntry>();
            saveResult = TimeEntrySaveResult.Saved;

            // Only the signed-in user's own entries can be saved. A principal that is not a
            // TellaLinIdentity gives null and is always refused.
            if (timeEntry.UserId != (Thread.CurrentPrincipal.Identity as TellaLinIdentity)?.UserId)
                throw new DataBelongsToDifferentProfileException();

            // A missing task falls back to factors of 1, the same as an entry without a task.
            if (timeEntry.TaskId != Guid.Empty)
            {
                ITask task = ProjectService.LoadTask(connection, timeEntry.TaskId);
                timeEntry.WorktimeFactor = task != null ? task.WorktimeFactor : 1;
                timeEntry.BudgetFactor = task != null ? task.BudgetFactor : 1;
            }
            else
            {
                timeEntry.WorktimeFactor = 1;
                timeEntry.BudgetFactor = 1;
            }


            // The period runs from the logon date to the logoff date, inclusive. The first day
            // keeps the original Id and IsNew. The last day reuses SiblingId when one is set, so
            // re-saving an existing split updates both rows instead of adding new ones. Middle
            // days are always new copies.
            if (timeEntry.Days > 1)
            {
                double breakTotal = timeEntry.BreakTime100;
                double totalDurationAsHour = timeEntry.Duration100;
                double cutTimeForDays = timeEntry.CutTime100;
                List<ITimeEntry> entries = new List<ITimeEntry>();
                DateTime nextLogonDate = timeEntry.LogonTime.Date;
                while (nextLogonDate <= timeEntry.LogoffTime.Date)
                {
                    var entry = new TimeEntry(timeEntry);
                    if (nextLogonDate == timeEntry.LogonTime.Date)
                    {
                        entry.Id = timeEntry.Id;
                        entry.IsNew = timeEntry.IsNew;
                        entry.CreatedBy = timeEntry.CreatedBy;
                        entry.Created = timeEntry.Created;
                    }

                    if (nextLogonDate == timeEntry.LogoffTime.Date && timeEntry.SiblingId != Guid.Empty)
                    {
                        entry.Id = timeEntry.SiblingId;
                        entry.IsNew = false;
                        entry.CreatedBy = timeEntry.CreatedBy;
                        entry.Created = timeEntry.Created;
                    }

                    // First day: logon time until midnight. Last day: midnight until logoff time.
                    // Middle days: a full day from midnight to midnight.
                    if (nextLogonDate.Equals(timeEntry.LogonTime.Date))
                    {
                        entry.LogoffTime = nextLogonDate.AddDays(1);
                    }
                    else if (nextLogonDate.Equals(timeEntry.LogoffTime.Date))
                    {
                        entry.LogonTime = nextLogonDate;
                    }
                    else
                    {
                        entry.LogonTime = nextLogonDate;
                        entry.LogoffTime = nextLogonDate.AddDays(1);
                    }

                    // The duration is recalculated from the trimmed times before the break and cut
                    // time are split, because both splits read the day's duration.
                    TimeEntryHelper.RecalcDuration(entry);

                    double brk = 0, cut = 0;
                    // Every day except the last takes as much of the remaining break as fits into
                    // its duration minus one minute, so a day can never be all break.
                    if (nextLogonDate < timeEntry.LogoffTime.Date)
                    {
                        brk = Math.Min(TimeHelper.TotalHoursRounded(entry.DurationTimeSpan.Add(-TimeSpan.FromMinutes(1))), breakTotal); // Subtract one minute for the split day entries
                        breakTotal -= brk;
                    }
                    else
                    {
                        // The last day takes a share weighted by its duration. For example, 6
                        // hours out of a 34-hour total gives 6 × 6/34 ≈ 1.06 hours, capped by
                        // whatever break is still left.
                        brk = Math.Min(entry.Duration100 * (entry.Duration100 / totalDurationAsHour), breakTotal); // Exact distribution for last day
                        breakTotal -= brk;
                    }

                    entry.BreakTime100 = brk;

                    // Cut time is split by the same rules as the break.
                    if (nextLogonDate < timeEntry.LogoffTime.Date)
                    {
                        cut = Math.Min(TimeHelper.TotalHoursRounded(entry.DurationTimeSpan.Add(-TimeSpan.FromMinutes(1))), cutTimeForDays); // Subtract one minute for the split day entries
                        cutTimeForDays -= cut;
                    }
                    else
                    {
                        cut = Math.Min(entry.Duration100 * (entry.Duration100 / totalDurationAsHour), cutTimeForDays); // Exact distribution for last day
                        cutTimeForDays -= cut;
                    }

                    entry.CutTime100 = cut;
                    TimeEntryHelper.RecalcExactWorktimes(entry);

                    entries.Add(entry);
                    nextLogonDate = nextLogonDate.AddDays(1);
                }

                // Break time that no day took is added to the first day. If that reaches the day's
                // full duration, the break is cut back to the duration minus one minute.
                if (breakTotal > 0)
                {
                    var sumEntry = entries[0];
                    sumEntry.BreakTime100 = sumEntry.BreakTime100 + breakTotal;
                    if (sumEntry.BreakTime100 >= sumEntry.Duration100)
                        sumEntry.BreakTime100 = TimeHelper.TotalHoursRounded(sumEntry.DurationTimeSpan.Add(-TimeSpan.FromMinutes(1)));
                }

                // The recursive calls pass false for the summary flag, so the summary is
                // calculated only once, by the outermost call.
                foreach (var entry in entries)
                {
                    savedTimeEntries.AddRange(InternalSaveTimeEntry(connection, entry, false, out saveResult));
                }
            }
            else
            {
                // These adjustments run before the transaction opens, so they change the entry
                // before its work time is calculated and before it is stored.
                AdjustSickAndHolidayOverbooking(connection, timeEntry);

                List<ITimeEntry> cutOffEntries;

                // The cut-off entries come back with changed values and are written further down,
                // inside the same transaction as the entry.
                AdjustCutOffTime(connection, timeEntry, out cutOffEntries);

                LogService.LogMethodResult(GetType(), "SaveTimeEntry ", timeEntry);
                using (var mapper = CreateMapper(connection))
                {
                    using (Transaction ta = new Transaction(mapper))
                    {
                        IWorkday workday = WorkModelService.GetWorkDayModel(connection, timeEntry.UserId, timeEntry.LogonDate);
                        // The work time is calculated against the user's workday model for the
                        // logon date, so any model change affects stored values.
                        CalcWorktime(connection, timeEntry, workday);
                        
                        if (cutOffEntries.IsNotNull())
                        {
                            foreach (ITimeEntry cutOffEntry in cutOffEntries)
                            {
                                TimeEntry cutOffTimeEntry = PrilaVia.Utils.ObjectHelper.Clone<TimeEntry, ITimeEntry>(cutOffEntry);
                                mapper.FlatSave(cutOffTimeEntry);
                            }
                        }
                        // Entries covered by this one are removed or trimmed before it is stored,
                        // so the entry's own Id is excluded from that removal.
                        DeleteInnerEntries(connection, timeEntry);


                        // Entries that should not be stored are deleted together with their
                        // documents and custom fields, and the result is reported as Deleted.
                        bool dontStore = TimeEntryHelper.DontStore(timeEntry);
                        var entry = PrilaVia.Utils.ObjectHelper.Clone<TimeEntry, ITimeEntry>(timeEntry);
                        var isNew = entry.IsNew;
                        if (!dontStore)
                        {
                            // LastUpdate is reset to DateTime.MinValue before each save of the
                            // clone.
                            entry.LastUpdate = DateTime.MinValue;
                            mapper.FlatSave(entry);
                            savedTimeEntries.Add(entry);
                        }
                        else
                        {
                            DocumentService.DeleteDocuments(connection, SourceData.TimeEntry, new[] { timeEntry.Id });
                            CustomFieldService.DeleteCustomFields(connection, SourceData.TimeEntry, new[] { timeEntry.Id });

                            saveResult = TimeEntrySaveResult.Deleted;
                            mapper.Delete(typeof(TimeEntry), timeEntry.Id);
                        }

                        ta.Flush();
                        // Pending modifications after the flush mark a change to an entry that
                        // already existed. In that case both approvals go back to Requested, and
                        // the clone is saved again before the commit.
                        if (ta.GetPendingModifications().Any() && !isNew)
                        {
                            entry.AttendanceTimesApproval = TimesApproval.Requested;
                            entry.ProjectTimesApproval = TimesApproval.Requested;
                            entry.LastUpdate = DateTime.MinValue;
                            mapper.FlatSave(entry);
                        }
                        ta.Commit();
                    }
                }
            }
            // SaveTimeEntry passes true here, so the summary is recalculated for the month of the
            // original logon date.
            if (calculateSummary)
                SummaryService.CalculateSummary(connection, timeEntry.UserId, timeEntry.LogonDate.Month, timeEntry.LogonDate.Year);
            return savedTimeEntries;
        }

        /// <summary>
        /// Removes other entries of the same user that the given entry replaces, together with
        /// their documents and custom fields. The given entry itself is never deleted here, because
        /// its Id is excluded in both queries.
        /// </summary>
        public void DeleteInnerEntries(ITellaLinConnection connection, ITimeEntry timeEntry)
        {
            using (var mapper = CreateMapper(connection))
            {
                using (Transaction ta = new Transaction(mapper))
                {
                    // A time-frame entry deletes every entry lying fully inside its
                    // logon-to-logoff range. SplitTimeEntry then handles entries that only partly
                    // overlap, using this entry's Id and SiblingId.
                    if (timeEntry.IsTimeFrameEntry())
                    {
                        ICondition cond = new ConditionList
                        {
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.UserId), timeEntry.UserId),
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.GreaterEq, timeEntry.LogonTime),
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.LogoffTime), QueryOperator.LessEq, timeEntry.LogoffTime),
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.Id), QueryOperator.NotEq, timeEntry.Id)
                        };

                        // Documents and custom fields are deleted by Id before the rows
                        // themselves, because they are looked up through the entry Ids.
                        var ids = mapper.SelectIDs(typeof(TimeEntry), cond).Cast<Guid>().ToList();
                        if(ids.Any())
                        {
                            DocumentService.DeleteDocuments(connection, SourceData.TimeEntry, ids);
                            CustomFieldService.DeleteCustomFields(connection, SourceData.TimeEntry, ids);
                            mapper.Delete(typeof(TimeEntry), cond);
                        }

                        SplitTimeEntry(connection, timeEntry.UserId, timeEntry.LogonTime, timeEntry.LogoffTime, timeEntry.Id, timeEntry.SiblingId);
                    }
                    else if (!timeEntry.IsWorkTime)
                    {
                        // An absence competes only with day entries of the same user on the same
                        // date: logon at midnight, logoff at DateTime.MinValue, and a non-empty
                        // special key.
                        ICondition cond = new ConditionList
                        {
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.UserId), timeEntry.UserId),
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.Equals, timeEntry.LogonTime.Date),
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.LogoffTime), QueryOperator.Equals, DateTime.MinValue),
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.__specialKey), QueryOperator.NotEq, string.Empty),
                            new AndCondition(typeof(TimeEntry), nameof(TimeEntry.Id), QueryOperator.NotEq, timeEntry.Id),
                        };

                        var existing = mapper.FlatSelect(typeof(TimeEntry), cond).OfType<TimeEntry>();
                        // duration counts the day fractions already booked on the date, starting
                        // with the new entry's own fraction.
                        var duration = timeEntry.DurationAsDay;
                        // The two reduction types replace at most one entry of their own group.
                        // When ReplacementTimeEntry refuses, the method returns without reaching
                        // the final commit.
                        if(timeEntry.Usage == TimeEntryType.YearlyOvertimeReduction || timeEntry.Usage == TimeEntryType.ServiceTimeReduction)
                        {
                            var usageConflict = existing.FirstOrDefault(e => e.Usage == TimeEntryType.YearlyOvertimeReduction || e.Usage == TimeEntryType.ServiceTimeReduction);
                            if(usageConflict != null)
                            {
                                if(!ReplacementTimeEntry(timeEntry, usageConflict, ref duration))
                                {
                                    return;
                                }

                                DocumentService.DeleteDocuments(connection, SourceData.TimeEntry, new[] { usageConflict.Id });
                                CustomFieldService.DeleteCustomFields(connection, SourceData.TimeEntry, new[] { usageConflict.Id });
                                mapper.Delete(typeof(TimeEntry), usageConflict.Id);
                                ta.Commit();
                            }
                            return;
                        }
                        // The two holiday types follow the same one-conflict rule within their own
                        // group.
                        if (timeEntry.Usage == TimeEntryType.PaidHoliday1 || timeEntry.Usage == TimeEntryType.UnpaidHoliday)
                        {
                            var usageConflict = existing.FirstOrDefault(e => e.Usage == TimeEntryType.PaidHoliday1 || e.Usage == TimeEntryType.UnpaidHoliday);
                            if (usageConflict != null)
                            {
                                if(!ReplacementTimeEntry(timeEntry, usageConflict, ref duration))
                                {
                                    return;
                                }

                                DocumentService.DeleteDocuments(connection, SourceData.TimeEntry, new[] { usageConflict.Id });
                                CustomFieldService.DeleteCustomFields(connection, SourceData.TimeEntry, new[] { usageConflict.Id });
                                mapper.Delete(typeof(TimeEntry), usageConflict.Id);
                                ta.Commit();
                            }
                            return;
                        }
                        // Illness adds a further half day when it carries a half-day tag and a
                        // full day otherwise, so it pushes the day total above 1 more easily.
                        if (timeEntry.Usage == TimeEntryType.Illness)
                        {
                            duration += timeEntry.TechnicalTags != null && (timeEntry.TechnicalTags.Contains(nameof(TechnicalTags.MiddayToEvening)) || timeEntry.TechnicalTags.Contains(nameof(TechnicalTags.MorningToMidday))) ? 0.5 : 1;
                        }
                        // Other absences are checked one by one. Entries from the reduction and
                        // holiday groups are skipped, because they were handled above.
                        foreach (var tEntry in existing)
                        {
                            if(tEntry.Usage != TimeEntryType.YearlyOvertimeReduction && tEntry.Usage != TimeEntryType.ServiceTimeReduction
                                && tEntry.Usage != TimeEntryType.PaidHoliday1 && tEntry.Usage != TimeEntryType.UnpaidHoliday)
                            {
                                if (tEntry.Usage == TimeEntryType.Illness)
                                {
                                    // Existing illness is raised in memory only, by the same
                                    // half-day or full-day rule. The raised value is the one later
                                    // subtracted from duration.
                                    tEntry.DurationAsDay += tEntry.TechnicalTags != null && (tEntry.TechnicalTags.Contains(nameof(TechnicalTags.MiddayToEvening)) || tEntry.TechnicalTags.Contains(nameof(TechnicalTags.MorningToMidday))) ? 0.5 : 1;
                                }
                                if(ReplacementTimeEntry(timeEntry, tEntry, ref duration))
                                {
                                    DocumentService.DeleteDocuments(connection, SourceData.TimeEntry, new[] { tEntry.Id });
                                    CustomFieldService.DeleteCustomFields(connection, SourceData.TimeEntry, new[] { tEntry.Id });
                                    mapper.Delete(typeof(TimeEntry), tEntry.Id);
                                    // A replaced entry no longer counts. Because
                                    // ReplacementTimeEntry had already added its fraction, this
                                    // takes duration back to what it was before the check.
                                    duration -= tEntry.DurationAsDay;
                                }
                            }
                        }
                    }

                    // Time-frame entries, work-time day entries and absences without a conflicting
                    // group entry all end here.
                    ta.Commit();
                }
            }
        }

        /// <summary>
        /// Adds the existing entry's day fraction to duration and returns true when the day would
        /// exceed one. For example, 1.0 plus 0.5 gives 1.5, so the existing entry is replaced.
        /// </summary>
        internal static bool ReplacementTimeEntry(ITimeEntry timeEntry, ITimeEntry existing, ref double duration)
        {
            duration += existing.DurationAsDay;
            if (duration > 1)
                return true;
            //special case where overlapping of half-day is possible
            if (!timeEntry.ContainsTechnicalTag(nameof(TechnicalTags.MiddayToEvening)) && !timeEntry.ContainsTechnicalTag(nameof(TechnicalTags.MorningToMidday)))
                return false;
            // Two half days on the same half replace each other. For example, 0.5 MorningToMidday
            // plus 0.5 MorningToMidday gives 1.0, which does not exceed one, but the matching tag
            // still returns true.
            if (timeEntry.ContainsTechnicalTag(nameof(TechnicalTags.MiddayToEvening)) && timeEntry.ContainsTechnicalTag(nameof(TechnicalTags.MiddayToEvening)) == existing.ContainsTechnicalTag(nameof(TechnicalTags.MiddayToEvening)))
            {
                return true;
            }
            if (timeEntry.ContainsTechnicalTag(nameof(TechnicalTags.MorningToMidday)) && timeEntry.ContainsTechnicalTag(nameof(TechnicalTags.MorningToMidday)) == existing.ContainsTechnicalTag(nameof(TechnicalTags.MorningToMidday)))
            {
                return true;
            }

            // Half days on opposite halves can coexist. The existing fraction is taken back out,
            // so it does not block later checks.
            duration -= existing.DurationAsDay;
            return false;
        }

        /// <summary>
        /// The public save. It always requests a summary recalculation, and it returns the stored
        /// entries, which for a multi-day entry means one per day.
        /// </summary>
        public List<ITimeEntry> SaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry, out TimeEntrySaveResult result)
        {
            // The overnight fix moves the logoff time before the duration is recalculated, so
            // InternalSaveTimeEntry reads the duration up to the moved logoff time.
            AdjustBreaktimeForOvernightEntries(timeEntry);
            TimeEntryHelper.RecalcDuration(timeEntry);
            return InternalSaveTimeEntry(connection, timeEntry, true, out result);
        }

        /// <summary>
        /// Entries with duration only are left alone. Otherwise, a logoff earlier than the logon is
        /// moved onto the day after LogonDate using MergeDateTime, so the entry is treated as
        /// crossing midnight.
        /// </summary>
        private static void AdjustBreaktimeForOvernightEntries(ITimeEntry timeEntry)
        {
            if (timeEntry.IsDurationEntry())
                return;

            if (timeEntry.LogoffTime < timeEntry.LogonTime)
                timeEntry.LogoffTime = timeEntry.LogonDate.AddDays(1).MergeDateTime(timeEntry.LogoffTime);
        }

        /// <summary>
        /// Caps absence types not listed below at the workday's expected work time, unless
        /// overbooking is allowed for that date.
        /// </summary>
        private void AdjustSickAndHolidayOverbooking(ITellaLinConnection connection, ITimeEntry timeEntry)
        {
            // Work time, illness and the holiday and reduction types are never capped here.
            switch (timeEntry.Usage)
            {
                case TimeEntryType.None:
                case TimeEntryType.WorkTime:
                case TimeEntryType.DaysBalance:
                case TimeEntryType.Illness:
                case TimeEntryType.YearlyOvertimeReduction:
                case TimeEntryType.ServiceTimeReduction:
                case TimeEntryType.UnpaidHoliday:
                case TimeEntryType.PaidHoliday1:
                    return;
            }

            IWorkday workday = WorkModelService.GetWorkDayModel(connection, timeEntry.UserId, timeEntry.LogonDate);
            if (workday == null)
                return;

            // Short-time work can change the workday model, so the expected work time is compared
            // after that adjustment.
            workday = AdjustWorkdayInShortTimeWork(timeEntry, workday);

            if (!workday.HasToWork)
                return;

            if (timeEntry.Duration100 <= workday.EstimatedWorkTime)
                return;

            // The configuration can allow overbooking for the logon date, in which case the entry
            // is kept at its full length.
            if (ConfigurationProvider.LoadCalculationInternals(connection).IsOverbookingAllowedFor(timeEntry.LogonDate))
                return;

            // Workdays with dynamic work time are never capped.
            if(!workday.DynamicWorktime)
                timeEntry.Duration100 = workday.EstimatedWorkTime;
            // With 8 expected hours, a 10-hour absence from 07:00 becomes 8 hours ending at 15:00.
            if (timeEntry.IsTimeFrameEntry() && !workday.DynamicWorktime)
                timeEntry.LogoffTime = timeEntry.LogonTime.AddHours(workday.EstimatedWorkTime);
        }
    }
}
