/*
 * Adjusts time entries around day boundaries and keeps summaries in step after deletion.
 * MergeOvernightEntries works in memory on the passed list: it merges entries that meet at
 * midnight, moves connected overnight entries onto the previous booking date, then drops entries
 * booked outside the requested days. SplitTimeEntry runs three ordered queries in one transaction
 * to split or trim a user's stored entries that overlap a new time window, refreshing derived
 * times through RecalcCompleteTimeentry after each change. The bulk delete checks each entry's
 * owner, summary lock and payment status, removes it with its documents and custom fields, and
 * then recomputes summaries per affected user after the commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using TellaLin.Business.DataAccess;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Interfaces;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
	public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
	{
		internal static void MergeOvernightEntries(DateTime logonDate, DateTime logoffDate,
			List<ITimeEntry> visibleEntries, double periodForSeparatingDays)
		{
			// Lazy query: every later enumeration reads visibleEntries again, so the second pass
			// below no longer sees entries removed by the merge.
			var timeEntriesFiltered =
				visibleEntries.Where(v => TimeEntryHelper.IsTimeFrameEntry(v) && !v.IsVirtual);

			
			//merge of entries that start and end at midnight. The second entry is fully merged
			//with the first entry and after that removed
			foreach (var entries in (
				from t1 in timeEntriesFiltered
				join t2 in timeEntriesFiltered
					on
					new Tuple<Guid, DateTime, TellaLin.Enums.TimeEntries.TimeEntryType>(t1.UserId, t1.LogoffTime, t1.Usage) equals
					new Tuple<Guid, DateTime, TellaLin.Enums.TimeEntries.TimeEntryType>(t2.UserId, t2.LogonTime, t2.Usage)
				select new
				{
					t1,
					t2
				}
				).Where(entries => entries.t2.LogonTime100 == 0).ToList().Where(
					e => 24 - e.t2.Duration100 > 0.001 && 24 - e.t1.Duration100 > 0.001))
			{
				// Pairs match on the same user and usage where one entry's logoff equals the next
				// one's logon. The second entry must start at midnight (LogonTime100 of 0), and
				// neither may last 24 hours within 0.001. ToList materialises the pairs before the
				// loop removes items from visibleEntries. The duration test still runs per pair
				// during the loop, so it sees sums added by earlier merges.
				entries.t1.SiblingId = entries.t2.Id;
				entries.t1.LogoffTime = entries.t2.LogoffTime;
				entries.t1.WorkTime100 += entries.t2.WorkTime100;
				entries.t1.BreakTime100 += entries.t2.BreakTime100;
				entries.t1.CutTime100 += entries.t2.CutTime100;
				// Example: 20:00–24:00 with 4 work hours plus 00:00–06:00 with 6 becomes one
				// 20:00–06:00 entry with 10 work hours. SiblingId keeps the absorbed entry's id.
				entries.t1.Duration100 += entries.t2.Duration100;

				//Update the Bookingdate to show the second Entry in the right day
				entries.t2.BookingDate = entries.t1.BookingDate;

				//Remove the second entry
				visibleEntries.Remove(entries.t2);
			}

			//update booking date for all entries that cross the midnight boundary
			foreach (var userEntries in timeEntriesFiltered.GroupBy(v => v.UserId))
			{
				ITimeEntry lastEntry = null;
				// Entries are visited in list order. The window anchor moves only when an entry is
				// not pulled onto the previous booking date, so a chain of pulled entries stays
				// within 24 hours of the chain's first logon.
				DateTime lastEntryLogonTime = userEntries.First().LogonTime.AddHours(24);
				foreach (var entry in userEntries)
				{
					if (lastEntry != null && lastEntry.BookingDate != entry.LogonDate &&
					    entry.LogoffTime <= lastEntryLogonTime &&
					    lastEntry.Usage != TellaLin.Enums.TimeEntries.TimeEntryType.FullDay &&
					    entry.Usage != TellaLin.Enums.TimeEntries.TimeEntryType.FullDay)
					{
						//change the bookingdate of the current entry to the bookingdate of the previous entry
						//if the current entry was booked on mindight, and the entries form a connected time frame
						//eg. entry1 10 pm - 1 am, entry2 1 am - 8 am, but not entry1 10 pm - 12 pm, entry2 2 am - 8 am
						//the light variant of timetracking doesn't allow to book overnight entries. If one entry crosses
						//the mindight, an additional entry in the afternoon should be added, and this additional entry
						//has one second duration so the daily summary (and therefore balance) is calculated correctly
						//the second of this additional entry shouldn't be merged with the first entry of the next day.
						if ((
							lastEntry.LogoffTime == entry.LogonTime &&
							24 - entry.Duration100 > 0.001 && 24 - lastEntry.Duration100 > 0.001)
							|| TimeEntryHelper.BreakBetweenIsNeeded(lastEntry, entry, periodForSeparatingDays))
						{
							// With 22:00–01:00 booked on day D and 01:00–08:00 logged on D+1, the
							// entries touch at 01:00, so the second is booked on D. It then
							// becomes lastEntry, which lets a further touching entry follow.
							entry.BookingDate = lastEntry.BookingDate;
						}
						else
						{
							lastEntryLogonTime = entry.LogonTime.AddHours(24);
						}
					}
					else
					{
						// Also reached for the first entry of each user and for full-day entries,
						// both of which start a fresh window.
						lastEntryLogonTime = entry.LogonTime.AddHours(24);
					}
					lastEntry = entry;
				}
			}

			// Both bounds must be set; DateTime.MinValue on either side skips the filter. Booking
			// dates from logonDate's day through logoffDate's day are kept, so entries pulled onto
			// an earlier day drop out.
			if (logoffDate.Date != DateTime.MinValue && logonDate.Date != DateTime.MinValue)
			{
				//remove all time entries booked on other days
				visibleEntries.RemoveAll(te => te.BookingDate >= logoffDate.Date.AddDays(1) ||
				                               te.BookingDate <= logonDate.Date.AddDays(-1));
			}
		}

		public List<ITimeEntryRangeProjection> GetTimeEntryRange(ITellaLinConnection connection, ITimeEntryFilter filter)
		{
			// Passes the filter straight to the storage layer.
			return TimeEntryStorage.GetTimeEntryRange(connection, filter);
		}

		/// <summary>
		/// Clears room for the window logonTime–logoffTime in the user's stored entries, leaving
		/// excludedId and siblingId alone when they are not Guid.Empty. Entries lying fully inside
		/// the window match none of the three queries and stay unchanged.
		/// </summary>
		private void SplitTimeEntry(ITellaLinConnection connection, Guid userId, DateTime logonTime, DateTime logoffTime,
			Guid excludedId, Guid siblingId)
		{
			using (var mapper = CreateMapper(connection))
			{
				using (var transaction = new Transaction(mapper))
				{
					// First query: entries that enclose the whole window, starting before
					// logonTime and ending after logoffTime.
					ICondition condition = new ConditionList(
						new AndCondition(typeof(TimeEntry), "UserId",
							userId),
						new AndCondition(typeof(TimeEntry), "LogonTime",
							QueryOperator.LessThan, logonTime),
						new AndCondition(typeof(TimeEntry), "LogoffTime", QueryOperator.GreaterThan,
							logoffTime));
					if (!excludedId.Equals(Guid.Empty))
					{
						condition.Add(
							new AndCondition(typeof(TimeEntry), "Id", QueryOperator.NotEqual,
								excludedId));
					}
					if (!siblingId.Equals(Guid.Empty))
					{
						condition.Add(
							new AndCondition(typeof(TimeEntry), "Id", QueryOperator.NotEqual,
								siblingId));
					}
					foreach (var tmsTimeEntry in
					(from TimeEntry tmp in
						 new ListAdapter<TimeEntry>(
							 mapper.FlatSelect(typeof(TimeEntry), condition))
					 select tmp).ToList())
					{
						// Each enclosing entry becomes a copy ending at logonTime and a copy
						// starting at logoffTime. Both are first recalculated with no break, so
						// their WorkTime100 can weight the split.
						var tmsTimeEntry1 = new TimeEntry(tmsTimeEntry);
						tmsTimeEntry1.LogoffTime = logonTime;
						tmsTimeEntry1.BreakTime100 = 0;
						RecalcCompleteTimeentry(connection, tmsTimeEntry1);

						var tmsTimeEntry2 = new TimeEntry(tmsTimeEntry);
						tmsTimeEntry2.LogonTime = logoffTime;
						tmsTimeEntry2.BreakTime100 = 0;
						RecalcCompleteTimeentry(connection, tmsTimeEntry2);

						var allWorkTime100 = tmsTimeEntry1.WorkTime100 + tmsTimeEntry2.WorkTime100;
						// The original break is shared in proportion to work time: a break of 1
						// with parts of work 3 and 1 gives breaks of 0.75 and 0.25.
						tmsTimeEntry1.BreakTime100 = tmsTimeEntry.BreakTime100 / allWorkTime100 * tmsTimeEntry1.WorkTime100;
						RecalcCompleteTimeentry(connection, tmsTimeEntry1);
						tmsTimeEntry2.BreakTime100 = tmsTimeEntry.BreakTime100 / allWorkTime100 * tmsTimeEntry2.WorkTime100;
						RecalcCompleteTimeentry(connection, tmsTimeEntry2);

						// A part is saved only when its break stays below its work time. The flush
						// writes it before documents and custom fields are copied onto its new id.
						if (tmsTimeEntry1.BreakTime100 < tmsTimeEntry1.WorkTime100)
						{
							mapper.FlatSave(tmsTimeEntry1);
							transaction.Flush();
							DocumentService.CopyDocuments(connection,
								TellaLin.Enums.CustomFields.SourceData.TimeEntry, tmsTimeEntry.Id,
								TellaLin.Enums.CustomFields.SourceData.TimeEntry, tmsTimeEntry1.Id);
							CustomFieldService.CopyCustomFields(connection,
								TellaLin.Enums.CustomFields.SourceData.TimeEntry, tmsTimeEntry.Id,
								TellaLin.Enums.CustomFields.SourceData.TimeEntry, tmsTimeEntry1.Id);
						}
						if (tmsTimeEntry2.BreakTime100 < tmsTimeEntry2.WorkTime100)
						{
							mapper.FlatSave(tmsTimeEntry2);
							transaction.Flush();
							DocumentService.CopyDocuments(connection,
								TellaLin.Enums.CustomFields.SourceData.TimeEntry, tmsTimeEntry.Id,
								TellaLin.Enums.CustomFields.SourceData.TimeEntry, tmsTimeEntry2.Id);
							CustomFieldService.CopyCustomFields(connection,
								TellaLin.Enums.CustomFields.SourceData.TimeEntry, tmsTimeEntry.Id,
								TellaLin.Enums.CustomFields.SourceData.TimeEntry, tmsTimeEntry2.Id);
						}

						// The original's documents, custom fields and row are deleted after both
						// parts are handled, whether or not either part was kept.
						DocumentService.DeleteDocuments(connection,
							TellaLin.Enums.CustomFields.SourceData.TimeEntry,
							new[] { tmsTimeEntry.Id });
						CustomFieldService.DeleteCustomFields(connection,
							TellaLin.Enums.CustomFields.SourceData.TimeEntry,
							new[] { tmsTimeEntry.Id });
						mapper.Delete(tmsTimeEntry);
						transaction.Flush();
					}
					//cut all affected time-entries for the same user
					condition = new ConditionList(
						new AndCondition(typeof(TimeEntry), "UserId",
							userId),
						new AndCondition(typeof(TimeEntry), "LogonTime",
							QueryOperator.LessThan, logonTime),
						new AndCondition(typeof(TimeEntry), "LogoffTime",
							QueryOperator.GreaterThan, logonTime),
						new AndCondition(typeof(TimeEntry), "LogoffTime",
							QueryOperator.LessThanOrEqual,
							logoffTime));
					if (!excludedId.Equals(Guid.Empty))
					{
						condition.Add(
							new AndCondition(typeof(TimeEntry), "Id", QueryOperator.NotEqual,
								excludedId));
					}
					if (!siblingId.Equals(Guid.Empty))
					{
						condition.Add(
							new AndCondition(typeof(TimeEntry), "Id", QueryOperator.NotEqual,
								siblingId));
					}
					foreach (var tmsTimeEntry in
					(from TimeEntry tmp in
						 new ListAdapter<TimeEntry>(
							 mapper.FlatSelect(typeof(TimeEntry), condition))
					 select tmp).ToList())
					{
						// Entries ending inside the window are cut back to end at logonTime. The
						// first split part ends exactly at logonTime, so the strict greater-than
						// test keeps it out of this query.
						tmsTimeEntry.LogoffTime = logonTime;
						RecalcCompleteTimeentry(connection, tmsTimeEntry);
						mapper.FlatSave(tmsTimeEntry);
					}
					// Third query: entries starting within the window (from logonTime, before
					// logoffTime) and ending after it get their start moved to logoffTime. The
					// second split part starts exactly at logoffTime and is excluded by the strict
					// less-than test.
					condition = new ConditionList(
						new AndCondition(typeof(TimeEntry), "UserId",
							userId),
						new AndCondition(typeof(TimeEntry), "LogoffTime",
							QueryOperator.GreaterThan, logoffTime),
						new AndCondition(typeof(TimeEntry), "LogonTime",
							QueryOperator.LessThan,
							logoffTime), new AndCondition(typeof(TimeEntry), "LogonTime",
							QueryOperator.GreaterThanOrEqual,
							logonTime));
					if (!excludedId.Equals(Guid.Empty))
					{
						condition.Add(new AndCondition(typeof(TimeEntry), "Id", QueryOperator.NotEqual, excludedId));
					}
					if (!siblingId.Equals(Guid.Empty))
					{
						condition.Add(new AndCondition(typeof(TimeEntry), "Id", QueryOperator.NotEqual, siblingId));
					}
					foreach (var tmsTimeEntry in
					(from TimeEntry tmp in
						 new ListAdapter<TimeEntry>(
							 mapper.FlatSelect(typeof(TimeEntry), condition))
					 select tmp).ToList())
					{
						tmsTimeEntry.LogonTime = logoffTime;
						RecalcCompleteTimeentry(connection, tmsTimeEntry);
						mapper.FlatSave(tmsTimeEntry);
					}
					// Changes from all three passes are committed together.
					transaction.Commit();
				}
			}
		}

		public void DeleteTimeEntries(ITellaLinConnection connection, IUserDelete userProfile)
		{
			LogService.LogMethodInvocation(GetType(), nameof(DeleteTimeEntries), userProfile.LogonName, userProfile.DeleteUntil);
			// Passes the day after DeleteUntil, or null when DeleteUntil is null.
			TimeEntryStorage.DeleteTimeEntries(connection, userProfile.Id, userProfile.DeleteUntil?.Date.AddDays(1));
		}

		/// <summary>
		/// Deletes the given entries in one transaction. It throws on the first entry that belongs
		/// to another user, falls in a locked month or was paid, and Commit is then not reached.
		/// </summary>
		public void DeleteTimeEntries(ITellaLinConnection connection, List<Guid> items)
		{
			LogService.LogMethodInvocation(GetType(), nameof(DeleteTimeEntries), items.Count);
			var userProfileChangeDate = new Dictionary<Guid, DateTime>();
			using (var mapper = CreateMapper(connection))
			{
				using (var transaction = new Transaction(mapper))

				{
					var timeEntries = TimeEntryStorage.LoadTimeEntriesById(connection, items);
					// Project authorization covers all loaded entries before any per-entry check
					// runs.
					ProjectService.CheckProjectAuthorization(connection,
						timeEntries.Select(te => te.ProjectId).Distinct().ToList());
					foreach (var te in timeEntries)
					{
						//Don't allow deletion of time entries not beloning to current user
						if (te.UserId != (Thread.CurrentPrincipal.Identity as TellaLinIdentity)?.UserId)
						{
							// If the current identity is not a TellaLinIdentity, the comparison is
							// against null and throws for every entry.
							throw new DataBelongsToDifferentProfileException();
						}
						//Don't allow deletion of time entries from locked summaries
						if (SummaryService.IsSummaryLocked(connection, te.UserId, te.LogonDate.Month,
							te.LogonDate.Year))
						{
							throw new SummaryIsLockedException(te.LogonDate);
						}

						//Don't allow deletion if the time entry is a paid entry
						if (te is TimeEntry tmsEntry && tmsEntry.OriginalIsPaid)
						{
							throw new CantChangePaidEntryException();
						}

						// Tracks the earliest LogonDate per user. Entries on 15 Mar and 2 Feb for
						// one user leave 2 Feb, the month from which summaries are recalculated
						// below.
						DateTime? lostDate = null;
						var existKey = userProfileChangeDate.ContainsKey(te.UserId);
						if (existKey)
						{
							lostDate = userProfileChangeDate[te.UserId];
						}
						if (lostDate == null || te.LogonDate < lostDate)
						{
							if (existKey)
							{
								userProfileChangeDate.Remove(te.UserId);
							}
							userProfileChangeDate.Add(te.UserId, te.LogonDate);
						}

						DocumentService.DeleteDocuments(connection,
							TellaLin.Enums.CustomFields.SourceData.TimeEntry, new[] { te.Id });
						CustomFieldService.DeleteCustomFields(connection,
							TellaLin.Enums.CustomFields.SourceData.TimeEntry, new[] { te.Id });
						
						// Documents and custom fields are removed before the row itself.
						mapper.Delete(typeof(TimeEntry), te.Id);
					}
					transaction.Commit();
				}
			}

			// Summary work runs after the commit, once per affected user, so it sees the
			// deletions.
			foreach (var key in userProfileChangeDate)
			{
				SummaryService.DeleteForecastSummaries(connection, key.Key);
				var sum = SummaryService.CalculateSummary(connection, key.Key, key.Value.Month, key.Value.Year);
				// A null summary leads to a lookup of the user's remaining entry range, which
				// decides between recalculating from its first month and clearing the cache.
				if (sum == null)
				{
					TimeEntryStorage.GetTimeEntryRange(connection, key.Key, out var dMinDate, out var dMaxDate);
					if(dMinDate != null)
					{
						//recalc all following summaries
						SummaryService.CalculateSummary(connection, key.Key, dMinDate.Value.Month, dMinDate.Value.Year);
					}
					else
					{
						//no more time entries, clear the cached summaries
						SummaryServiceCache.ClearSummaryCache(connection, key.Key);
					}
				}
			}
		}
	}
}
