using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Business.DataAccess;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Business
{
	public partial class SummaryService : BusinessServiceBase, ISummaryService
    {
        /// <summary>
        /// Update the given <paramref name="yearlySummary"/> with the current data before saving it.
        /// </summary>
        /// <param name="connection">The token that represents current connection.</param>
        /// <param name="yearlySummary">The yearly summary.</param>
        /// <param name="endRange">The end of the calculation range.</param>
        /// <param name="user">The user.</param>
        /// <param name="firstTimeEntryDate">The date of the first time entry.</param>
        /// <param name="lastTimeEntryDate">The date of the last time entry.</param>
        /// <remarks>
        /// This method is usually inline if user hits the calculate button OR
        /// after all monthly summaries get updated due to a recalculation. This
        /// can happen due to an update of the user entity (ActivationDate, AnnualLeave) OR
        /// due to an externally issued offline calculation.
        /// </remarks>
        public virtual IYearlySummary UpdateYearlySummary(ITellaLinConnection connection, IYearlySummary yearlySummary, DateTime endRange, IUser user, DateTime? firstTimeEntryDate, DateTime? lastTimeEntryDate)
        {
            if (yearlySummary == null)
            {
                throw new ArgumentNullException(nameof(yearlySummary));
            }

            DateTime startRange = yearlySummary.StartOfYearlySummary;

            // Only the difference in calendar years is checked. From a start in January of one
            // year, an end in December two years later still passes.
            if (endRange.Year - startRange.Year > 2)
            {
                throw new ArgumentException("Calculation range is greater than 2 year - which is not expected.");
            }

            // query all monthly summaries to aggregate and update the yearly data
            List<ISummary> summaryList = SummaryStorage.LoadSummaries(connection, new List<Guid>(1) { yearlySummary.UserId }, startRange, endRange) ?? new List<ISummary>();

            // In case the valid time frame could change after a recalculation, we recalculate the fields which are based
            // on these flags in the db as read below and that depend on the valid range in the current time frame.
            DateTime endOfExpirationPeriod = yearlySummary.LeaveExpirationDate;

            // overall aggregated sick does not matter when an employee left - FILLED BY USER
            double sickAsDaysInYear = summaryList.Sum(er => er.SickAsDays);
            double sickNotPaidAsDaysInYear = summaryList.Sum(er => er.SickNotPaidAsDays);

            // Months are split by their first day against LeaveExpirationDate. A month that starts
            // exactly on that date counts as the new period. Example: with expiration on 1 April,
            // March is "until expiration" and April is "new period".
            double leaveAsDaysInYearUntilExpiration = summaryList.Where(s => new DateTime(s.Year, s.Month, 1) < endOfExpirationPeriod).Sum(er => er.LeaveAsDays);
            double leaveAsDaysInYearNewPeriod = summaryList.Where(s => new DateTime(s.Year, s.Month, 1) >= endOfExpirationPeriod).Sum(er => er.LeaveAsDays);
            double leaveInYearUntilExpiration = summaryList.Where(s => new DateTime(s.Year, s.Month, 1) < endOfExpirationPeriod).Sum(er => er.Leave);
            double leaveInYearNewPeriod = summaryList.Where(s => new DateTime(s.Year, s.Month, 1) >= endOfExpirationPeriod).Sum(er => er.Leave);

            // Converted days are counted if their month is in the new period, or, for earlier
            // months, if the value is positive. Negative pre-expiration conversions are summed
            // separately below.
            double convertedLeaveAsDays = summaryList.Where(s => new DateTime(s.Year, s.Month, 1) >= endOfExpirationPeriod || (s.ConvertedAnnualLeaveAsDays ?? 0) > 0).Sum(s => (s.ConvertedAnnualLeaveAsDays ?? 0));
            double convertedLeave = summaryList.Where(s => new DateTime(s.Year, s.Month, 1) >= endOfExpirationPeriod || (s.ConvertedAnnualLeave ?? 0) > 0).Sum(s => s.ConvertedAnnualLeave ?? 0);

            // Only negative conversions before expiration reduce the old entitlement. They are
            // added on top of the converted totals and also reduce the additional leave below.
            double convertedReducedLeaveAsDaysUntilExpiration = summaryList.Where(s => new DateTime(s.Year, s.Month, 1) < endOfExpirationPeriod && (s.ConvertedAnnualLeaveAsDays ?? 0) < 0).Sum(s => s.ConvertedAnnualLeaveAsDays ?? 0);
            double convertedReducedLeaveUntilExpiration = summaryList.Where(s => new DateTime(s.Year, s.Month, 1) < endOfExpirationPeriod && (s.ConvertedAnnualLeave ?? 0) < 0).Sum(s => s.ConvertedAnnualLeave ?? 0);

            yearlySummary.EndOfYearlySummary = endRange;

            yearlySummary.SickAsDaysInYear = sickAsDaysInYear;
            yearlySummary.SickNotPaidAsDaysInYear = sickNotPaidAsDaysInYear;
            yearlySummary.LeaveInYearUntilExpiration = leaveInYearUntilExpiration;
            yearlySummary.LeaveInYearNewPeriod = leaveInYearNewPeriod;
            yearlySummary.LeaveAsDaysInYearUntilExpiration = leaveAsDaysInYearUntilExpiration;
            yearlySummary.LeaveAsDaysInYearNewPeriod = leaveAsDaysInYearNewPeriod;
            
            // Negative additional leave is treated as zero here. Only reductions from negative
            // conversions can make the total negative.
            var totalLeaveAsDays = (yearlySummary.AdditionalLeaveAsDays > 0 ? yearlySummary.AdditionalLeaveAsDays : 0) + convertedReducedLeaveAsDaysUntilExpiration;
            var totalLeave = (yearlySummary.AdditionalLeave > 0 ? yearlySummary.AdditionalLeave : 0) + convertedReducedLeaveUntilExpiration;

            yearlySummary.ConvertedLeave = convertedLeave + convertedReducedLeaveUntilExpiration;

            // add this for performance reason during read - avoid re-aggregation
            yearlySummary.ConvertedLeaveAsDays = convertedLeaveAsDays + convertedReducedLeaveAsDaysUntilExpiration;
            yearlySummary.ConvertedReducedLeaveAsDaysUntilExpiration = convertedReducedLeaveAsDaysUntilExpiration;
            yearlySummary.ConvertedReducedLeaveUntilExpiration = convertedReducedLeaveUntilExpiration;

            // recalculate annual leave adding total, decreasing converted leave added to regular annual leave
            if (totalLeaveAsDays < 0)
            {
                yearlySummary.AnnualLeaveAsDays = yearlySummary.DefaultAnnualLeaveAsDays + convertedLeaveAsDays + totalLeaveAsDays;
                // Converted leave is turned into leave units with LeavePerDay, so these values
                // follow the days figure, not the summed ConvertedAnnualLeave.
                yearlySummary.AnnualLeave = yearlySummary.DefaultAnnualLeave + (convertedLeaveAsDays * yearlySummary.LeavePerDay) + totalLeave;
            }
            else
            {
                // adding all amounts - all is projected on annual leave after leaving
                yearlySummary.AnnualLeaveAsDays = yearlySummary.DefaultAnnualLeaveAsDays + convertedLeaveAsDays;
                yearlySummary.AnnualLeave = yearlySummary.DefaultAnnualLeave + (convertedLeaveAsDays * yearlySummary.LeavePerDay);
            }

            // add previous sick to very first summary
            if (firstTimeEntryDate != null && firstTimeEntryDate >= yearlySummary.StartOfYearlySummary && firstTimeEntryDate <= yearlySummary.EndOfYearlySummary)
            {
                yearlySummary.SickAsDaysInYear += user.PreviousSickdays;
            }

            // Empty range
            if (lastTimeEntryDate == null || lastTimeEntryDate < yearlySummary.StartOfYearlySummary
                || firstTimeEntryDate == null || firstTimeEntryDate > yearlySummary.EndOfYearlySummary)
            {
                LogService.LogWarning(GetType(), "Tried to save yearly summary that is not in range (last:{0},{1}) / (first:{2},{3})",
                    lastTimeEntryDate, yearlySummary.StartOfYearlySummary, firstTimeEntryDate, yearlySummary.EndOfYearlySummary);
                return yearlySummary;
            }

            // update summaries
            UpdateYearlyDataInMonthlySummaries(connection, yearlySummary, summaryList);
            var savedYearly = SummaryStorage.SaveYearlySummary(connection, yearlySummary);
            // EndOfYearlySummary is copied again after saving, because the returned object does
            // not necessarily carry the computed end date.
            savedYearly.EndOfYearlySummary = yearlySummary.EndOfYearlySummary;
            return savedYearly;
        }

        /// <summary>
        /// Updates all the monthly summary with the current data.
        /// </summary>
        /// <param name="connection">The connection token.</param>
        /// <param name="yearlySummary">The yearly summary.</param>
        /// <param name="summaries">The current list of monthly summaries.</param>
        private void UpdateYearlyDataInMonthlySummaries(ITellaLinConnection connection,
            IYearlySummary yearlySummary, List<ISummary> summaries)
        {
            // Remaining leave is total vacation allowed based on days -> calculated just on annual leave
            // Will be projected onto valid vacation per month and then subtracted by current used leave
            double? remainingLeave = yearlySummary.AdditionalLeave + yearlySummary.DefaultAnnualLeave;
            double remainingLeaveAsDays = yearlySummary.AdditionalLeaveAsDays + yearlySummary.DefaultAnnualLeaveAsDays;

            double sickUsedTotal = 0, sickDaysUsedTotal = 0, sickNotPaidUsedTotal = 0, sickDaysNotPaidUsedTotal = 0;
            // The months must be walked in date order, because each month gets the balances left
            // over by the months before it.
            foreach (ISummary monthlySummary in summaries.OrderBy(s => s.Date))
            {
                // This snapshot is taken before the month is changed, so the compare below can
                // detect whether anything actually changed.
                YearlySummaryMonthMappingStub initial = ObjectHelper.Clone<YearlySummaryMonthMappingStub, IYearlySummaryMonthMapping>(monthlySummary);

                // remove expired vacation
                if (monthlySummary.Date == yearlySummary.LeaveExpirationDate)
                {
                    // If the yearly default or the running balance is null, the balance stays null
                    // from here on. Nullable arithmetic below keeps it null for every later month.
                    remainingLeave = yearlySummary.DefaultAnnualLeave == null || remainingLeave == null ? default(double?) : 
                        Math.Min(remainingLeave.Value, (yearlySummary.DefaultAnnualLeave.Value + (yearlySummary.ConvertedLeave > 0 ? yearlySummary.ConvertedLeave.Value : 0)));
                    remainingLeaveAsDays = Math.Min(remainingLeaveAsDays, (yearlySummary.DefaultAnnualLeaveAsDays + (yearlySummary.ConvertedLeaveAsDays > 0 ? yearlySummary.ConvertedLeaveAsDays.Value : 0)));
                }

                // adjust account to current vacation
                monthlySummary.PreviousRemainingLeave = remainingLeave;
                monthlySummary.PreviousRemainingLeaveAsDays = remainingLeaveAsDays;
                monthlySummary.PreviousAggregatedSick = sickUsedTotal;
                monthlySummary.PreviousAggregatedSickAsDays = sickDaysUsedTotal;
                monthlySummary.PreviousAggregatedSickNotPaid = sickNotPaidUsedTotal;
                monthlySummary.PreviousAggregatedSickNotPaidAsDays = sickDaysNotPaidUsedTotal;

                // adjust remaining leave by used leave in current month
                remainingLeave -= monthlySummary.Leave;
                remainingLeave += monthlySummary.ConvertedAnnualLeave ?? 0;
                remainingLeaveAsDays -= monthlySummary.LeaveAsDays;
                remainingLeaveAsDays += monthlySummary.ConvertedAnnualLeaveAsDays ?? 0;
                sickUsedTotal += monthlySummary.Sick;
                sickDaysUsedTotal += monthlySummary.SickAsDays;
                sickNotPaidUsedTotal += monthlySummary.SickNotPaid;
                sickDaysNotPaidUsedTotal += monthlySummary.SickNotPaidAsDays;

                // only save if different
                if (!ObjectHelper.MemberCompare<IYearlySummaryMonthMapping>(initial, monthlySummary) && !monthlySummary.Locked)
                {
                    SummaryServiceCache.SaveSummary(connection, monthlySummary);
                }
            }
        }

        /// <summary>
        /// Check whether the summary for given user in given month and year is locked.
        /// </summary>
        /// <param name="connection">The token that represents current connection.</param>
        /// <param name="userId">The given user id.</param>
        /// <param name="month">The given month.</param>
        /// <param name="year">The given year.</param>
        public bool IsSummaryLocked(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            LogService.LogMethodInvocation(GetType(), nameof(IsSummaryLocked), userId, month, year);
            return this.SummaryStorage.IsSummaryLocked(connection, userId, month, year);
        }
	
        /// <summary>
        /// Filter summaries by the given date range filter options and filter criteria
        /// </summary>
        /// <param name="connection">The token that represents current connection.</param>
        /// <param name="searchCriteria">The <see cref="ISummarySearch"/> search criteria.</param>
        public List<ISummary> SearchSummaries(ITellaLinConnection connection, ISummarySearch searchCriteria)
        {
            IsNotNull(connection, "Connection is null");
            IsNotNull(searchCriteria, "SearchCriterias are null");  
            LogService.LogMethodInvocation(GetType(), "SearchSummaries", searchCriteria.UserFiltering, searchCriteria.TimeFrameFiltering); 
            return SummaryStorage.SearchSummaries(connection, searchCriteria);
        }
		
		/// <summary>
        /// Re-calculates all summaries.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="users">The optional enumeration of the users which summaries shall be taken into account in re-calculation.</param>
        /// <param name="startCalculationAtDate">Optional start date for calculation.</param>
        /// <param name="forceUnlock">If set to <c>true</c> overall locking flag will be ignored.</param>
        /// <exception cref="System.Exception">If any of the users passed in <paramref name="users"/> is missing in service one - this will ramp up an exception</exception>
        public void ReCalculateAllSummaries(ITellaLinConnection connection, IEnumerable<Guid> users, DateTime? startCalculationAtDate, bool forceUnlock)
        {
            // retrieve date ranges - if EntryDate::Null return all users which will be taken into account
            IEnumerable<Guid> userEnumeration = users ?? UserStorage.SearchUsers(connection, new UserSearchStub() { IsUserDeleted = false, UserAccountType = UserAccountType.None, UserFiltering = UserFiltering.Name }).Select(u => u.Id);
            // The list is materialised so the count check below compares against the same set of
            // users.
            List<Guid> userEnumerationList = userEnumeration.ToList(); // avoid multiple enumeration compiler conform

            // paralell iterate summaries - range provided to void all - range provided getting range of user
            if (userEnumerationList.AsParallel().Select(
                    delegate(Guid userId)
                    {
                        DateTime? lockingDateTime;
                        // The lock date is read before any unlock, so it can be put back in the
                        // finally block.
                        GetSummaryLocking(connection, userId, out lockingDateTime);
                        DateTime? userStartCalculationAtDate = startCalculationAtDate;
                        try
                        {
                            // get default date - start with whatever is available first!
                            if (forceUnlock && lockingDateTime != null)
                                SetSummaryLocking(connection, userId, DateTime.MinValue);

                            // get default start calculation start date:
                            if (userStartCalculationAtDate == null)
                            {
                                // Without a lock, or with a forced unlock, calculation starts at
                                // the first time entry. Otherwise it starts in the month after the
                                // lock date. If the user has no entries, the start is null and
                                // nothing is calculated.
                                if (lockingDateTime == null || forceUnlock)
                                {
                                    DateTime? first;
                                    DateTime? last;
                                    SummaryStorage.GetTimeEntryRange(connection, userId, out first, out last);
                                    userStartCalculationAtDate = first;
                                }
                                else
                                {
                                    userStartCalculationAtDate = lockingDateTime.Value.AddMonths(1);
                                }
                            }

                            // if first range available make sure everything is calculated -> first entry in time entries is calculation beginning
                            if (userStartCalculationAtDate != null)
                            {
                                CalculateSummary(connection, userId, userStartCalculationAtDate.Value.Month, userStartCalculationAtDate.Value.Year);
                            }
                        }
                        finally
                        {
                            // make sure old / original lock date will ALWAYS be restored!
                            if (forceUnlock && lockingDateTime != null)
                            {
                                SetSummaryLocking(connection, userId, lockingDateTime.Value);
                            }
                        }

                        return userId;
                    }
                ).ToList().Count != userEnumerationList.Count())
            {
                throw new Exception("Missing user in re-calculation.");
            }
        }

        /// <summary>
        /// Loads the yearly summary that includes the given month and year.
        /// </summary>
        /// <param name="connection">The token that represents current connection.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="month">The month.</param>
        /// <param name="year">The year.</param>
        /// <remarks>
        /// The selected month has to be located within the start and the end of the returned summary to be valid!
        /// </remarks>
        public IYearlySummary LoadYearlySummary(ITellaLinConnection connection, Guid userId, int month, int year)
        {
            LogService.LogMethodInvocation(GetType(), nameof(LoadYearlySummary), userId, month, year);

            // load yearly summaries before, equal and after the selected year
            List<IYearlySummary> all = SummaryStorage.LoadYearlySummaries(connection
                , new List<Guid>(1) { userId }, new List<int>(5) { year + 2, year + 1, year, year - 1, year - 2 });

            // order yearly summaries by start date ascending
            List<IYearlySummary> allSortedAscending = all.OrderBy(s => s.StartOfYearlySummary).ToList();

            // determine start and end date of selected time frame
            DateTime selectedDate = new DateTime(year, month, 1);

            // search the last valid summary in the sorted list
            var validSummary = allSortedAscending.LastOrDefault(s => s.StartOfYearlySummary <= selectedDate);
            if (validSummary == null)
            {
                return null;
            }

            // contains the chronological next available summary if available
            var nextTimeFrame = allSortedAscending.FirstOrDefault(s => s.Year == validSummary.Year + 1);

            // return if the last valid summary ends after the selected month which means it is the current one
            validSummary.EndOfYearlySummary = nextTimeFrame == null ? validSummary.StartOfYearlySummary.AddYears(1).AddDays(-1) : nextTimeFrame.StartOfYearlySummary.AddDays(-1);
            // If the period ended before the selected month, nothing covers that month and null is
            // returned.
            return  validSummary.EndOfYearlySummary < selectedDate ? null : validSummary;
        }

        /// <summary>
        /// Loads the yearly summary with the given year.
        /// </summary>
        /// <param name="connection">The token that represents current connection.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="year">The year.</param>
        /// <remarks>
        /// The selected year has to be identical to the start summary year to be valid!
        /// </remarks>
        public IYearlySummary LoadYearlySummary(ITellaLinConnection connection, Guid userId, int year)
        {
            LogService.LogMethodInvocation(GetType(), nameof(LoadYearlySummary), userId, year);
            
            // load yearly summaries of the selected and the following year
            List<IYearlySummary> all = SummaryStorage.LoadYearlySummaries(connection
                , new List<Guid>() { userId }, new List<int>() { year, year + 1 });

            // get start summary
            var start = all.FirstOrDefault(s => s.Year == year);
            if (start == null)
            {
                return null;
            }

            // contains the chronological next available summary if available
            var end = all.FirstOrDefault(s => s.Year == year + 1);

            // update data
            start.EndOfYearlySummary = end == null? start.StartOfYearlySummary.AddYears(1).AddDays(-1) : end.StartOfYearlySummary.AddDays(-1);

            return start;
        }

        /// <summary>
        /// Loads all yearly summaries.
        /// </summary>
        /// <param name="connection">The token that represents current connection.</param>
        /// <param name="userId">The user id.</param>
        public List<IYearlySummary> LoadAllYearlySummaries(ITellaLinConnection connection, Guid userId)
        {
            LogService.LogMethodInvocation(GetType(), nameof(LoadAllYearlySummaries), userId);

            // load all yearly summaries of the user
            List<IYearlySummary> all = SummaryStorage.LoadYearlySummaries(connection, new List<Guid>(1) { userId }, new List<int>());

            // order yearly summaries by start date descending, update data
            List<IYearlySummary> descending = all.OrderByDescending(s => s.Year).ToList();

            if (!descending.Any())
            {
                return new List<IYearlySummary>();
            }

            var start = descending[0];
            var intermediate = start.StartOfYearlySummary;
            // The newest period has no successor, so it ends one year after its start, minus a
            // day.
            start.EndOfYearlySummary = intermediate.AddYears(1).AddDays(-1);

            foreach (var nextAvailable in descending.Skip(1))
            {
                // The end date uses the start of the newer period that was processed before this
                // one. If a year is missing in between, the older period stretches up to the next
                // existing start.
                nextAvailable.EndOfYearlySummary = intermediate.AddDays(-1);
                intermediate = nextAvailable.StartOfYearlySummary;
            }

            return descending;
        }
    }
}
