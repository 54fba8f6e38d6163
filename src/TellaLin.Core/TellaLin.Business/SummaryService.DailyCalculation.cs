/*
 * Aggregates one day's time entries into a single CalculatedSummaryData record: work, break,
 * leave, sickness, holiday and other totals, plus the day's start and end times, usage and
 * description. A single pass over the entries sums every bucket, tracks the earliest and latest
 * times, and measures gaps between consecutive frame entries. After the loop the method picks the
 * day's usage and description. It then applies continued payment, leave rules and the workday's
 * caps and rounding, and computes estimated times, spare time, overtime and surcharges. The order
 * of these helper calls matters, because each reads fields that the earlier steps have set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Business.Mappings;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class SummaryService : BusinessServiceBase, ISummaryService, ITellaLinService
    {
        /// <summary>
        /// Aggregiert die Zeitbuchungen an einem Tag.
        /// </summary>
        protected internal virtual CalculatedSummaryData CalculateOneDay(List<ITimeEntry> entriesOnDate, Tuple<LeaveCalculation, double> leaveCalculation, IWorkday workday, double?[] averagePayout, IMergedSalaryExport calculationInternals, WorkContract contract, ITimeEntry nextDayBankHoliday)
        {
            // A missing payout array becomes one slot per ContinuedPayment enum value, with every
            // slot null, so later helpers can index it without a null check.
            averagePayout = averagePayout ?? new double?[typeof(ContinuedPayment).GetEnumValues().Length];
            // Later steps reassign workday by ref when switching the short-time work model; those
            // reassignments change only this local reference, never the caller's variable.
            workday = new WorkdayStub(workday);
            CalculatedSummaryData result = new CalculatedSummaryData();
            double breaktimeForDay = 0.0d;
            ITimeEntry lastFrameEntry = null;
            // Stays null for an empty list; the synthetic start time and surcharge calculation
            // below are then skipped.
            DateTime? date = entriesOnDate.FirstOrDefault()?.LogonDate;
            // If any duration entry on the day is remote work, the whole day counts as remote work
            // for the remoteWork sums and for the usage choice.
            bool isRemoteWorkDay = entriesOnDate.Any(te => te.IsDurationEntry() && te.Usage == TimeEntryType.RemoteWork);

            // Net hours of annual leave converted on this day: credits add and debits subtract. It
            // is applied to leave or overtime after the loop, depending on the leave calculation
            // mode.
            double convertedAnnualLeaveForDay = 0.0;

            foreach (var timeEntry in entriesOnDate)
            {
                var bankHolidayDurationAsDaysWithinContractPeriod = CalculateDurationAsDayInRelationToWorkday(timeEntry.DurationAsDay, workday);
                // The check runs when Description is null or lacks "!!"; an entry whose
                // description contains "!!" skips worktime recalculation.
                if (!timeEntry.Description?.Contains("!!") ?? true)
                {
                    if (timeEntry.Usage == TimeEntryType.Work)
                    {
                        var originallyCalculatedWorkTime = timeEntry.Duration100;
                        var originallySavedWorkTime = timeEntry.WorkTime100;
                        // Recalculates the entry's durations in place, so the sums below use the
                        // recalculated values. A change of more than 0.01 h in either value is
                        // logged but still used.
                        timeEntry.RecalcExactWorktimes();
                        var recalculatedWorkTime = timeEntry.Duration100;
                        var recalculatedSavedWorkTime = timeEntry.WorkTime100;
                        if (Math.Abs(originallyCalculatedWorkTime - recalculatedWorkTime) > 0.01 || Math.Abs(originallySavedWorkTime - recalculatedSavedWorkTime) > 0.01)
                            LogService.LogError(typeof(SummaryService), $"Recalced worktime for entry (User = {timeEntry.LogonName} / Logon = {timeEntry.LogonTime} / Project = {timeEntry.ProjectName} /  Id = {timeEntry.TimeEntryId} ): " +
                                                                        $"Duration {originallyCalculatedWorkTime.ToString("0.00")} -> {recalculatedWorkTime.ToString("0.00")}, " +
                                                                        $"Worktime {originallySavedWorkTime.ToString("0.00")} -> {recalculatedSavedWorkTime.ToString("0.00")}");
                    }
                }

                // An entry that crosses midnight has its logoff hour below its logon hour, for
                // example logon 22.0 and logoff 2.0. A logoff of 0 is not treated as multiday.
                var isMultidayEntry = timeEntry.LogoffTime100 < timeEntry.LogonTime100 && timeEntry.LogoffTime100 > 0;
                #region carefree-summen
                result.durationAsDays                     += timeEntry.DurationAsDay;
                result.worktime                           += timeEntry.WorkTime100;
                result.worktimeAsDays                     += timeEntry.WorkTimeAsDays;
                result.unfactoredWorkTime                 += timeEntry.UnfactoredWorktime100;
                result.breaktime                          += timeEntry.BreakTime100;
                result.drivetime                          += timeEntry.DrivingTime100;
                result.cutTime                            += timeEntry.CutTime100;
                // For a multiday entry, the hours after midnight less the break are moved out of
                // the intraday share. Example: work 7.5, logoff 2.0, break 0.5 gives intraday 7.5
                // - 1.5 = 6.0 and extraday 1.5.
                var intradayWorkTime                      =  Math.Max(0.0, timeEntry.WorkTime100 - (isMultidayEntry ? timeEntry.LogoffTime100 - timeEntry.BreakTime100 : 0.0));
                result.intradayWorkTime                   += intradayWorkTime;
                result.extradayWorkTime                   += timeEntry.WorkTime100 - intradayWorkTime;
                result.leave                              += timeEntry.Leave100;
                result.leaveAsDays                        += timeEntry.LeaveAsDays;
                result.sick                               += timeEntry.Sick100;
                result.sickAsDays                         += timeEntry.SickAsDays;
                result.sickNotPaid                        += timeEntry.SickNotPaid100;
                result.sickNotPaidAsDays                  += timeEntry.SickNotPaidAsDays;
                result.takenOvertime                      += timeEntry.TakenOvertime100;
                result.takenOvertimeAsDays                += timeEntry.TakenOvertimeAsDays;
                result.specialLeave                       += timeEntry.IsSpecialLeave ? timeEntry.Duration100 : 0.0;
                result.specialLeaveAsDays                 += timeEntry.IsSpecialLeave ? timeEntry.DurationAsDay : 0.0;
                result.absence                            += timeEntry.IsAbsence ? timeEntry.Duration100 : 0.0;
                result.absenceAsDays                      += timeEntry.IsAbsence ? timeEntry.DurationAsDay : 0.0;

                // On short-time work days, overtime limits and leave conversion are ignored, so
                // those nullable totals stay null unless another day sets them.
                if (!workday.IsShortTimeWorkToday)
                {
                    // The limit stays null until an OvertimeLimit entry appears; the first one
                    // starts it from 0.
                    result.overtimeLimit                      = timeEntry.Usage == TimeEntryType.OvertimeLimit ? (result.overtimeLimit ?? 0) + timeEntry.Duration100: result.overtimeLimit;
                    result.paidOvertimeLimit                  = timeEntry.Usage == TimeEntryType.PaidOvertimeLimit ? (result.paidOvertimeLimit ?? 0) + timeEntry.Duration100 : result.paidOvertimeLimit;
                    if (timeEntry.Usage == TimeEntryType.ConvertAnnualLeaveDebit)
                    {
                        // A debit lowers the leave/overtime adjustment but raises
                        // ConvertedAnnualLeave; a credit does the reverse. The two counters
                        // therefore always carry opposite signs.
                        convertedAnnualLeaveForDay -= timeEntry.Duration100;
                        result.ConvertedAnnualLeave = (result.ConvertedAnnualLeave ?? 0) + timeEntry.Duration100;
                        result.ConvertedAnnualLeaveAsDays = (result.ConvertedAnnualLeaveAsDays ?? 0) + timeEntry.DurationAsDay;
                    }
                    if (timeEntry.Usage == TimeEntryType.ConvertAnnualLeaveCredit )
                    {
                        convertedAnnualLeaveForDay += timeEntry.Duration100;
                        result.ConvertedAnnualLeave = (result.ConvertedAnnualLeave ?? 0) - timeEntry.Duration100;
                        result.ConvertedAnnualLeaveAsDays = (result.ConvertedAnnualLeaveAsDays ?? 0) - timeEntry.DurationAsDay;

                    }
                }

                // Holiday hours are the entry's day fraction relative to the workday times the
                // expected hours. Short-time days use the regular workday's hours, so a holiday is
                // not valued at the reduced short-time target.
                result.bankHoliday += timeEntry.IsPublicHoliday ? bankHolidayDurationAsDaysWithinContractPeriod * ((workday.IsShortTimeWorkToday ? workday.RegularWorkday.EstimatedWorkTime : workday.EstimatedWorkTime)) : 0.0;
                result.bankHolidayAsDays += timeEntry.IsPublicHoliday ? timeEntry.DurationAsDay : 0.0;
                result.onCallServicetime += timeEntry.IsOnCallService ? timeEntry.OnCallService100 : 0.0;
                result.onCallServicetimeAsDays += timeEntry.IsOnCallService ? timeEntry.OnCallServiceAsDays : 0.0;
                // On a remote work day, every entry's worktime and day fraction count as remote;
                // otherwise only each entry's own remote share is used.
                result.remoteWork += isRemoteWorkDay ? timeEntry.WorkTime100 : timeEntry.RemoteWork100;
                result.remoteWorkAsDays += isRemoteWorkDay ? timeEntry.DurationAsDay : timeEntry.RemoteWorkAsDays;
                if (!timeEntry.IsVirtual)
                {
                    if (timeEntry.IsDurationEntry())
                    {
                        // Virtual entries are left out of these counts. The first duration entry
                        // keeps the earliest Id in list order, while the frame entry Id is
                        // overwritten, so it ends at the last non-virtual frame entry.
                        result.dailyDurationEntries++;
                        result.firstDurationEntry = result.firstDurationEntry ?? timeEntry.Id;
                    }
                    else if (timeEntry.IsTimeFrameEntry())
                    {
                        result.dailyTimeFrameEntries++;
                        result.firstTimeFrameEntry = timeEntry.Id;
                    }
                }
                #endregion

                // Runs on the running totals after each entry, so a sick entry can reduce holiday
                // already summed from earlier entries in the list.
                var bankHolidayDurationAsDaysWholeDay = CalculateDurationAsDayInRelationToWorkday(result.bankHolidayAsDays, workday);
                // On a full holiday day, sick hours and days are taken out of the holiday totals,
                // floored at 0.
                if (bankHolidayDurationAsDaysWholeDay == 1.0d && result.sick > 0)
                {
                    result.bankHoliday = Math.Max(0.0, result.bankHoliday - result.sick);
                    result.bankHolidayAsDays = Math.Max(0.0, result.bankHolidayAsDays - result.sickAsDays);
                }
                else if (bankHolidayDurationAsDaysWholeDay == 0.5d && result.sick > 0)
                {
                    // On a half holiday day, only sickness beyond the holiday amount reduces it.
                    // Example: holiday 4 h and sick 6 h give 4 - (6 - 4) = 2 h.
                    result.bankHoliday = Math.Max(0.0, result.bankHoliday - Math.Max(0.0, result.sick - result.bankHoliday));
                    result.bankHolidayAsDays = Math.Max(0.0, result.bankHolidayAsDays - Math.Max(0.0, result.sickAsDays - result.bankHolidayAsDays));
                }

                // Only entries with real worktime and both times set affect the day's start and
                // end, which take the earliest logon and the latest logoff.
                if (timeEntry.UnfactoredWorktime100 > 0 && timeEntry.LogonTime != DateTime.MinValue && timeEntry.LogoffTime != DateTime.MinValue)
                {
                    if (!result.logonTime.HasValue || timeEntry.LogonTime < result.logonTime.Value)
                    {
                        result.logonTime = timeEntry.LogonTime;
                    }

                    if (!result.logoffTime.HasValue || timeEntry.LogoffTime > result.logoffTime.Value)
                    {
                        result.logoffTime = timeEntry.LogoffTime;
                    }
                }

                // The uncut span considers every work, remote work or on-call frame entry, even
                // one whose unfactored worktime is zero.
                bool isUncutFrameEntry = timeEntry.IsTimeFrameEntry() && timeEntry.Usage.In(TimeEntryType.Work, TimeEntryType.RemoteWork, TimeEntryType.OnCallService);
                if (isUncutFrameEntry)
                {
                    if (!result.logonTimeUncut.HasValue || timeEntry.LogonTime < result.logonTimeUncut.Value)
                    {
                        result.logonTimeUncut = timeEntry.LogonTime;
                    }

                    if (!result.logoffTimeUncut.HasValue || timeEntry.LogoffTime > result.logoffTimeUncut.Value)
                    {
                        result.logoffTimeUncut = timeEntry.LogoffTime;
                    }
                }

                // The gap check needs the previous frame entry, which is null for the first entry.
                // Entries must be in time order for the gaps to be meaningful.
                if (lastFrameEntry.BreakBetweenIsNeeded(timeEntry, calculationInternals.PeriodForSeparatingDays))
                {
                    // Example: the previous frame ends at 12:00 and this one starts at 12:45,
                    // adding about 0.75 h after TotalHoursRounded.
                    TimeSpan timeSpan = timeEntry.LogonTime - lastFrameEntry.LogoffTime;
                    breaktimeForDay += timeSpan.TotalHoursRounded();
                }
                // Only frame entries become the reference for the next gap, so duration entries
                // between frames do not break the chain.
                if (timeEntry.IsTimeFrameEntry())
                {
                    lastFrameEntry = timeEntry;
                }
            }

            if (result.unfactoredWorkTime > 0 && result.onCallServicetime == 0)
            {
                // With no usable frame times, the day starts at the workday's begin time on this
                // date and ends after the summed unfactored worktime plus entry breaks. Example:
                // 08:00 + 7.5 + 0.5 gives 16:00.
                if (result.logonTime == null && date != null) // if there is no timeframe entry,, we assume working start of workday and end exactly as long as required
                {
                    result.logonTime = PrilaVia.Utils.TimeHelper.MergeDateTime(date.Value, workday.BeginOfWork);
                    result.logoffTime = ((DateTime)result.logonTime).AddHours(entriesOnDate.Sum(e => e.UnfactoredWorktime100) + result.breaktime);
                }
            }

            if (workday.HasToWork && result.worktime > 0)
            {
                // The workday offset only applies on a working day that has worktime, and the
                // total is floored at 0. The offset is also stored for the surcharge calculation.
                result.worktime = Math.Max(0, result.worktime + workday.WorktimeOffset);
                result.worktimeOffset = workday.WorktimeOffset;
            }

            // Without a qualifying frame entry, the uncut times fall back to the cut or synthetic
            // times.
            if (!result.logonTimeUncut.HasValue || result.logonTimeUncut == DateTime.MinValue)
            {
                result.logonTimeUncut = result.logonTime;
            }

            if (!result.logoffTimeUncut.HasValue || result.logoffTimeUncut == DateTime.MinValue)
            {
                result.logoffTimeUncut = result.logoffTime;
            }

            // Entries of the system project are ignored when choosing the day's usage.
            IEnumerable<ITimeEntry> nonSystemProjectEntries = entriesOnDate.Where(e => e.ProjectId != SystemProjects.SYSTEMPROJECTID);
            switch (nonSystemProjectEntries.Count())
            {
                case 0:
                    // An empty day is marked as missing worktime if time is expected; otherwise it
                    // is a weekend or plain non-working day, judged by the workday's begin date.
                    result.usage = result.estimatedWorktime > 0 ? TimeEntryType.MissingWorktime : workday.BeginOfWork.Date.DayOfWeek == DayOfWeek.Saturday || workday.BeginOfWork.Date.DayOfWeek == DayOfWeek.Sunday ? TimeEntryType.NonWorktimeWeekend : TimeEntryType.NonWorktime;
                    break;
                case 1:
                    result.usage = nonSystemProjectEntries.First().Usage;
                    break;
                default:
                    // With several entries, the usage with the largest summed duration wins, and
                    // ties go to the higher enum value. A remote work day always yields
                    // RemoteWork.
                    result.usage = isRemoteWorkDay ? TimeEntryType.RemoteWork : nonSystemProjectEntries.GroupBy(e => e.Usage).OrderByDescending(e => e.Sum(f => f.Duration100)).ThenByDescending(e => e.Key).First().Key;
                    break;
            }

            // The first leave, holiday, sick, absence, taken overtime or special leave entry in
            // list order overrides the usage chosen above.
            ITimeEntry primeFrameEntry = entriesOnDate.FirstOrDefault(e => e.Usage == TimeEntryType.VacationBooked || e.Usage == TimeEntryType.NonWorktimeBankHoliday || e.Usage == TimeEntryType.Sick || e.Usage == TimeEntryType.Absence || e.Usage == TimeEntryType.TakenOvertime || e.Usage == TimeEntryType.SickNotPaid || e.Usage == TimeEntryType.SpecialLeaveBooked);
            if (primeFrameEntry != null)
            {
                result.usage = primeFrameEntry.Usage;
            }

            // The description source is chosen in priority order: a work or remote frame entry
            // with text, any work or remote frame entry, the prime entry, then any non-virtual
            // entry. && binds tighter than ||, so IsWorkTime alone qualifies.
            ITimeEntry descriptionEntry = entriesOnDate.FirstOrDefault(e => !string.IsNullOrEmpty(e.Description) && (e.IsWorkTime || e.IsRemoteWork && e.IsTimeFrameEntry()))
                                          ?? entriesOnDate.FirstOrDefault(e => e.IsWorkTime || e.IsRemoteWork && e.IsTimeFrameEntry())
                                          ?? primeFrameEntry
                                          ?? entriesOnDate.FirstOrDefault(e => !e.IsVirtual);

            if (descriptionEntry != null)
            {
                result.projectName = descriptionEntry.ProjectDisplayName;
                result.taskName = descriptionEntry.TaskName;
                if (!string.IsNullOrEmpty(descriptionEntry.Description))
                {
                    result.description = descriptionEntry.Description;
                }
                else
                {
                    result.description = descriptionEntry.TaskDescription ?? string.Empty;
                }
            }
            else
            {
                result.description = string.Empty;
            }

            // Gap breaks are added only after the synthetic logoff, so that estimate uses entry
            // breaks alone.
            result.breaktime += breaktimeForDay;

            if (workday.IsShortTimeWorkToday)
            {
                // The short-time model is switched before continued payment is applied and
                // switched again after the paid time is updated further down.
                SwitchWorkModelForShortTimeWork(ref workday, result, contract);
            }
            UpdatePaidTimeBasedOnContinuedPayment(ref result, contract, workday, averagePayout, calculationInternals);

            ReducePaidBankHolidayByAbsence(ref result);

            // In worktime mode, leave hours are capped at the expected hours unless the worktime
            // is dynamic or overbooking is allowed for the date. Converted leave days are then
            // subtracted from the capped day fraction.
            if (leaveCalculation.Item1 == LeaveCalculation.Worktime)
            {
                if (workday.DynamicWorktime == false && !calculationInternals.IsOverbookingAllowedFor(date))
                {
                    result.leave = Math.Min(result.leave, workday.EstimatedWorkTime);
                    result.paidLeave = Math.Min(result.paidLeave, workday.EstimatedPaidTime);
                }

                result.leaveAsDays = Math.Min(result.leaveAsDays, workday.EstimatedFractionOfDay) -
                                     (result.ConvertedAnnualLeaveAsDays ?? 0);
            }
            else
            {
                // In the other mode, converted hours are added to leave, and days are hours
                // divided by Item2. Example: 8 h with Item2 = 8 gives 1.0 day; Item2 of 0 gives 0.
                result.leave += convertedAnnualLeaveForDay;
                result.leaveAsDays = leaveCalculation.Item2 > 0.0d ? result.leave / leaveCalculation.Item2 : 0.0d;
            }

            // The same caps limit sickness, taken overtime, special leave and absence hours to one
            // expected workday.
            if (workday.DynamicWorktime == false && !calculationInternals.IsOverbookingAllowedFor(date))
            {
                result.sick = Math.Min(result.sick, workday.EstimatedWorkTime);
                result.paidSick = Math.Min(result.paidSick, workday.EstimatedPaidTime);
                result.takenOvertime = Math.Min(result.takenOvertime, workday.EstimatedWorkTime);
                result.specialLeave = Math.Min(result.specialLeave, workday.EstimatedWorkTime);
                result.absence = Math.Min(result.absence, workday.EstimatedWorkTime);
                result.sickNotPaid = Math.Min(result.sickNotPaid, workday.EstimatedWorkTime);
            }

            // Day fractions are always capped at the workday's fraction. Leave and bank holiday
            // days are not capped here.
            result.durationAsDays = Math.Min(result.durationAsDays, workday.EstimatedFractionOfDay);
            result.worktimeAsDays = Math.Min(result.worktimeAsDays, workday.EstimatedFractionOfDay);
            result.specialLeaveAsDays = Math.Min(result.specialLeaveAsDays, workday.EstimatedFractionOfDay);
            result.takenOvertimeAsDays = Math.Min(result.takenOvertimeAsDays, workday.EstimatedFractionOfDay);
            result.sickAsDays = Math.Min(result.sickAsDays, workday.EstimatedFractionOfDay);
            result.sickNotPaidAsDays = Math.Min(result.sickNotPaidAsDays, workday.EstimatedFractionOfDay);
            result.absenceAsDays = Math.Min(result.absenceAsDays, workday.EstimatedFractionOfDay);
            result.onCallServicetimeAsDays = Math.Min(result.onCallServicetimeAsDays, workday.EstimatedFractionOfDay);
            result.remoteWorkAsDays = Math.Min(result.remoteWorkAsDays, workday.EstimatedFractionOfDay);

            // Rounding runs after capping, so a rounded value can differ from the capped one.
            if (calculationInternals.IsDayPartRounded)
            {
                result.durationAsDays = result.durationAsDays.RoundDayPart();
                result.worktimeAsDays = result.worktimeAsDays.RoundDayPart();
                result.bankHolidayAsDays = result.bankHolidayAsDays.RoundDayPart();
                result.leaveAsDays = result.leaveAsDays.RoundDayPart();
                result.specialLeaveAsDays = result.specialLeaveAsDays.RoundDayPart();
                result.takenOvertimeAsDays = result.takenOvertimeAsDays.RoundDayPart();
                result.sickAsDays = result.sickAsDays.RoundDayPart();
                result.sickNotPaidAsDays = result.sickNotPaidAsDays.RoundDayPart();
                result.absenceAsDays = result.absenceAsDays.RoundDayPart();
                result.onCallServicetimeAsDays = result.onCallServicetimeAsDays.RoundDayPart();
                result.remoteWorkAsDays = result.remoteWorkAsDays.RoundDayPart();
            }

            if (workday.IsShortTimeWorkToday)
            {
                // The short-time order matters: the paid time uses the short-time model, then the
                // model is switched before the estimated worktime is set.
                UpdateEstimatedPaidTime(ref result, workday, contract);
                SwitchWorkModelForShortTimeWork(ref workday, result, contract);
                UpdateEstimatedWorkTime(ref result, workday, contract);
            }
            else
            {
                // update the estimated work time and paid time based on the working hours per day
                UpdateEstimatedPaidAndWorkTime(ref result, workday, contract);
            }

            if (calculationInternals.IsOverbookingAllowedFor(date) == false || workday.IsShortTimeWorkToday)
            {
                // Spare time is capped at the expected worktime unless overbooking is allowed and
                // the day is not short-time work.
                result.sparetime = Math.Min(result.estimatedWorktime, result.leave + result.sick + result.specialLeave);
            }
            else
            {
                result.sparetime = result.leave + result.sick + result.specialLeave;
            }

            var totalTime = result.worktime + result.sparetime;
            if (!workday.IsShortTimeWorkToday)
            {
                // Taken overtime raises the target. Example: worktime 0, spare 0, expected 8,
                // taken 8 gives -8; worktime 6 and spare 2 against 8 gives 0.
                result.overtime = totalTime - Math.Max(result.estimatedWorktime, result.takenOvertime);
                if (leaveCalculation.Item1 == LeaveCalculation.Worktime)
                {
                    result.overtime += convertedAnnualLeaveForDay;
                }
            }
            else
            {
                // On short-time days this equals min(0, total - taken), so overtime is never
                // positive. Example: total 4 and taken 6 give -2.
                result.overtime = totalTime - Math.Max(totalTime, result.takenOvertime);
            }

            if (date != null)
            {
                // Surcharges fill the result's night, weekend, holiday, overtime, evening and
                // morning fields through out parameters. The holiday flags come from this day's
                // holiday entry and from whether a next-day holiday entry was passed.
                TimeEntryHelper.CalculateSurchargedTimes(date.Value, entriesOnDate.Any(e => e.Usage == TimeEntryType.NonWorktimeBankHoliday), nextDayBankHoliday != null,
                    workday.HasToWork, false, entriesOnDate, calculationInternals, result.worktimeOffset, result.estimatedWorktime, result.extradayWorkTime, result.intradayWorkTime,
                    out result.nightSurchargeCoretime, out result.nightSurchargeTime, out result.saturdayWorktime, out result.saturdayWorktimeAm, out result.saturdayWorktimePm,
                    out result.sundayWorktime, out result.publicHolidayWorktime, out result.surchargedOvertime, out result.eveningSurchargeTime, out result.morningSurchargeTime);
            }

            // Runs for every day, including days that are not short-time work.
            UpdateShortTimeWorkPerMonthCalculation(ref result, workday, contract);

            return result;
        }
    }
}
