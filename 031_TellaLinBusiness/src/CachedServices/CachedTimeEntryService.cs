/*
 * Wraps an injected ITimeEntryService and forwards every call to it. The only thing it caches is
 * each user's first and last time entry dates, stored per user under a five-minute expiration.
 * Saves clear just that user's cached range before delegating. DeleteTimeEntry, DeleteTimeEntries,
 * MarkTimeEntries and CopyEntries empty the whole cache first. All other reads go straight to the
 * wrapped service.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryService;
using Ninject;


namespace TellaLin.Business.CachedServices
{
	public class CachedTimeEntryService : CachedBusinessServiceBase<ITimeEntryService>, ITimeEntryService
	{
		/// <summary>
		/// Passed to Cache.Insert as the expiration time for cached ranges, together with
		/// NoAbsoluteExpiration; the value is 0 hours, 5 minutes, 0 seconds.
		/// </summary>
		private readonly TimeSpan timeOut = new TimeSpan(0, 5, 0);

		[Inject]
		public CachedTimeEntryService(ITimeEntryService serviceObject) : base(serviceObject)
		{
		}

		public ITimeEntry CalcWorktime(ITellaLinConnection connection, ITimeEntry timeEntry)
		{
			return Service.CalcWorktime(connection, timeEntry);
		}


		public List<ITimeEntry> SaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry, out TimeEntrySaveResult result)
		{
			// An out parameter must be set on every path, so it gets 0 before the null check; a
			// null entry yields 0 and null without calling the wrapped service.
			result = 0;
			if (timeEntry == null)
				return null;

			// Clearing happens before the save, so the next range lookup for this user goes back
			// to the service and sees dates the save may have extended.
			ClearTimeEntryRangeCache(timeEntry.UserId);
			return Service.SaveTimeEntry(connection, timeEntry, out result);
		}

		public List<ITimeEntry> SaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry, bool calculateSummary, out TimeEntrySaveResult result)
		{
			result = 0;
			if (timeEntry == null)
				return null;

			ClearTimeEntryRangeCache(timeEntry.UserId);
			return Service.SaveTimeEntry(connection, timeEntry, calculateSummary, out result);
		}

		public List<ITimeEntry> SaveTimeEntrySeries(ITellaLinConnection connection, ITimeEntry entry, out TimeEntrySaveResult result)
		{
			result = 0;
			// Unlike both SaveTimeEntry overloads, a null entry here gives an empty list rather
			// than null.
			if (entry == null)
				return new List<ITimeEntry>();

			ClearTimeEntryRangeCache(entry.UserId);
			return Service.SaveTimeEntrySeries(connection, entry, out result);
		}

		public ITimeEntry CreateNewTimeEntry(ITellaLinConnection connection, Guid userId, DateTime baseDate)
		{
			return Service.CreateNewTimeEntry(connection, userId, baseDate);
		}

		public ITimeEntry LoadTimeEntry(ITellaLinConnection connection, Guid timeEntryId)
		{
			return Service.LoadTimeEntry(connection, timeEntryId);
		}


		public void DeleteTimeEntry(ITellaLinConnection connection, Guid timeEntryId)
		{
			// Removes every cached item, not only one user's range, because only an entry ID is
			// known here.
			Cache.RemoveAll();
			Service.DeleteTimeEntry(connection, timeEntryId);
		}

		public List<ITimeEntry> SearchTimeEntries(ITellaLinConnection connection, ITimeEntryFilter filterCriteria)
		{
			return Service.SearchTimeEntries(connection, filterCriteria);
		}

		public List<ITimeEntryRangeProjection> GetTimeEntryRange(ITellaLinConnection connection, ITimeEntryFilter filterCriteria)
		{
			// This filter-based overload is not cached; only the userId overload below uses the
			// cache.
			return Service.GetTimeEntryRange(connection, filterCriteria);
		}

		public void DeleteTimeEntries(ITellaLinConnection connection, List<Guid> items)
		{
			Cache.RemoveAll();
			Service.DeleteTimeEntries(connection, items);
		}

		public void ValidateTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntryToValidate, bool timeEntrySeries)
		{
			Service.ValidateTimeEntry(connection, timeEntryToValidate, timeEntrySeries);
		}

		public bool CheckTimeEntryOverlapping(ITellaLinConnection connection, ITimeEntry entryToCheckOverlapping)
		{
			return Service.CheckTimeEntryOverlapping(connection, entryToCheckOverlapping);
		}

		public void GetTimeEntryRange(ITellaLinConnection connection, Guid userId, out DateTime? firstEntry, out DateTime? lastEntry)
		{
			var key = GetKeyForTimeEntryRange(userId);

			// On a hit the connection is never used; on a miss both dates, even when null, are
			// stored, so a user with no entries stays cached as null/null until the entry expires
			// or a save clears it.
			if (Cache.Contains(key))
			{
				// The cast holds because this key is only ever filled by the Insert below with a
				// TimeEntryRange.
				var range = (TimeEntryRange)Cache.Get(key);
				firstEntry = range.FirstEntry;
				lastEntry = range.LastEntry;
			}
			else
			{
				Service.GetTimeEntryRange(connection, userId, out firstEntry, out lastEntry);
				var range = new TimeEntryRange { FirstEntry = firstEntry, LastEntry = lastEntry };
				Cache.Insert(key, range, PrilaVia.Utils.Cache.NoAbsoluteExpiration, timeOut);
			}
		}

		public void MarkTimeEntries(ITellaLinConnection connection, List<Guid> timeEntryIds, bool paid)
		{
			Cache.RemoveAll();
			Service.MarkTimeEntries(connection, timeEntryIds, paid);
		}


		public void CopyEntries(ITellaLinConnection connection, Guid userId, List<ITimeEntry> entriesToCopy,
			DateTime baseDate)
		{
			// Although a userId is given, the whole cache is emptied rather than just that user's
			// range.
			Cache.RemoveAll();
			Service.CopyEntries(connection, userId, entriesToCopy, baseDate);
		}

		public List<ITimeEntryRangeProjection> GetFirstLogonTimePerUser(ITellaLinConnection connection,
			List<Guid> timeEntryIds)
		{
			return Service.GetFirstLogonTimePerUser(connection, timeEntryIds);
		}

		public ITimeEntry CreateBreakTimeDummy(ITimeEntry nearestEntry, ITimeEntry timeEntry)
		{
			return Service.CreateBreakTimeDummy(nearestEntry, timeEntry);
		}


		public DateTime GetNextFreeWorkday(ITellaLinConnection connection, Guid userId, DateTime baseDate, out IWorkday workday)
		{
			return Service.GetNextFreeWorkday(connection, userId, baseDate, out workday);
		}


		private static string GetKeyForTimeEntryRange(Guid userId)
		{
			// The Guid's default string form is appended, giving one key per user;
			// ClearTimeEntryRangeCache builds its key here too, so reads and clears always match.
			return "TimeEntryRange: " + userId;
		}

		private void ClearTimeEntryRangeCache(Guid userId)
		{
			Cache.Remove(GetKeyForTimeEntryRange(userId));
		}
	}
}
