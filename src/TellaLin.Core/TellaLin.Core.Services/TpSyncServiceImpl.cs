/*
 * Exposes the device-sync endpoints that let devices and clients exchange time entries, projects,
 * common tasks and customers with this server. Most endpoints follow the same order:
 * Authentication.Evaluate checks a role and yields a connection, then the body runs inside
 * ServiceHelper.ExecuteSafeCall, whose returned fault replaces the evaluation's fault and whose
 * callback logs the exception. Local data access goes through the base class's service properties,
 * and cloud calls go through a cloud sync service that is resolved lazily.
 * PullAndSyncConnectedDevices ties these together: it pulls each ready device's data, applies it
 * through SyncPulledData, pushes everything modified since the user's last sync back to the
 * devices, and then stamps a new sync time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using MoreLinq;
using Ninject;
using TellaLin.Cloud;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.CustomerService.Mappings;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.SyncService;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.SyncService.Mappings;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.MobileSync;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.MobileSync;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services {

    /// <summary>
    /// With a single instance and multiple concurrency, one object serves all concurrent calls, so
    /// the cloud service field below is shared by every thread.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
    public class TpSyncServiceImpl : BaseServiceImpl, SyncService.ITpSyncService {
        #region Field-Types
        /// <summary>
        /// Set by the constructor, or filled on first use by CloudSyncServiceBl when the
        /// constructor received null.
        /// </summary>
        private ICloudSyncService cloudSyncServiceBl;
        #endregion Field-Types

        #region Constructors
        /// <summary>
        /// The parameterless constructor passes null for every dependency, so the cloud service is
        /// resolved later from the IoC kernel by CloudSyncServiceBl.
        /// </summary>
        public TpSyncServiceImpl() : this(null, null, null, null, null, null, null, null, null) { }

        /// <summary>
        /// Only the services this endpoint uses are forwarded to the base constructor, and the
        /// other base slots are null; the last two parameters are optional.
        /// </summary>
        public TpSyncServiceImpl(TellaLin.Interfaces.UserService.IUserService userService, TellaLin.Interfaces.TimeEntryService.ITimeEntryService timeEntryService, TellaLin.Interfaces.ProjectService.IProjectService projectService, TellaLin.Interfaces.CustomerService.ICustomerService customerService, TellaLin.Interfaces.SyncService.ISyncService syncService, ICloudSyncService cloudSyncService, TellaLin.Interfaces.AuditTrailService.IAuditTrailService auditTrailService, IInternalAuthentication internalAuthentication = null, ITechLogService techLogService = null)
            : base(internalAuthentication, null, null, userService, projectService, customerService, null, null, null, null, timeEntryService, null, null, null, syncService, auditTrailService, null, null, null, techLogService, null, null) {
            this.cloudSyncServiceBl = cloudSyncService;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Resolves ICloudSyncService from the IoC kernel on first access and caches it in the
        /// field, so a service that was injected is never replaced.
        /// </summary>
        private ICloudSyncService CloudSyncServiceBl => this.cloudSyncServiceBl ?? (this.cloudSyncServiceBl = IoC.Kernel.Get<ICloudSyncService>());
        #endregion Properties

        #region Web-Methods

        #region Endpoints used by Clients/Devices for Sync

        /// <summary>
        /// Returns the sync profiles visible to the caller, with each profile's connected-device
        /// ids filled in. It returns null whenever fault is set.
        /// </summary>
        public List<SyncUserProfileDto> GetUseableSyncUserProfiles(out TpFault fault, TpAuthentication authentication) {
            // Requires the "sync@access" role; on failure the fault is passed out and nothing is
            // loaded.
            var connection = Authentication.Evaluate(authentication, out fault, "sync@access");
            if (fault != null) {
                return null;
            }

            List<SyncUserProfileDto> retVal = null;

            // An exception inside the body is handed to the logging callback, and retVal then
            // stays null.
            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("GetUseableSyncUserProfiles")) {
                    retVal = this.GetSyncUserProfileDtos(connection);
                }
            });

            return retVal;
        }

        /// <summary>
        /// Lists the connected devices of every profile the caller may sync, with their state
        /// refreshed from the cloud.
        /// </summary>
        public List<ConnectedDeviceDto> GetUseableConnectedDevicesForSync(out TpFault fault, TpAuthentication authentication) {
            var connection = Authentication.Evaluate(authentication, out fault, "sync@access");
            if (fault != null) {
                return null;
            }

            List<ConnectedDeviceDto> retVal = null;

            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("GetUseableConnectedDevicesForSync")) {
                    var profileDtos = this.GetSyncUserProfileDtos(connection);
                    // The device ids filled in by GetSyncUserProfileDtos are not used here; only
                    // the user ids are needed to query the devices again.
                    var userIds = profileDtos.Select(up => up.Id).ToList();
                    var connectedDevices = SyncServiceBl.GetConnectedDeviceByUserIds(connection, userIds);
                    // This is an inner join on UserId. A device whose user is not among the
                    // profiles is dropped, and a user with two devices yields two entries that
                    // share the same profile.
                    retVal = connectedDevices
                             .Join(profileDtos, cd => cd.UserId, up => up.Id, (cd, up) => ConnectedDeviceDtoMapping.ToConnectedDeviceDto(cd, up))
                             .ToList();

                    // The cloud state refresh is skipped when the list is empty, so an empty list
                    // is returned without a cloud call.
                    if (retVal.Any()) {
                        retVal = CloudSyncServiceBl.UpdateConnectedDeviceState(retVal);
                    }
                }
            });

            return retVal;
        }

        /// <summary>
        /// Runs a full two-way sync for one profile. It pulls from every device that has requested
        /// a sync and is properly bound, applies that data locally, pushes the changes since the
        /// last sync back to those devices, and then updates the user's last sync time.
        /// </summary>
        public void PullAndSyncConnectedDevices(out TpFault fault, TpAuthentication authentication, Guid userProfileId) {
            var connection = Authentication.Evaluate(authentication, out fault, "sync@access");
            if (fault != null) {
                return;
            }

            TpFault nestedFault;
            // Coverage checks whether the caller may act for userProfileId. An empty result means
            // no access, and that is turned into a SyncAccessRestricted fault below.
            var user = Authentication.ApplyCoverage(connection, out nestedFault, new[] { userProfileId });
            if (nestedFault != null) {
                // This throw happens before ExecuteSafeCall, so it reaches the caller as an
                // exception rather than as a fault.
                throw new Exception(nestedFault.Message);
            }

            if (!user.Any()) {
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.SyncAccessRestricted);
                return;
            }

            // The pulled entries are saved as the profile's user, as DeleteTimeEntries switches to the
            // entries' owner: the background account's timer pulls for every user.
            if (!Authentication.ValidateIdentitySwitch(connection, userProfileId, out fault)) {
                return;
            }

            // lastSyncTime is read before anything is pulled or pushed, so the change searches
            // further down use the value from before this run.
            var u = UserServiceBl.LoadUser(connection, userProfileId);
            var lastSyncTime = u.LastSyncTime;

            // Every device is paired with the same profile DTO, which is built from the loaded
            // user.
            var connectedDevices = SyncServiceBl.GetConnectedDeviceByUserIds(connection, new List<Guid> { userProfileId }).Select(cd => cd.ToConnectedDeviceDto(u.ToSyncUserProfileDto())).ToList();
            var deviceCount = connectedDevices.Count;
            // With no devices the call ends without an error, and the last sync time is not
            // touched.
            if (deviceCount == 0) {
                fault = null;
                return;
            }

            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("PullAndSyncConnectedDevice")) {
                    // isDifferent only adds the "for user" suffix to the audit description when
                    // the caller acts for someone else.
                    var isDifferent = Authentication.PrincipalId != userProfileId;
                    // The description lambda captures the variable deviceCount, so whichever value
                    // it holds when the lambda runs ends up in the text: Hint1 for one device,
                    // Hint2 otherwise.
                    using (new AuditRegion(connection, authentication.Origin, AuditType.Workflow, () => AuditResource.SS_PullAndSyncConnectedDevices, () => (deviceCount == 1 ? AuditResource.SS_PullAndSyncConnectedDevices_Hint1 : AuditResource.SS_PullAndSyncConnectedDevices_Hint2) + " " + (isDifferent ? AuditResource.ForUser : string.Empty), Authentication.PrincipalId, userProfileId)) {
                        // After refreshing state from the cloud, only devices with SyncRequested
                        // and BindingState.OK stay. Both the pull loop and the push below use this
                        // filtered list.
                        connectedDevices = CloudSyncServiceBl.UpdateConnectedDeviceState(connectedDevices).Where(cd => cd.SyncState == SyncState.SyncRequested && cd.BindingState == BindingState.OK).ToList();

                        // Recounted so the audit hints reflect the devices that are actually
                        // synced. For example, three bound devices with one requesting a sync give
                        // deviceCount 1 and the Hint1 text.
                        deviceCount = connectedDevices.Count;
                        foreach (var device in connectedDevices) {
                            // Each device's data is pulled and applied one device at a time, so an
                            // exception from one device stops the loop and skips the remaining
                            // devices, the push and the sync time update.
                            var syncedData = CloudSyncServiceBl.PullDataFromCloud(device);
                            this.SyncPulledData(device.UserProfile, syncedData, connection);
                        }
                    }

                    // The projects, tasks and customers searches receive the modified entries, so
                    // that what the entries reference can be included along with them.
                    var timeEntries = SyncServiceBl.SearchModifiedTimeEntries(connection, userProfileId, lastSyncTime);
                    var projects = SyncServiceBl.SearchModifiedProjects(connection, userProfileId, lastSyncTime, timeEntries);
                    // Only common tasks are kept, meaning tasks whose ProjectId is Guid.Empty;
                    // project tasks reach the devices through the projects.
                    var commonTasks = SyncServiceBl.SearchModifiedTasks(connection, userProfileId, lastSyncTime, timeEntries).Where(t => t.ProjectId == Guid.Empty).ToList();
                    var customers = SyncServiceBl.SearchModifiedCustomers(connection, userProfileId, lastSyncTime, timeEntries);

                    // All four lists are mapped into the same DTO shape that PullDataFromCloud
                    // returns, and the same payload goes to every device.
                    var pullData = new SyncedCloudDataDto {
                        TimeEntries = timeEntries.Select(mt => mt.ToTimeEntrySaveDto()).ToList(),
                        Projects = projects.Select(mp => mp.ToProjectDto(null)).ToList(),
                        Tasks = commonTasks.Select(mt => mt.ToTaskDto()).ToList(),
                        Customers = customers.Select(mc => mc.ToCustomerDto()).ToList()
                    };

                    CloudSyncServiceBl.PushDataToCloud(connectedDevices, pullData);

                    // The last sync time is stamped only after the push has returned without an
                    // exception, inside a second audit region with the same texts.
                    using (new AuditRegion(connection, authentication.Origin, AuditType.Workflow, () => AuditResource.SS_PullAndSyncConnectedDevices, () => (deviceCount == 1 ? AuditResource.SS_PullAndSyncConnectedDevices_Hint1 : AuditResource.SS_PullAndSyncConnectedDevices_Hint2) + " " + (isDifferent ? AuditResource.ForUser : string.Empty), Authentication.PrincipalId, userProfileId)) {
                        SyncServiceBl.UpdateLastSyncTime(connection, userProfileId);
                    }
                }
            });
        }

        /// <summary>
        /// Applies one device's pulled payload. A payload that carries a TimeEntries list goes down
        /// the time-entry path, which needs "timeEntries@download". Any other payload is treated as
        /// static data and needs "projects@download". A null payload does nothing.
        /// </summary>
        private void SyncPulledData(UserProfileDto userProfile, SyncedCloudDataDto syncedCloudData, ITellaLinConnection connection) {
            if (syncedCloudData == null) {
                return;
            }

            if (syncedCloudData.TimeEntries != null) {
                // The role is checked on the thread principal, which is independent of the
                // connection's coverage checks.
                if (!Thread.CurrentPrincipal.IsInRole("timeEntries@download")) {
                    throw new InsufficientRightsException();
                }

                // When TimeEntries is present, Tasks, Projects and Customers must also be
                // non-null, because each of them is enumerated directly.
                var tasks = syncedCloudData.Tasks.Select(t => t.ToTaskStub()).ToList();
                var projects = syncedCloudData.Projects.Select(p => p.ToProjectStub()).ToList();
                // Uploaded entries are assigned to Authentication.IdentityId, the profile's user
                // since PullAndSyncConnectedDevices switched the identity.
                var timeEntries = syncedCloudData.TimeEntries.Select(te => te.ToTimeEntry(Authentication.IdentityId)).ToList();
                var customers = syncedCloudData.Customers.Select(te => te.ToCustomer()).ToList();

                // The progress callback is empty, so no progress is reported.
                SyncServiceBl.ApplyTimeEntries(connection, userProfile.Id, timeEntries, projects, tasks, customers, (step, max) => { });
            } else {
                if (!Thread.CurrentPrincipal.IsInRole("projects@download")) {
                    throw new InsufficientRightsException();
                }

                var tasks = syncedCloudData.Tasks.Select(t => t.ToTaskStub()).ToList();
                var projects = syncedCloudData.Projects.Select(p => p.ToProjectStub()).ToList();
                var customers = syncedCloudData.Customers.Select(te => te.ToCustomer()).ToList();
                // An empty dictionary is the starting value, so when no customers arrive the key
                // remapping below finds nothing and leaves every CustomerId unchanged.
                var customerIdTranslations = new Dictionary<Guid, Guid>();

                // ApplyCustomers replaces the dictionary with its own map from incoming customer
                // ids to local ids.
                if (customers.Count > 0) {
                    SyncServiceBl.ApplyCustomers(connection, customers, out customerIdTranslations, (step, max) => { });
                }

                // With customers applied and no projects or tasks, there is nothing left to do.
                if (projects.Count <= 0 && tasks.Count <= 0) {
                    return;  // -> we are finished at this point.
                }

                // we must align the foreign keys with the local translations of customerIds...
                foreach (var p in projects.Where(p => p.CustomerId != Guid.Empty)) {
                    if (customerIdTranslations.TryGetValue(p.CustomerId, out var translated)) {
                        p.CustomerId = translated;
                    }
                }
                foreach (var p in projects.Where(p => p.CustomerId != Guid.Empty)) {
                    if (customerIdTranslations.TryGetValue(p.CustomerId, out var translated)) {
                        p.CustomerId = translated;
                    }
                }

                // Projects and tasks are applied after the customers so that their CustomerId
                // values already refer to local rows.
                SyncServiceBl.ApplyProjects(connection, projects, tasks, out var projectIdTranslations, out var taskIdTranslations, (step, max) => { });
            }
        }

        /// <summary>
        /// Binds a client to a device in the cloud, registers the device for sync, and stores the
        /// resulting connected device locally.
        /// </summary>
        public void BindClientToDevice(out TpFault fault, TpAuthentication authentication, ConnectedDeviceDto connectedDevice) {
            var connection = Authentication.Evaluate(authentication, out fault, "sync@access");
            if (fault != null) {
                return;
            }

            TpFault nestedFault;
            // connectedDevice.UserProfile is dereferenced here, before the email check, so it has
            // to be non-null when this endpoint is called.
            var user = Authentication.ApplyCoverage(connection, out nestedFault, new[] { connectedDevice.UserProfile.Id });
            if (nestedFault != null) {
                throw new Exception(nestedFault.Message);
            }

            if (!user.Any()) {
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.SyncAccessRestricted);
                return;
            }

            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                // This check runs inside the safe call, so a missing email is reported as a fault
                // rather than thrown to the caller.
                if (string.IsNullOrEmpty(connectedDevice.UserProfile?.Email)) {
                    throw new ApplicationException(SyncMessages.EmailIsMandatory);
                }

                using (new ProfileRegion("BindConnectedDevice")) {
                    // A device connection id that already exists as a local connected device is
                    // rejected as a circular reference. Without an id the check is skipped.
                    if (connectedDevice.DeviceConnectionId != null) {
                        if (SyncServiceBl.GetConnectedDevices(connection, new List<Guid> { connectedDevice.DeviceConnectionId.Value }).Any()) {
                            throw new ApplicationException(SyncMessages.CircularReferenceDetected);
                        }
                    }
                    // The binding result feeds the registration, and the registration result is
                    // what gets saved, so these three steps have to stay in this order.
                    connectedDevice = CloudSyncServiceBl.BindClientToDevice(connectedDevice);

                    // The registration passes the caller's culture and a display name that ends
                    // with the profile's SaveAsName.
                    connectedDevice = CloudSyncServiceBl.RegisterDeviceForSync(connectedDevice, authentication.Culture,
                                                                               "TellaLin Server / " + connectedDevice.UserProfile.SaveAsName);

                    SyncServiceBl.SaveConnectedDevices(connection, new List<IConnectedDevice> { connectedDevice.ToConnectedDevice() });
                }
            });
        }

        /// <summary>
        /// Releases the client in the cloud and then saves the device state the cloud returns,
        /// using the same coverage checks as binding.
        /// </summary>
        public void ReleaseClientFromDevice(out TpFault fault, TpAuthentication authentication, ConnectedDeviceDto connectedDevice) {
            var connection = Authentication.Evaluate(authentication, out fault, "sync@access");
            if (fault != null) {
                return;
            }

            TpFault nestedFault;
            var user = Authentication.ApplyCoverage(connection, out nestedFault, new[] { connectedDevice.UserProfile.Id });
            if (nestedFault != null) {
                throw new Exception(nestedFault.Message);
            }

            if (!user.Any()) {
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.SyncAccessRestricted);
                return;
            }

            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("ReleaseClientFromDevice")) {
                    // The cloud result replaces the argument, so the local record stores the state
                    // that comes back from the release.
                    connectedDevice = CloudSyncServiceBl.ReleaseClientFromDevice(connectedDevice);
                    SyncServiceBl.SaveConnectedDevices(connection, new List<IConnectedDevice> { connectedDevice.ToConnectedDevice() });
                }
            });
        }

        /// <summary>
        /// Reads device information straight from the cloud. Only the "sync@access" role is
        /// evaluated; the connection is not used and no coverage check is made.
        /// </summary>
        public ConnectedDeviceDto GetDeviceInfo(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId) {
            Authentication.Evaluate(authentication, out fault, "sync@access");
            if (fault != null) {
                return null;
            }

            ConnectedDeviceDto connectedDevice = null;

            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("GetDeviceInfo")) {
                    connectedDevice = CloudSyncServiceBl.GetDeviceInfo(deviceConnectionId);
                }
            });
            return connectedDevice;
        }

        /// <summary>
        /// Like GetDeviceInfo, but it identifies a single client of a device by both connection
        /// ids.
        /// </summary>
        public ConnectedDeviceDto GetClientInfo(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId, Guid clientConnectionId) {
            Authentication.Evaluate(authentication, out fault, "sync@access");
            if (fault != null) {
                return null;
            }

            ConnectedDeviceDto connectedClient = null;
            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("GetClientInfo")) {
                    connectedClient = CloudSyncServiceBl.GetClientInfo(deviceConnectionId, clientConnectionId);
                }
            });
            return connectedClient;
        }

        /// <summary>
        /// Collects the caller's time entries for a device upload, together with the projects,
        /// common tasks and customers they reference. It needs "timeEntries@upload"; on an
        /// authentication failure all four outputs are null.
        /// </summary>
        public void SearchTimeEntriesForSynchronisation(out TpFault fault, TpAuthentication authentication, DateTime? lastSyncTime, out IEnumerable<TimeEntryDto> timeEntries, out IEnumerable<ProjectDto> projects, out IEnumerable<TaskDto> commonTasks, out IEnumerable<CustomerDto> customers) {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@upload");
            if (fault != null) {
                timeEntries = null;
                projects = null;
                commonTasks = null;
                customers = null;
                return;
            }

            var foundEntries = new List<ITimeEntry>();
            var foundProjects = new List<IProject>();
            var foundTasks = new List<ITask>();
            var foundCustomers = new List<ICustomer>();

            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("SearchTimeEntriesForSynchronisation")) {
                    // With no last sync time, or DateTime.MinValue, the filter uses
                    // TimeFrameFiltering.Id and no time bounds. Otherwise it uses TimeLimit, from
                    // lastSyncTime up to one year after today. Rows 1 to int.MaxValue return all
                    // matches without paging.
                    var filter = lastSyncTime == null || lastSyncTime == DateTime.MinValue
                                     ? new TimeEntryFilterStub {
                                         UserId = Authentication.IdentityId,
                                         TimeFrame = TimeFrameFiltering.Id,
                                         ShowBreaks = false,
                                         ShowPublicHolidays = false,
                                         ShowWeekends = false,
                                         FirstRow = 1,
                                         LastRow = int.MaxValue
                                     }
                                     : new TimeEntryFilterStub {
                                         UserId = Authentication.IdentityId,
                                         TimeFrame = TimeFrameFiltering.TimeLimit,
                                         LogonTime = (DateTime)lastSyncTime,
                                         LogoffTime = TimeHelper.Today.AddYears(1),
                                         ShowBreaks = false,
                                         ShowPublicHolidays = false,
                                         ShowWeekends = false,
                                         FirstRow = 1,
                                         LastRow = int.MaxValue
                                     };

                    // Entries without a project are not synced.
                    foundEntries = TimeEntryServiceBl.SearchTimeEntries(connection, filter).Where(fe => fe.ProjectId != Guid.Empty).ToList();  // -> no project no sync...
                    // Each distinct project id is loaded once, so ten entries on two projects
                    // cause two LoadProject calls.
                    foundEntries.Select(fe => fe.ProjectId).Distinct().ForEach(id => foundProjects.Add(ProjectServiceBl.LoadProject(connection, id, Enums.Projects.TaskLifeCycle.None)));
                    // All common tasks are loaded and then joined to the distinct non-empty task
                    // ids of the entries, which keeps only the tasks actually referenced.
                    foundTasks = ProjectServiceBl.GetAllCommonTasks(connection).ToList().Join(foundEntries.Where(fe => fe.TaskId != Guid.Empty).Select(fe => fe.TaskId).Distinct(), ct => ct.Id, taskId => taskId, (ct, taskId) => ct).ToList();

                    // The same customer id can occur several times in this list, and it is passed
                    // to LoadCustomers as it stands.
                    var entryCustomerIds = foundEntries.Where(te => te.CustomerId != Guid.Empty).Select(te => te.CustomerId).ToList();
                    if (entryCustomerIds.Any()) {
                        foundCustomers = CustomerServiceBl.LoadCustomers(connection, entryCustomerIds);
                    }
                }
            });

            // This part runs after the safe call whatever its outcome. If the search failed, the
            // lists are empty or partly filled, and the outputs are built from whatever they hold
            // while fault carries the error.
            var customerIds = foundProjects.Where(p => p.CustomerId != Guid.Empty).Select(p => p.CustomerId).Distinct().ToList();
            var projectCustomers = CustomerServiceBl.LoadCustomers(connection, customerIds).ToDictionary(c => c.Id, c => c);

            projects = foundProjects.Select(project => {
                // Projects without a customer use Guid.Empty, which is never a key here, so
                // TryGetValue leaves customer null for them.
                projectCustomers.TryGetValue(project.CustomerId, out var customer);
                return project.ToProjectDto(customer);
            }).ToList();

            // timeEntries, commonTasks and customers are deferred LINQ queries that run when the
            // caller enumerates them, while projects is materialised at once.
            timeEntries = foundEntries.Select(te => te.ToTimeEntryDto());

            commonTasks = foundTasks.Select(t => t.ToTaskDto());

            // Customers that are referenced both by entries and by projects are merged by
            // comparing their Id property, so each one appears once.
            customers = foundCustomers.Union(projectCustomers.Values, new PropertyComparer<ICustomer>("Id")).Select(c => c.ToCustomerDto());
        }

        /// <summary>
        /// Returns the active projects the caller is authorised for, with their tasks and
        /// customers. It needs "projects@upload"; when the search yields null, the result is null
        /// even without a fault.
        /// </summary>
        public IEnumerable<ProjectDto> SearchProjectsForSynchronisation(out TpFault fault, TpAuthentication authentication) {
            var connection = Authentication.Evaluate(authentication, out fault, "projects@upload");
            if (fault != null) {
                return null;
            }

            List<ProjectDto> retVal = null;

            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("SearchProjectsForSynchronisation")) {
                    var projectSearch = new ProjectSearchStub {
                        ProjectLifeCycle = Enums.Projects.ProjectLifeCycle.Active,
                        EnrichWithTasks = true,
                    };
                    var projects = ProjectServiceBl.SearchAuthorizedProjects(connection, projectSearch, Authentication.IdentityId);
                    if (projects != null) {
                        // Inactive tasks are removed from each project's task list in place,
                        // before mapping.
                        projects.ForEach(p => p.TaskList.RemoveAll(task => task.TaskLifeCycle == Enums.Projects.TaskLifeCycle.InActive));

                        // Customers are loaded in one call for the distinct non-empty ids and then
                        // looked up by id, so projects without a customer are mapped with null.
                        var customerIds = projects.Where(p => p.CustomerId != Guid.Empty).Select(p => p.CustomerId).Distinct().ToList();
                        var customers = CustomerServiceBl.LoadCustomers(connection, customerIds).ToDictionary(c => c.Id, c => c);

                        retVal = projects.Select(project => {
                            customers.TryGetValue(project.CustomerId, out var customer);
                            return project.ToProjectDto(customer);
                        }).ToList();
                    }
                }
            });

            return retVal;
        }

        /// <summary>
        /// Stores the given sync date on the identity's user, or the current time when syncDate is
        /// null.
        /// </summary>
        public void UpdateLastSyncDate(out TpFault fault, DateTime? syncDate, TpAuthentication authentication) {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@upload");
            if (fault != null) {
                return;
            }

            fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                using (new ProfileRegion("UpdateLastSyncDate")) {
                    var user = UserServiceBl.LoadUser(connection, Authentication.IdentityId);
                    user.LastSyncTime = syncDate ?? TimeHelper.Now();
                    UserServiceBl.SaveUser(connection, user);
                }
            });
        }

        /// <summary>
        /// Applies projects, common tasks and customers sent by a device under an audit region. It
        /// needs "projects@download"; all three sequences must be non-null.
        /// </summary>
        public void ApplyStaticData(out TpFault fault, TpAuthentication authentication, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks, IEnumerable<CustomerDto> customers) {
            var connection = Authentication.Evaluate(authentication, out fault, "projects@download");
            if (fault != null) {
                return;
            }

            var isDifferent = Authentication.PrincipalId != Authentication.IdentityId;
            using (var audit = new AuditRegion(connection, authentication.Origin, AuditType.Workflow, () => AuditResource.SS_ApplyStaticData, () => AuditResource.SS_ApplyStaticData_Hint + " " + (isDifferent ? AuditResource.ForUser : string.Empty), Authentication.PrincipalId, Authentication.IdentityId)) {
                // The safe call's fault is also assigned to the audit region, so the audit entry
                // holds the outcome.
                audit.Fault = fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                    using (new ProfileRegion("ApplyStaticData")) {
                        var tasks = commonTasks.Select(te => te.ToTaskStub()).ToList();
                        var pros = projects.Select(te => te.ToProjectStub()).ToList();
                        var custs = customers.Select(te => te.ToCustomer()).ToList();
                        var customerIdTranslations = new Dictionary<Guid, Guid>();

                        // Customers are applied first, and their id translations are used to remap
                        // the projects' CustomerId before the projects are saved.
                        if (custs.Count > 0) {
                            SyncServiceBl.ApplyCustomers(connection, custs, out customerIdTranslations, (step, max) => { });
                        }

                        // This return leaves only the lambda; the audit region still closes
                        // normally.
                        if (pros.Count <= 0 && tasks.Count <= 0) {
                            return; // -> we are finished at this point.
                        }

                        // we must align the foreign keys with the local translations of customerIds...
                        foreach (var p in pros.Where(p => p.CustomerId != Guid.Empty)) {
                            if (customerIdTranslations.TryGetValue(p.CustomerId, out var translated)) {
                                p.CustomerId = translated;
                            }
                        }
                        foreach (var p in pros.Where(p => p.CustomerId != Guid.Empty)) {
                            if (customerIdTranslations.TryGetValue(p.CustomerId, out var translated)) {
                                p.CustomerId = translated;
                            }
                        }

                        SyncServiceBl.ApplyProjects(connection, pros, tasks, out var projectIdTranslations, out var taskIdTranslations, (step, max) => { });
                    }
                });
            }
        }

        /// <summary>
        /// Applies time entries sent by a device, together with the static data they reference, for
        /// the current identity. It needs "timeEntries@download"; every sequence must be non-null.
        /// </summary>
        public void ApplyTimeEntries(out TpFault fault, TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks, IEnumerable<CustomerDto> customers) {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@download");
            if (fault != null) {
                return;
            }

            var isDifferent = Authentication.PrincipalId != Authentication.IdentityId;
            using (var audit = new AuditRegion(connection, authentication.Origin, AuditType.Workflow, () => AuditResource.SS_ApplyTimeEntries, () => AuditResource.SS_ApplyTimeEntries_Hint + " " + (isDifferent ? AuditResource.ForUser : string.Empty), Authentication.PrincipalId, Authentication.IdentityId)) {
                audit.Fault = fault = ServiceHelper.ExecuteSafeCall(ex => { TechLogService.LogException(typeof(TpSyncServiceImpl), ex); }, () => {
                    using (new ProfileRegion("ApplyTimeEntries")) {
                        var tasks = commonTasks.Select(te => te.ToTaskStub()).ToList();
                        var pros = projects.Select(te => te.ToProjectStub()).ToList();
                        // Each entry is assigned to Authentication.IdentityId, so when an identity
                        // switch is active the entries belong to the switched-to user rather than
                        // to the principal.
                        var teList = timeEntries.Select(te => te.ToTimeEntry(Authentication.IdentityId)).ToList();
                        var custs = customers.Select(te => te.ToCustomer()).ToList();

                        SyncServiceBl.ApplyTimeEntries(connection, Authentication.IdentityId, teList, pros, tasks, custs, (step, max) => { });
                    }
                });
            }
        }

        /// <summary>
        /// Needs no authentication and never sets a fault; it returns the server's current time
        /// converted to UTC.
        /// </summary>
        public DateTime Sanity(out TpFault fault) {
            fault = null;
            return TimeHelper.Now().ToUniversalTime();
        }

        #endregion Endpoints used by Clients/Devices for Sync

        #region Helpers
        /// <summary>
        /// Builds the sync profiles. A caller with "core@switchIdentity" gets every covered user;
        /// anyone else gets only the connection's current user. Each profile's SyncedConnectionIds
        /// is then filled from a single device query.
        /// </summary>
        private List<SyncUserProfileDto> GetSyncUserProfileDtos(ITellaLinConnection connection) {
            List<SyncUserProfileDto> profileDtos;
            if (Thread.CurrentPrincipal.IsInRole("core@switchIdentity")) {
                profileDtos = UserServiceBl.SearchCoveredUsers(connection, new UserSearchStub()).Select(u => u.ToSyncUserProfileDto()).ToList();
            } else {
                var up = UserServiceBl.LoadUser(connection, connection.CurrentUserId).ToSyncUserProfileDto();
                profileDtos = new List<SyncUserProfileDto> { up };
            }

            // One query fetches the devices of all profiles, and the lookup groups them by user
            // id, which avoids a separate query per user.
            var connectedDevicesLookup = SyncServiceBl.GetConnectedDeviceByUserIds(connection, profileDtos.Select(r => r.Id).ToList()).ToLookup(r => r.UserId);

            foreach (SyncUserProfileDto userProfileDto in profileDtos) {
                // Users without devices get an empty list rather than null, so callers can
                // enumerate SyncedConnectionIds without a null check.
                if (connectedDevicesLookup.Contains(userProfileDto.Id)) {
                    userProfileDto.SyncedConnectionIds = connectedDevicesLookup[userProfileDto.Id].Select(c => c.Id).ToList();
                } else {
                    userProfileDto.SyncedConnectionIds = new List<Guid>();
                }
            }

            return profileDtos;
        }
        #endregion Helpers
        #endregion Web-Methods
    }
}
