/*
 * Finds a user's country and district for a month, using that month's summary if there is one and
 * the user's defaults if not, for one user or for a batch. It also deletes summaries that lie
 * beyond the user's time-entry range, reports and sets month-level locks, and averages eligible
 * time per workday over preceding months. Most operations start from
 * SummaryStorage.GetTimeEntryRange, whose bounds limit the months handled. Locking walks backwards
 * month by month from the current month to the month of the first entry. The average first
 * recomputes each summary's estimated workdays from work-model data.
 */
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
	/// <summary>
	/// Provides actors for summaries.
	/// </summary>
	public partial class SummaryService : BusinessServiceBase, ISummaryService
	{
		/// <summary>
		/// The cached summary for currentDate's month and year wins. Without one, the user's
		/// default country and district are used, and an unknown user yields Guid.Empty for both.
		/// </summary>
		public void GetCountryInformation(ITellaLinConnection connection, Guid userId, DateTime currentDate, out Guid country, out Guid district)
		{
			IsNotNull(connection, nameof(ITellaLinConnection));
			IsNotNull(userId, "UserId");

			LogService.LogMethodInvocation(GetType(), nameof(GetCountryInformation), currentDate.ToString());

			ISummary summary = SummaryServiceCache.LoadSummary(connection, userId, currentDate.Month, currentDate.Year);

			if (summary == null)
			{
				IUser user = UserService.LoadUser(connection, userId);

				if (user != null)
				{
					country = user.DefaultCountryId;
					district = user.DefaultDistrictId;
					return;
				}
				country = Guid.Empty;
				district = Guid.Empty;
				return;
			}
			country = summary.CountryId;
			district = summary.DistrictId;
		}

		/// <summary>
		/// Loads summaries for all users at currentDate, then falls back to user defaults only for
		/// ids that have no summary. Ids found in neither source are left out, and the result lists
		/// summaries first, then defaults.
		/// </summary>
		public List<UserCountryInformation> GetCountryInformation(ITellaLinConnection connection, List<Guid> userIds, DateTime currentDate)
		{
			IsNotNull(connection, nameof(ITellaLinConnection));
			IsNotNull(userIds, nameof(userIds));

			if (userIds.Count == 0)
			{
				return new List<UserCountryInformation>();
			}
			List<ISummary> summaries = SummaryStorage.LoadSummaries(connection, userIds, currentDate, currentDate);

			// Except also drops duplicate ids, so each missing user is loaded once.
			List<Guid> currentlyMissing = userIds.Except(summaries.Select(s => s.UserId)).ToList();

			List<IUser> users = UserService.LoadUsers(connection, currentlyMissing);

			return summaries
				.Select(s => new UserCountryInformation(s.UserId, s.CountryId, s.DistrictId))
				.Concat(users.Select(u => new UserCountryInformation(u.Id, u.DefaultCountryId, u.DefaultDistrictId)))
				.ToList();
		}

		/// <summary>
		/// Deletes forecast summaries beyond the latest time-entry date and returns that date; it
		/// is passed to storage as is, even when null.
		/// </summary>
		public DateTime? DeleteForecastSummaries(ITellaLinConnection connection, Guid userId)
		{
			LogService.LogMethodInvocation(GetType(), nameof(DeleteForecastSummaries), userId);

			SummaryStorage.GetTimeEntryRange(connection, userId, out _, out DateTime? maxDate);
			SummaryStorage.DeleteForecastSummaries(connection, userId, maxDate);

			return maxDate;
		}

		/// <summary>
		/// Counterpart of the forecast deletion: uses the earliest time-entry date instead.
		/// </summary>
		public DateTime? DeleteBackcastSummaries(ITellaLinConnection connection, Guid userId)
		{
			LogService.LogMethodInvocation(GetType(), nameof(DeleteBackcastSummaries), userId);

			SummaryStorage.GetTimeEntryRange(connection, userId, out DateTime? minDate, out _);
			SummaryStorage.DeleteBackcastSummaries(connection, userId, minDate);

			return minDate;
		}

		public void DeleteOutdatedYearlySummaries(ITellaLinConnection connection, Guid userId) => DeleteOutdatedYearlySummariesAndReturnValid(connection, userId, out _, out _);

		/// <summary>
		/// Returns the last day of each month from today's month back to the month of the first
		/// entry, newest first. For example, if the first entry is two months ago, three month-ends
		/// are returned. lockedUpTo is null when no lock exists.
		/// </summary>
		public List<DateTime> GetSummaryLocking(ITellaLinConnection connection, Guid userId, out DateTime? lockedUpTo)
		{
			IsNotNull(connection, nameof(ITellaLinConnection));
			IsNotEmptyGuid(userId, "User Id");

			lockedUpTo = null;
			LogService.LogMethodInvocation(GetType(), nameof(GetSummaryLocking), connection, userId);
			var result = new List<DateTime>();
			SummaryStorage.GetTimeEntryRange(connection, userId, out DateTime? minDate, out DateTime? maxDate);

			// This early return also skips the lock query, so lockedUpTo stays null.
			if (!minDate.HasValue || !maxDate.HasValue)
			{
				return result;
			}
			DateTime firstDate = minDate.Value.FirstDateInMonth();
			DateTime firstDateInMonth = TimeHelper.Today.FirstDateInMonth();
			// The loop starts at today's month, not at maxDate, so months after the current one
			// are never listed.
			for (DateTime date = firstDateInMonth; date >= firstDate; date = date.AddMonths(-1))
			{
				result.Add(date.LastDateInMonth());
			}
			ISummaryLock lockPeriod = SummaryStorage.GetSummaryLocks(connection, new List<Guid> { userId }).FirstOrDefault();
			lockedUpTo = lockPeriod?.Locked;
			return result;
		}

		/// <summary>
		/// Returns one tuple per lock found, plus a (userId, null) tuple for each requested user
		/// without a lock.
		/// </summary>
		public List<Tuple<Guid, DateTime?>> GetSummaryLocks(ITellaLinConnection connection, IEnumerable<Guid> userIds)
		{
			// A List argument is reused directly so the sequence is not enumerated twice.
			var userIdList = userIds as List<Guid> ?? new List<Guid>(userIds);

			LogService.LogMethodInvocation(GetType(), nameof(GetSummaryLocks), connection, userIds);

			var locks = SummaryStorage.GetSummaryLocks(connection, userIdList);
			var result = locks.Select(l => new Tuple<Guid, DateTime?>(l.Id, l.Locked)).ToList();
			result.AddRange(userIdList.Where(u => result.All(r => r.Item1 != u)).Select(u => new Tuple<Guid, DateTime?>(u, null)));

			return result;
		}

		/// <summary>
		/// Throws NoLockingAllowedException for the current or a future month. Returns false when
		/// the user has no entries; otherwise returns whether any summary was saved.
		/// </summary>
		public bool SetSummaryLocking(ITellaLinConnection connection, Guid userId, DateTime lockUpTo)
		{
			IsNotNull(connection, nameof(ITellaLinConnection));
			IsNotEmptyGuid(userId, "User Id");

			LogService.LogMethodInvocation(GetType(), nameof(SetSummaryLocking), connection, userId, lockUpTo);
			
			if (lockUpTo.FirstDateInMonth() >= TimeHelper.Today.FirstDateInMonth())
			{
				throw new NoLockingAllowedException(lockUpTo);
			}

			SummaryStorage.GetTimeEntryRange(connection, userId, out DateTime? minDate, out DateTime? maxDate);

			if (!minDate.HasValue || !maxDate.HasValue)
			{
				return false;
			}

			DateTime minMonth = minDate.Value.FirstDateInMonth();
			DateTime maxMonth = TimeHelper.Today.FirstDateInMonth();
			DateTime lockStopMonth = lockUpTo.FirstDateInMonth();

			var summaries = new List<ISummary>();
			for (DateTime month = maxMonth; month >= minMonth; month = month.AddMonths(-1))
			{
				var summary = SummaryServiceCache.LoadSummary(connection, userId, month.Month, month.Year);

				if (summary != null)
				{
					// This is set on every loaded summary. Months up to and including the lock
					// month become locked, and later months become unlocked.
					summary.Locked = summary.Date <= lockStopMonth;
					summaries.Add(summary);
				}
			}

			bool hasChanged = false;

			foreach (Summary summary in summaries)
			{
				// LockingChanged on the concrete Summary means only real changes are written back.
				if (summary.LockingChanged)
				{
					hasChanged = true;

					SummaryServiceCache.SaveSummary(connection, summary);
				}
			}
			return hasChanged;
		}

		/// <summary>
		/// Returns null when months is zero or negative, or when no month yields a value.
		/// </summary>
		protected internal virtual double? CalculateAveragePayoutLastMonths(ITellaLinConnection connection, Guid userId, DateTime date, int months)
		{
			if (months <= 0)
			{
				return default;
			}

			var summaries = SummaryStorage.LoadSummaries(connection, new List<Guid> { userId }, date.AddMonths(-months), date.AddMonths(-1));

			var workdays = WorkModelService.GetWorkdays(connection, new List<Guid> { userId }, TimeHelper.FirstDateInMonth(date.AddMonths(-months)), date.AddMonths(-1).LastDateInMonth());
			UpdateEstimatedWorkdays(summaries, workdays);

			var monthlySummaries = new ISummary[months];

			for (int i = 0; i < months; i++)
			{
				// Summaries are placed by load order, not matched to a month; slots past the
				// loaded count stay null.
				monthlySummaries[i] = summaries.Count > i ? summaries[i] : null;
			}

			var averageDayValues = new double?[months];

			for (int i = 0; i < months; i++)
			{
				// Uses PaidTime when it is set, otherwise EstimatedWorktime plus ShortTimeWork.
				// Any null operand makes the month null, which excludes it from the average.
				double? absenceTime = monthlySummaries[i]?.PaidTime
					?? monthlySummaries[i]?.EstimatedWorktime + monthlySummaries[i]?.ShortTimeWork;
				double? eligibleTimeForMonth = absenceTime + monthlySummaries[i]?.SpecialLeave + monthlySummaries[i]?.PaidOvertime;
				double? estimatedWorkDaysPerMonth = monthlySummaries[i]?.EstimatedWorkdays;

				// Example: 160 eligible hours over 20 estimated workdays gives 8 per day; zero
				// workdays gives null, so that month is dropped from the average.
				averageDayValues[i] = estimatedWorkDaysPerMonth == 0 ? (double?)null : eligibleTimeForMonth / estimatedWorkDaysPerMonth;
			}

			if (averageDayValues.All(av => !av.HasValue))
			{
				return null;
			}

			double sum = 0;
			int count = 0;

			for (int i = 0; i < months; i++)
			{
				if (averageDayValues[i].HasValue)
				{
					sum += averageDayValues[i].Value;
					count++;
				}
			}

			// The check above guarantees count is at least one. For example, per-month values 8,
			// null and 6 give 14 / 2 = 7.
			return sum / count;
		}

		/// <summary>
		/// For each summary, sums EstimatedFractionOfDay over the days of its month that have a
		/// workday with HasToWork set; days missing from the dictionary add nothing.
		/// BankHolidayAsDays is then subtracted. For example, 21 full workdays and 1 bank-holiday
		/// day give 20.
		/// </summary>
		private void UpdateEstimatedWorkdays(IEnumerable<ISummary> monthly, IReadOnlyDictionary<Tuple<Guid, DateTime>, IWorkday> workdays)
		{
			foreach (ISummary summary in monthly)
			{
				double count = 0;

				foreach (DateTime date in summary.Date.FirstDateInMonth().Range(summary.Date.LastDateInMonth()))
				{
					if (workdays.TryGetValue(new Tuple<Guid, DateTime>(summary.UserId, date), out IWorkday workday) && workday.HasToWork)
					{
						count += workday.EstimatedFractionOfDay;
					}
				}

				summary.EstimatedWorkdays = count - summary.BankHolidayAsDays;
			}
		}
	}
}
