/*
 * Contracts for computing, storing, locking and caching users' working-time summaries at daily,
 * monthly and yearly level. ISummaryService covers calculation, saving, deletion, locking and full
 * recalculation. ISummaryServiceCache repeats its load, save, delete and yearly-update signatures
 * exactly and adds cache reads and evictions by user and by month. A month is addressed throughout
 * by a user Guid with separate int month and int year arguments.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.Core;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.SummaryService
{
    public interface ISummaryService : ITellaLinService
    {
        /// <summary>
        /// Loads one user's summary for one date; LoadSummarizedDailySummary instead starts from a
        /// given ISummary and a preTotalOvertime value.
        /// </summary>
        IDailyBasedSummary LoadDailySummary(ITellaLinConnection connection, Guid userId, DateTime date);
        /// <summary>
        /// Takes the IUser object itself, and the first and last time entry dates may be null.
        /// </summary>
        IYearlySummary UpdateYearlySummary(ITellaLinConnection connection, IYearlySummary yearlySummary, DateTime endRange, IUser user, DateTime? firstTimeEntryDate, DateTime? lastTimeEntryDate);
        IDailyBasedSummary LoadSummarizedDailySummary(ITellaLinConnection connection, ISummary summary, double preTotalOvertime, DateTime date);
        /// <summary>
        /// The range overload returns one tuple per DateTime, each holding a list of daily
        /// summaries; the month overload below returns a flat list.
        /// </summary>
        List<Tuple<DateTime, List<IDailyBasedSummary>>> LoadDailySummaries(ITellaLinConnection connection, Guid userId, DateTime fromDate, DateTime toDate);
        List<IDailyBasedSummary> LoadDailySummaries(ITellaLinConnection connection, Guid userId, int month, int year);
        ISummary CreateSummary(ITellaLinConnection connection, Guid userId, int month, int year);
        ISummary LoadSummary(ITellaLinConnection connection, Guid userId, int month, int year);
        ISummary CalculateSummary(ITellaLinConnection connection, Guid userId, int month, int year);
        ISummary CalculateMonthlySummary(ITellaLinConnection connection, Guid userId, int month, int year);
        IYearlySummary CalculateYearlySummary(ITellaLinConnection connection, Guid userId, int month, int year);
        /// <summary>
        /// Takes the ISummary produced by Create or the Calculate methods and reports back a
        /// SummaryResult.
        /// </summary>
        SummaryResult SaveSummary(ITellaLinConnection connection, ISummary current);
        void DeleteSummary(ITellaLinConnection connection, Guid userId, int month, int year);
        /// <summary>
        /// The single-user overload returns country and district Guids through out parameters; the
        /// list overload returns one UserCountryInformation per user for the same date.
        /// </summary>
        void GetCountryInformation(ITellaLinConnection connection, Guid userId, DateTime currentDate, out Guid country, out Guid district);
        List<UserCountryInformation> GetCountryInformation(ITellaLinConnection connection, List<Guid> userIds, DateTime currentDate);
        /// <summary>
        /// Returns a nullable DateTime, the same shape as DeleteBackcastSummaries.
        /// </summary>
        DateTime? DeleteForecastSummaries(ITellaLinConnection connection, Guid userId);
        void DeleteOutdatedYearlySummaries(ITellaLinConnection connection, Guid userId);
        /// <summary>
        /// Returns a list of dates and also passes lockedUpTo out, which may be null.
        /// </summary>
        List<DateTime> GetSummaryLocking(ITellaLinConnection connection, Guid userId, out DateTime? lockedUpTo);
        List<Tuple<Guid, DateTime?>> GetSummaryLocks(ITellaLinConnection connection, IEnumerable<Guid> userIds);
        /// <summary>
        /// Reports its outcome as a bool; IsSummaryLocked checks a single month.
        /// </summary>
        bool SetSummaryLocking(ITellaLinConnection connection, Guid userId, DateTime lockUpTo);
        bool IsSummaryLocked(ITellaLinConnection connection, Guid userId, int month, int year);
        DateTime? DeleteBackcastSummaries(ITellaLinConnection connection, Guid userId);
        List<ISummary> SearchSummaries(ITellaLinConnection connection, ISummarySearch searchCriteria);
        /// <summary>
        /// Every parameter after the connection is optional: users and startCalculationAtDate
        /// default to null and forceUnlock to false.
        /// </summary>
        void ReCalculateAllSummaries(ITellaLinConnection connection, IEnumerable<Guid> users = null, DateTime? startCalculationAtDate = null, bool forceUnlock = false);
        IYearlySummary LoadYearlySummary(ITellaLinConnection connection, Guid userId, int month, int year);
        IYearlySummary LoadYearlySummary(ITellaLinConnection connection, Guid userId, int year);
        List<IYearlySummary> LoadAllYearlySummaries(ITellaLinConnection connection, Guid userId);
        void ReCalculateYearlySummary(ITellaLinConnection connection, Guid userId);
        IYearlySummary SaveYearlySummaryOrUpdateUserDetails(ITellaLinConnection connection, IYearlySummary yearlySummary);
        /// <summary>
        /// Works only on the values passed in, with no connection: previous and current overtime,
        /// the overtimeStartsCountingFrom threshold and a flag for negative working-time accounts.
        /// </summary>
        double OvertimeStartCut(double previousMonthOvertime, double currentOvertime, double overtimeStartsCountingFrom, bool exceptionForMinusWorkingTimeAccount);
        List<IYearlySummaryStatics> LoadYearlySummaryStatics(ITellaLinConnection connection, List<Guid> staticIds);
    }

    /// <summary>
    /// Its first seven members match the ISummaryService signatures of the same names exactly.
    /// </summary>
    public interface ISummaryServiceCache
    {
        ISummary LoadSummary(ITellaLinConnection connection, Guid userId, int month, int year);
        SummaryResult SaveSummary(ITellaLinConnection connection, ISummary current);
        void DeleteSummary(ITellaLinConnection connection, Guid userId, int month, int year);
        DateTime? DeleteBackcastSummaries(ITellaLinConnection connection, Guid userId);
        IYearlySummary LoadYearlySummary(ITellaLinConnection connection, Guid userId, int month, int year);
        IYearlySummary LoadYearlySummary(ITellaLinConnection connection, Guid userId, int year);
        IYearlySummary UpdateYearlySummary(ITellaLinConnection connection, IYearlySummary yearlySummary, DateTime endRange, IUser user, DateTime? firstTimeEntryDate, DateTime? lastTimeEntryDate);
        /// <summary>
        /// LoadDailySummariesFromCache, LoadSummaryFromCache and LoadYearlySummaryFromCache take
        /// the same user, month and year address as their non-cache counterparts.
        /// </summary>
        List<IDailyBasedSummary> LoadDailySummariesFromCache(ITellaLinConnection connection, Guid userId, int month, int year);
        /// <summary>
        /// Takes no user, while ClearSummaryCache and ClearYearlySummaryCacheData each take a
        /// userId.
        /// </summary>
        void ClearAllCacheData(ITellaLinConnection connection);
        ISummary LoadSummaryFromCache(ITellaLinConnection connection, Guid userId, int month, int year);
        void ClearSummaryCache(ITellaLinConnection connection, Guid userId);
        void ClearYearlySummaryCacheData(ITellaLinConnection connection, Guid userId);
        /// <summary>
        /// includingTheCurrent decides whether the month given by month and year is itself removed
        /// as well.
        /// </summary>
        void RemoveForecastSummariesFromCache(ITellaLinConnection connection, Guid userId, int month, int year, bool includingTheCurrent);
        void RemoveBackcastSummariesFromCache(ITellaLinConnection connection, Guid userId, int month, int year, bool includingTheCurrent);
        /// <summary>
        /// The yearly summary is updated over an explicit startRange to endRange span.
        /// </summary>
        void UpdateYearlySummaryInCache(ITellaLinConnection connection, IYearlySummary updateSummary, DateTime startRange, DateTime endRange);
        IYearlySummary LoadYearlySummaryFromCache(ITellaLinConnection connection, Guid userId, int month, int year);
    }
}
