/*
 * Keeps a user's yearly leave summaries consistent with the span of their time entries and with
 * their stored leave defaults, and rebuilds the monthly figures that depend on them. The entry
 * range from SummaryStorage.GetTimeEntryRange drives most decisions. A yearly summary that does
 * not overlap that range only updates the user's default leave settings. One that overlaps is
 * saved and pushed into the monthly summaries it covers. Summary locks block changes to periods
 * that end on or before the lock date. Yearly summaries that no longer overlap any entry are
 * deleted.
 */
using PrilaVia.Utils;
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business.Mappings;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class SummaryService
    {
        protected ISummaryStorage SummaryStorage { get; }
        protected IUserStorage UserStorage { get; }
        /// <summary>
        /// Not stored: each read calls summaryServiceCache() again, and UserService below does the
        /// same with userService().
        /// </summary>
        protected ISummaryServiceCache SummaryServiceCache => summaryServiceCache();
        protected IUserService UserService => userService();

        /// <summary>
        /// Recalculates summaries starting from the first month that is not locked, or from the
        /// first time entry when no lock exists.
        /// </summary>
        public void ReCalculateYearlySummary(ITellaLinConnection connection, Guid userId)
        {
            LogService.LogMethodInvocation(GetType(), nameof(ReCalculateYearlySummary), userId);
            SummaryStorage.GetTimeEntryRange(connection, userId, out var firstEntry, out _);
            var summaryLock = SummaryStorage.GetSummaryLocks(connection, new List<Guid> { userId }).FirstOrDefault();
            // The lock date itself is locked, so the day after it is the first day that may
            // change. The cast gives both branches the type DateTime?, so a missing first entry
            // stays null.
            var lastLockDate  = summaryLock == null ? firstEntry : (DateTime?)summaryLock.Locked.AddDays(1);
            // No lock and no time entries at all: only the current month is calculated.
            if (lastLockDate == null)
            {
                CalculateSummary(connection, userId, TimeHelper.Today.Month, TimeHelper.Today.Year);
                return;
            }
            CalculateSummary(connection, userId, lastLockDate.Value.Month, lastLockDate.Value.Year);
        }

        /// <summary>
        /// Returns the input unchanged when the summary cannot be stored. Otherwise it returns the
        /// stored summary after the monthly summaries in its range have been updated.
        /// </summary>
        public IYearlySummary SaveYearlySummaryOrUpdateUserDetails(ITellaLinConnection connection, IYearlySummary yearlySummary)
        {
            if (yearlySummary == null)
                throw new ArgumentNullException(nameof(yearlySummary));
            // EndOfYearlySummary is checked because the range tests below compare time entries
            // against both ends of the summary.
            if (yearlySummary.EndOfYearlySummary == DateTime.MinValue)
                throw new ArgumentOutOfRangeException(nameof(yearlySummary), "The start and end rage has not been set");

            LogService.LogMethodInvocation(GetType(), nameof(SaveYearlySummaryOrUpdateUserDetails), yearlySummary);
            SummaryStorage.GetTimeEntryRange(connection, yearlySummary.UserId, out var firstEntry, out var lastEntry);
            //if no time entries , then we have no meaningful summary , only details for employee
            if (lastEntry == null || lastEntry < yearlySummary.StartOfYearlySummary || firstEntry == null ||
                firstEntry > yearlySummary.EndOfYearlySummary)
            {
                // The summary lies wholly outside the entry range, or no entries exist. Its leave
                // settings become the user's defaults, and the cached user is evicted so later
                // loads see them.
                var user = UserStorage.FlatLoadUser(connection, yearlySummary.UserId);
                user.DefaultLeaveCalculation = yearlySummary.LeaveCalculation;
                user.DefaultLeavePerDay = yearlySummary.LeavePerDay;
                user.DefaultAnnualLeaveAsDays = yearlySummary.DefaultAnnualLeaveAsDays;
                user.DefaultAnnualLeave = yearlySummary.DefaultAnnualLeave;
                user.DefaultLeaveCarryForward = yearlySummary.LeaveCarryForward;
                user.DefaultLeaveExpiration = yearlySummary.LeaveExpiration;
                UserStorage.SaveUsers(connection, user);
                UserService.DeleteFromCache(connection, user.Id);

                // With no time entries, there is nothing further to calculate or store.
                if (firstEntry == null || lastEntry == null)
                    return yearlySummary;

                //we want to recalculate the time window if it gets extended
                if (firstEntry > yearlySummary.EndOfYearlySummary)
                {
                    // Entries start after this summary ends. The summary for the first entry's
                    // month is loaded and filled from the updated user. Execution then continues
                    // to the lock and range checks with that new summary.
                    yearlySummary = LoadYearlySummary(connection, yearlySummary.UserId, firstEntry.Value.Month,
                        firstEntry.Value.Year);
                    yearlySummary = YearlySummaryMapping.UpdateYearlySummary(user, yearlySummary, yearlySummary.Year);
                }
                //calculate summaries in between if timewindow gets extended
                else if (lastEntry < yearlySummary.StartOfYearlySummary)
                {
                    // Entries end before this summary starts. The stored row for its year is
                    // removed and rebuilt by CalculateYearlySummary from the summary's start
                    // month.
                    SummaryStorage.DeleteYearlySummaries(connection, new List<Guid> { yearlySummary.UserId },
                        new List<int> { yearlySummary.Year });
                    return CalculateYearlySummary(connection, yearlySummary.UserId, yearlySummary.StartOfYearlySummary.Month,
                        yearlySummary.StartOfYearlySummary.Year);
                }
            }
            //if user details have been changed
            else if (firstEntry >= yearlySummary.StartOfYearlySummary &&
                firstEntry <= yearlySummary.EndOfYearlySummary)
            {
                // Reached only when the first entry falls inside the summary. If the entries begin
                // before the summary start, neither branch runs and the user is left unchanged.
                var user = UserStorage.FlatLoadUser(connection, yearlySummary.UserId);
                // Positive additional leave selects Option1, which keeps previous and additional
                // leave and zeroes the remaining leave. Otherwise Option2 is used: the current
                // leave calculation becomes the previous one, additional leave is zeroed, and the
                // annual leave becomes the remaining leave.
                if (yearlySummary.AdditionalLeaveAsDays > 0)
                {
                    user.DefaultPreviousLeaveCalculation = yearlySummary.PreviousLeaveCalculation;
                    user.DefaultPreviousLeavePerDay = yearlySummary.PreviousLeavePerDay;
                    user.LeaveSettting = LeaveSettting.Option1;
                    user.DefaultAdditionalLeaveAsDays = yearlySummary.AdditionalLeaveAsDays;
                    user.DefaultAdditionalLeave = yearlySummary.AdditionalLeave;
                    user.DefaultRemainingLeaveAsDays = 0;
                    user.DefaultRemainingLeave = 0;
                    user.DefaultLeaveCalculation = yearlySummary.LeaveCalculation;
                    user.DefaultLeavePerDay = yearlySummary.LeavePerDay;
                    user.DefaultAnnualLeaveAsDays = yearlySummary.DefaultAnnualLeaveAsDays;
                    user.DefaultAnnualLeave = yearlySummary.DefaultAnnualLeave;
                }
                else
                {
                    user.DefaultPreviousLeaveCalculation = yearlySummary.LeaveCalculation;
                    user.DefaultPreviousLeavePerDay = yearlySummary.LeavePerDay;
                    user.LeaveSettting = LeaveSettting.Option2;
                    user.DefaultAdditionalLeaveAsDays = 0;
                    user.DefaultAdditionalLeave = 0;
                    user.DefaultRemainingLeaveAsDays = yearlySummary.DefaultAnnualLeaveAsDays;
                    user.DefaultRemainingLeave = yearlySummary.DefaultAnnualLeave;
                }

                UserStorage.SaveUsers(connection, user);
                UserService.DeleteFromCache(connection, user.Id);
            }


            // The lock check runs after the user defaults above have already been saved, so
            // throwing here leaves those changes written.
            var summaryLockedDate =
                SummaryStorage.GetSummaryLocks(connection, new List<Guid> { yearlySummary.UserId })?.FirstOrDefault()?.Locked;

            // A summary ending on the lock date itself also counts as locked.
            if (summaryLockedDate != null && yearlySummary.EndOfYearlySummary <= summaryLockedDate)
                throw new TriedToChangeLockedSummaryException(yearlySummary.EndOfYearlySummary);

            // The same test as the first branch, now applied to a summary that may have been
            // replaced. Out-of-range summaries are logged and returned without being stored.
            if (lastEntry == null || lastEntry < yearlySummary.StartOfYearlySummary || firstEntry == null ||
                firstEntry > yearlySummary.EndOfYearlySummary)
            {
                LogService.LogWarning(GetType(),
                    "Tried to save yearly summary that is not in range (last:{0},{1}) / (first:{2},{3})",
                    lastEntry, yearlySummary.StartOfYearlySummary, firstEntry, yearlySummary.EndOfYearlySummary);

                return yearlySummary;
            }

            // Converted days are added only when positive, so null or negative values contribute
            // 0. Default 25 with 3 converted gives 28, and with -2 converted gives 25. AnnualLeave
            // below instead adds any non-null converted value, negatives included.
            yearlySummary.AnnualLeaveAsDays = yearlySummary.DefaultAnnualLeaveAsDays +
                                              (yearlySummary.ConvertedLeaveAsDays > 0
                                                  ? yearlySummary.ConvertedLeaveAsDays.Value
                                                  : 0);
            yearlySummary.AnnualLeave = yearlySummary.DefaultAnnualLeave +
                                        yearlySummary.ConvertedLeave.GetValueOrDefault();
            var retSummary = SummaryStorage.SaveYearlySummary(connection, yearlySummary);
            // The monthly summaries are read for the range of the stored summary. A null result
            // becomes an empty list, so the update call always receives a list.
            var summaries = SummaryStorage.LoadSummaries(connection, new List<Guid> { yearlySummary.UserId },
                              retSummary.StartOfYearlySummary, retSummary.EndOfYearlySummary) ??
                          new List<ISummary>();
            UpdateYearlyDataInMonthlySummaries(connection, retSummary, summaries);
            // The caller's end date is copied onto the stored result, so the returned summary
            // carries the end date that the range and lock checks used.
            retSummary.EndOfYearlySummary = yearlySummary.EndOfYearlySummary;
            return retSummary;
        }

        /// <summary>
        /// Also passes the user's time entry range out to the caller, so callers do not need a
        /// second range query.
        /// </summary>
        protected internal virtual List<IYearlySummary> DeleteOutdatedYearlySummariesAndReturnValid(ITellaLinConnection connection, Guid userId, out DateTime? firstEntry, out DateTime? lastEntry)
        {
            SummaryStorage.GetTimeEntryRange(connection, userId, out firstEntry, out lastEntry);

            var yearlySummaries = SummaryStorage.LoadYearlySummaries(connection, new List<Guid> { userId }, null) ?? new List<IYearlySummary>();

            // Each end date is derived from the next year's summary: the day before it starts.
            // Without a next summary, the end is one year after the start, minus a day. For
            // example, a summary starting 1 April with no successor ends 31 March of the following
            // year.
            foreach (var summary in yearlySummaries)
            {
                var nextSummary = yearlySummaries.FirstOrDefault(s => s.Year == summary.Year + 1);
                summary.EndOfYearlySummary = nextSummary?.StartOfYearlySummary.AddDays(-1) ??
                                             summary.StartOfYearlySummary.AddYears(1).AddDays(-1);
            }

            // The out parameters are copied to locals because C# lambdas cannot capture out
            // parameters.
            var first = firstEntry;
            var last = lastEntry;
            // With no entries, every yearly summary is outdated. Otherwise a summary is outdated
            // when it ends before the first entry or starts after the last one. Summaries are
            // identified by Year.
            var toDelete = first == null || last == null
                ? yearlySummaries.Select(s => s.Year).ToList()
                : yearlySummaries.Where(s => s.EndOfYearlySummary < first.Value || s.StartOfYearlySummary > last.Value).Select(s => s.Year).ToList();

            // The yearly cache is cleared only when something was actually deleted.
            if (toDelete.Any())
            {
                SummaryStorage.DeleteYearlySummaries(connection, new List<Guid> { userId }, toDelete.ToList());
                SummaryServiceCache.ClearYearlySummaryCacheData(connection, userId);
            }

            // The deleted years are also dropped from the in-memory list, so only overlapping
            // summaries are returned.
            yearlySummaries.RemoveAll(p => toDelete.Contains(p.Year));

            return yearlySummaries;
        }

        /// <summary>
        /// Recomputes a monthly summary for its whole calendar month and overwrites its calculated
        /// fields in place.
        /// </summary>
        private void EnrichWithMonthlyBasedInformations(ITellaLinConnection connection, ISummary summary, double preTotalOvertime, Tuple<LeaveCalculation, double> leaveCalculation)
        {
            var start = new DateTime(summary.Year, summary.Month, 1);
            var end = start.AddMonths(1).AddDays(-1);

            // Paid overtime already paid within the calculation is removed before being passed on,
            // so it is not counted again.
            var paidOvertime = summary.PaidOvertime - (summary.WithinCalcPaidOvertime ?? 0);
            var calcSummaryData = CalculateSummaryData(connection, summary.UserId, summary.WorkContract, summary.WagePayment, summary.PaidTime, summary.MaxPaidTime, summary.CountryId, summary.DistrictId, start, end, leaveCalculation, summary.OvertimeCutMode, summary.IsPaidOvertimeCalculated, summary.MaximumOvertime, preTotalOvertime, summary.EndCalcPaidOvertime, paidOvertime, summary.DecreasePaidTime, summary.MissingHourCompensation, summary.OvertimeStartsAt, summary.ExceptionForMinusWorkingTimeAccount, summary.LowerOvertimeLimit, summary.PreviousMonthOvertime, out _);

            summary.Worktime = calcSummaryData.worktime;
            summary.Breaktime = calcSummaryData.breaktime;
            summary.Drivetime = calcSummaryData.drivetime;
            // Converted annual leave is counted as leave. Days are turned into time with
            // leaveCalculation.Item2; for example, 2 converted days at 8 per day add 16.
            summary.Leave = calcSummaryData.leave + (calcSummaryData.ConvertedAnnualLeaveAsDays.GetValueOrDefault() * leaveCalculation.Item2);
            summary.PaidLeave = calcSummaryData.paidLeave;
            summary.PaidSick = calcSummaryData.paidSick;
            summary.PaidBankHoliday = calcSummaryData.paidBankHoliday;
            summary.Sick = calcSummaryData.sick;
            summary.SickNotPaid = calcSummaryData.sickNotPaid;
            summary.TakenOvertime = calcSummaryData.takenOvertime;
            summary.LeaveAsDays = calcSummaryData.leaveAsDays + calcSummaryData.ConvertedAnnualLeaveAsDays.GetValueOrDefault();
            summary.SickAsDays = calcSummaryData.sickAsDays;
            summary.SickNotPaidAsDays = calcSummaryData.sickNotPaidAsDays;
            summary.EstimatedWorktime = calcSummaryData.estimatedWorktime;
            summary.EstimatedPaidtime = calcSummaryData.estimatedPaidtime;
            summary.Sparetime = calcSummaryData.sparetime;

            summary.CalculatedOvertime = calcSummaryData.calculatedOvertime;
            summary.Overtime = calcSummaryData.overtime;
            summary.PaidOvertime = calcSummaryData.paidOvertime;
            summary.MissingHourCompensation = calcSummaryData.missingHoursCompensation;
            summary.DecreasePaidTime = calcSummaryData.decreasePaidTime;

            summary.TotalOvertime = calcSummaryData.totalOvertime;
            summary.BankHoliday = calcSummaryData.bankHoliday;
            summary.BankHolidayAsDays = calcSummaryData.bankHolidayAsDays;
            summary.PaidTime = calcSummaryData.paidTime;
            summary.UnpaidTime = calcSummaryData.unpaidTime;
            summary.SpecialLeave = calcSummaryData.specialLeave;
            summary.SpecialLeaveAsDays = calcSummaryData.specialLeaveAsDays;
            summary.ShortTimeWork = calcSummaryData.shortTimeWork;
            summary.SurchargedOvertime = calcSummaryData.monthlySurchargedOvertime;
            summary.SurchargedCompleteOvertime = calcSummaryData.surchargedOvertime;
            summary.WorktimeOffset = calcSummaryData.worktimeOffset;
            summary.LastCalculationTime = TimeHelper.Now();
            summary.MaxPaidTime = calcSummaryData.maxPaidTime;
            summary.NightSurchargeCoreTime = calcSummaryData.nightSurchargeCoretime;
            summary.NightSurchargeTime = calcSummaryData.nightSurchargeTime;
            summary.SaturdayWorkTimeAm = calcSummaryData.saturdayWorktimeAm;
            summary.SaturdayWorkTimePm = calcSummaryData.saturdayWorktimePm;
            summary.SundayWorkTime = calcSummaryData.sundayWorktime;
            summary.PublicHolidayWorkTime = calcSummaryData.publicHolidayWorktime;
            summary.CutTime = calcSummaryData.cutTime;
            summary.RemoteWork = calcSummaryData.remoteWork;
            summary.RemoteWorkAsDays = calcSummaryData.remoteWorkAsDays;
            summary.EveningSurchargeTime = calcSummaryData.eveningSurchargeTime;
            summary.MorningSurchargeTime = calcSummaryData.morningSurchargeTime;
            summary.EndCalcPaidOvertime = calcSummaryData.endCalcPaidOvertime;
            summary.WithinCalcPaidOvertime = calcSummaryData.withinCalcPaidOvertime;
            summary.OvertimeLimit = calcSummaryData.overtimeLimit;
            summary.PaidOvertimeLimit = calcSummaryData.paidOvertimeLimit;
            // Set to true when either limit was produced for the month.
            summary.HasInMonthOvertimeLimit = calcSummaryData.paidOvertimeLimit.HasValue || calcSummaryData.overtimeLimit.HasValue;

            summary.ConvertedAnnualLeave = calcSummaryData.ConvertedAnnualLeave;
            summary.ConvertedAnnualLeaveAsDays = calcSummaryData.ConvertedAnnualLeaveAsDays;
        }

        /// <summary>
        /// Scales a duration in days to the share of the workday it fills, capped at one full day.
        /// With a fraction of 0.5, a duration of 0.25 gives 0.5, while 0.6 gives 1.2, which is
        /// capped to 1.
        /// </summary>
        private double CalculateDurationAsDayInRelationToWorkday(double durationAsDays, IWorkday workday)
        {
            var wd = workday;
            // On short-time-work days the regular workday's fraction is used, so reduced hours do
            // not inflate the result.
            if (workday.IsShortTimeWorkToday)
            {
                wd = workday.RegularWorkday;
            }

            // A non-positive fraction returns 0, which avoids dividing by zero.
            return wd.EstimatedFractionOfDay <= 0
                ? 0
                : Math.Min(1, (1 / wd.EstimatedFractionOfDay) * durationAsDays);
        }
    }
}
