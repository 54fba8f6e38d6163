/*
 * Calculates monthly overtime summaries and yearly leave summaries for one user, returning stored
 * results where allowed and otherwise rebuilding a chain of periods. CalculateMonthlySummary walks
 * month by month from an earliest start date to a last-calculated month. It carries each month's
 * total overtime into the next and saves every month through SummaryServiceCache.
 * EvaluateStartCalculationTimes seeds that carried overtime, and EvaluateLeaveCalculation supplies
 * each month's leave rules. CalculateYearlySummary picks a starting year, then chains yearly
 * summaries forward, passing remaining leave and leave rules from each year into the next. Both
 * public methods take a per-user MutexSlim and consult the stored result only when it reports
 * firstTime.
 */
namespace TellaLin.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TellaLin.Business.DataAccess;
    using TellaLin.Business.Mappings;
    using TellaLin.Dao.Users;
    using TellaLin.Enums.Projects;
    using TellaLin.Enums.Users;
    using TellaLin.Interfaces.ProjectService;
    using TellaLin.Interfaces.SummaryService;
    using TellaLin.Interfaces.UserService;
    using TellaLin.Module.Infrastructure.DatabaseProvider;
    using PrilaVia.Utils;
    using Interfaces.Core;

    public partial class SummaryService : BusinessServiceBase, ISummaryService
    {
        /// <summary>
        /// Returns null when no range or start date can be found, or when a month's summary can
        /// neither be loaded nor created. It also returns null when the requested month lies
        /// outside the months the loop visits, because result is only set on a matching month.
        /// </summary>
        public ISummary CalculateMonthlySummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            // The mutex name is keyed per user with a "Monthly:" prefix, so it is distinct from
            // the "Yearly:" name used for the same user.
            using (var mutex = new MutexSlim($"Monthly:{userId}", out var firstTime))
            {
                // The stored summary is returned only on firstTime; otherwise the month is
                // recalculated even if a stored summary exists.
                if (firstTime)
                {
                    var summary = SummaryServiceCache.LoadSummary(connection, userId, month, year);

                    if (summary != null)
                        return summary;
                }

                var logger = LogService;

                ISummary result = null;

                using (new ProfileRegion(nameof(CalculateMonthlySummary)))
                {
                    // The user's backcast summaries are deleted before any check that can return
                    // null, so they are gone even when nothing is recalculated.
                    SummaryServiceCache.DeleteBackcastSummaries(connection, userId);

                    var calculationDate = new DateTime(year, month, 1);

                    // upToDate is the last month the loop processes; the loop stops when a
                    // summary's month and year equal it.
                    var lastCalculatedFrom = GetSummaryCalculationRange(connection, userId, calculationDate);

                    if (!lastCalculatedFrom.HasValue)
                        return null;

                    var upToDate = lastCalculatedFrom.Value;

                    var possibleCalculationStart = EvaluateEarliestCalculationStartDate(connection, userId, calculationDate);

                    if (!possibleCalculationStart.HasValue)
                        return null;

                    calculationDate = possibleCalculationStart.Value;

                    logger.LogFieldContent(GetType(), "startCalculationAt", calculationDate.ToString("yyyy/MM"));
                    logger.LogFieldContent(GetType(), nameof(upToDate), upToDate.ToString("yyyy/MM"));

                    // Overtime carried into the first processed month comes from the summary of
                    // the month before calculationDate.
                    EvaluateStartCalculationTimes(connection, userId, calculationDate, out var totalOvertime);

                    bool done;

                    do
                    {
                        // Leave rules are looked up per month because each month may fall in a
                        // different yearly summary.
                        var leaveCalculation = EvaluateLeaveCalculation(connection, userId, calculationDate);

                        // A stored summary is reused before a new one is created. Returning null
                        // here leaves earlier months of the chain already saved.
                        var summary = SummaryStorage.LoadSummary(connection, userId, calculationDate.Month, calculationDate.Year) ??
                                     CreateSummary(connection, userId, calculationDate.Month, calculationDate.Year);

                        if (summary == null)
                            return null;

                        // The carried balance is set before enrichment, which also receives it
                        // explicitly.
                        summary.PreviousMonthOvertime = totalOvertime;

                        EnrichWithMonthlyBasedInformations(connection, summary, totalOvertime, leaveCalculation);

                        var summaryResult = SummaryServiceCache.SaveSummary(connection, summary);

                        // A saved summary is no longer new (the cache's save clears IsNew) and no
                        // save reports SummaryUnchanged: the stored row is discarded and the month
                        // is rebuilt from scratch using the same carried overtime, then saved.
                        if (summaryResult != SummaryResult.SummaryUnchanged && !summary.IsNew)
                        {
                            SummaryServiceCache.DeleteSummary(connection, userId, calculationDate.Month, calculationDate.Year);
                            summary = CreateSummary(connection, userId, calculationDate.Month, calculationDate.Year);
                            summary.PreviousMonthOvertime = totalOvertime;
                            EnrichWithMonthlyBasedInformations(connection, summary, totalOvertime, leaveCalculation);
                            SummaryServiceCache.SaveSummary(connection, summary);
                        }

                        // This month's total becomes the opening balance of the next month,
                        // chaining the months together.
                        totalOvertime = summary.TotalOvertime;

                        // Only month and year are compared, since calculationDate is always the
                        // first day of a month.
                        done = (summary.Month == upToDate.Month && summary.Year == upToDate.Year);

                        if (!done)
                            calculationDate = calculationDate.AddMonths(1);

                        // Example: a request for March with a start in January and upToDate in May
                        // processes January to May. Result is taken at March, and April and May
                        // are still recomputed and saved.
                        if (summary.Month == month && summary.Year == year)
                            result = summary;
                    }
                    while (!done);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the leave calculation mode and leave per day. The yearly summary for the month
        /// takes priority, then the user's defaults.
        /// </summary>
        private Tuple<LeaveCalculation, double> EvaluateLeaveCalculation(ITellaLinConnection connection, Guid userId,
            DateTime calculationDate)
        {
            var ys = SummaryServiceCache.LoadYearlySummary(connection, userId, calculationDate.Month, calculationDate.Year);

            if (ys != null)
                return new Tuple<LeaveCalculation, double>(ys.LeaveCalculation, ys.LeavePerDay);

            var user = UserService.LoadUser(connection, userId);

            if (user != null)
                return new Tuple<LeaveCalculation, double>(user.DefaultLeaveCalculation, user.DefaultLeavePerDay);

            // This fallback is used when neither a yearly summary nor a user is found.
            return new Tuple<LeaveCalculation, double>(LeaveCalculation.CountCalendaryDays, 8);
        }

        /// <summary>
        /// Example: a calculationDate of January 2024 looks up December 2023, because AddMonths(-1)
        /// also moves the year back.
        /// </summary>
        private void EvaluateStartCalculationTimes(ITellaLinConnection connection, Guid userId, DateTime calculationDate, out double totalOvertime)
        {
            var previousMonthLog = calculationDate.AddMonths(-1);

            var previousMonthSummary = SummaryServiceCache.LoadSummary(connection, userId, previousMonthLog.Month, previousMonthLog.Year);

            if (previousMonthSummary == null)
            {
                // first time summary, use preceding overtime of user
                var user = UserService.LoadUser(connection, userId);

                // When the preceding month has no summary, the chain is seeded from the user's
                // PreviousOvertime.
                totalOvertime = user.PreviousOvertime;
            }
            else
                totalOvertime = previousMonthSummary.TotalOvertime;
        }

        /// <summary>
        /// Returns the processed yearly summary with the latest start on or before the first day of
        /// calcMonth/calcYear. Returns null when that date precedes the validity start or no
        /// processed summary qualifies.
        /// </summary>
        public IYearlySummary CalculateYearlySummary(ITellaLinConnection connection, Guid userId, int calcMonth, int calcYear)
        {
            using (var mutex = new MutexSlim($"Yearly:{userId}", out var firstTime))
            {
                if (firstTime)
                {
                    var ys = SummaryServiceCache.LoadYearlySummary(connection, userId, calcMonth, calcYear);

                    if (ys != null)
                        return ys;
                }

                using (new ProfileRegion(nameof(CalculateYearlySummary)))
                {
                    var user = UserService.LoadUser(connection, userId);

                    var calculationDate = new DateTime(calcYear, calcMonth, 1);

                    // lockedDate is the Locked value of the first lock returned for the user, or
                    // null when there is none.
                    DateTime? lockedDate = SummaryStorage.GetSummaryLocks(connection, new List<Guid> { userId })?.FirstOrDefault()?.Locked;

                    // Outdated yearly summaries are deleted, and the remaining ones are sorted by
                    // Year so Last() is the latest year.
                    var summaries = DeleteOutdatedYearlySummariesAndReturnValid(connection, userId, out var validFrom, out var validTo)
                                    .OrderBy(c => c.Year)
                                    .ToList();

                    // Uses the ticks of the latest summary's end, or calculationDate when no
                    // summary remains.
                    var now = !summaries.Any() ? calculationDate.Ticks : summaries.Last().EndOfYearlySummary.Ticks;

                    // Example: with the latest summary ending 2023-12-31 and a calculationDate of
                    // 2024-03-01, the larger value, 2024-03-01, bounds the forward loop.
                    var maximalAcceptedDate = new DateTime(Math.Max(now, calculationDate.Ticks));

                    if (validFrom.HasValue && validTo.HasValue)
                    {
                        // Both bounds go through FirstDateInMonth before being compared with
                        // calculationDate, which is itself the first of a month.
                        validFrom = validFrom.Value.FirstDateInMonth();
                        validTo = validTo.Value.FirstDateInMonth();

                        if (calculationDate < validFrom)
                            return null;

                        // With no stored summaries, a stub summary is created for the year in
                        // which validity starts.
                        if (!summaries.Any())
                        {
                            summaries.Add(YearlySummaryMapping.UpdateYearlySummary(user, new YearlySummaryStub(), validFrom.Value.Year));
                        }
                    }
                    else
                    {
                        if (!summaries.Any())
                        {
                            // Without validity bounds, the stub is created for the requested year
                            // instead.
                            summaries.Add(YearlySummaryMapping.UpdateYearlySummary(user, new YearlySummaryStub(), calculationDate.Year));
                        }
                    }

                    // starting is the summary with the latest start that is on or before
                    // calculationDate.
                    var starting = summaries.OrderBy(s => s.StartOfYearlySummary)
                        .LastOrDefault(ys => ys.StartOfYearlySummary <= calculationDate);

                    // Reached when every summary starts after calculationDate. The code builds or
                    // picks a starting year, falling back to the previous year when the requested
                    // year starts too late. For example, a 2024 summary starting after 2024-02-01
                    // makes 2023 the starting year.
                    if (starting == null)
                    {
                        LogService.LogWarning(typeof(SummaryService),
                            $"CalculateYearlySummary: No starting point found user {userId} Min:{summaries.Min(ys => ys.StartOfYearlySummary)} Calc: {calculationDate}");

                        var prevSummary = summaries.FirstOrDefault(c => c.Year == calculationDate.Year);

                        if (prevSummary == null)
                        {
                            starting = YearlySummaryMapping.UpdateYearlySummary(user, new YearlySummaryStub(), calculationDate.Year);
                            summaries.Add(starting);

                            if (calculationDate < starting.StartOfYearlySummary)
                            {
                                starting = YearlySummaryMapping.UpdateYearlySummary(user, new YearlySummaryStub(), calculationDate.Year - 1);
                                summaries.Add(starting);
                            }
                        }
                        else if (calculationDate < prevSummary.StartOfYearlySummary)
                        {
                            starting = YearlySummaryMapping.UpdateYearlySummary(user, new YearlySummaryStub(), calculationDate.Year - 1);
                            // Inserting at the front keeps the earlier year ahead of the later one
                            // in the list.
                            summaries.Insert(0, starting);
                        }
                        else
                            starting = YearlySummaryMapping.UpdateYearlySummary(user, prevSummary, calculationDate.Year);
                    }
                    else
                    {
                        // Carries over leave from the year before. If that year's expiration is
                        // not UntilCalendarYearEnd, the leave remaining for the new period is
                        // used; otherwise the leave remaining until expiration is used.
                        var prevSummary = summaries.FirstOrDefault(c => c.Year == starting.Year - 1);

                        if (prevSummary != null)
                        {
                            starting.AdditionalLeaveAsDays = prevSummary.LeaveExpiration != LeaveExpiration.UntilCalendarYearEnd ?
                                                           prevSummary.RemainingLeaveAsDaysNewPeriod :
                                                           prevSummary.RemainingLeaveAsDaysUntilExpiration;

                            starting.AdditionalLeave = prevSummary.LeaveExpiration != LeaveExpiration.UntilCalendarYearEnd ?
                                                      prevSummary.RemainingLeaveNewPeriod :
                                                      prevSummary.RemainingLeaveUntilExpiration;

                            starting.PreviousLeaveCalculation = prevSummary.LeaveCalculation;
                            starting.PreviousLeavePerDay = prevSummary.LeavePerDay;
                        }
                        else
                        {
                            // With no prior year, the user's default additional leave applies only
                            // when LeaveSettting is Undefined; otherwise it is zero.
                            starting.AdditionalLeaveAsDays = user.LeaveSettting == LeaveSettting.Undefined ? user.DefaultAdditionalLeaveAsDays : 0;
                            starting.AdditionalLeave = user.LeaveSettting == LeaveSettting.Undefined ? user.DefaultAdditionalLeave : 0;
                            starting.PreviousLeaveCalculation = user.DefaultPreviousLeaveCalculation;
                            starting.PreviousLeavePerDay = user.DefaultPreviousLeavePerDay;
                        }
                    }

                    var newSummaries = new List<IYearlySummary>();
                    var currentSummary = starting;

                    // Walks forward one year per pass until a summary starts after
                    // maximalAcceptedDate. Each pass closes the current year and seeds the next
                    // one.
                    while (currentSummary.StartOfYearlySummary <= maximalAcceptedDate)
                    {
                        var nextSummary = summaries.FirstOrDefault(c => c.Year == currentSummary.Year + 1);

                        if (nextSummary == null)
                        {
                            // A missing next year is cloned from the current one, given a new Id
                            // and IsNew, reset to the user's default leave settings, and ended one
                            // day before a full year after its start.
                            nextSummary = currentSummary.ForceClone<YearlySummaryStub, IYearlySummary>();
                            nextSummary.Year = currentSummary.Year + 1;
                            nextSummary.Id = Guid.NewGuid();
                            nextSummary.IsNew = true;
                            nextSummary.LeaveCalculation = user.DefaultLeaveCalculation;
                            nextSummary.LeavePerDay = user.DefaultLeavePerDay;
                            nextSummary.AnnualLeave = user.DefaultAnnualLeave;
                            nextSummary.AnnualLeaveAsDays = user.DefaultAnnualLeaveAsDays;
                            nextSummary.DefaultAnnualLeave = user.DefaultAnnualLeave;
                            nextSummary.DefaultAnnualLeaveAsDays = user.DefaultAnnualLeaveAsDays;
                            nextSummary.LeaveExpiration = user.DefaultLeaveExpiration;
                            nextSummary.LeaveCarryForward = user.DefaultLeaveCarryForward;
                            nextSummary.EndOfYearlySummary = nextSummary.StartOfYearlySummary.AddYears(1).AddDays(-1);
                            summaries.Add(nextSummary);
                        }

                        // Example: a next year starting 2025-01-01 makes the current year end on
                        // 2024-12-31.
                        var endOfYearlySummary = nextSummary.StartOfYearlySummary.AddDays(-1);

                        currentSummary.EndOfYearlySummary = endOfYearlySummary;

                        // Years ending on or before the lock date are not updated, only logged.
                        // Their existing values still feed the carry-over below.
                        if (lockedDate.HasValue && endOfYearlySummary <= lockedDate)
                        {
                            LogService.LogWarning(GetType(), "Tried to calculate a yearly summary for a locked date " + calculationDate.ToShortDateString());
                        }
                        else
                            currentSummary = SummaryServiceCache.UpdateYearlySummary(connection, currentSummary, endOfYearlySummary, user, validFrom, validTo) ??
                                             currentSummary;

                        // The leave rules of the closed year become the next year's previous leave
                        // rules.
                        nextSummary.PreviousLeaveCalculation = currentSummary.LeaveCalculation;
                        nextSummary.PreviousLeavePerDay = currentSummary.LeavePerDay;

                        if (currentSummary.LeaveExpiration != LeaveExpiration.UntilCalendarYearEnd)
                        {
                            nextSummary.AdditionalLeaveAsDays = currentSummary.RemainingLeaveAsDaysNewPeriod;
                            nextSummary.AdditionalLeave = currentSummary.RemainingLeaveNewPeriod;
                        }
                        else
                        {
                            nextSummary.AdditionalLeaveAsDays = currentSummary.RemainingLeaveAsDaysUntilExpiration;
                            nextSummary.AdditionalLeave = currentSummary.RemainingLeaveUntilExpiration;
                        }

                        // Only summaries visited by this loop can be returned.
                        newSummaries.Add(currentSummary);
                        currentSummary = nextSummary;
                    }

                    return newSummaries.OrderBy(s => s.StartOfYearlySummary).LastOrDefault(s => s.StartOfYearlySummary <= calculationDate);
                }
            }
        }
    }
}
