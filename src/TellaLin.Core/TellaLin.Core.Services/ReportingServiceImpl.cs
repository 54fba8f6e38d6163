/*
 * Part of a per-session WCF reporting service that registers itself with the backend message
 * aggregator when constructed and unregisters when disposed or finalized. The helpers here work on
 * report DTOs in place. One turns daily hour figures into coarse 0, 0.5 or 1 day values and
 * flattens work-model weekday estimates. One counts required workdays per monthly summary from a
 * per-user workday lookup. One collects a yearly summary per user and month, taking cached ones
 * first and loading or calculating the rest in parallel per user.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using MoreLinq;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.ReportingService.Events;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.ReportingService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserGroupService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Core.Backend;
using TellaLin.Module.Infrastructure.Events;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Exact)]
    public partial class ReportingServiceImpl : BaseServiceImpl, ReportingService.IReportingService, IDisposable,
        IHandleBackendMessage<AuditObjectModificationEvent>,
        IHandleBackendMessage<List<AuditObjectModificationEvent>>,
        IHandleBackendMessage<SetUserAttendanceEvent>,
        IHandleBackendMessage<RemoveUserFromCache>
    {
        /// <summary>
        /// Set by the first Dispose call so the aggregator is unsubscribed only once, whether
        /// through Dispose() or the finalizer.
        /// </summary>
        private bool isDisposed;
        private const double MAX_DURATION_OF_SINGLE_ENTRY = 16.0; // Hours

        // Default constructor for WFC Service instancing
        [ExcludeFromCodeCoverage]
        public ReportingServiceImpl()
            : this(null, null, null, null, null,
            null, null, null, null, null, null, null, null)
        {
        }

        // Explicit Constructor for for Unit tests
        private readonly TimeSpan userAttendanceCacheTimeSpan = TimeSpan.FromHours(12);
        /// <summary>
        /// Read from application settings each time an instance is created, because field
        /// initializers run before the constructor body.
        /// </summary>
        private readonly TimeSpan userAttendanceLockTimeout = Properties.Settings.Default.UserAttendanceLockTimeout;

        /// <summary>
        /// Every dependency is optional; nulls are passed straight to the base class, and the
        /// parameterless constructor relies on this by passing null for all thirteen.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ReportingServiceImpl(
            IInternalAuthentication authenticationService = null,
            ISummaryService summaryService = null,
            IWorkModelService workModelService = null,
            IUserService userService = null,
            IHolidayService holidayService = null,
            ITimeEntryService timeEntryService = null,
            ITimeEntryLoggingService timeEntryLoggingService = null,
            IProjectService projectService = null,
            ICustomerService customerService = null,
            IUserGroupService userGroupService = null,
            IConfigurationProvider configurationProvider = null,
            Interfaces.ReportingService.IReportingService reportingService = null,
            ITechLogService techLogService = null)
            : base(
            internalAuthentication: authenticationService,
            configurationProvider: configurationProvider,
            summaryService: summaryService,
            userService: userService,
            projectService: projectService,
            customerService: customerService,
            holidayService: holidayService,
            timeEntryService: timeEntryService,
            timeEntryLoggingService: timeEntryLoggingService,
            workModelService: workModelService,
            userGroupService: userGroupService,
            reportingService: reportingService,
            techLogService: techLogService)
        {
            // Subscribing registers this instance for the IHandleBackendMessage types it
            // implements. It happens after the base constructor has run, and Dispose(bool) undoes
            // it.
            Aggregator.Subscribe(this);
        }

        ~ReportingServiceImpl()
        {
            // Dispose(bool) ignores its flag, so finalization also unsubscribes from the
            // aggregator.
            Dispose(false);
        }

        /// <summary>
        /// Idempotent: a second call returns at once, and both the disposing and the finalizer
        /// paths do the same single unsubscribe.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            Aggregator.Unsubscribe(this);
            isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because the unsubscribe it would perform has already
            // happened.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Mutates the DTOs in place; the list itself is never reassigned. Hour values become 0,
        /// 0.5 or 1 relative to the day's estimated worktime. For example, with an 8-hour estimate,
        /// 5 hours gives 1, 3 hours gives 0.5, and 0 gives 0. Day-based values become 1 above half
        /// a day and 0.5 for any other nonzero value.
        /// </summary>
        private void AnonymizeSummaryData(ref List<ReportDailySummaryDto> dailyBasedSummaries)
        {
            foreach (var dailySummaryDto in dailyBasedSummaries)
            {
                // These three thresholds read the original DailyEstimatedWorktime. A zero estimate
                // forces 0 so that no comparison is made against an empty day.
                dailySummaryDto.DailyWorktime = dailySummaryDto.DailyEstimatedWorktime == 0 || dailySummaryDto.DailyWorktime == 0 ? 0 : dailySummaryDto.DailyWorktime > dailySummaryDto.DailyEstimatedWorktime / 2 ? 1 : 0.5;
                dailySummaryDto.DailyOvertime = dailySummaryDto.DailyEstimatedWorktime == 0 || dailySummaryDto.DailyOvertime == 0 ? 0 : dailySummaryDto.DailyOvertime > dailySummaryDto.DailyEstimatedWorktime / 2 ? 1 : 0.5;
                dailySummaryDto.DailyBreaktime = dailySummaryDto.DailyEstimatedWorktime == 0 || dailySummaryDto.DailyBreaktime == 0 ? 0 : dailySummaryDto.DailyBreaktime > dailySummaryDto.DailyEstimatedWorktime / 2 ? 1 : 0.5;
                dailySummaryDto.DailySick = dailySummaryDto.DailySickAsDays == 0 ? 0 : dailySummaryDto.DailySickAsDays > 0.5 ? 1 : 0.5;
                dailySummaryDto.DailyTakenOvertime = dailySummaryDto.DailyTakenOvertimeAsDays == 0 ? 0 : dailySummaryDto.DailyTakenOvertimeAsDays > 0.5 ? 1 : 0.5;
                dailySummaryDto.DailySpareTime = dailySummaryDto.DailySpareTimeAsDays == 0 ? 0 : dailySummaryDto.DailySpareTimeAsDays > 0.5 ? 1 : 0.5;
                dailySummaryDto.DailyBankHoliday = dailySummaryDto.DailyBankHolidayAsDays == 0 ? 0 : dailySummaryDto.DailyBankHolidayAsDays > 0.5 ? 1 : 0.5;
                dailySummaryDto.DailyLeave = dailySummaryDto.DailyLeaveAsDays == 0 ? 0 : dailySummaryDto.DailyLeaveAsDays > 0.5 ? 1 : 0.5;
                dailySummaryDto.DailySickNotPaid = dailySummaryDto.DailySickNotPaidAsDays == 0 ? 0 : dailySummaryDto.DailySickNotPaidAsDays > 0.5 ? 1 : 0.5;
                dailySummaryDto.DailySickComplete = dailySummaryDto.DailySickCompleteAsDays == 0 ? 0 : dailySummaryDto.DailySickCompleteAsDays > 0.5 ? 1 : 0.5;
                dailySummaryDto.DailySpecialLeave = dailySummaryDto.DailySpecialLeaveAsDays == 0 ? 0 : dailySummaryDto.DailySpecialLeaveAsDays > 0.5 ? 1 : 0.5;
                dailySummaryDto.DailyAbsence = dailySummaryDto.DailyAbsenceAsDays == 0 ? 0 : dailySummaryDto.DailyAbsenceAsDays > 0.5 ? 1 : 0.5;
                // Must stay after the worktime, overtime and breaktime lines, because they still
                // need the unflattened estimate.
                dailySummaryDto.DailyEstimatedWorktime = dailySummaryDto.DailyEstimatedWorktime > 0 ? 1 : 0;
                dailySummaryDto.DailyEstimatedPaidtime = dailySummaryDto.DailyEstimatedPaidtime > 0 ? 1 : 0;
            }

            // Work models shared by several summaries are flattened once. Since the change is made
            // in place, every summary that references that model sees the 0/1 weekday values.
            foreach (var workModelDto in dailyBasedSummaries.Select(s => s.WorkModel).Distinct().ToList())
            {
                workModelDto.MondayEstimatedWorkTime = workModelDto.MondayHasToWork ? 1 : 0;
                workModelDto.TuesdayEstimatedWorkTime = workModelDto.TuesdayHasToWork ? 1 : 0;
                workModelDto.WednesdayEstimatedWorkTime = workModelDto.WednesdayHasToWork ? 1 : 0;
                workModelDto.ThursdayEstimatedWorkTime = workModelDto.ThursdayHasToWork ? 1 : 0;
                workModelDto.FridayEstimatedWorkTime = workModelDto.FridayHasToWork ? 1 : 0;
                workModelDto.SaturdayEstimatedWorkTime = workModelDto.SaturdayHasToWork ? 1 : 0;
                workModelDto.SundayEstimatedWorkTime = workModelDto.SundayHasToWork ? 1 : 0;
            }
        }

        /// <summary>
        /// For each monthly summary, walks the dates from the first to the last day of the
        /// summary's month, as produced by Range. It counts the days whose (user, date) entry in
        /// the workday lookup has HasToWork set. Dates missing from the lookup count as not
        /// required.
        /// </summary>
        private void UpdateEstimatedWorkdays(IReadOnlyDictionary<Tuple<Guid, int, int>, ReportSummaryDto> monthly, IReadOnlyDictionary<Tuple<Guid, DateTime>, ReportWorkdayDto> workdays)
        {
            foreach (var summary in monthly)
            {
                var estimatedForMonth = 0;
                foreach (var day in summary.Value.Date.FirstDateInMonth().Range(summary.Value.Date.LastDateInMonth()))
                {
                    if (workdays.TryGetValue(new Tuple<Guid, DateTime>(summary.Key.Item1, day), out var workday))
                    {
                        if (workday.HasToWork)
                        {
                            estimatedForMonth++;
                        }
                    }
                }

                // Bank holidays are subtracted from the count. For example, 22 required days with
                // 1 bank holiday day gives 21 estimated workdays.
                summary.Value.EstimatedWorkdaysPerMonth = estimatedForMonth - summary.Value.BankHolidayAsDays;
            }
        }

        /// <summary>
        /// Returns (month, year, summary) tuples for each user and each month the date range
        /// touches. For example, a range from 30 January to 2 February gives January and February.
        /// Cached summaries are added first. Missing months are collected only for users with a
        /// FirstEntry, so users without one receive cached months alone.
        /// </summary>
        protected internal List<Tuple<int, int, IYearlySummary>> GetYearlySummaries(ITellaLinConnection connection, Dictionary<Guid, IUserLogonView> userLogons, DateTime startDate, DateTime endDate)
        {
            // Each date is reduced to the first of its month and duplicates are dropped, leaving
            // one entry per calendar month.
            List<DateTime> monthsToLoad = startDate.Range(endDate).Select(d => new DateTime(d.Year, d.Month, 1)).Distinct().ToList();

            List<Tuple<int, int, Guid>> missingValues = new List<Tuple<int, int, Guid>>();
            List<Tuple<int, int, IYearlySummary>> summaries = new List<Tuple<int, int, IYearlySummary>>();

            foreach (var userLogon in userLogons)
            {
                foreach (DateTime month in monthsToLoad)
                {
                    IYearlySummary cachedSummary = SummaryServiceCacheBl.LoadYearlySummaryFromCache(connection, userLogon.Key, month.Month, month.Year);

                    if (cachedSummary != null)
                    {
                        summaries.Add(new Tuple<int, int, IYearlySummary>(month.Month, month.Year, cachedSummary));
                    }
                    else
                    {
                        // The comparison uses the first day of FirstEntry's month, so the month
                        // that contains the first entry is itself loaded.
                        if (userLogon.Value.FirstEntry != null && month >= userLogon.Value.FirstEntry.Value.FirstDateInMonth())
                        {
                            missingValues.Add(new Tuple<int, int, Guid>(month.Month, month.Year, userLogon.Key));
                        }
                    }
                }
            }

            // Parallel loading starts only when at least one month is missing.
            if (missingValues.Any())
            {
                // Work is split by user, and each user's months run sequentially in their own
                // result list. No AsOrdered is used, so the order of users in the appended results
                // is not fixed. AddRange consumes the merged query on the calling thread.
                summaries.AddRange(missingValues.GroupBy(ms => ms.Item3)
                                                .AsParallel()
                                                .SelectMany(userMissingValues =>
                {
                    List<Tuple<int, int, IYearlySummary>> result = new List<Tuple<int, int, IYearlySummary>>();
                    // Within one user, months are processed oldest first by building a date from
                    // year and month.
                    foreach (Tuple<int, int, Guid> missingValue in userMissingValues.OrderBy(ms => new DateTime(ms.Item2, ms.Item1, 1)))
                    {
                        // A stored summary is preferred. CalculateYearlySummary is called only
                        // when LoadYearlySummary returns null.
                        var loadedSummary = SummaryServiceBl.LoadYearlySummary(connection, missingValue.Item3, missingValue.Item1, missingValue.Item2) ?? SummaryServiceBl.CalculateYearlySummary(connection, missingValue.Item3, missingValue.Item1, missingValue.Item2);

                        // If both calls yield null, that month is left out of the result.
                        if (loadedSummary != null)
                        {
                            result.Add(new Tuple<int, int, IYearlySummary>(missingValue.Item1, missingValue.Item2, loadedSummary));
                        }
                    }

                    return result;
                }));
            }

            // Cached entries come first, followed by the loaded or calculated ones.
            return summaries;
        }
    }
}
