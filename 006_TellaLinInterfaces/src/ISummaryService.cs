/*
 * Declares monthly and daily summary handling per user, summary locking and country lookups.
 * Months are passed as separate month and year integers, and nothing at this level checks their
 * range.
 */
using System;
using TellaLin.Dao;
using TellaLin.Interfaces.Core;
using System.Collections.Generic;
using TellaLin.Dao.Users;

namespace TellaLin.Interfaces
{
    public interface ISummaryService : ITellaLinService
    {
        DailyBasedSummary LoadDailySummary(TellaLinConnection connection, Guid userId, DateTime date);
        Summary CreateSummary(TellaLinConnection connection, Guid userId, int month, int year);
        Summary LoadSummary(TellaLinConnection connection, Guid userId, int month, int year);
        void CalculateSummary(TellaLinConnection connection, Guid userId, int month, int year);
        SummaryResult SaveSummary(TellaLinConnection connection, Summary current);
        void DeleteSummary(TellaLinConnection connection, Summary summary);
        /// <summary>
        /// Returns two Guids through out parameters, so both are assigned on every normal return.
        /// </summary>
        void GetCountryInformation(TellaLinConnection connection, Guid userId, DateTime currentDate, out Guid country, out Guid district);
        void DeleteForecastSummaries(TellaLinConnection connection, Guid userId, int month, int year);

        /// <summary>
        /// The list and the nullable out date are separate results. A null lockedUpTo lets an
        /// implementation report that no lock date exists.
        /// </summary>
        List<DateTime> GetSummaryLocking(TellaLinConnection connection, Guid userId, out DateTime? lockedUpTo);
        void SetSummaryLocking(TellaLinConnection connection, Guid userId, DateTime lockUpTo);

        bool IsSummaryLocked(TellaLinConnection connection, Guid userId, int month, int year);
    }
}
