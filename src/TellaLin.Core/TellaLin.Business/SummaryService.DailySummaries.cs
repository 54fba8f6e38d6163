/*
 * The monthly side of the summary service: loading, creating and recalculating monthly summaries,
 * and deriving daily figures from them. Daily figures come from running the month calculation on a
 * cached or newly created summary: CalculateMonth unpacks the summary's settings into
 * CalculateSummaryData, and ToDailySummary copies the result into DailyBasedSummaryStub objects.
 * Summary locks decide the earliest month that may be recalculated. All helper services are
 * resolved on each access, not kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business.DataAccess;
using TellaLin.Business.Mappings;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class SummaryService
    {
        /// <summary>
        /// Delegates are kept instead of instances, so the instances are only produced when the
        /// delegates are called.
        /// </summary>
        private readonly Func<ISummaryServiceCache> summaryServiceCache;
        private readonly Func<IUserService> userService;

        /// <summary>
        /// The summary cache and the user service are looked up on use: both are built on top of
        /// this service.
        /// </summary>
        public SummaryService(ISummaryStorage summaryStorage = null, IUserStorage userStorage = null,
            Func<ISummaryServiceCache> summaryServiceCache = null, Func<IUserService> userService = null)
            : base(null, null)
        {
            // A null argument falls back to the kernel, so tests can pass their own storages and
            // the service still works when nothing is passed.
            SummaryStorage = summaryStorage ?? IoC.Kernel.Get<ISummaryStorage>();
            UserStorage = userStorage ?? IoC.Kernel.Get<IUserStorage>();
            this.summaryServiceCache = summaryServiceCache ?? IoC.Kernel.Get<Func<ISummaryServiceCache>>();
            this.userService = userService ?? IoC.Kernel.Get<Func<IUserService>>();
        }

        /// <summary>
        /// Resolved from the kernel on every access; nothing is cached in this class.
        /// </summary>
        protected IConfigurationProvider ConfigurationProvider => IoC.Kernel.Get<IConfigurationProvider>();

        protected ITimeEntryService TimeEntryService => Factory.TimeEntryService;

        protected IHolidayService HolidayService => Factory.HolidayService;

        protected IWorkModelService WorkModelService => Factory.WorkModelService;

        protected ICustomFieldService CustomFieldService => IoC.Kernel.Get<ICustomFieldService>();

        protected IDocumentService DocumentService => IoC.Kernel.Get<IDocumentService>();

        public ISummary LoadSummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            return SummaryStorage.LoadSummary(connection, userId, month, year);
        }

        /// <summary>
        /// A new summary of the month with the user's default settings, or null without a user.
        /// </summary>
        public ISummary CreateSummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            // Without a user there is nothing to base the settings on, so no summary is built.
            var user = UserService.LoadUser(connection, userId);
            if (user == null)
                return null;

            // Locked is assigned once so that it has a baseline like a loaded summary: locking it later counts as a change.
            ISummary summary = new Summary { UserId = userId, Month = month, Year = year, Locked = false };
            return summary.UpdateMonthlySummary(user);
        }

        /// <summary>
        /// Drops the stored summaries from the given month on (never a locked one) and calculates
        /// them again.
        /// </summary>
        public ISummary CalculateSummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var start = new DateTime(year, month, 1);
            // Only the first lock of the single-user list counts; a null list or no entry means no
            // lock.
            var lockedUpTo = SummaryStorage.GetSummaryLocks(connection, new List<Guid> { userId })?.FirstOrDefault()?.Locked;
            // With a lock up to a day in month 4, a request for month 2 starts at the first of
            // month 5; a request for month 6 keeps its start.
            if (lockedUpTo.HasValue && start <= lockedUpTo.Value)
                start = TimeHelper.FirstDateInMonth(lockedUpTo.Value).AddMonths(1);

            // The store is cleared first and the cache after it, and both before the
            // recalculation, so the recalculation does not read summaries that have just been
            // dropped.
            SummaryStorage.DeleteForecastSummaries(connection, userId, start.AddMonths(-1));
            SummaryServiceCache.RemoveForecastSummariesFromCache(connection, userId, start.Month, start.Year, true);

            // The month calculated can be later than the one asked for when a lock moved the
            // start.
            return CalculateMonthlySummary(connection, userId, start.Month, start.Year);
        }

        public List<IDailyBasedSummary> LoadDailySummaries(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            var first = new DateTime(year, month, 1);
            // The range lies inside one month, so the loop yields exactly one entry.
            return LoadDailySummaries(connection, userId, first, TimeHelper.LastDateInMonth(first)).First().Item2;
        }

        public IDailyBasedSummary LoadDailySummary(ITellaLinConnection connection, Guid userId, DateTime date)
        {
            // FirstOrDefault gives null when no summary could be built for that day's month, that
            // is, when the user is missing.
            return LoadDailySummaries(connection, userId, date.Date, date.Date).First().Item2.FirstOrDefault();
        }

        /// <summary>
        /// The daily figures of every month between the two dates, one entry per month.
        /// </summary>
        public List<Tuple<DateTime, List<IDailyBasedSummary>>> LoadDailySummaries(ITellaLinConnection connection, Guid userId, DateTime fromDate, DateTime toDate)
        {
            var result = new List<Tuple<DateTime, List<IDailyBasedSummary>>>();
            // The loop runs from the first of fromDate's month; from the 15th of month 1 to the
            // 10th of month 3 it gives three entries, the first holding days 15 onward and the
            // last holding days 1 to 10.
            for (var month = TimeHelper.FirstDateInMonth(fromDate); month <= toDate.Date; month = month.AddMonths(1))
            {
                // A summary that is not cached is built fresh from the user's settings; null only
                // when there is no user, and the month then still appears with an empty day list.
                var summary = SummaryServiceCache.LoadSummary(connection, userId, month.Month, month.Year)
                              ?? CreateSummary(connection, userId, month.Month, month.Year);
                var days = new List<IDailyBasedSummary>();
                if (summary != null)
                {
                    // The whole month is always calculated up to its last day; the days outside
                    // the range are only dropped afterwards.
                    CalculateMonth(connection, summary, summary.PreviousMonthOvertime, TimeHelper.LastDateInMonth(month), out var daily);
                    // Days are filtered to the range and sorted by date.
                    days.AddRange(daily.Where(d => d.Key >= fromDate.Date && d.Key <= toDate.Date).OrderBy(d => d.Key)
                        .Select(d => ToDailySummary(userId, d.Key, d.Value)));
                }
                result.Add(new Tuple<DateTime, List<IDailyBasedSummary>>(month, days));
            }
            return result;
        }

        /// <summary>
        /// The figures of the summary's month from its first day up to the given date, summed up.
        /// </summary>
        public IDailyBasedSummary LoadSummarizedDailySummary(ITellaLinConnection connection, ISummary summary, double preTotalOvertime, DateTime date)
        {
            // Returns the summed figures that CalculateMonth returns and throws away the per-day
            // ones; the caller passes in the overtime carried over from earlier months.
            return ToDailySummary(summary.UserId, date.Date, CalculateMonth(connection, summary, preTotalOvertime, date.Date, out _));
        }

        /// <summary>
        /// The last month to calculate: the later of the month of the user's last time entry and the
        /// given month; null without entries.
        /// </summary>
        private DateTime? GetSummaryCalculationRange(ITellaLinConnection connection, Guid userId, DateTime calculationDate)
        {
            SummaryStorage.GetTimeEntryRange(connection, userId, out _, out var lastEntry);
            // Last entry in month 7 and calculation date in month 5 give the first of month 7;
            // with the months the other way round, the first of the calculation month.
            return lastEntry.HasValue ? TimeHelper.FirstDateInMonth(lastEntry.Value > calculationDate ? lastEntry.Value : calculationDate) : (DateTime?)null;
        }

        /// <summary>
        /// The first month to calculate: from the month of the first time entry (after a locked
        /// month) up to the given month, the first one without a stored summary; null without entries
        /// or when that start lies after the given month.
        /// </summary>
        private DateTime? EvaluateEarliestCalculationStartDate(ITellaLinConnection connection, Guid userId, DateTime calculationDate)
        {
            SummaryStorage.GetTimeEntryRange(connection, userId, out var firstEntry, out _);
            if (!firstEntry.HasValue)
                return null;

            var start = TimeHelper.FirstDateInMonth(firstEntry.Value);
            var lockedUpTo = SummaryStorage.GetSummaryLocks(connection, new List<Guid> { userId })?.FirstOrDefault()?.Locked;
            // Same lock rule as CalculateSummary: the start moves to the month after the locked
            // one.
            if (lockedUpTo.HasValue && start <= lockedUpTo.Value)
                start = TimeHelper.FirstDateInMonth(lockedUpTo.Value).AddMonths(1);

            var month = TimeHelper.FirstDateInMonth(calculationDate);
            // Skips months that already have a summary, but never goes past the calculation month:
            // with everything stored, the calculation month itself is returned.
            while (start < month && SummaryServiceCache.LoadSummary(connection, userId, start.Month, start.Year) != null)
                start = start.AddMonths(1);
            // With a lock up to month 8 and a calculation month of 7, the start is month 9, so
            // null is returned.
            return start > month ? (DateTime?)null : start;
        }

        private CalculatedSummaryData CalculateMonth(ITellaLinConnection connection, ISummary summary, double preTotalOvertime, DateTime end, out Dictionary<DateTime, CalculatedSummaryData> daily)
        {
            var start = new DateTime(summary.Year, summary.Month, 1);
            var leaveCalculation = EvaluateLeaveCalculation(connection, summary.UserId, start);
            // A missing WithinCalcPaidOvertime counts as 0: PaidOvertime 10 and
            // WithinCalcPaidOvertime 4 give 6.
            var paidOvertime = summary.PaidOvertime - (summary.WithinCalcPaidOvertime ?? 0);
            // The many arguments are positional, and swapping two of the same type still compiles,
            // so their order must follow CalculateSummaryData exactly.
            return CalculateSummaryData(connection, summary.UserId, summary.WorkContract, summary.WagePayment, summary.PaidTime, summary.MaxPaidTime, summary.CountryId, summary.DistrictId, start, end, leaveCalculation, summary.OvertimeCutMode, summary.IsPaidOvertimeCalculated, summary.MaximumOvertime, preTotalOvertime, summary.EndCalcPaidOvertime, paidOvertime, summary.DecreasePaidTime, summary.MissingHourCompensation, summary.OvertimeStartsAt, summary.ExceptionForMinusWorkingTimeAccount, summary.LowerOvertimeLimit, summary.PreviousMonthOvertime, out daily);
        }

        /// <summary>
        /// Only the fields assigned here reach the daily summary; others, such as remoteWork or
        /// drivetime, are left out, and a paidTime that is not set becomes 0.
        /// </summary>
        private static IDailyBasedSummary ToDailySummary(Guid userId, DateTime date, CalculatedSummaryData data)
        {
            return new DailyBasedSummaryStub
            {
                UserId = userId,
                Date = date,
                LogonTime = data.logonTime,
                LogoffTime = data.logoffTime,
                LogonTimeUncut = data.logonTimeUncut,
                LogoffTimeUncut = data.logoffTimeUncut,
                Description = data.description,
                EstimatedPaidtime = data.estimatedPaidtime,
                EstimatedWorktime = data.estimatedWorktime,
                Worktime = data.worktime,
                CalculatedOvertime = data.calculatedOvertime,
                Overtime = data.overtime,
                UnpaidTime = data.unpaidTime,
                Sick = data.sick,
                SickAsDays = data.sickAsDays,
                SickNotPaid = data.sickNotPaid,
                SickNotPaidAsDays = data.sickNotPaidAsDays,
                TakenOvertime = data.takenOvertime,
                TakenOvertimeAsDays = data.takenOvertimeAsDays,
                PaidLeave = data.paidLeave,
                Leave = data.leave,
                LeaveAsDays = data.leaveAsDays,
                Breaktime = data.breaktime,
                BankHoliday = data.bankHoliday,
                BankHolidayAsDays = data.bankHolidayAsDays,
                SpecialLeave = data.specialLeave,
                SpecialLeaveAsDays = data.specialLeaveAsDays,
                Absence = data.absence,
                AbsenceAsDays = data.absenceAsDays,
                Usage = data.usage,
                NightSurchargeCoretime = data.nightSurchargeCoretime,
                NightSurchargeTime = data.nightSurchargeTime,
                SaturdayWorktime = data.saturdayWorktime,
                SundayWorktime = data.sundayWorktime,
                PublicHolidayWorktime = data.publicHolidayWorktime,
                SaturdayWorktimeAm = data.saturdayWorktimeAm,
                SaturdayWorktimePm = data.saturdayWorktimePm,
                SurchargedOvertime = data.surchargedOvertime,
                OnCallServicetime = data.onCallServicetime,
                OnCallServicetimeAsDays = data.onCallServicetimeAsDays,
                PaidBankHoliday = data.paidBankHoliday,
                PaidSick = data.paidSick,
                ShortTimeWork = data.shortTimeWork,
                WorktimeOffset = data.worktimeOffset,
                PaidTime = data.paidTime ?? 0,
                CutTime = data.cutTime
            };
        }
    }
}
