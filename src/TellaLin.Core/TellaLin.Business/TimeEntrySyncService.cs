using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaVia.Data;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.SyncService;
using TellaLin.Interfaces.SyncService.Exceptions;
using TellaLin.Interfaces.TimeEntryService;

namespace TellaLin.Business
{
	public class TimeEntrySyncService : BusinessServiceBase, ITimeEntrySyncService
	{
		/// <summary>
		/// Applies a list of time entries belonging a dedicated user.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="targetUserId">The user, all time entries should be assigned to.</param>
		/// <param name="timeEntries">The time entries to apply.</param>
		/// <param name="referencedProjects">The projects those time entries are based on.</param>
		/// <param name="referencedCommonTasks">The common tasks those time entries are based on.</param>
		/// <param name="referencedCustomers">The customers those time entries are based on.</param>
		/// <param name="showProgressAction">An action to be fired when progress changes.</param>
		public void ApplyTimeEntries(ITellaLinConnection connection, Guid targetUserId, IEnumerable<ITimeEntry> timeEntries,
			IEnumerable<IProject> referencedProjects, IEnumerable<ITask> referencedCommonTasks, IEnumerable<ICustomer> referencedCustomers,
			Action<int, int> showProgressAction)
		{
			LogService.LogMethodInvocation(GetType(), "ApplyTimeEntries", targetUserId, timeEntries, referencedProjects, referencedCommonTasks,
				referencedCustomers);

			// 10% all 
			int project100Max = Math.Max(1, timeEntries.Count() / 10);

			// 10% all 
			int customer100Max = Math.Max(1, timeEntries.Count() / 10);

			// clear cache
			var summaryService = IoC.Kernel.Get<ISummaryServiceCache>();
			// The cache is cleared before validation, so it is emptied even if validation throws.
			summaryService.ClearAllCacheData(connection);

			// validate precondition
			ValidateSyncPrecondition(connection, timeEntries, referencedProjects, referencedCommonTasks, referencedCustomers);

			// sync
			using (var mapper = CreateMapper(connection))
			{
				using (var trans = new Transaction(mapper))
				{
					// init progress
					int doneSteps = 0;
					int totalSteps = timeEntries.Count() + project100Max + customer100Max;

					int project100Step = 0;
					int customer100Step = 0;

					int closureMax = totalSteps;

					// sync customers
					Dictionary<Guid, Guid> referencedCustomer2CustomerMapping;
					// When no customers are supplied, customer syncing and id remapping are
					// skipped, and customer100Step stays 0.
					if (referencedCustomers != null && referencedCustomers.Any())
					{
                        Factory.ProjectSyncService.ApplyCustomers(connection, referencedCustomers, out referencedCustomer2CustomerMapping,
						(customerStep, customerMax) =>
						{
								// customer is 10% of all
								showProgressAction(customerStep, customerMax + closureMax);
							customer100Step = customerMax;
						});
						// Flushed so the merged customers exist before projects that reference
						// them are applied.
						trans.Flush();

						// update the project references
						foreach (var project in referencedProjects.Where(p => p.CustomerId != Guid.Empty))
						{
							Guid targetCustomerId;
							// Ids not found in the mapping are left unchanged.
							// ValidateSyncPrecondition has already required every non-empty
							// customer id to be present in referencedCustomers.
							if (referencedCustomer2CustomerMapping.TryGetValue(project.CustomerId, out targetCustomerId))
								project.CustomerId = targetCustomerId;
						}

						// update the time entries reference
						foreach (var timeEntry in timeEntries.Where(p => p.CustomerId != Guid.Empty))
						{
							Guid targetCustomerId;
							if (referencedCustomer2CustomerMapping.TryGetValue(timeEntry.CustomerId, out targetCustomerId))
								timeEntry.CustomerId = targetCustomerId;
						}
					}

					// sync projects
					Dictionary<Guid, Guid> referencedProject2ProjectMapping;
					Dictionary<Guid, Guid> referencedTask2TaskMapping;
					var projects = Factory.ProjectSyncService.ApplyProjects(connection, referencedProjects, referencedCommonTasks,
						out referencedProject2ProjectMapping, out referencedTask2TaskMapping,
					(projectStep, projectMax) =>
					{
							// project is another 10% of all
							showProgressAction(projectStep + customer100Step, projectMax + closureMax + customer100Step);
						project100Step = projectMax;
					});
					// Flushed so the imported projects and tasks exist before the time entries are
					// saved.
					trans.Flush();

					// fix referencess in time entries, i.e. update the ids of the imported projects
					foreach (var timeEntry in timeEntries)
					{
						Guid targetProjectId;
						if (referencedProject2ProjectMapping.TryGetValue(timeEntry.ProjectId, out targetProjectId))
							timeEntry.ProjectId = targetProjectId;

						Guid targetTaskId;
						if (referencedTask2TaskMapping.TryGetValue(timeEntry.TaskId, out targetTaskId))
							timeEntry.TaskId = targetTaskId;

						// targetProject can be null when no project matches. A non-empty TaskId
						// would then fail on targetProject.TaskList.
						var targetProject = projects.FirstOrDefault(p => p.ProjectId == timeEntry.ProjectId);
						var importProjectTask = timeEntry.TaskId == Guid.Empty
							? null
							: targetProject.TaskList.FirstOrDefault(t => t.Id == timeEntry.TaskId) ??
							referencedCommonTasks.FirstOrDefault(t => t.Id == timeEntry.TaskId);

						// Entries without a task, or with a task found in neither list, are
						// treated as Effective time.
						timeEntry.Usage = importProjectTask != null ? importProjectTask.Usage : Enums.TimeEntries.TimeEntryType.Effective;

						if (timeEntry.CustomerId == Guid.Empty)
						{
							// The customer is not specified in the user file.
							// We try to get the customer from the imported project.

							// Just to make sure that there is no customer stored in the users project assignment.
							IProjectUserRelation userProjectAssignment = targetProject != null && targetProject.UserRelations != null
								? targetProject.UserRelations.FirstOrDefault(ur => ur.UserId == targetUserId) : null;

							// A customer stored on the user's project assignment takes precedence
							// over the project's own customer.
							if (targetProject != null)
								timeEntry.CustomerId = userProjectAssignment == null
									? targetProject.CustomerId
									: userProjectAssignment.CustomerId ?? targetProject.CustomerId;
						}
					}

					// evaluate changed time entries
					List<Guid> previousUserIds;
					var timeEntriesToUpdate = EvaluateTimeEntriesToUpdate(targetUserId, timeEntries, connection, out previousUserIds);

					// sync time entries
					doneSteps = project100Step + customer100Step;
					// The total is recomputed from the actual number of entries to save. Phases
					// that already ran are counted as done.
					totalSteps = project100Step + customer100Step + timeEntriesToUpdate.Count() + project100Max + customer100Max;

					int transferCycle = 0;
					foreach (var entry in timeEntriesToUpdate)
					{
						// update revision number
						var te = mapper.FlatLoad(typeof(TimeEntry), entry.Id) as TimeEntry;
						if (te != null)
							entry.LastUpdate = te.LastUpdate;

						// save
						TimeEntrySaveResult resultCode;
					    Factory.TimeEntryService.SaveTimeEntry(connection, entry, false, out resultCode);

						// commit within defined cycles
						if (++transferCycle % 100 == 0)
							trans.Flush();

						// report progress
						doneSteps = doneSteps + 1;
						showProgressAction(doneSteps, totalSteps);
					}

					// make sure every rest is commited
					trans.Flush();

					if (timeEntriesToUpdate.Count > 0)
					{
						// get minimal and maximum time entry and date for the recalculation of all affected summaries
						var minLogonDate = timeEntriesToUpdate.Min(te=> te.LogonDate);
						var maxLogoffDate = timeEntriesToUpdate.Max(te => te.LogoffDate);

						// When every entry has an unset LogoffDate, the latest LogonDate is used
						// as the end of the break-time check range.
						if (maxLogoffDate == DateTime.MinValue)
							maxLogoffDate = timeEntriesToUpdate.Max(te => te.LogonDate);

						// recalculate summary to check for break time correctness
						Factory.SummaryService.CalculateSummary(connection, targetUserId, minLogonDate.Month, minLogonDate.Year);
						trans.Flush();

						// check break time
					    if (Factory.TimeEntryService.EnforceBreakTime(connection, targetUserId, minLogonDate, maxLogoffDate))
						{
							trans.Flush();

							// recalculate summary to check for break time correctness
							Factory.SummaryService.CalculateSummary(connection, targetUserId, minLogonDate.Month, minLogonDate.Year);
							trans.Flush();
						}

						// invalidate the old user(s) summaries
						foreach (var previousUserId in previousUserIds)
						{
							// recalculate summary to check for break time correctness
							Factory.SummaryService.CalculateSummary(connection, previousUserId, minLogonDate.Month, minLogonDate.Year);
						}

						trans.Flush();
					}

					// the last 10% of 100% are needed to commit the transaction
					showProgressAction(totalSteps - customer100Max, totalSteps);

					trans.Commit();

					showProgressAction(totalSteps, totalSteps);
				}
			}		
		}

		/// <summary>
		/// Evaluates the time entries to update from the time entries to sync.
		/// </summary>
		/// <param name="targetUserId">The user id of the target user.</param>
		/// <param name="timeEntries">The time entries to sync.</param>
		/// <param name="connection">The database connection.</param>
		/// <param name="previousUserIds">The previous users of the updated time entries.</param>
		/// <returns>The time entries to update.</returns>
		private List<ITimeEntry> EvaluateTimeEntriesToUpdate(Guid targetUserId, IEnumerable<ITimeEntry> timeEntries, ITellaLinConnection connection, out List<Guid> previousUserIds)
		{
			// select all entries that already exists
			var existingTimeEntries = LoadExistingTimeEntries(connection, timeEntries.Select(te => te.Id));

			// get users time entries are assigned previously asigned to
			previousUserIds = existingTimeEntries.Select(te => te.UserId).Distinct().Except(new[] { targetUserId }).ToList();

			// update changed time entries
			var changedTimeEntries =
				(from entry in timeEntries
				 join existing in existingTimeEntries on entry.Id equals existing.Id
				 select new { entry, existing })
					.Where(match => !ObjectHelper.MemberCompare<ITimeEntryBase>(match.entry, match.existing, false, ExcludeIgnoredProperties)
						|| !ObjectHelper.MemberCompare<ITimeEntryEssentials>(match.entry, match.existing, false, ExcludeIgnoredProperties))
					.Select(match =>
					{
						// The stored description is kept whenever it is non-empty, so an import
						// never overwrites a description that already exists.
						var description = match.existing.Description;
						// The imported values are copied onto the loaded database object, so the
						// result keeps the existing row identity and only ITimeEntryBase and
						// ITimeEntryEssentials members change. Members with IgnoreAttribute are
						// neither compared nor copied.
						var result = (ITimeEntry)ObjectHelper.CopyMembers<ITimeEntryBase>(match.entry, match.existing, false, false, ExcludeIgnoredProperties);
						ObjectHelper.CopyMembers<ITimeEntryEssentials>(match.entry, result, false, false, ExcludeIgnoredProperties);
						// A matched entry is moved to the target user. Its former owner, if
						// different, is listed in previousUserIds so that owner's summary gets
						// recalculated as well.
						result.UserId = targetUserId;

						if (!string.IsNullOrEmpty(description))
							result.Description = description;

						return result;
					}).ToList();

			// get all entries that are excluded because they have no change
			var unchangedTimeEntries = (from entry in timeEntries
										join existing in existingTimeEntries on entry.Id equals existing.Id
										select entry
											).ToList();

			// insert new time entries
			// new time entries are those that are not the same, means the unchanged time entries are excluded
			var insertedTimeEntries = timeEntries.Except(unchangedTimeEntries)
				.Select(te =>
				{
					// Every entry whose id is not found in the database is saved as new and
					// assigned to the target user. This mutates the caller's objects.
					te.IsNew = true;
					te.UserId = targetUserId;
					return te;
				}).ToList();

			// chronologically order for proper user rebalance
			return changedTimeEntries.Concat(insertedTimeEntries).OrderBy(te => te.LogonTime).ToList();
		}


		/// <summary>
		/// Validates if all preconditions for the sync are set.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="timeEntries">The time entries to sync.</param>
		/// <param name="referencedProjects">The referenced projects.</param>
		/// <param name="referencedCommonTasks">The referenced common tasks.</param>
		/// <param name="referencedCustomers">The referenced customers.</param>
		/// <exception cref="TellaLin.Interfaces.SyncService.Exceptions.MissingProjectOrTaskDefinitionException">
		/// Gets thrown when a definiton of a project or task is missing.
		/// </exception>
		private void ValidateSyncPrecondition(ITellaLinConnection connection, IEnumerable<ITimeEntry> timeEntries,
			IEnumerable<IProject> referencedProjects, IEnumerable<ITask> referencedCommonTasks, IEnumerable<ICustomer> referencedCustomers)
		{
			// ensure not multiple enumeration
			var timeEntryList = timeEntries as List<ITimeEntry> ?? new List<ITimeEntry>(timeEntries ?? new ITimeEntry[] { });

			// Every entry must reference a project in referencedProjects, and every non-empty
			// TaskId must be a common task or a task of a referenced project.
			if (!CheckProjectTaskDefintions(timeEntryList, referencedProjects, referencedCommonTasks))
				throw new MissingProjectOrTaskDefinitionException();

			if (referencedCustomers != null && !CheckCustomerkDefintions(timeEntryList, referencedProjects, referencedCustomers))
				throw new MissingCustomerDefinitionException();

			// Only entries without a LogonName are accepted.
			if (timeEntryList.Any(te => !string.IsNullOrEmpty(te.LogonName)))
				throw new OnlyNonUserAssignedTimeEntriesAreValidException();

			// Joins the raw timeEntries, not timeEntryList, so a null sequence is not covered
			// here. Only projects that already existed are rejected when not active; projects
			// flagged IsNew may carry time entries in any life cycle state.
			if ((from t in timeEntries
				 join p in referencedProjects on t.ProjectId equals p.Id
				 select new { entry = t, project = p })
				.Count(import => import.project.ProjectLifeCycle != ProjectLifeCycle.Active && import.project.IsNew == false) > 0)
				throw new NotAllowedToImportTimesForNonActiveProjectsException();

			// The lock is checked only for the user of the earliest entry that carries a user id,
			// and only that entry's date is compared against the lock date.
			var firstTimeEntry = timeEntryList.OrderBy(t => t.LogonDate).FirstOrDefault(t => t.UserId != Guid.Empty);
			if (firstTimeEntry != null)
			{
				DateTime? lockedTill;
				Factory.SummaryService.GetSummaryLocking(connection, firstTimeEntry.UserId, out lockedTill);
                if (lockedTill.HasValue && firstTimeEntry.LogonDate <= lockedTill.Value)
				    throw new SummaryIsLockedException(firstTimeEntry.LogonTime.Date);
			}
		}

		/// <summary>
		/// Checks the project customer definitons.
		/// </summary>
		/// <param name="timeEntries">The time entries to check.</param>
		/// <param name="referencedProjects">The referenced projects.</param>
		/// <param name="referencedCustomers">The referenced customers.</param>
		/// <returns>True, if all customer definitions are set; otherwise false.</returns>
		private bool CheckCustomerkDefintions(IEnumerable<ITimeEntry> timeEntries, IEnumerable<IProject> referencedProjects, IEnumerable<ICustomer> referencedCustomers)
		{
			// Every non-empty customer id on a time entry or a referenced project must appear in
			// referencedCustomers. An empty Guid means no customer and is not checked.
			List<Guid> ids = referencedCustomers.Select(p => p.Id).Distinct().ToList();

			int timeEntryTaskCount = (from task in timeEntries
									  where task.CustomerId != Guid.Empty
									  select task.CustomerId
										 ).Join(ids, t => t, p => p, (t, p) => t).Count();

			// Because ids is distinct, the join yields exactly one row per matching entry, so the
			// counts are equal only when every reference resolves.
			if (timeEntries.Count(te => te.CustomerId != Guid.Empty) != timeEntryTaskCount)
				return false;

			int projectRefenceTaskCount = (from task in referencedProjects.Where(te=> te.CustomerId != Guid.Empty)
										   select task.CustomerId
												).Join(ids, t => t, p => p, (t, p) => t).Count();

			if (referencedProjects.Count(te => te.CustomerId != Guid.Empty) != projectRefenceTaskCount)
				return false;

			return true;
		}


		/// <summary>
		/// Loads all existing time entries.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="existingIds">Ids of the time entries to load.</param>
		/// <returns>The existing time entries.</returns>
		private IEnumerable<ITimeEntry> LoadExistingTimeEntries(ITellaLinConnection connection, IEnumerable<Guid> existingIds)
		{
			int pagingStartIndex = 0;
			int existingCount = existingIds.Count();

			var resultList = new List<ITimeEntry>();
			using (var projectProvider = new DatabaseHelper.LinqProvider(connection))
			{
				while (pagingStartIndex < existingCount)
				{
					// Ids are queried in pages of at most 100, so 250 ids result in queries of
					// 100, 100 and 50.
					int amount = Math.Min(existingCount - pagingStartIndex, 100);
					var ids = existingIds.Skip(pagingStartIndex).Take(amount).ToList();
					pagingStartIndex += amount;

					var projects = projectProvider.TimeEntries.Where(te => ids.Contains(te.Id)).ToList();
					resultList.AddRange(projects);
				}
			}
			return resultList;
		}

		/// <summary>
		/// Checks the project task definitons.
		/// </summary>
		/// <param name="timeEntries">The time entries to check.</param>
		/// <param name="referencedProjects">The referenced projects.</param>
		/// <param name="referencedCommonTasks">The referenced common tasks.</param>
		/// <returns>True, if all project tasks definitions are set; otherwise false.</returns>
		private static bool CheckProjectTaskDefintions(IEnumerable<ITimeEntry> timeEntries,
		                                  IEnumerable<IProject> referencedProjects, IEnumerable<ITask> referencedCommonTasks)
		{
			List<Guid> ids = referencedProjects.Select(p => p.Id).Distinct().ToList();

			int timeEntryProjectCount = (from project in timeEntries
			                             select project.ProjectId
			                            ).Join(ids, t => t, p => p, (t, p) => t).Count();

			// An entry with an empty ProjectId also fails, since it cannot match any project id.
			if (timeEntries.Count() != timeEntryProjectCount)
				return false;

			ids = referencedCommonTasks.Select(t => t.Id).Concat
				(referencedProjects.Where(referencedProject => referencedProject.TaskList != null)
				.SelectMany(referencedProject => referencedProject.TaskList,
				(referencedProject, task) => task.Id)).Distinct().ToList();

			timeEntryProjectCount = (from task in timeEntries.Where(te => te.TaskId != Guid.Empty)
			                         select task.TaskId
			                        ).Join(ids, t => t, p => p, (t, p) => t).Count();

			if (timeEntries.Count(te => te.TaskId != Guid.Empty) != timeEntryProjectCount)
				return false;

			return true;
		}

		/// <summary>
		/// Tells the compare and copy helpers to skip any property marked with IgnoreAttribute.
		/// </summary>
		private bool ExcludeIgnoredProperties(PropertyInfo propertyInfo, object value)
		{
			return propertyInfo.GetCustomAttribute<IgnoreAttribute>(false) != null;
		}

		public TimeEntrySyncService() : base(null, null)
		{
		}
	}
}
