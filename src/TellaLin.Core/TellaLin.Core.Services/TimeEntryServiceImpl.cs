/*
 * Exposes time-entry creation, search, break lookup and deletion as a per-session WCF service,
 * reporting problems through an out TpFault rather than by throwing. Each call first evaluates
 * authentication against a permission (timeEntries@access or timeEntries@manage) to obtain a
 * connection, and most then validate the identity switch before doing any work. The business step
 * runs through TimeEntryServiceBl inside ServiceHelper.ExecuteSafeCall, which logs exceptions to
 * TechLogService and hands back the fault, and results are mapped to DTOs with TimeEntryMapping.
 * All three delete operations also apply user coverage and wrap each deletion in an AuditRegion
 * whose Fault records its outcome. Two of them also set the thread principal's identity to each
 * affected user. On an early fault, methods return null, 0 or nothing.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.SyncService;
using TellaLin.Interfaces.TimeEntryFilterService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public partial class TimeEntryServiceImpl : BaseServiceImpl, TimeEntryService.ITimeEntryService {
        /// <summary>
        /// Set once in the constructor: the injected value if one is given, otherwise the IoC
        /// kernel's registration, otherwise null.
        /// </summary>
        private IApplicationServerSettings ApplicationServerSettings { get; }
        /// <summary>
        /// Passes null for the first two dependencies and leaves every other one at its null
        /// default.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")] //This constructor is used by CoreWCF
        [ExcludeFromCodeCoverage]
        public TimeEntryServiceImpl() : this(null, null) { }

        /// <summary>
        /// All dependencies except applicationServerSettings are forwarded to the base constructor
        /// by name. Each of them may be null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TimeEntryServiceImpl(IInternalAuthentication authenticationService = null,
                                    [Injectable][AllowNull] ITimeEntryService timeEntryService = null,
                                    [Injectable][AllowNull] IProjectService projectService = null,
                                    [Injectable][AllowNull] ITechLogService techLogService = null,
                                    [Injectable][AllowNull] ITimeEntryFilterService timeEntryFilterService = null,
                                    [Injectable][AllowNull] IConfigurationProvider configurationProvider = null,
                                    [Injectable][AllowNull] IWorkModelService workModelService = null,
                                    [Injectable][AllowNull] ISyncService syncService = null,
                                    [Injectable][AllowNull] IUserService userService = null,
                                    [Injectable][AllowNull] ISummaryService summaryService = null,
                                    [Injectable][AllowNull] IApplicationServerSettings applicationServerSettings = null) :
            base(authenticationService, configurationProvider, summaryService, userService, projectService, timeEntryService: timeEntryService, workModelService: workModelService, timeEntryFilterService: timeEntryFilterService, syncService: syncService, techLogService: techLogService) {
            // Checking IsRegistered first means an unregistered setting yields null instead of a
            // Get call on the kernel.
            this.ApplicationServerSettings = applicationServerSettings ?? (IoC.Kernel.IsRegistered<IApplicationServerSettings>() ? IoC.Kernel.Get<IApplicationServerSettings>() : null);
        }

        /// <summary>
        /// Requires timeEntries@manage and creates the entry for Authentication.IdentityId, which
        /// may differ from the logged-in principal, on the given date. Returns null on any fault.
        /// </summary>
        public TimeEntryDto CreateNewTimeEntry(out TpFault fault, TpAuthentication authentication, DateTime date) {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");

            if (fault != null) {
                return null;
            }

            // An identity switch must be allowed before anything is created on that identity's
            // behalf.
            if (!Authentication.ValidateIdentitySwitch(connection, out fault)) {
                return null;
            }

            TimeEntryDto result = null;
            // ExecuteSafeCall returns the fault instead of throwing. If the business call or the
            // mapping throws, result stays null and the logged fault goes back to the caller.
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => {
                using (new ProfileRegion("CreateNewTimeEntry")) {
                    ITimeEntry timeEntry = TimeEntryServiceBl.CreateNewTimeEntryWithGivenDate(connection, Authentication.IdentityId, date);
                    result = TimeEntryMapping.ToTimeEntryDto(timeEntry);
                }
            });

            return result;
        }

        /// <summary>
        /// Needs only timeEntries@access and neither keeps the connection nor validates an identity
        /// switch. The break is described by two stubs: the first ends work at startBreak
        /// (LogoffTime) and the second resumes it at endBreak (LogonTime), both for the current
        /// identity.
        /// </summary>
        public TimeEntryDto CreateBreakTimeDummy(out TpFault fault, TpAuthentication authentication, DateTime startBreak, DateTime endBreak) {
            Authentication.Evaluate(authentication, out fault, "timeEntries@access");

            if (fault != null) {
                return null;
            }

            TimeEntryDto result = null;
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => {
                using (new ProfileRegion("CreateNewTimeEntry")) {
                    var timeEntry = TimeEntryServiceBl.CreateBreakTimeDummy(new TimeEntryStub() { LogoffTime = startBreak, UserId = Authentication.IdentityId }, new TimeEntryStub() { LogonTime = endBreak, UserId = Authentication.IdentityId });
                    result = TimeEntryMapping.ToTimeEntryDto(timeEntry);
                }
            });

            return result;
        }

        /// <summary>
        /// Returns 0 both on a fault and when the identity's default break is 0, so callers must
        /// check fault to tell these apart.
        /// </summary>
        public double GetDefaultBreakForIdentity(out TpFault fault, TpAuthentication authentication, DateTime date) {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@access");

            if (fault != null) {
                return 0;
            }

            if (!Authentication.ValidateIdentitySwitch(connection, out fault)) {
                return 0;
            }

            double result = 0;
            // Every earlier fault has already returned, so fault is null here and the block always
            // runs.
            if (fault == null) {
                fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => {
                    using (new ProfileRegion("GetDefaultBreakForIdentity")) {
                        result = TimeEntryServiceBl.GetDefaultBreakForIdentity(connection, Authentication.IdentityId, date);
                    }
                });
            }

            return result;
        }

        /// <summary>
        /// Searches time entries, restricting the filtered users to those the caller covers.
        /// </summary>
        public List<TimeEntryDto> SearchTimeEntries(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto searchDto) {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@access");

            if (fault != null) {
                return null;
            }

            // An empty list means "only me": [] becomes [IdentityId]. A null list is left alone
            // and later means every covered user.
            if (searchDto.FilteredUsers?.Count == 0) searchDto.FilteredUsers = new List<Guid> { Authentication.IdentityId };
            // The &= can only clear the flag: without the lastUpdate@access role, a request for
            // audit-trail data is silently downgraded to false.
            searchDto.EnhanceWithAuditTrail &= Thread.CurrentPrincipal.IsInRole("lastUpdate@access");

            // Validate coverage of users.
            List<IUser> users = searchDto.FilteredUsers != null
                ? Authentication.ApplyCoverage(connection, out fault, searchDto.FilteredUsers).OfType<IUser>().ToList()
                : UserServiceBl.SearchCoveredUsers(connection, new UserSearchStub { UserFiltering = UserFiltering.All });

            // Only the ApplyCoverage branch can set fault here. SearchCoveredUsers leaves the null
            // from Evaluate in place.
            if (fault != null) {
                return null;
            }

            // The filter is rewritten with the ids of the users returned by coverage or by the
            // covered-user search, so the business query only sees those users.
            searchDto.FilteredUsers = users.Select(c => c.Id).ToList();
            searchDto.EnhanceWithAuditTrail &= Thread.CurrentPrincipal.IsInRole("lastUpdate@access");

            List<TimeEntryDto> result = null;

            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => {
                using (new ProfileRegion("SearchTimeEntries")) {
                    // The filter is built from the rewritten DTO plus the current identity, then
                    // each returned entry is mapped to a DTO.
                    ITimeEntryFilter timeEntryFilter = TimeEntryFilterMapping.ToTimeEntryFilter(searchDto, Authentication.IdentityId);
                    List<ITimeEntry> timeEntries = TimeEntryServiceBl.SearchTimeEntries(connection, timeEntryFilter);
                    result = timeEntries.Select(t => TimeEntryMapping.ToTimeEntryDto(t)).ToList();
                }
            });
            return result;
        }

        /// <summary>
        /// Deletes the given entries group by group, one group per owning user, with one audit
        /// record per group.
        /// </summary>
        public void DeleteTimeEntries(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds) {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");

            if (fault != null) {
                return;
            }

            // A null or empty id array returns immediately with fault still null.
            if (timeEntryIds == null || timeEntryIds.Length == 0) {
                return;
            }

            // Check for coverage on all entries requested to be saved. Throw an exception on first breach!
            foreach (var entriesPerUser in Authentication.ApplyCoverage(connection, out fault, SourceData.DatabaseChange, timeEntryIds, false).OfType<ITimeEntry>().ToList().GroupBy(entry => entry.UserId)) {
                // The thread principal's identity is switched to the owner of this group, so the
                // following switch check and delete act as that user.
                var user = UserServiceBl.LoadUser(connection, entriesPerUser.Key);
                if (Thread.CurrentPrincipal is TellaLinPrincipal tellaLinPrincipal) {
                    tellaLinPrincipal.Identity = new TellaLinIdentity(user);
                }
                // On a disallowed switch, the first such fault is kept and this group is skipped,
                // while later groups still run.
                if (!Authentication.ValidateIdentitySwitch(connection, entriesPerUser.Key, out var switchFault)) {
                    fault ??= switchFault;
                    continue;
                }
                ITimeEntry te = null; //used for audit trail - Only when one time entry is deleted
                // With exactly one requested id, that entry is loaded only to fill the audit
                // details. If the load fails, the whole method returns with that fault and nothing
                // in this group is deleted.
                if (timeEntryIds.Length == 1) {
                    fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => {
                        te = TimeEntryServiceBl.LoadTimeEntry(connection, timeEntryIds[0]);
                    });
                    if (fault != null) {
                        return;
                    }
                }
                // When the principal deletes someone else's entries, the ForUser text is appended
                // to the audit hint.
                var isDifferent = Authentication.PrincipalId != entriesPerUser.Key;

                // The title and hint are lambdas, so they are resolved later by the region. The
                // trailing arguments are format values: the "/" separator and the ForCustomer text
                // are empty when the task or customer id is null or Guid.Empty, and every te-based
                // value is null when more than one id was requested.
                using var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Delete,
                    () => timeEntryIds.Length == 1
                      ? AuditResource.TES_DeleteTimeEntry
                      : AuditResource.TES_DeleteTimeEntries,
                    () => (timeEntryIds.Length == 1
                           ? AuditResource.TES_DeleteTimeEntry_Hint
                           : AuditResource.TES_DeleteTimeEntries_Hint) + " " +
                          (isDifferent ? AuditResource.ForUser : string.Empty),
                    Authentication.PrincipalId, entriesPerUser.Key, timeEntryIds.Length, te?.LogonTime,
                    te?.ProjectId, te?.TaskId == null || te.TaskId == Guid.Empty ? string.Empty : "/",
                    te?.TaskId, te?.CustomerId == null || te.CustomerId == Guid.Empty ? string.Empty : AuditResource.ForCustomer, te?.CustomerId);

                // Each group's delete runs and its audit region takes its own outcome; only the
                // first fault among the groups is kept.
                auditRegion.Fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => {
                    using (new ProfileRegion("DeleteTimeEntries")) {
                        // Only the ids in this owner's group are passed to the delete.
                        TimeEntryServiceBl.DeleteTimeEntries(connection, entriesPerUser.Select(t => t.Id).ToList());
                    }
                });
                fault ??= auditRegion.Fault;
            }
        }

        /// <summary>
        /// Deletes each covered user's working-time entries between startDate and endDate, with one
        /// audit record per user that has entries.
        /// </summary>
        public void DeleteTimeEntriesInRange(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, Guid[] userIds) {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");

            if (fault != null) {
                return;
            }

            // The coverage fault is not checked here, and the loop runs over whatever users
            // coverage returns.
            var users = Authentication.ApplyCoverage(connection, out fault, userIds);

            // The explicit ICoreUser in foreach casts each element, so an element of another type
            // would throw InvalidCastException.
            foreach (ICoreUser user in users) {
                List<ITimeEntry> timeEntryIds = null;
                if (Thread.CurrentPrincipal is TellaLinPrincipal tellaLinPrincipal) {
                    tellaLinPrincipal.Identity = new TellaLinIdentity(user);
                }
                // A disallowed switch records the first fault and moves on to the next user.
                if (!Authentication.ValidateIdentitySwitch(connection, user, out var switchFault)) {
                    fault ??= switchFault;
                    continue;
                }
                // Only working-time rows are requested: breaks, missing days, public holidays,
                // weekdays and weekends are all switched off.
                timeEntryIds = TimeEntryServiceBl.SearchTimeEntries(connection, new TimeEntryFilterStub {
                    LogonTime = startDate,
                    LogoffTime = endDate,
                    FilteredUsers = new[] { new UserStub { Id = user.Id } },
                    FilterUsers = true,
                    ShowBreaks = false,
                    ShowMissingdays = false,
                    ShowPublicHolidays = false,
                    ShowWeekdays = false,
                    ShowWeekends = false,
                    ShowWorkingTime = true
                });

                // A user with no matching entries gets neither a delete nor an audit record.
                if (timeEntryIds?.Any() == true) {
                    var isDifferent = Authentication.PrincipalId != user.Id;
                    // The audit format values are the principal, the affected user, the entry
                    // count and the requested range.
                    using var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Delete,
                        () => timeEntryIds.Count == 1
                             ? AuditResource.TES_DeleteTimeEntryInRange
                             : AuditResource.TES_DeleteTimeEntriesInRange,
                        () => (timeEntryIds.Count == 1
                               ? AuditResource.TES_DeleteTimeEntryInRange_Hint
                               : AuditResource.TES_DeleteTimeEntriesInRange_Hint) + " " +
                              (isDifferent ? AuditResource.ForUser : string.Empty),
                        Authentication.PrincipalId,
                        user.Id,
                        timeEntryIds.Count,
                        startDate,
                        endDate);

                    // As in DeleteTimeEntries, a fault from an earlier user does not stop the
                    // deletion for the following users; the first fault is kept.
                    auditRegion.Fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => {
                        using (new ProfileRegion("DeleteTimeEntries")) {
                            // Deletes the ids of the entries found for this user.
                            TimeEntryServiceBl.DeleteTimeEntries(connection, timeEntryIds.Select(t => t.Id).ToList());
                        }
                    });
                    fault ??= auditRegion.Fault;
                }
            }
        }

        /// <summary>
        /// Deletes the current identity's working-time entries whose logon date matches one of the
        /// given dates.
        /// </summary>
        public void DeleteTimeEntriesAtDates(out TpFault fault, TpAuthentication authentication, DateTime[] dates) {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");

            if (fault != null) {
                return;
            }

            // A null or empty dates array returns with no fault and deletes nothing.
            if (dates == null || dates.Length == 0) {
                return;
            }

            // Coverage is applied to the current identity only. Its result is ignored, and just
            // the fault matters.
            Authentication.ApplyCoverage(connection, out fault, new[] { Authentication.IdentityId });

            if (fault != null) {
                return;
            }

            if (!Authentication.ValidateIdentitySwitch(connection, out fault)) {
                return;
            }

            // One query covers the whole span from the earliest to the latest date. For days 1 and
            // 3, entries on day 2 are fetched too and dropped below.
            var timeEntryIds =  TimeEntryServiceBl.SearchTimeEntries(connection, new TimeEntryFilterStub {
                LogonTime = dates.Min(),
                LogoffTime = dates.Max(),
                FilteredUsers = new[] { new UserStub { Id = Authentication.IdentityId } },
                FilterUsers = true,
                ShowBreaks = false,
                ShowMissingdays = false,
                ShowPublicHolidays = false,
                ShowWeekdays = false,
                ShowWeekends = false,
                ShowWorkingTime = true
            });
            // The comparison is exact DateTime equality, so a date carrying a time of day matches
            // only a LogonDate with the same value.
            var selectedTimeEntries = timeEntryIds.Where(d => dates.Any(x => d.LogonDate == x)).ToList();

            if (selectedTimeEntries?.Any() == true) {
                var isDifferent = Authentication.PrincipalId != Authentication.IdentityId;
                // The audit takes the first and last dates in array order, not the minimum and
                // maximum used for the search.
                using var auditRegion = new AuditRegion(connection, authentication.Origin, AuditType.Delete,
                    () => selectedTimeEntries.Count == 1
                         ? AuditResource.TES_DeleteTimeEntryAtDate
                         : AuditResource.TES_DeleteTimeEntriesAtDate,
                    () => (selectedTimeEntries.Count == 1
                           ? AuditResource.TES_DeleteTimeEntryAtDate_Hint
                           : AuditResource.TES_DeleteTimeEntriesAtDate_Hint) + " " +
                          (isDifferent ? AuditResource.ForUser : string.Empty),
                    Authentication.PrincipalId,
                    Authentication.IdentityId,
                    selectedTimeEntries.Count,
                    dates.FirstOrDefault(),
                    dates.LastOrDefault());

                // The delete runs only while fault is still null. Its result then becomes both the
                // method's fault and the audit region's outcome.
                auditRegion.Fault = fault ??= ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () => {
                    using (new ProfileRegion("DeleteTimeEntries")) {
                        // Only the entries that survived the date match are deleted.
                        TimeEntryServiceBl.DeleteTimeEntries(connection, selectedTimeEntries.Select(t => t.Id).ToList());
                    }
                });
            }
        }
    }
}
