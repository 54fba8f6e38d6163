/*
 * Declares storage for per-user summaries. Monthly summaries are addressed by month and year ints
 * or by a date range, and yearly summaries by a list of years. The interface also covers summary
 * locks, cleanup of summaries before a first or after a last time entry, the user's time entry
 * range and the work contract in force at a date.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{

    public interface ISummaryStorage
    {

        #region Summary

        List<ISummaryLock> GetSummaryLocks(ITellaLinConnection connection, List<Guid> userIds);

        /// <summary>
        /// Month and year are separate ints rather than a DateTime. IsSummaryLocked addresses a
        /// month the same way.
        /// </summary>
        ISummary LoadSummary(ITellaLinConnection connection, Guid userId, int month, int year);

        void DeleteSummary(ITellaLinConnection connection, Guid userId, Guid summaryId);

        bool IsSummaryLocked(ITellaLinConnection connection, Guid userId, int month, int year);

        /// <summary>
        /// The boundary dates are nullable, so a caller can pass the result of GetTimeEntryRange
        /// directly, even when that returned null.
        /// </summary>
        void DeleteBackcastSummaries(ITellaLinConnection connection, Guid userId, DateTime? firstEntry);
        void DeleteForecastSummaries(ITellaLinConnection connection, Guid userId, DateTime? lastEntry);

        List<ISummary> LoadSummaries(ITellaLinConnection connection, List<Guid> userIds, DateTime startDate, DateTime endDate);

        List<ISummary> SaveSummaries(ITellaLinConnection connection, List<ISummary> summaries);

        List<IYearlySummary> LoadYearlySummaries(ITellaLinConnection connection, List<Guid> userIds, List<int> years);

        IYearlySummary SaveYearlySummary(ITellaLinConnection connection, IYearlySummary yearlySummary);

        void DeleteYearlySummaries(ITellaLinConnection connection, List<Guid> userIds, List<int> years);

        /// <summary>
        /// Returns both bounds through out parameters; both are nullable DateTime.
        /// ITimeEntryStorage declares the same signature.
        /// </summary>
        void GetTimeEntryRange(ITellaLinConnection connection, Guid userId, out DateTime? firstEntry, out DateTime? lastEntry);

        /// <summary>
        /// Returns the concrete WorkContract type, unlike the interface types the other members
        /// return.
        /// </summary>
        WorkContract GetWorkContract(ITellaLinConnection connection, Guid userId, DateTime date);

        List<IYearlySummaryStatics> LoadYearlySummaryStatics(ITellaLinConnection connection, List<Guid> staticIds);

        #endregion

        #region Time Reporting

        List<ISummary> SearchSummaries(ITellaLinConnection connection, ISummarySearch searchCriteria);
        #endregion

    }
}
