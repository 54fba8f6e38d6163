/*
 * Stores change-request time entries: loads one by id, searches them, saves, deletes and applies
 * them, each call on its own provider or transaction over the given connection. A search narrows
 * by user ids in the database, through a temporary join group for lists that need one, and applies
 * the other filter fields in memory. Applying a change request deletes the stored request row that
 * has the time entry's id. InitBinding registers the class once as the singleton for its
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Business.DataAccess
{
	public class ChangeRequestTimeEntryStorage : TellaLinDataAccessBase, IChangeRequestTimeEntryStorage
	{
		public static void InitBinding()
		{
			// When TryRegister returns false the binding step is skipped, so repeated InitBinding
			// calls bind the interface only once.
			if (!Mapper.TryRegister(typeof(ChangeRequestTimeEntryStorage).FullName))
				return;
			IoC.Kernel.Bind<IChangeRequestTimeEntryStorage>().To<ChangeRequestTimeEntryStorage>().InSingletonScope();
		}

		/// <summary>
		/// Returns null when no entry has the id; an empty Guid is rejected before any query runs.
		/// </summary>
		public IChangeRequestTimeEntry LoadChangeRequestTimeEntryById(ITellaLinConnection connection, Guid timeEntryId)
		{
			if (timeEntryId.Equals(Guid.Empty))
				throw new ArgumentNullException("timeEntryId");

			using (var provider = new LinqProvider(connection))
			{
				return provider.ChangeRequestTimeEntries.FirstOrDefault(e => e.Id == timeEntryId);
			}
		}

		public List<IChangeRequestTimeEntry> SearchChangeRequestTimeEntries(ITellaLinConnection connection, IChangeRequestTimeEntryFilter filter)
		{
			if (filter.IsNull())
				throw new ArgumentNullException("filter");

			using (var provider = new LinqProvider(connection))
			{
				var query = provider.ChangeRequestTimeEntries;

				var selectedUserIds = filter.UserIds;

				// A null UserIds list means no user filter at all, unlike an empty list.
				if (selectedUserIds != null && selectedUserIds.Count < 1)
				{
					// wenn der Filter Benutzer-IDs enthält aber diese leer sind,
					// dann wird ein leeres Ergebnis zurük geliefert ...
					// die liste ist explizit mit keinen Elementen zu füllen (iterieren beim Einfrügen ist ja auch ok)
					return new List<IChangeRequestTimeEntry>();
				}

				var joinGroup = Guid.Empty;
				// For user lists that UseJoinTable accepts, the ids are matched through rows
				// grouped under a fresh group id instead of an in-clause; the group is removed in
				// the finally block.
				if (UseJoinTable(connection, filter.UserIds))
					joinGroup = CreateJoinGroup(connection, filter.UserIds);

				try
				{
					if (joinGroup != Guid.Empty)
					{
						query = query.Join(provider.JoinIds.Where(j => j.GroupId == joinGroup), te => te.UserId, ji => ji.Id, (te, ji) => te);
					}
					else if (selectedUserIds != null)
					{
						query = query.Where(e => filter.UserIds.Contains(e.UserId));
					}

					// Ends early with an empty list, skipping materialization and the in-memory
					// filters.
					if (!query.Any())
						return new List<IChangeRequestTimeEntry>();

					// From here on, every filter runs in memory on the loaded entries, not in the
					// database.
					var result = query.ToList<IChangeRequestTimeEntry>();

					if (filter.ChangeRequestType.IsNotNull())
					{
						result = result.Where(e => e.ChangeRequestType == filter?.ChangeRequestType).ToList();
					}

					// DateTime.MinValue marks an unset bound. Only the date part of LogonDate is
					// compared, so with StartDate at midnight an entry logged on later that day
					// still passes.
					if (filter.StartDate != DateTime.MinValue)
					{
						result = result.Where(e => e.LogonDate.Date >= filter.StartDate).ToList();
					}

					if (filter.EndDate != DateTime.MinValue)
					{
						result = result.Where(e => e.LogoffDate.Date <= filter.EndDate).ToList();
					}

					if (filter.DeclineReason.IsNotNull())
					{
						result = result.Where(e => e.DeclineReason == filter.DeclineReason).ToList();
					}

					if (filter.ChangeReason.IsNotNull())
					{
						result = result.Where(e => e.ChangeReason == filter.ChangeReason).ToList();
					}

					return result;
				}
				finally
				{
					// Runs on every exit, including the early return and exceptions, so the join
					// group never outlives the search.
					if (joinGroup != Guid.Empty)
						DeleteJoinGroup(connection, joinGroup);
				}
			}
		}

		public List<IChangeRequestTimeEntry> DeleteChangeRequestTimeEntries(ITellaLinConnection connection, List<Guid> entryIds)
		{
			// Null or empty input returns an empty list without opening a transaction.
			if (entryIds.IsNull() || entryIds.Count == 0)
				return new List<IChangeRequestTimeEntry>();

			List<IChangeRequestTimeEntry> result = null;
			using (var tx = new Transaction(this, connection))
			{
				// Selects all requested ids once before deleting, so the list returned holds the
				// entries as they were read inside the transaction.
				result = tx.Mapper.Select(typeof(ChangeRequestTimeEntry), new InCondition(typeof(ChangeRequestTimeEntry), nameof(IChangeRequestTimeEntry.Id), entryIds)).OfType<IChangeRequestTimeEntry>().ToList();
				foreach (var entryId in entryIds)
				{
					tx.Mapper.Delete(typeof(ChangeRequestTimeEntry), entryId);

				}
				// Commit is reached only after every delete has returned. The returned list holds
				// only ids that were found, so ids that are missing are silently left out.
				tx.Commit();
				return result;
			}
		}

		/// <summary>
		/// Saves a clone rather than the caller's object and returns that clone; hasChanged is true
		/// when the commit reported at least one modification.
		/// </summary>
		public IChangeRequestTimeEntry SaveChangeRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry timeEntry, out bool hasChanged)
		{
			if (timeEntry.IsNull())
				throw new ArgumentNullException("timeEntry");

			using (var tx = new Transaction(this, connection))
			{
				var isNew = timeEntry.IsNew;

				var clone = timeEntry.Clone<ChangeRequestTimeEntry, IChangeRequestTimeEntry>();

				tx.Mapper.FlatSave(clone);
				var objectModifications = tx.Commit();

				hasChanged = objectModifications.Count > 0;
				// Restores the IsNew value read before saving, so callers can still tell an insert
				// from an update.
				clone.IsNew = isNew;

				return clone;
			}
		}

		/// <summary>
		/// Only the change-request row keyed by timeEntry.TimeEntryId is deleted; the passed time
		/// entry is not written and is returned as given.
		/// </summary>
		public ITimeEntry ApplyChangeRequestTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry)
		{
			if (timeEntry.IsNull())
				throw new ArgumentNullException("timeEntry");

			using (var tx = new Transaction(this, connection))
			{
				tx.Mapper.Delete(typeof(ChangeRequestTimeEntry), timeEntry.TimeEntryId);

				tx.Commit();
				
				return timeEntry;
			}
		}
	}
}
