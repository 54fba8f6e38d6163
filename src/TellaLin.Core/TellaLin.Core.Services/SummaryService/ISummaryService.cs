/*
 * Declares the WCF contract for summaries. It covers reading and setting summary locks, loading
 * time accounts, and loading, searching, saving and recalculating monthly and yearly summaries. It
 * also loads daily summaries for a date range. Every operation reports problems through an out
 * TpFault, and all but Sanity take a TpAuthentication. Saves take the Save DTO and return the full
 * DTO.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;

namespace TellaLin.Core.Services.SummaryService
{
    [ServiceContract]
    public interface ISummaryService
    {
        [OperationContract]
        List<SummaryLockDto> GetSummaryLocks(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter);

        /// <summary>
        /// The = null and other parameter defaults in this contract apply only to code compiled
        /// against the interface; service metadata does not describe them.
        /// </summary>
        [OperationContract]
        List<Guid> SetSummaryLocks(out TpFault fault, TpAuthentication authentication, DateTime? lockedUpTo, List<Guid> userIds = null);

        [OperationContract]
        List<TimeAccountDto> LoadTimeAccounts(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate = null);

        /// <summary>
        /// LoadMonthlySummary and LoadYearlySummary take no user filter, unlike LoadTimeAccounts
        /// and ReCalculateAllSummaries.
        /// </summary>
        [OperationContract]
        MonthlySummaryDto LoadMonthlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate = null);

        [OperationContract]
        List<MonthlySummaryDto> LoadAllMonthlySummaries(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        List<MonthlySummaryDto> SearchMonthlySummaries(out TpFault fault, TpAuthentication authentication, MonthlySummarySearchDto searchDto);

        [OperationContract]
        List<MonthlySummaryDto> LoadMonthlySummaries(out TpFault fault, TpAuthentication authentication, List<Guid> summaryIds);

        [OperationContract]
        MonthlySummaryDto SaveMonthlySummary(out TpFault fault, TpAuthentication authentication, MonthlySummarySaveDto summary);

        /// <summary>
        /// LoadYearlySummaryByYear selects by an int year, while LoadYearlySummary takes an
        /// optional reference date.
        /// </summary>
        [OperationContract]
        YearlySummaryDto LoadYearlySummaryByYear(out TpFault fault, TpAuthentication authentication, int year);

        [OperationContract]
        List<YearlySummaryDto> LoadAllYearlySummaries(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        YearlySummaryDto LoadYearlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate = null);

        [OperationContract]
        YearlySummaryDto SaveYearlySummary(out TpFault fault, TpAuthentication authentication, YearlySummarySaveDto summary);

        [OperationContract]
        void ReCalculateAllSummaries(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate = null);

        [OperationContract]
        List<DailySummaryDto> LoadDailySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate);

        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
