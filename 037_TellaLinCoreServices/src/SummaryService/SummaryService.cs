/*
 * Builds per-user time-account reports. For the authorized users that match a filter, it loads
 * summaries for December of the reference year, the reference month and the month before, joins
 * them by user, and turns each combination into a TimeAccountDto. Each DTO carries leave,
 * sick-day, worktime and overtime figures plus an overtime-cut rating. The authentication,
 * business summary and user services are either injected or resolved from the IoC kernel.
 * GetSummaries fills gaps: a user without a stored summary for a month gets one calculated or,
 * failing that, created. Overtime is rated Warning from 80 percent of the user's maximum and
 * Critical at or above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Class;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Enums;
using TellaLin.Enums.Users;
using TellaLin.Interfaces;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

using AuthorizationAuthentication = TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication;

namespace TellaLin.Core.Services.SummaryService
{
    public class SummaryService : ISummaryService
    {
        #region Const and Static fields
        /// <summary>
        /// Fraction of the maximum overtime at which the rating becomes Warning; for a maximum of
        /// 10 this is 8.
        /// </summary>
        private const double OVERTIME_WATERMARK = .8;
        #endregion

        #region Constructors
        /// <summary>
        /// Passing three nulls makes the other constructor resolve every dependency from the IoC
        /// kernel.
        /// </summary>
        public SummaryService()
            : this(null, null, null)
        {
        }
        public SummaryService(IInternalAuthentication authenticationService = null, TellaLin.Interfaces.SummaryService.ISummaryService summaryService = null, IUserService userService = null)
        {
            this.Authentication = authenticationService ?? IoC.Kernel.Get<IInternalAuthentication>();
            this.SummaryServiceBl = summaryService ?? IoC.Kernel.Get<TellaLin.Interfaces.SummaryService.ISummaryService>();
            this.UserServiceBl = userService ?? IoC.Kernel.Get<IUserService>();
        }
        #endregion

        #region Properties
        protected IUserService UserServiceBl
        {
            get;
            private set;
        }
        protected TellaLin.Interfaces.SummaryService.ISummaryService SummaryServiceBl
        {
            get;
            private set;
        }
        protected IInternalAuthentication Authentication
        {
            get;
            private set;
        }
        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Registers this class as the one shared instance for ISummaryService. It must run before
        /// the kernel is asked for that interface.
        /// </summary>
        public static void InitBinding()
        {
            IoC.Kernel.Bind<ISummaryService>().To<SummaryService>().InSingletonScope();
        }

        public List<TimeAccountDto> LoadTimeAccounts(out TpFault fault, AuthorizationAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userFilter, DateTime? referenceDate = null)
        {
            #region Guard Clauses
            // A null filter defaults to UserIdentVacationFunction, and this filtering also decides
            // which right is checked below.
            userFilter = userFilter ?? new TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto { UserFiltering = UserFiltering.UserIdentVacationFunction };
            referenceDate = referenceDate ?? TimeHelper.Today;
            // AddMonths rolls the year back, so for a January reference date the previous
            // summaries come from December of the prior year.
            var previousDate = referenceDate.Value.AddMonths(-1);
            #endregion

            // The default filtering needs "timeAccounts@access"; any other filtering needs the
            // broader "timeAccounts@report".
            var c = this.Authentication.Evaluate(
            authentication,
            out fault,
            userFilter.UserFiltering == UserFiltering.UserIdentVacationFunction ? "timeAccounts@access" : "timeAccounts@report");

            if (fault != null)
            {
                return null;
            }

            var result = new List<TimeAccountDto>();

            using (new ProfileRegion("LoadTimeAccounts"))
            {
                var exceptionHandler = new LogExceptionDelegate(exc =>
                {
                    IoC.TechLogService.LogException(typeof(TellaLin.Core.Services.AuthenticationService.TpAuthenticationService), exc);
                });
                // Exceptions are logged under the TpAuthenticationService type. Because result is
                // assigned only at the end of the delegate, a failure returns the initial empty
                // list together with the fault, not null.
                fault = ServiceHelper.ExecuteSafeCall(exceptionHandler, () =>
                {
                    var searchCriteria = new UserSearchStub { UserFiltering = userFilter.UserFiltering, FilteredUserIds = userFilter.UserIds, };
                    var users = this.UserServiceBl.SearchAuthorizedUsers(c, searchCriteria);
                    // Month 12 of the reference year supplies the year-end figures for annual and
                    // remaining leave.
                    var endOfYearSummaries = this.GetSummaries(
                        c,
                        users.Select(u => u.Id),
                        12,
                        referenceDate.Value.Year,
                        userFilter);

                    var monthlySummaries = this.GetSummaries(
                        c,
                        users.Select(u => u.Id),
                        referenceDate.Value.Month,
                        referenceDate.Value.Year,
                        userFilter);

                    var previousSummaries = this.GetSummaries(
                        c,
                        users.Select(u => u.Id),
                        previousDate.Month,
                        previousDate.Year,
                        userFilter);

                    // These are inner joins on UserId. A user appears only when all three summary
                    // lists hold an entry for them, and appears once for each matching
                    // combination. The daily summary is computed inside the last join, once per
                    // joined row, from the current summary and the previous month's total
                    // overtime.
                    result = users
                        .Join(
                            endOfYearSummaries,
                            user => user.UserId,
                            all => all.UserId,
                            (user, eo) => new { User = user, EndOfYear = eo })
                        .Join(
                            monthlySummaries,
                            comb => comb.User.UserId,
                            cs => cs.UserId,
                            (comb, cs) => new { User = comb.User, EndOfYear = comb.EndOfYear, Current = cs })
                        .Join(
                            previousSummaries,
                            comb => comb.User.UserId,
                            cs => cs.UserId,
                            (comb, cs) => new { User = comb.User, EndOfYear = comb.EndOfYear, Current = comb.Current, Previous = cs, Daily = this.LoadSummarizedDailySummary(c, comb.Current, cs, referenceDate.Value) })
                        .Select(s =>
                        {
                            // For users who are not employed, annual leave, total overtime and
                            // unplanned leave stay null. TimeCutAnalyse starts as Undefined and
                            // changes only in the switch below.
                            var timeAccount = new TimeAccountDto
                            {
                                User = s.User.ToUserProfileDto(),
                                AnnualLeave = s.User.Employed ? s.EndOfYear.AnnualVacation : (int?)null,
                                SickDaysInYearUntilToday = s.Current.SickAsDaysInYear,
                                TotalOvertimeUntilToday = s.User.Employed ? s.Daily.Overtime : (double?)null,
                                WorktimeInMonth = s.Daily.Worktime,
                                PlannedLeaveDaysInYear = s.EndOfYear.LeaveAsDaysInYear,
                                UnplannedLeaveDaysInYear = s.User.Employed ? s.EndOfYear.RemainingLeaveAsDaysInYear : (double?)null,
                                TimeCutAnalyse = TimeCutAnalyse.Undefined,
                            };

                            if (s.User.Employed && s.Current.IsOvertimeCut)
                            {
                                switch (s.Current.OvertimeCutMode)
                                {
                                    case OvertimeCutMode.Monthly:
                                        // Monthly mode rates only the overtime accrued since the
                                        // previous month. For example, a daily overtime of 12, a
                                        // previous total of 5 and a maximum of 10 give 7, which is
                                        // below 8 and so stays Undefined.
                                        timeAccount.TimeCutAnalyse = this.EvaluateTimeCutAnalyseValue(s.Daily.Overtime - s.Previous.TotalOvertime, s.Current.MaximumOvertime);
                                        break;
                                    case OvertimeCutMode.Total:
                                        // Total mode rates the whole balance, so the same 12
                                        // against a maximum of 10 is Critical. Any other mode
                                        // leaves Undefined.
                                        timeAccount.TimeCutAnalyse = this.EvaluateTimeCutAnalyseValue(s.Daily.Overtime, s.Current.MaximumOvertime);
                                        break;
                                }
                            }

                            return timeAccount;
                        })
                        .ToList();
                });
            }

            return result;
        }

        /// <summary>
        /// The Critical check comes first, so a value at or above the maximum is never reported as
        /// a mere Warning. With a maximum of 10, an overtime of 10 gives Critical, 8 gives Warning
        /// and 7.9 gives Undefined. With a maximum of 0, any non-negative overtime is Critical.
        /// </summary>
        protected internal virtual TimeCutAnalyse EvaluateTimeCutAnalyseValue(double overtime, double maxOvertime)
        {
            if (overtime >= maxOvertime)
            {
                return TimeCutAnalyse.Critical;
            }

            if (overtime >= maxOvertime * OVERTIME_WATERMARK)
            {
                return TimeCutAnalyse.Warning;
            }

            return TimeCutAnalyse.Undefined;
        }

        /// <summary>
        /// Only the previous summary's TotalOvertime is passed on, so previous must not be null.
        /// </summary>
        protected internal virtual IDailyBasedSummary LoadSummarizedDailySummary(ITellaLinConnection connection, ISummary current, ISummary previous, DateTime referenceDate)
        {
            return this.SummaryServiceBl.LoadSummarizedDailySummary(connection, current, previous.TotalOvertime, referenceDate);
        }

        protected internal virtual List<ISummary> GetSummaries(ITellaLinConnection connection, IEnumerable<Guid> existingUserIds, int month, int year, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userFilter)
        {
            #region Guard Clauses
            if (existingUserIds == null)
            {
                throw new ArgumentNullException("existingUserIds");
            }

            // The year is not checked here, but the DateTime constructor below throws if it lies
            // outside 1 to 9999.
            if (month < 1 || month > 12)
            {
                throw new ArgumentOutOfRangeException("month", month, "Not a valid month");
            }

            userFilter = userFilter ?? new TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto { UserFiltering = UserFiltering.UserIdentVacationFunction };
            #endregion

            // Start and end are both the first day of the month, which limits the search to that
            // single month. A null UserIds becomes an empty list so the stub never carries null.
            var stub = new SummarySearchStub
            {
                UserFiltering = userFilter.UserFiltering,
                FilterUsers = userFilter.UserIds != null ? userFilter.UserIds.ToList() : new List<Guid>(),
                TimeFrameFiltering = TimeFrameFiltering.FromStartReportingToEndReporting,
                StartReporting = new DateTime(year, month, 1),
                EndReporting = new DateTime(year, month, 1),
            };

            var existingTodaySummaries = this.SummaryServiceBl.SearchSummaries(connection, stub);

            // Users that already have a stored summary are skipped. Every other user gets a
            // calculated summary, or a newly created one when CalculateSummary returns null. Each
            // skipped user is checked against every stored summary.
            var todaySummaries = existingUserIds
                .Where(userId => existingTodaySummaries.All(s => s.UserId != userId))
                .Select(userId =>
                    this.SummaryServiceBl.CalculateSummary(connection, userId, month, year)
                    ?? this.SummaryServiceBl.CreateSummary(connection, userId, month, year))
                .ToList();

            // Stored summaries come first, followed by the newly calculated or created ones.
            var result = existingTodaySummaries
                .Concat(todaySummaries)
                .ToList();
            return result;
        }

        /// <summary>
        /// Serves as a liveness check: the fault is always null and the time is TimeHelper's
        /// current time converted to UTC.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;

            return TimeHelper.Now().ToUniversalTime();
        }
        #endregion
    }
}
