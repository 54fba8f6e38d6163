/*
 * Exposes service operations that mark, unmark, import and split time entries, plus operations
 * that save, load, search and delete stored time entry filters. Every method except Sanity first
 * calls Authentication.Evaluate with a named permission and returns at once when that sets a
 * fault. The work then runs inside ServiceHelper.ExecuteSafeCall, which logs exceptions through
 * TechLogService and hands back the resulting fault. The time entry operations also wrap that call
 * in an AuditRegion and store the same fault on it. The actual data work is delegated to the *Bl
 * business classes; this layer picks modes and the order of checks, and SplitTimeEntry frames its
 * saves in one transaction.
 */
using PrilaVia.Utils;
using System.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Core;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryFilterService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
	/// <summary>
	/// The TellaLin TimeEntry Service services
	/// </summary>
	public partial class TimeEntryServiceImpl : BaseServiceImpl, TimeEntryService.ITimeEntryService
	{
		/// <summary>
		/// Needs timeEntries@restrictedEdit. An empty selection returns with no fault and writes no
		/// audit entry; the audit records principal, identity, the number of ids and the mark kind.
		/// </summary>
		public void MarkTimeEntries(out TpFault fault, TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs)
		{
			// check authorization
			var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntries@restrictedEdit");
			// Evaluate has already set the out fault, so returning here passes it to the caller
			// unchanged.
			if (fault != null)
				return;
			if (!selectedIds.Any())
				return;

			// True when the principal acts for a different identity; the audit hint then gets the
			// ForUser text appended, otherwise just a trailing space.
			bool isDifferent = Authentication.PrincipalId != Authentication.IdentityId;

			// The fault is assigned to the out parameter and to auditRegion.Fault in one
			// statement, so the audit sees the outcome of the call; an exception in the lambda
			// becomes a fault instead of propagating.
			using (AuditRegion auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Skip,
				() => AuditResource.TES_MarkTimeEntries,
				() => AuditResource.TES_MarkTimeEntries_Hint + " " + (isDifferent ? AuditResource.ForUser : string.Empty),
				this.Authentication.PrincipalId, this.Authentication.IdentityId, selectedIds.Count, markAs))
				auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
				{
					using (new ProfileRegion("MarkTimeEntries"))
						TimeEntryServiceBl.MarkTimeEntries(connection, selectedIds, markAs);
				});
		}

		/// <summary>
		/// Counterpart of MarkTimeEntries with the same permission, empty-selection return and
		/// audit shape, delegating to UnmarkTimeEntries.
		/// </summary>
		public void UnmarkTimeEntries(out TpFault fault, TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs)
		{
			// check authorization
			var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntries@restrictedEdit");
			if (fault != null)
				return;
			if (!selectedIds.Any())
				return;

			bool isDifferent = Authentication.PrincipalId != Authentication.IdentityId;

			using (AuditRegion auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Skip,
				() => AuditResource.TES_UnmarkTimeEntries,
				() => AuditResource.TES_UnmarkTimeEntries_Hint + " " + (isDifferent ? AuditResource.ForUser : string.Empty),
				this.Authentication.PrincipalId, this.Authentication.IdentityId, selectedIds.Count, markAs))
				auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
				{
					using (new ProfileRegion("UnmarkTimeEntries"))
						TimeEntryServiceBl.UnmarkTimeEntries(connection, selectedIds, markAs);
				});
		}

		/// <summary>
		/// Needs timeEntries@import. Role checks decide how much master data the import may create:
		/// projects@manage allows projects and tasks, else commonTasks@manage allows tasks, else
		/// nothing.
		/// </summary>
		public void ImportTimeEntries(out TpFault fault, TpAuthentication authentication, List<TimeEntryDto> rows)
		{
			// check authorization
			var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntries@import");
			if (fault != null)
				return;

			// determine import mode
			ImportMode importMode = Thread.CurrentPrincipal.IsInRole("projects@manage")
				? ImportMode.CreateProjectsAndTasksAllowed
				// check common tasks admin permission  
				: Thread.CurrentPrincipal.IsInRole("commonTasks@manage")
					? ImportMode.CreateTaskAllowed
					: ImportMode.CreateModifyNothing;

			// A missing settings object leaves the role-based mode as it is.
			IUserSettings userConfiguration = ConfigurationProviderBl.LoadUserSettings(connection);
			// This user setting overrides the roles, so even a projects@manage caller imports with
			// CreateModifyNothing.
			if (userConfiguration != null && userConfiguration.DisableCreationOfMasterdataDuringImport)
				importMode = ImportMode.CreateModifyNothing;

			bool isDifferent = Authentication.PrincipalId != Authentication.IdentityId;

			using (AuditRegion auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Skip,
				() => AuditResource.TES_ImportTimeEntries,
				() => AuditResource.TES_ImportTimeEntries_Hint + " " + (isDifferent ? AuditResource.ForUser : string.Empty),
				this.Authentication.PrincipalId, this.Authentication.IdentityId, rows.Count))
				auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
				{
					using (new ProfileRegion("ImportTimeEntries"))
					{
						// Each DTO is converted for the current identity and wrapped in an
						// ImportRow, which the following enhance steps fill with project and
						// customer details.
						var importRows = rows.Select(r => new ImportRow(r.ToTimeEntry(Authentication.IdentityId))).ToList();


						// Projects and tasks are resolved before customers, following the order of
						// these two calls.
						TimeEntryServiceBl.EnhanceImportWithProjectsAndTasks(connection, Authentication.IdentityId, importMode, importRows);

						TimeEntryServiceBl.EnhanceImportWithCustomers(connection, Authentication.IdentityId, importMode, importRows);

						// Only rows resolved to an existing project (non-empty id, not flagged
						// new) are collected; Distinct makes each project id appear once in the
						// authorization check.
						var importProjectIds = importRows.Where(ir => ir.ProjectDetails != null && ir.ProjectDetails.ProjectId != Guid.Empty && !ir.ProjectDetails.IsNew)
							.Select(ir => ir.ProjectDetails.ProjectId)
							.Distinct()
							.ToList();

						// Authorization runs on the ImportRows, before they are converted to time
						// entries.
						ProjectServiceBl.CheckProjectAuthorization(connection, importProjectIds);

						// Besides the entries, the conversion returns the projects and customers
						// that ApplyTimeEntries needs.
						List<ITimeEntry> dataRowsConverted = TimeEntryServiceBl.ConvertToTimeEntries(connection, Authentication.IdentityId, importRows, out var importProjects, out var importCustomers);
						// These checks run before ApplyTimeEntries, so one that throws ends the
						// import as a fault before anything is applied.
						ProjectServiceBl.CheckProjectRange(connection, dataRowsConverted);
						ProjectServiceBl.CheckProjectDescription(connection, dataRowsConverted);
						ProjectServiceBl.CheckProjectMaxWorkingTime(connection, dataRowsConverted);
						ProjectServiceBl.CheckProjectBookingType(connection, dataRowsConverted);

						// we need all common tasks to check if we create a task
						List<ITask> importCommonTasks = ProjectServiceBl.GetAllCommonTasks(connection);

						// Common tasks are loaded once and passed along with the converted
						// entries; the callback only reports progress to the console.
						SyncServiceBl.ApplyTimeEntries(connection, Authentication.IdentityId, dataRowsConverted, importProjects, importCommonTasks, importCustomers, (step, max) =>
						{
							// Computed in double, so a zero max gives infinity or NaN instead of
							// an exception; for example step 3 of max 12 gives 100/12*3 = 25 and
							// prints "25.00% completed".
							double percent = 100d / max * step;
							Console.WriteLine("{0}% completed ", String.Format("{0:0.00}", Math.Round(percent, 2)));
						});
					}
				});
		}

		/// <summary>
		/// Replaces one entry, either the identity's active entry or a stored one, with the given
		/// parts. Needs timeEntries@restrictedEdit; a null or empty part list returns with no
		/// fault.
		/// </summary>
		public void SplitTimeEntry(out TpFault fault, TpAuthentication authentication, Guid timeEntryId, List<TimeEntrySaveDto> timeEntriesDto, bool closeActiveTimeEntry)
		{
			// check authorization
			var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntries@restrictedEdit");
			if (fault != null)
				return;

			if (timeEntriesDto == null || !timeEntriesDto.Any())
				return;

			// The active entry is loaded first so the split can tell whether it targets it.
			var activeTE = TimeEntryLoggingServiceBl.LoadActiveTimeEntry(connection, Authentication.IdentityId) as ITimeEntry;
			// With no active entry the null-conditional yields null, so the comparison is false
			// and the stored entry is loaded.
			bool isActiveEntry = activeTE?.Id == timeEntryId;
			ITimeEntry timeEntry = isActiveEntry ? activeTE : TimeEntryServiceBl.LoadTimeEntry(connection, timeEntryId);
			// security check: time entry has to exist
			if (timeEntry == null)
			{
				// Logging and returning here leaves fault as Evaluate set it, so the caller gets
				// no fault for an unknown id.
				TechLogService.LogError(GetType(), "SplitTimeEntry" + string.Format(": Could not load time entry with id {0}.", timeEntryId));
				return;
			}

			bool isDifferent = Authentication.PrincipalId != Authentication.IdentityId;

			// The audit text uses the original entry's logon time, project, task and customer; "/"
			// and ForCustomer are only inserted when task or customer ids are set.
			using (AuditRegion auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Skip,
				() => isActiveEntry ? AuditResource.TES_SplitActiveTimeEntry : AuditResource.TES_SplitTimeEntry,
				() => (isActiveEntry ? AuditResource.TES_SplitActiveTimeEntry_Hint : AuditResource.TES_SplitTimeEntry_Hint) + " " + (isDifferent ? AuditResource.ForUser : string.Empty),
				this.Authentication.PrincipalId,
				this.Authentication.IdentityId,
				timeEntry.LogonTime,
				timeEntry.ProjectId,
				timeEntry.TaskId != Guid.Empty ? "/" : string.Empty,
				timeEntry.TaskId,
				timeEntry.CustomerId != Guid.Empty ? AuditResource.ForCustomer : string.Empty,
				timeEntry.CustomerId,
				timeEntriesDto.Count))
				auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
				{
					using (new ProfileRegion("SplitTimeEntry"))
					{
						// A part that names the stored entry updates it, as the entry save does.
						var timeEntries = timeEntriesDto.Select(te => !isActiveEntry && te.Id == timeEntryId ? StoredTimeEntryForSave(connection, te) : te.ToTimeEntry(Authentication.IdentityId)).ToList();

						// active TE can overlap with itself because it stretches to the future
						DateTime startDate = timeEntries.Min(te => te.LogonTime);
						// startDate and endDate are the earliest logon and latest logoff over all
						// parts, whatever order the parts are in.
						DateTime endDate = timeEntries.Max(te => te.LogoffTime);

						var partsRange = new Tuple<DateTime, DateTime>(startDate, endDate);
						var entryRange = new Tuple<DateTime, DateTime>(timeEntry.LogonTime, timeEntry.LogoffTime);

						// Throws when the parts' span joined with the entry's range by Union
						// differs from the entry's own range, that is when the parts reach outside
						// the entry.
						if (!entryRange.Union(partsRange).Equals(entryRange))
							throw new TimeEntryNotInRangeException(entryRange.Item1, entryRange.Item2);

						// Total durations are compared after rounding to hours, so parts are only
						// rejected when their rounded total exceeds the entry's rounded duration.
						var newDuration = timeEntries.Sum(te => te.Duration100).ToTimeSpan().TotalHoursRounded();
						var oldDuration = timeEntry.Duration100.ToTimeSpan().TotalHoursRounded();

						if (newDuration > oldDuration)
							throw new TimeEntryTooLongException(timeEntry.DurationTimeSpan);

						// check authorization
						List<Guid> conflictingTimeEntriesProjectIds;
						// Project ids come from the DTOs; Distinct removes repeats among them
						// only.
						List<Guid> projectIds = timeEntriesDto.Select(te => te.ProjectId).Distinct().ToList();
						// Projects of entries that overlap the original are added, so the caller
						// must be authorized for them as well.
						TimeEntryServiceBl.CheckTimeEntryOverlapping(connection, timeEntry, out conflictingTimeEntriesProjectIds);
						// Checks the original project, the overlapping entries' projects and every
						// target project together.
						ProjectServiceBl.CheckProjectAuthorization(connection, new List<Guid> { timeEntry.ProjectId }.Concat(conflictingTimeEntriesProjectIds).Concat(projectIds).ToList());

						ProjectServiceBl.CheckProjectRange(connection, timeEntries);
						ProjectServiceBl.CheckProjectDescription(connection, timeEntries);
						ProjectServiceBl.CheckProjectMaxWorkingTime(connection, timeEntries);
						ProjectServiceBl.CheckProjectBookingType(connection, timeEntries);

						// All saves below share this transaction; Commit is only reached when
						// every step before it succeeds, so an exception leaves the block without
						// committing.
						using (var transaction = new TellaLin.Common.DataAccess.Transaction(new TellaLin.Common.DataAccess.DataAccessBase(), connection))
						{
							// OPTIONAL step
							// close active TE and save it, because new data may be entered for active TE
							if (isActiveEntry && closeActiveTimeEntry)
								TimeEntryLoggingServiceBl.CommitLogging(connection, Authentication.IdentityId);

							// save new split time entries
							foreach (ITimeEntry te in timeEntries)
							{
								// Each part is validated right before it is saved, inside the
								// transaction.
								TimeEntryServiceBl.ValidateTimeEntry(connection, te, false, false);
								TimeEntryServiceBl.SaveTimeEntry(connection, te, true, out var _);
							}

							// OPTIONAL step
							// Set logon time and logoff time according to last time entry
							if (!closeActiveTimeEntry)
							{
								// Only when the active entry stays open: it is moved to start
								// where the last part in the list ends, which assumes the parts
								// are given in time order.
								if (isActiveEntry)
								{
									timeEntry.LogonTime = timeEntries.Last().LogoffTime;
									// Breaks moved into parts are taken off the remaining entry;
									// for example a 30 break with parts totalling 20 leaves 10,
									// and parts totalling 40 leave 0 through Math.Max.
									timeEntry.BreakTime100 = Math.Max(0, timeEntry.BreakTime100 - timeEntries.Sum(te => te.BreakTime100));
									
									TimeEntryLoggingServiceBl.SaveActiveTimeEntry(connection, (IActiveTimeEntry)timeEntry);
								}
								else
								{
									// Reloaded because the loop above may already have saved a
									// part with the stored entry's id.
									var persistedTimeEntry = TimeEntryServiceBl.LoadTimeEntry(connection, timeEntryId);
									if (persistedTimeEntry != null)
									{
										// Same break reduction as for the active entry, applied to
										// the reloaded stored entry.
										persistedTimeEntry.BreakTime100 = Math.Max(0, persistedTimeEntry.BreakTime100 - timeEntries.Sum(te => te.BreakTime100));
										TimeEntryServiceBl.SaveTimeEntry(connection, persistedTimeEntry, true, out var _);
									}
								}
							}

							// Commits the part saves and the optional updates of the original
							// entry together.
							transaction.Commit();
						}
					}
				});
		}

		/// <summary>
		/// Requires no authentication; always returns a null fault and the current TimeHelper time
		/// converted to UTC.
		/// </summary>
		public virtual DateTime Sanity(out TpFault fault)
		{
			fault = null;
			return TimeHelper.Now().ToUniversalTime();
		}

		
		/// <summary>
		/// Needs timeEntryFilter@manage; unlike the time entry operations it writes no audit entry.
		/// Returns null whenever a fault is set.
		/// </summary>
		public TimeEntrySearchDto SaveTimeEntryFilter(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter)
		{
			// check authorization
			var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntryFilter@manage");
			if (fault != null)
				return null;

			TimeEntrySearchDto result = null;

			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
				{
					using (new ProfileRegion("SaveTimeEntryFilter"))		
					{
						// The DTO is mapped with an empty Guid as the second argument.
						ITimeEntryFilter entityFilter = TimeEntryFilterMapping.ToTimeEntryFilter(timeEntryFilter, Guid.Empty);

						// Saving a public filter additionally needs timeEntryFilter@managePublic;
						// the thrown exception is turned into the returned fault.
						if (entityFilter.Confidentiality == Confidentiality.Public && Thread.CurrentPrincipal.IsInRole("timeEntryFilter@managePublic") == false)
							throw new NeedAdminRightsToChangePublicTimeEntrySearchException();
						// The result is mapped back from what SaveTimeEntryFilter returns, not
						// from the incoming DTO.
						result = TimeEntryFilterMapping.ToTimeEntryFilter(TimeEntryFilterServiceBl.SaveTimeEntryFilter(connection, entityFilter));
					}
				});
			return result;
		}

		/// <summary>
		/// Needs only timeEntryFilter@access; returns null when a fault is set.
		/// </summary>
		public TimeEntrySearchDto LoadTimeEntryFilter(out TpFault fault, TpAuthentication authentication, Guid timeEntrySearchId)
		{
			// check authorization
			var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntryFilter@access");
			if (fault != null)
				return null;

			TimeEntrySearchDto result = null;

			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
				{
					using (new ProfileRegion("LoadTimeEntryFilter"))		
						result = TimeEntryFilterMapping.ToTimeEntryFilter(TimeEntryFilterServiceBl.LoadTimeEntryFilter(connection, timeEntrySearchId));
				});
			return result;
		}

		/// <summary>
		/// Needs timeEntryFilter@access; result stays null on any fault.
		/// </summary>
		public List<TimeEntrySearchDto> SearchTimeEntryFilters(out TpFault fault, TpAuthentication authentication, TimeEntryFilterSearchDto searchFilterCriteria)
		{
			// check authorization
			var connection = this.Authentication.Evaluate(authentication, out fault, "timeEntryFilter@access");
			if (fault != null)
				return null;

			List<TimeEntrySearchDto> result = null;

			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
				{
					using (new ProfileRegion("SearchTimeEntryFilters"))		
					{
						// The criteria are mapped with the principal's id, not the identity's id
						// used by the time entry operations.
						ITimeEntryFilterSearch searchFilter = TimeEntryFilterMapping.ToTimeEntryFilter(searchFilterCriteria, Authentication.PrincipalId);
						result = TimeEntryFilterServiceBl.SearchTimeEntryFilters(connection, searchFilter).Select(t => TimeEntryFilterMapping.ToTimeEntryFilter(t)).ToList();
					}
				});
			return result;
		}

		/// <summary>
		/// Returns the fault instead of using an out parameter. The filter is loaded in its own
		/// safe call first, and a failed load stops the delete.
		/// </summary>
		public TpFault DeleteTimeEntryFilter(TpAuthentication authentication, Guid filterId)
		{
			// check authorization
			var connection = this.Authentication.Evaluate(authentication, out TpFault fault, "timeEntryFilter@manage");
			if (fault != null)
				return fault;

			ITimeEntryFilter toDelete = null;
			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => { toDelete = TimeEntryFilterServiceBl.LoadTimeEntryFilter(connection, filterId); });
			if (fault != null)
				return fault;

			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
				{
					using (new ProfileRegion("DeleteTimeEntryFilter"))		
					{
						// If no filter was loaded, the public-rights check is skipped and
						// DeleteTimeEntryFilter is still called with the id.
						if (toDelete != null && toDelete.Confidentiality == Confidentiality.Public && Thread.CurrentPrincipal.IsInRole("timeEntryFilter@managePublic") == false)
							throw new NeedAdminRightsToChangePublicTimeEntrySearchException();
						TimeEntryFilterServiceBl.DeleteTimeEntryFilter(connection, filterId);
					}
				});
			return fault;
		}
	}
}
