using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PrilaVia.Utils;
using System.ServiceModel;
using MoreLinq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Core.Services.Resources;
using TellaLin.Dao;

namespace TellaLin.Core.Services
{
	/// <summary>
	///   The implementation of the TimeEntryService service
	/// </summary>
	public partial class TimeEntryServiceImpl : BaseServiceImpl, ITimeEntryService
	{
		/// <summary>
		///   Method TellaLin.Core.Services.TimeEntryService.TimeEntryService.ValidateAndSaveTimeEntrySeriesMultipleUsers
		/// </summary>
		/// <param name="fault">Represents the fault, if any occured accessing the service method</param>
		/// <param name="authentication">The authentication data</param>
		/// <param name="timeEntrySeries">The time entry series to be validated and saved.</param>
		/// <param name="userIds">The userIds</param>
		/// <returns>The result</returns>
		public TimeEntrySaveResultDto ValidateAndSaveTimeEntrySeriesMultipleUsers(out TpFault fault, TpAuthentication authentication, TimeEntrySeriesDto timeEntrySeries, Guid[] userIds)
		{
			TimeEntrySaveResultDto result = new TimeEntrySaveResultDto() { Result = TimeEntrySaveResult.NoneSaved };
			ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");

			if (fault != null)
			{
				return result;
			}

			// If coverage yields no users, or the series is null, the method returns NoneSaved and
			// keeps any fault from ApplyCoverage.
			var users = Authentication.ApplyCoverage(connection, out fault, userIds)?.ToList();

			if (timeEntrySeries == null || users == null || !users.Any())
			{
				return result;
			}

			result.TimeEntries = new List<TimeEntryDto>();

			foreach (var user in users)
			{
				if (!Authentication.ValidateIdentitySwitch(connection, user, out var switchFault))
				{
					// A user rejected by the identity switch is skipped without stopping the loop.
					// Only the first fault among all users is reported.
					fault ??= switchFault;
				}
				else
				{
					(Thread.CurrentPrincipal as TellaLinPrincipal).IfNotNull(x => x.Identity = new TellaLinIdentity(user));
					// Because of ??=, once a user returns a fault the later users are still saved,
					// but their faults are dropped. Entries saved for any user still end up in the
					// result, so Success can come back together with a non-null fault.
					var saveFault = PrivateValidateAndSaveTimeEntrySeries(connection, authentication, timeEntrySeries, result);
					fault ??= saveFault;
				}
			}

			result.Result = result.TimeEntries.Any() ? TimeEntrySaveResult.Success : TimeEntrySaveResult.NoneSaved;

			return result;
		}

		private TpFault PrivateValidateAndSaveTimeEntrySeries(ITellaLinConnection connection, TpAuthentication authentication, TimeEntrySeriesDto timeEntrySeries, TimeEntrySaveResultDto saveResult)
		{
			// Weekdays.None is treated as every day, so a series with no days selected is saved on
			// all weekdays. This mutates the caller's DTO, which is shared across users in the
			// multi-user loop.
			if (timeEntrySeries.Weekdays == Weekdays.None)
			{
				timeEntrySeries.Weekdays = Weekdays.All;
			}

			using (var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Saving, timeEntrySeries.LogonDate, timeEntrySeries.LogoffDate, () => AuditResource.TES_ValidateAndSaveTimeEntrySeries, () => AuditResource.TES_ValidateAndSaveTimeEntrySeries_Hint, Authentication.PrincipalId, Authentication.IdentityId, timeEntrySeries.LogonDate, timeEntrySeries.LogoffDate)
				{
					Fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
					{
						using (new ProfileRegion("ValidateAndSaveTimeEntrySeriesMultipleUsers"))
						{
							ITimeEntrySeries entries = TimeEntrySeriesMapping.ToTimeEntrySeries(timeEntrySeries, Authentication.IdentityId);

							// The stub spans the series' logon to logoff time as one block, with
							// Duration100 in hours. For example, 08:00 to 12:30 gives 4.5.
							// LogoffDate is set to DateTime.MinValue here.
							TimeEntryStub timeEntryStub = new() { LogonTime = entries.LogonTime, Duration100 = (entries.LogoffTime - entries.LogonTime).TotalHours, LogoffDate = DateTime.MinValue, UserId = entries.UserId };
							TimeEntryServiceBl.CheckTimeEntryOverlapping(connection, timeEntryStub, out var overlappingEntryIds);
							// The project ids checked here include the ids returned by the overlap
							// check as well as the target project. So the caller must also be
							// authorized for whatever those overlapping ids refer to.
							ProjectServiceBl.CheckProjectAuthorization(connection,
								new List<Guid> { entries.ProjectId }
								.Concat(
									overlappingEntryIds
								)
								.ToList());
							ProjectServiceBl.CheckProjectRange(connection, timeEntrySeries.ProjectId, timeEntrySeries.LogonDate, timeEntrySeries.LogoffDate);
							ProjectServiceBl.CheckProjectDescription(connection, timeEntrySeries.ProjectId, timeEntrySeries.Description);
							ProjectServiceBl.CheckProjectMandatoryTask(connection, timeEntrySeries.ProjectId, timeEntrySeries.TaskId);
							// The limit is checked against the summed EstimatedWorkTime of the
							// work-day models in the stub's date range, not against the entered
							// duration.
							var customEstimatedTime = WorkModelServiceBl.GetWorkDayModels(connection, entries.UserId, timeEntryStub.LogonDate, timeEntryStub.LogoffDate).Sum(wt => wt.Value.EstimatedWorkTime);
							ProjectServiceBl.CheckProjectMaxWorkingTime(connection, entries.ProjectId, entries.UserId, null, customEstimatedTime);

							// Without the ignoreRestrictions role, saving runs in restricted mode.
							bool restrictedEdit = !Thread.CurrentPrincipal.IsInRole("timeEntries@ignoreRestrictions");

							TimeEntryServiceBl.ValidateTimeEntry(connection, entries, true, false);
							List<ITimeEntry> optimizedEntries = TimeEntryServiceBl.SaveTimeEntrySeries(connection, entries, out var saveResultResult, restrictedEdit);
							saveResult.TimeEntries.AddRange(optimizedEntries?.Select(e => TimeEntryMapping.ToTimeEntryDto(e)) ?? new List<TimeEntryDto>());
						}
					})
				})
			{
				// The ExecuteSafeCall result is stored on the audit region so the audit records
				// the outcome. That same fault is returned to the caller.
				return auditRegion.Fault;
			}
		}

		/// <summary>
		///   Method TellaLin.Core.Services.TimeEntryService.TimeEntryService.ValidateAndSaveTimeEntryCopies
		/// </summary>
		/// <param name="fault">Represents the fault, if any occured accessing the service method</param>
		/// <param name="authentication">The authentication data</param>
		/// <param name="timeEntry">The time entry to be copied.</param>
		/// <returns>The result</returns>
		public TimeEntrySaveResultDto ValidateAndSaveTimeEntryCopies(out TpFault fault, TpAuthentication authentication, TimeEntryCopiesDto timeEntry)
		{
			TimeEntrySaveResultDto result = new TimeEntrySaveResultDto() { Result = TimeEntrySaveResult.NoneSaved };
			var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");

			if (fault != null)
			{
				return result;
			}

			// This check runs before the null check, so a null timeEntry can still return a fault
			// from the identity switch.
			if (!Authentication.ValidateIdentitySwitch(connection, out fault))
			{
				return result;
			}

			if (timeEntry == null)
			{
				return result;
			}

			result.TimeEntries = new List<TimeEntryDto>();
			fault = PrivateValidateAndSaveTimeEntryCopies(connection, authentication, timeEntry, result);

			result.Result = result.TimeEntries.Any() ? TimeEntrySaveResult.Success : TimeEntrySaveResult.NoneSaved;

			return result;
		}

		public TimeEntrySaveResultDto ValidateAndSaveTimeEntryCopiesMultipleUsers(out TpFault fault, TpAuthentication authentication, TimeEntryCopiesDto timeEntry, Guid[] userIds)
		{
			TimeEntrySaveResultDto result = new TimeEntrySaveResultDto() { Result = TimeEntrySaveResult.NoneSaved };
			ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");

			if (fault != null)
			{
				return result;
			}

			var users = Authentication.ApplyCoverage(connection, out fault, userIds)?.ToList();

			if (timeEntry == null || users == null || !users.Any())
			{
				return result;
			}

			result.TimeEntries = new List<TimeEntryDto>();

			foreach (var user in users)
			{
				if (!Authentication.ValidateIdentitySwitch(connection, user, out var switchFault))
				{
					fault ??= switchFault;
				}
				else
				{
					(Thread.CurrentPrincipal as TellaLinPrincipal).IfNotNull(x => x.Identity = new TellaLinIdentity(user));
					// Same rule as the series variant: only the first fault is kept, and every
					// user who passes the identity switch is still processed.
					var copyFault = PrivateValidateAndSaveTimeEntryCopies(connection, authentication, timeEntry, result);
					fault ??= copyFault;
				}
			}

			result.Result = result.TimeEntries.Any() ? TimeEntrySaveResult.Success : TimeEntrySaveResult.NoneSaved;

			return result;
		}

		private TpFault PrivateValidateAndSaveTimeEntryCopies(ITellaLinConnection connection, TpAuthentication authentication, TimeEntryCopiesDto timeEntry, TimeEntrySaveResultDto saveResult)
		{
			// This is true when acting for another employee, and it adds the ForUser text to the
			// audit hint.
			bool isDifferent = Authentication.PrincipalId != Authentication.IdentityId;

			using (var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Saving, timeEntry.LogonTime, timeEntry.LogoffTime, () => AuditResource.TES_ValidateAndSaveTimeEntryCopies, () => $"{AuditResource.TES_ValidateAndSaveTimeEntryCopies_Hint} {(isDifferent ? AuditResource.ForUser : string.Empty)}", Authentication.PrincipalId, Authentication.IdentityId, timeEntry.LogonTime, timeEntry.LogoffTime)
				{
					Fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
					{
						using (new ProfileRegion("ValidateAndSaveTimeEntryCopies"))
						{
							ITimeEntry entry = TimeEntryMapping.ToTimeEntry(timeEntry, Authentication.IdentityId);
							// If neither time of day is given and the duration is positive, each
							// copy keeps the entered duration. In that case no per-day overlap
							// check runs, and the time-of-day fields are not used.
							bool originalDuration = timeEntry.LogonTimeOfDay == null && timeEntry.LogoffTimeOfDay == null && timeEntry.Duration > 0;
							// A duration of exactly 24 marks a whole-day entry. Its logoff moves
							// to the next day, for example day 5 00:00 to day 6 00:00.
							bool wholeDay = timeEntry.Duration == 24;

							List<Guid> overlappingEntryIds = new List<Guid>();

							double allRecaledTimeEntriesDuration = 0;
							// This walks every day from logon to logoff inclusive. Only days whose
							// weekday is set in Weekdays contribute overlaps and duration. The sum
							// is later passed to the max-working-time check.
							for (DateTime day = entry.LogonDate; day <= entry.LogoffDate; day = day.AddDays(1))
							{
								if (timeEntry.Weekdays.HasFlag(WeekdayConstants.Weekday(day)))
								{
									if (originalDuration)
									{
										// Example: three matching days with Duration 2 add up to 6
										// hours.
										allRecaledTimeEntriesDuration += timeEntry.Duration;
									}
									else
									{
										TimeEntryStub entryAsTimeEntry = new()
										{
											LogonTime = day.Add(entry.LogonTime.TimeOfDay),
											LogoffTime = wholeDay ? day.AddDays(1).Add(entry.LogoffTime.TimeOfDay) : day.Add(entry.LogoffTime.TimeOfDay),
											UserId = entry.UserId,
										};
										TimeEntryServiceBl.CheckTimeEntryOverlapping(connection, entryAsTimeEntry, out List<Guid> resultIds);
										overlappingEntryIds.AddRange(resultIds);
										allRecaledTimeEntriesDuration += TimeEntryHelper.RecalcExactWorktimes(entryAsTimeEntry);
									}
								}
							}
							ProjectServiceBl.CheckProjectAuthorization(connection,
								new List<Guid> { entry.ProjectId }
								.Concat(
									overlappingEntryIds
								)
								.ToList());
							ProjectServiceBl.CheckProjectRange(connection, entry.ProjectId, entry.LogonDate, entry.LogoffDate);
							ProjectServiceBl.CheckProjectDescription(connection, entry.ProjectId, entry.Description);
							ProjectServiceBl.CheckProjectMandatoryTask(connection, entry.ProjectId, entry.TaskId);
							ProjectServiceBl.CheckProjectMaxWorkingTime(connection, entry.ProjectId, entry.UserId, null, allRecaledTimeEntriesDuration);

							bool restrictedEdit = !Thread.CurrentPrincipal.IsInRole("timeEntries@ignoreRestrictions");

							TimeEntryServiceBl.ValidateTimeEntry(connection, entry, true, originalDuration);
							List<ITimeEntry> recaledTimeEntries = TimeEntryServiceBl.SaveTimeEntryCopies(connection, entry, timeEntry.Weekdays, out var saveResultResult, originalDuration, wholeDay, restrictedEdit);
							saveResult.TimeEntries.AddRange(recaledTimeEntries?.Select(e => TimeEntryMapping.ToTimeEntryDto(e)) ?? new List<TimeEntryDto>());
						}
					})
				})
			{
				return auditRegion.Fault;
			}
		}

		/// <summary>
		///   Assigns a time entry to customer.
		/// </summary>
		/// <param name="fault">The fault.</param>
		/// <param name="authentication">The authentication.</param>
		/// <param name="timeEntryIds">The time entry ids.</param>
		/// <param name="customerId">The customer id.</param>
		public void AssignTimeEntriesToCustomer(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, Guid customerId)
		{
			ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@restrictedEdit");

			if (fault != null)
			{
				return;
			}

			if (!Authentication.ValidateIdentitySwitch(connection, out fault))
			{
				return;
			}

			List<ITimeEntry> existingEntries = null;

			fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
			{
				using (new ProfileRegion(nameof(AssignTimeEntriesToCustomer)))
				{
					existingEntries = CheckSummaryLockedTimeEntries(timeEntryIds, connection);
				}
			});

			// If loading or the summary-lock check fails, nothing is assigned.
			if (fault != null)
			{
				return;
			}

			// Each group is assigned under that employee's identity, with its own audit entry.
			foreach (var timeEntriesGroupedByUser in existingEntries.GroupBy(te => te.UserId))
			{
				var user = UserServiceBl.LoadUser(connection, timeEntriesGroupedByUser.Key);

				if (!Authentication.ValidateIdentitySwitch(connection, user, out var switchFault))
				{
					// This overwrites any earlier fault, so after the loop fault holds the last
					// failing group's fault. Other groups are still processed after a group fails.
					fault = switchFault;
					continue;
				}

				(Thread.CurrentPrincipal as TellaLinPrincipal).IfNotNull(x => x.Identity = new TellaLinIdentity(user));

				bool isDifferent = Authentication.PrincipalId != Authentication.IdentityId;

				using (var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Saving, () => AuditResource.TES_AssignTimeEntriesToCustomer, () => isDifferent ? AuditResource.TES_AssignTimeEntriesToCustomer_Hint1 : AuditResource.TES_AssignTimeEntriesToCustomer_Hint2, Authentication.PrincipalId, customerId, Authentication.IdentityId)
					{
						Fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
						{
							using (new ProfileRegion(nameof(AssignTimeEntriesToCustomer)))
							{
								TimeEntryServiceBl.AssignTimeEntriesToCustomer(connection, timeEntriesGroupedByUser.Select(te => te.Id).ToList(), customerId);
							}
						})
					})
				{
					fault = auditRegion.Fault ?? fault;
				}
			}
		}
	}
}
