/*
 * Applies bulk changes to existing time entries: moving them to another project and task, setting
 * their description and custom-field values, and approving attendance times. Each public method
 * first authenticates the caller against a permission and then loads the affected entries. It then
 * groups them by owning user and makes that user the identity on the thread's principal. Each
 * group's change runs inside an audit region, through a safe call that logs any exception and
 * turns it into a fault. The first group that fails ends the call, and changes already made for
 * earlier groups stay in place.
 */
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.CustomFieldService.Mappings;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Security;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
	public partial class TimeEntryServiceImpl : BaseServiceImpl, ITimeEntryService
	{
		/// <summary>
		/// Moves the given entries to one project and task, one owning user at a time.
		/// </summary>
		public void AssignTimeEntriesToProjects(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, Guid projectId, Guid taskId)
		{
			var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@restrictedEdit");
			if (fault != null) return;

			// The identity switch must validate before any entry is loaded or changed.
			if (!Authentication.ValidateIdentitySwitch(connection, out fault)) return;

			var existingEntries = default(List<Dao.TimeEntries.ITimeEntry>);
			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
			{
				using (new ProfileRegion("AssignTimeEntriesToProjects"))
				{
					// Loads the entries through the summary-lock check. An exception here becomes
					// the fault and the method returns before any change.
					existingEntries = CheckSummaryLockedTimeEntries(timeEntryIds, connection);
				}
			});
			if (fault != null) return;

			foreach (var timeEntriesGroupedByUser in existingEntries.GroupBy(te => te.UserId))
			{
				var identityUser = UserServiceBl.LoadUser(connection, timeEntriesGroupedByUser.Key);
				// The owner becomes the identity only when a principal is set on the thread.
				if (Thread.CurrentPrincipal.IsNotNull())
					((TellaLinPrincipal)Thread.CurrentPrincipal).Identity = new TellaLinIdentity(identityUser);

				// This is compared after the identity switch, so it tells whether the acting
				// principal is someone other than the owner. It picks Hint1 or Hint2 for the audit
				// text.
				var isDifferent = Authentication.PrincipalId != Authentication.IdentityId;
				using (var region = new AuditRegion(connection, authentication.Origin, AuditType.ModifyData,
					() => AuditResource.TES_AssignTimeEntriesToProjects,
					() => isDifferent ? AuditResource.TES_AssignTimeEntriesToProjects_Hint1 : AuditResource.TES_AssignTimeEntriesToProjects_Hint2,
					Authentication.PrincipalId, projectId, Authentication.IdentityId))
				{
					region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
					{
						using (new ProfileRegion("AssignTimeEntriesToProjects"))
						{
							// Authorization covers the target project and each project the group's
							// entries are in now. Moving entries from A and B to C checks C, A and
							// B.
							ProjectServiceBl.CheckProjectAuthorization(connection,
								new List<Guid> { projectId }.Concat(timeEntriesGroupedByUser.Select(t => t.ProjectId)).ToList());

							// Checks the task against the target project before anything is
							// reassigned.
							ProjectServiceBl.CheckProjectMandatoryTask(connection, projectId, taskId);
							var modifiedTimeEntries = TimeEntryServiceBl.AssignTimeEntriesProject(connection,
								timeEntriesGroupedByUser.Select(te => te.Id), projectId, taskId);

							// This runs only when entries were modified and the experimental flag
							// is on for the customer token. A null result fails the `?.Count > 0`
							// test. Only entries created more than six months before now lose
							// their audit data.
							if (modifiedTimeEntries?.Count > 0 && ApplicationServerSettings.GetExperimentalFeatures("RemoveHistoryOnProjectChangeAfter6Month", authentication.CustomerToken))
							{
								var timeEntriesBefore6Month = modifiedTimeEntries.Where(te => te.Created < TimeHelper.Now().AddMonths(-6));
								AuditTrailServiceBl.DeleteAuditDataForObjects(connection, timeEntriesBefore6Month);
							}
						}
					});
					// The fault was also handed to the region before it closes. Returning here
					// skips the remaining users, and earlier groups stay reassigned.
					if (fault != null) return;
				}
			}
		}

		/// <summary>
		/// Sets a description and custom-field values on the given entries, grouped by owner like
		/// the project reassignment.
		/// </summary>
		public void AssignAdditionsToTimeEntries(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds,
			List<CustomFieldContentDto> customFieldContents, string description)
		{
			var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@restrictedEdit");
			if (fault != null) return;

			if (!Authentication.ValidateIdentitySwitch(connection, out fault)) return;

			var existingEntries = default(List<Dao.TimeEntries.ITimeEntry>);
			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
			{
				using (new ProfileRegion("AssignAdditionsToTimeEntries"))
				{
					existingEntries = CheckSummaryLockedTimeEntries(timeEntryIds, connection);
				}
			});
			if (fault != null) return;

			// A null or empty description counts as unchanged, so this call cannot clear a
			// description.
			var hasDescriptionChanged = description.IsNotNullOrEmpty();
			// A null or empty list counts as no custom-field change. If both flags are false, each
			// group still gets an audit entry but nothing is saved.
			var hasCustomFieldContendChanged = customFieldContents?.Count > 0;
			foreach (var timeEntriesGroupedByUser in existingEntries.GroupBy(te => te.UserId))
			{
				var identityUser = UserServiceBl.LoadUser(connection, timeEntriesGroupedByUser.Key);
				((TellaLinPrincipal)Thread.CurrentPrincipal).Identity = new TellaLinIdentity(identityUser);

				var isDifferent = Authentication.PrincipalId != Authentication.IdentityId;
				// The audit arguments are the description, or empty text, and the custom-field
				// technical values joined with ", ".
				using (var region = new AuditRegion(connection, authentication.Origin, AuditType.ModifyData,
					() => SetTitleForAssignAdditionsToTimeEntries(hasDescriptionChanged, hasCustomFieldContendChanged),
					() => SetAuditDescription(hasDescriptionChanged, hasCustomFieldContendChanged, isDifferent),
					Authentication.PrincipalId, description ?? "",
					hasCustomFieldContendChanged ? string.Join(", ", customFieldContents.Select(cf => cf.TechnicalValue)) : "",
					Authentication.IdentityId))
				{
					region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
					{
						using (new ProfileRegion("AssignAdditionsToTimeEntries"))
						{
							if (hasDescriptionChanged)
							{
								TimeEntryServiceBl.AssignAdditionsToTimeEntries(connection,
									timeEntriesGroupedByUser.Select(te => te.Id), description);
							}

							if (hasCustomFieldContendChanged)
							{
								// Keeps only definitions whose ManagePermission the current
								// principal holds, after the owner's identity has been set.
								var customFields = CustomFieldServiceBl.LoadCustomFieldDefinitions(connection,
									SourceData.TimeEntry)
									.Where(f => Thread.CurrentPrincipal.IsInRole(f.ManagePermission)).ToList();
								// The join drops any supplied content whose field is not among the
								// permitted definitions, and it does so without any fault.
								var customFieldContentFields = customFieldContents.Join(customFields, c => c.CustomFieldId,
									f => f.Id, (c, f) => c).Select(c => c.ToCustomFieldContent()).ToList();
								// This step passes TimeEntryId values, while the description step
								// passes Id.
								CustomFieldServiceBl.SaveCustomFieldsForMultipleTimeEntries(connection,
									SourceData.TimeEntry, timeEntriesGroupedByUser.Select(te => te.TimeEntryId).ToList(),
									customFieldContentFields);
							}
						}
					});
					if (fault != null) return;
				}
			}
		}

		/// <summary>
		/// Picks the audit title. Both parts changed gives the full text, custom fields only gives
		/// NoDescription, and description only gives NoCustomFields. When neither changed, it falls
		/// back to the full text.
		/// </summary>
		private string SetTitleForAssignAdditionsToTimeEntries(bool hasDescriptionChanged, bool hasCustomFieldContendChanged)
		{
			if (hasCustomFieldContendChanged && hasDescriptionChanged)
				return AuditResource.TES_AssignAdditionsToTimeEntries;
			if (hasCustomFieldContendChanged && !hasDescriptionChanged)
				return AuditResource.TES_AssignAdditionsToTimeEntriesNoDescription;
			if (!hasCustomFieldContendChanged && hasDescriptionChanged)
				return AuditResource.TES_AssignAdditionsToTimeEntriesNoCustomFields;
			return AuditResource.TES_AssignAdditionsToTimeEntries;
		}

		/// <summary>
		/// Uses the same matrix as the title. Hint1 applies when the acting principal differs from
		/// the owner identity, Hint2 otherwise.
		/// </summary>
		private string SetAuditDescription(bool hasDescriptionChanged, bool hasCustomFieldContendChanged, bool isDifferent)
		{
			if (isDifferent)
			{
				if (hasCustomFieldContendChanged && hasDescriptionChanged)
					return AuditResource.TES_AssignAdditionsToTimeEntries_Hint1;
				if (hasCustomFieldContendChanged && !hasDescriptionChanged)
					return AuditResource.TES_AssignAdditionsToTimeEntriesNoDescription_Hint1;
				if (!hasCustomFieldContendChanged && hasDescriptionChanged)
					return AuditResource.TES_AssignAdditionsToTimeEntriesNoCustomFields_Hint1;
				return AuditResource.TES_AssignAdditionsToTimeEntries_Hint1;
			}

			if (hasCustomFieldContendChanged && hasDescriptionChanged)
				return AuditResource.TES_AssignAdditionsToTimeEntries_Hint2;
			if (hasCustomFieldContendChanged && !hasDescriptionChanged)
				return AuditResource.TES_AssignAdditionsToTimeEntriesNoDescription_Hint2;
			if (!hasCustomFieldContendChanged && hasDescriptionChanged)
				return AuditResource.TES_AssignAdditionsToTimeEntriesNoCustomFields_Hint2;
			return AuditResource.TES_AssignAdditionsToTimeEntries_Hint2;
		}

		/// <summary>
		/// Approves attendance times for entries the caller leads or administrates, unless a user's
		/// summary lock covers the date.
		/// </summary>
		public void ApproveAttendanceTimes(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds)
		{
			var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@accessWorkTimesApproval");
			if (fault != null) return;

			// An empty id array returns with no fault.
			if (!timeEntryIds.Any())
				return;

			//Get matching timeEntries
			var timeEntries = Authentication.ApplyCoverage(connection, out fault, SourceData.TimeEntry, timeEntryIds, false)
				.OfType<Dao.TimeEntries.ITimeEntry>().ToList();

			// Ids outside the caller's coverage are filtered out. When none remain, the call
			// returns silently.
			if (fault != null || timeEntries.IsNullOrEmpty())
				return;

			// Check if user is leader of time-entry owners
			var leaders = UserServiceBl.GetLeaders(connection, timeEntries.Select(te => te.UserId).Distinct()).Where(l => l.LeaderId == connection.CurrentUserId && l.UserId != connection.CurrentUserId).ToList();
			// Administrators skip this check. Anyone else must lead at least one owner of the
			// entries.
			if (!Thread.CurrentPrincipal.IsInRole("core@administrate") && leaders.IsNullOrEmpty())
			{
				fault = new TpFault(TimeEntryServiceImplRes.NoRightsToApproveAttendanceTimes);
				return;
			}

			// Get User-SummaryLockObjects
			var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, timeEntries.Select(te => te.UserId).Distinct());

			var errorList = new List<string>();
			foreach (var timeEntriesGroupedByUser in timeEntries.GroupBy(te => te.UserId))
			{
				// A user with no lock gets DateTime.MinValue, so every date of that user passes
				// the lock test.
				var lockedDate = summaryLocks.FirstOrDefault(sl => sl.Item1 == timeEntriesGroupedByUser.Key)?.Item2 ?? DateTime.MinValue;
				var identityUser = UserServiceBl.LoadUser(connection, timeEntriesGroupedByUser.Key);
				((TellaLinPrincipal)Thread.CurrentPrincipal).Identity = new TellaLinIdentity(identityUser);

				// The audited date range comes from the first and last entries of the whole list,
				// in returned order, not from this group.
				using (var region = new AuditRegion(connection, authentication.Origin, AuditType.ModifyData,
					timeEntries.First().LogonDate, timeEntries.Last().LogonDate,
				() => AuditResource.TES_AttendanceTimesApproved, () => AuditResource.TES_AttendanceTimesApproved_Hint,
					timeEntries.First().LogonDate, timeEntries.Last().LogonDate))
				{
					region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
					{
						using (new ProfileRegion("ApproveAttendanceTimes"))
						{
							var approvableTimeEntryIds = new List<Guid>();
							foreach (var timeEntry in timeEntriesGroupedByUser)
							{
								// Check if user is leader of time-entry owners
								if (Thread.CurrentPrincipal.IsInRole("core@administrate") || leaders.FirstOrDefault(l => l.UserId == timeEntry.UserId) != null)
								{
									// The comparison is strict, so an entry dated on the lock day
									// itself is rejected.
									if (timeEntry.LogonDate > lockedDate)
									{
										approvableTimeEntryIds.Add(timeEntry.Id);
									}
									else
									{
										// A rejection is collected as a message rather than a
										// fault, and the other entries are still approved.
										errorList.Add($"{identityUser.UserName}: {timeEntry.LogonDate.ToShortDateString()} ({TimeEntryServiceImplRes.ApprovalReasonMonthEndClosing})");
									}
								}
								else
								{
									errorList.Add($"{identityUser.UserName}: {timeEntry.LogonDate.ToShortDateString()} ({TimeEntryServiceImplRes.ApprovalReasonNoRights})");
								}
							}

							if (approvableTimeEntryIds.Any())
							{
								// Saves approval with an empty comment, only for entries that
								// passed both checks.
								TimeEntryServiceBl.AttendanceTimeApproval(connection, approvableTimeEntryIds, TimesApproval.Approved, "");
							}
						}
					});
					// A fault here returns at once, and the messages collected so far are not
					// reported.
					if (fault != null) return;
				}
			}

			// Several entries of one user on the same day produce the same message, so duplicates
			// are removed.
			errorList = errorList.Distinct().ToList();
			if (errorList.Any())
			{
				// Every rejection is reported in one fault, one per line, after the approvable
				// entries have already been saved.
				fault = new TpFault(String.Format(TimeEntryServiceImplRes.ApprovalTimesException, string.Join(Environment.NewLine, errorList)));
			}
		}
	}
}
