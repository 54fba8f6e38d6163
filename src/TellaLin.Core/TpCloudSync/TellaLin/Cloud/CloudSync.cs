/*
 * Wraps a WCF sync service client behind ICloudSyncService. InitBinding registers it as an IoC
 * singleton, so all callers share the one client built in the constructor. Pull and push calls map
 * the app's customer, project, task and time-entry DTOs to and from the service's own types
 * through extension methods, and turn service faults into SyncException. Bind, release and
 * register calls change the binding on the service, then refresh the passed ConnectedDeviceDto in
 * place through UpdateConnectedDeviceState. That method asks the service for binding states and
 * derives SyncState and BindingState from them. Two obsolete methods serve an email and
 * access-code protocol and report faults through an out parameter instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Registry;
using TellaLin.Cloud.Exceptions;
using TellaLin.Cloud.Mappings;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client.WCF;
using TellaLin.Enums.MobileSync;
using TpCloudSync;
using CustomerDto = TellaLin.Core.Services.CustomerService.Dto.CustomerDto;
using ProjectDto = TellaLin.Core.Services.ProjectService.Dto.ProjectDto;
using TaskDto = TellaLin.Core.Services.ProjectService.Dto.TaskDto;

namespace TellaLin.Cloud
{
    public interface ICloudSyncService
    {
        SyncedCloudDataDto PullDataFromCloud(ConnectedDeviceDto connectedDevice);
        void PushDataToCloud(List<ConnectedDeviceDto> connectedDevices, SyncedCloudDataDto data);
        ConnectedDeviceDto GetDeviceInfo(Guid trackingServerConnectionId);
        ConnectedDeviceDto GetClientInfo(Guid trackingServerConnectionId, Guid mobileClientConnectionId);
        ConnectedDeviceDto BindClientToDevice(ConnectedDeviceDto connectedDevice);
        ConnectedDeviceDto ReleaseClientFromDevice(ConnectedDeviceDto connectedDevice);
        /// <summary>
        /// These defaults apply only when the method is called through ICloudSyncService. The
        /// class's own signature has no default for culture, so direct calls on CloudSyncService
        /// must pass it.
        /// </summary>
        ConnectedDeviceDto RegisterDeviceForSync(ConnectedDeviceDto connectedDevice, string culture = null, string deviceName = "TellaLin");
        List<ConnectedDeviceDto> UpdateConnectedDeviceState(List<ConnectedDeviceDto> connectedDevices);
    }

    public class CloudSyncService : ICloudSyncService
    {
        public static void InitBinding()
        {
            // The binding happens only when Mapper.TryRegister returns true for this class's full
            // name. Otherwise the method returns without touching the kernel.
            if (!Mapper.TryRegister(typeof (CloudSyncService).FullName)) return;
            IoC.Kernel.Bind<ICloudSyncService>().To<CloudSyncService>().InSingletonScope();
        }

        public CloudSyncService()
        {
            // The client is created once here; with singleton scope every caller shares this one
            // service client. Its address is the setting CloudSyncUrl of [CoreServices] in
            // TellaLin.ini, else the cloud's own.
            var url = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "CoreServices").GetValue("CloudSyncUrl", string.Empty);
            // An empty or missing setting uses the client's parameterless constructor. Otherwise
            // the binding comes from WcfServiceProvider for that URI, and the endpoint is the same
            // URL.
            SyncService = string.IsNullOrEmpty(url) ? new TpSyncServiceClient() : new TpSyncServiceClient(WcfServiceProvider<TpSyncServiceClient>.CreateBinding(new Uri(url)), new EndpointAddress(url));
        }

        private ITpSyncService SyncService { get; }

        /// <summary>
        /// PullDataFromCloud does not treat this error code as a failure: a result carrying it
        /// yields null instead of an exception.
        /// </summary>
        const int NO_VALID_ACCESS_CODE = 1000;

        /// <summary>
        /// Needs DeviceConnectionId, which is sent together with the device's Id.
        /// PullTimeEntries2Result decides one of three outcomes: null means data and yields a DTO,
        /// error code 1000 yields null, and any other code throws SyncException with the service's
        /// reason and code.
        /// </summary>
        public SyncedCloudDataDto PullDataFromCloud(ConnectedDeviceDto connectedDevice)
        {
            if (!connectedDevice.DeviceConnectionId.HasValue)
            {
                throw new ArgumentException("Device Connection Id is NULL", nameof(connectedDevice));
            }

            var request = new PullTimeEntries2Request(connectedDevice.Id, connectedDevice.DeviceConnectionId.Value);
            var res = SyncService.PullTimeEntries2(request);

            if (res.PullTimeEntries2Result != null &&
                res.PullTimeEntries2Result.ErrorCode != NO_VALID_ACCESS_CODE)
            {
                throw new SyncException(res.PullTimeEntries2Result.Reason,
                    res.PullTimeEntries2Result.ErrorCode);
            }

            // Each list absent from the response becomes an empty list, so a successful pull never
            // returns null collections.
            return res.PullTimeEntries2Result == null
                ? new SyncedCloudDataDto
                {
                    Customers = res.referencedCustomers?.Select(c => c.ToCustomerDto()).ToList() ?? new List<CustomerDto>(),
                    TimeEntries = res.timeEntries?.Select(t => t.ToTimeEntrySaveDto()).ToList() ?? new List<TimeEntrySaveDto>(),
                    Projects = res.referencedProjects?.Select(p => p.ToProjectDto()).ToList() ?? new List<ProjectDto>(),
                    Tasks = res.referencedCommonTasks?.Select(t => t.ToTaskDto()).ToList() ?? new List<TaskDto>()
                }
                : null;
        }

        /// <summary>
        /// Sends the data to the Id of every listed device in one request. A null device list
        /// returns at once, and activeTimeEntry is always sent as null.
        /// </summary>
        public void PushDataToCloud(List<ConnectedDeviceDto> connectedDevices, SyncedCloudDataDto data)
        {
            if (connectedDevices == null) return;
            var deviceUids = connectedDevices.Select(cd => cd.Id).ToList();

            var request = new PushTimeEntries2Request()
            {
                deviceConnectionUids = deviceUids,
                activeTimeEntry = null,
                timeEntries = data.TimeEntries?
                    .Select(t => t.ToTimeEntryDto())
                    .ToList() ?? new List<TpCloudSync.TimeEntryDto>(),
                referencedCustomers = data.Customers?
                    .Select(c => c.ToCustomerDto())
                    .ToList() ?? new List<TpCloudSync.CustomerDto>(),
                referencedProjects = data.Projects?
                    .Select(p => p.ToProjectDto())
                    .ToList() ?? new List<TpCloudSync.ProjectDto>(),
                referencedCommonTasks = data.Tasks?
                    .Select(t => t.ToTaskDto())
                    .ToList() ?? new List<TpCloudSync.TaskDto>()
            };

            // When all four mapped lists are empty, no call is made. For example, data whose lists
            // are all null ends here without a round trip.
            if (!request.timeEntries.Any() &&
                !request.referencedCustomers.Any() &&
                !request.referencedProjects.Any() &&
                !request.referencedCommonTasks.Any())
            {
                return;
            }

            var response = SyncService.PushTimeEntries2(request);

            // A fault in the push response becomes a SyncException carrying its reason and error
            // code.
            if (response.fault != null)
            {
                throw new SyncException(response.fault.Reason,
                    response.fault.ErrorCode);
            }
        }

        /// <summary>
        /// Binds on the service using the device's Id, the profile's SaveAsName and
        /// DeviceConnectionId, in that order. On success the same object is refreshed in place and
        /// returned. A fault throws before any refresh happens.
        /// </summary>
        public ConnectedDeviceDto BindClientToDevice(ConnectedDeviceDto connectedDevice)
        {
            if (!connectedDevice.DeviceConnectionId.HasValue)
            {
                throw new ArgumentException("Device Connection Id is NULL", nameof(connectedDevice));
            }

            var fault = SyncService.BindClientToDevice(connectedDevice.Id, connectedDevice.UserProfile.SaveAsName,
                connectedDevice.DeviceConnectionId.Value);

            if (fault != null)
            {
                throw new SyncException(fault.Reason, fault.ErrorCode);
            }

            // The refresh makes its own GetBindingState call, which can also throw SyncException.
            // Its filtered list is discarded; only the change to connectedDevice matters here.
            UpdateConnectedDeviceBindingState(connectedDevice);

            return connectedDevice;
        }

        /// <summary>
        /// Releases the binding in both directions: first with Id as the first argument and
        /// DeviceConnectionId second, then with the two swapped. A fault from the first call
        /// throws, so the second call and the state refresh are skipped.
        /// </summary>
        public ConnectedDeviceDto ReleaseClientFromDevice(ConnectedDeviceDto connectedDevice)
        {
            if (!connectedDevice.DeviceConnectionId.HasValue)
            {
                throw new ArgumentException("Device Connection Id is NULL", nameof(connectedDevice));
            }

            // First, try normal logout.
            var fault = SyncService.ReleaseClientFromDevice(connectedDevice.Id, connectedDevice.DeviceConnectionId.Value);

            if (fault != null)
            {
                throw new SyncException(fault.Reason, fault.ErrorCode);
            }

            // Second, try reverse logout.
            fault = SyncService.ReleaseClientFromDevice(connectedDevice.DeviceConnectionId.Value, connectedDevice.Id);

            if (fault != null)
            {
                throw new SyncException(fault.Reason, fault.ErrorCode);
            }

            UpdateConnectedDeviceBindingState(connectedDevice);

            return connectedDevice;
        }
            
        /// <summary>
        /// Queries binding state with only the device connection id set and maps the first returned
        /// entry. An empty response gives null, and Guid.Empty is rejected before any call.
        /// </summary>
        public ConnectedDeviceDto GetDeviceInfo(Guid deviceConnectionId)
        {
            if (deviceConnectionId == Guid.Empty)
            {
                throw new ArgumentException("Device Connection Id is NULL", nameof(deviceConnectionId));
            }

            var request = new GetBindingStateRequest(new List<BindingRequestDto>
            {
                new BindingRequestDto
                {
                    DeviceConnectionUid = deviceConnectionId
                }
            });

            var response = SyncService.GetBindingState(request);

            var fault = response.GetBindingStateResult;
            if (fault != null)
            {
                throw new SyncException(fault.Reason, fault.ErrorCode);
            }
            
            var serverInfo = response.response.FirstOrDefault();

            if (serverInfo == null) return null;

            // Id takes the entry's client connection id, or Guid.Empty when the service reports
            // none, so an unbound device still yields a DTO, with an empty Id.
            return new ConnectedDeviceDto
            {
                DeviceConnectionId = deviceConnectionId,
                DeviceName = serverInfo.DeviceName,
                DeviceUser = serverInfo.UserName,
                Id = serverInfo.ClientConnectionUid ?? Guid.Empty,
                SyncMail = serverInfo.SyncedMail,
                BindingState = serverInfo.BindingState,
            };
        }

        /// <summary>
        /// Sends both ids in one request. Unlike GetDeviceInfo, it picks the entry whose
        /// ClientConnectionUid equals clientConnectionId rather than the first one. No match gives
        /// null.
        /// </summary>
        public ConnectedDeviceDto GetClientInfo(Guid deviceConnectionId, Guid clientConnectionId)
        {
            if (deviceConnectionId == Guid.Empty)
            {
                throw new ArgumentException("Device Connection Id is NULL", nameof(deviceConnectionId));
            }
            if (clientConnectionId == Guid.Empty)
            {
                throw new ArgumentException("Client Connection Id is NULL", nameof(clientConnectionId));
            }

            var request = new GetBindingStateRequest(new List<BindingRequestDto>
            {
                new BindingRequestDto
                {
                    ClientConnectionUid = clientConnectionId
                ,

                    DeviceConnectionUid = deviceConnectionId
                }
            });

            var response = SyncService.GetBindingState(request);

            var fault = response.GetBindingStateResult;
            if (fault != null)
            {
                throw new SyncException(fault.Reason, fault.ErrorCode);
            }

            var serverInfo = response.response.FirstOrDefault(c => c.ClientConnectionUid == clientConnectionId);

            if (serverInfo == null) return null;

            // DeviceConnectionId is copied from the matched entry rather than from the argument.
            return new ConnectedDeviceDto
            {
                Id = serverInfo.ClientConnectionUid ?? Guid.Empty,
                DeviceConnectionId = serverInfo.DeviceConnectionUid,
                DeviceName = serverInfo.DeviceName,
                DeviceUser = serverInfo.UserName,
                SyncMail = serverInfo.SyncedMail,
                BindingState = serverInfo.BindingState,
            };
        }

        /// <summary>
        /// Needs a non-empty UserProfile.Email; a null UserProfile fails the same check. Registers
        /// the device's Id under deviceName with culture, email and SaveAsName, then refreshes the
        /// object in place as BindClientToDevice does.
        /// </summary>
        public ConnectedDeviceDto RegisterDeviceForSync(ConnectedDeviceDto connectedDevice, string culture,
            string deviceName = "TellaLin")
        {
            if (string.IsNullOrEmpty(connectedDevice.UserProfile?.Email))
            {
                throw new ArgumentException("Email address is mandatory for syncing");
            }
            var fault = SyncService.RegisterDeviceConnection(
                connectedDevice.Id,
                deviceName,
                culture,
                connectedDevice.UserProfile.Email,
                connectedDevice.UserProfile.SaveAsName);

            if (fault != null)
            {
                throw new SyncException(fault.Reason, fault.ErrorCode);
            }

            UpdateConnectedDeviceBindingState(connectedDevice);

            return connectedDevice;
        }

        /// <summary>
        /// Queries binding state for every device in one request and sets SyncState and
        /// BindingState on each passed object. Each request entry pairs the device's Id, as client
        /// id, with its DeviceConnectionId. Null or empty input is returned as given, without a
        /// call.
        /// </summary>
        public List<ConnectedDeviceDto> UpdateConnectedDeviceState(List<ConnectedDeviceDto> connectedDevices)
        {
            if (connectedDevices == null || !connectedDevices.Any())
            {
                return connectedDevices;
            }

            var request = new GetBindingStateRequest(connectedDevices.Select(c => new BindingRequestDto
            {
                ClientConnectionUid = c.Id,
                DeviceConnectionUid = c.DeviceConnectionId
            }).ToList());

            var response = SyncService.GetBindingState(request);

            var fault = response.GetBindingStateResult;
            if (fault != null)
            {
                throw new SyncException(fault.Reason, fault.ErrorCode);
            }

            var responses = response.response;

            foreach (var connectedDevice in connectedDevices)
            {
                // cb is an entry listing this device's Id on the device side; sb is one listing it
                // on the client side. For example, for Id A, the entries {device A, client B} and
                // {client A, device B} match on B, so the first branch sets SYNCED and LOGGED_IN.
                var cb = responses.FirstOrDefault(r => r.DeviceConnectionUid == connectedDevice.Id);
                var sb = responses.FirstOrDefault(r => r.ClientConnectionUid == connectedDevice.Id);

                if (cb != null && sb != null && cb.ClientConnectionUid == sb.DeviceConnectionUid)
                {
                    // When both entries exist but cb has no client id, the match also needs sb's
                    // device id to be null. The result is then NONE with REQUEST_TRANSMITTED,
                    // which the final filter drops.
                    connectedDevice.SyncState = cb.ClientConnectionUid != null ? SyncState.SYNCED : SyncState.NONE;
                    connectedDevice.BindingState = cb.ClientConnectionUid != null
                        ? BindingState.LOGGED_IN
                        : BindingState.REQUEST_TRANSMITTED;
                }
                else if (cb != null && cb.BindingState != BindingState.LOGGED_OUT)
                {
                    // MobileClient is connected to us.
                    connectedDevice.SyncState = SyncState.EXPORT;
                    connectedDevice.BindingState = BindingState.REQUEST_TRANSMITTED;
                }
                else if (sb != null && sb.BindingState != BindingState.LOGGED_OUT)
                {
                    // TrackingServer is connected to us.
                    connectedDevice.SyncState = SyncState.IMPORT;
                    connectedDevice.BindingState = BindingState.REQUEST_TRANSMITTED;
                }
                else
                {
                    // Reached when there is no usable entry or only LOGGED_OUT ones: the device is
                    // marked unsynced and logged out.
                    connectedDevice.SyncState = SyncState.NONE;
                    connectedDevice.BindingState = BindingState.LOGGED_OUT;
                }
            }

            // Devices left at NONE are dropped from the returned list. Every input object has
            // already been updated, so a caller keeping the original list sees all the new states.
            return connectedDevices.Where(cd => cd.SyncState != SyncState.NONE).ToList();
        }

        /// <summary>
        /// Reuses the batch update for one device. Callers rely on the in-place change, not on the
        /// returned list.
        /// </summary>
        private void UpdateConnectedDeviceBindingState(ConnectedDeviceDto connectedDevice)
        {
            UpdateConnectedDeviceState(new List<ConnectedDeviceDto> {connectedDevice});
        }

        #region Legacy Methods

        /// <summary>
        /// Legacy push keyed by email. Non-empty time entries go out with their referenced data
        /// through PushTimeEntries; otherwise only customers, projects and tasks go through
        /// PushStaticData. Faults come back through the out parameter, with a null return instead
        /// of an exception.
        /// </summary>
        [Obsolete("LEGACY")]
        public SyncTicketDto PushDataToLegacyCloud(string sender, string email, SyncedCloudDataDto data, out TpFault fault)
        {
            // An empty string is rejected here too, even though the exception type is
            // ArgumentNullException.
            if (string.IsNullOrEmpty(email))
            {
                throw new ArgumentNullException(nameof(email));
            }

            if (data.TimeEntries != null && data.TimeEntries.Any())
            {
                // Both legacy requests carry the current thread's UI culture name and the fixed
                // client name TellaLin.
                var request = new PushTimeEntriesRequest()
                {
                    culture = Thread.CurrentThread.CurrentUICulture.Name,
                    client = "TellaLin",
                    emailAdress = email,
                    timeEntries = data.TimeEntries
                        .Select(t => t.ToTimeEntryDto())
                        .ToList(),
                    referencedCustomers = data.Customers?
                                              .Select(c => c.ToCustomerDto())
                                              .ToList() ?? new List<TpCloudSync.CustomerDto>(),
                    referencedProjects = data.Projects?
                                             .Select(p => p.ToProjectDto())
                                             .ToList() ?? new List<TpCloudSync.ProjectDto>(),
                    referencedCommonTasks = data.Tasks?
                                                .Select(t => t.ToTaskDto())
                                                .ToList() ?? new List<TpCloudSync.TaskDto>(),
                    sender = sender
                };

                var response = SyncService.PushTimeEntries(request);

                if (response.fault != null)
                {
                    fault = new TpFault(response.fault.ErrorCode, response.fault.Reason);
                    return null;
                }

                fault = null;
                return response.PushTimeEntriesResult;
            }
            else
            {
                var request = new PushStaticDataRequest()
                {
                    culture = Thread.CurrentThread.CurrentUICulture.Name,
                    client = "TellaLin",
                    emailAdress = email,
                    customers = data.Customers?
                                    .Select(c => c.ToCustomerDto())
                                    .ToList() ?? new List<TpCloudSync.CustomerDto>(),
                    projects = data.Projects?
                                   .Select(p => p.ToProjectDto())
                                   .ToList() ?? new List<TpCloudSync.ProjectDto>(),
                    commonTasks = data.Tasks?
                                      .Select(t => t.ToTaskDto())
                                      .ToList() ?? new List<TpCloudSync.TaskDto>(),
                    sender = sender
                };

                var response = SyncService.PushStaticData(request);

                if (response.fault != null)
                {
                    fault = new TpFault(response.fault.ErrorCode, response.fault.Reason);
                    return null;
                }

                fault = null;
                return response.PushStaticDataResult;
            }
        }

        /// <summary>
        /// Tries a time-entry pull for the access code first. A non-null result there is not
        /// reported; it leads to a static-data pull instead, and only that pull's fault reaches the
        /// out parameter.
        /// </summary>
        [Obsolete("LEGACY")]
        public SyncedCloudDataDto PullDataFromLegacyCloud(string email, string accessCode, out TpFault fault)
        {
            var request = new PullTimeEntriesRequest(accessCode, email);

            var response = SyncService.PullTimeEntries(request);
            if (response.PullTimeEntriesResult == null)
            {
                // We have TimeEntries.

                var syncedCloudData = new SyncedCloudDataDto
                {
                    Customers = response.referencedCustomers?.Select(c => c.ToCustomerDto()).ToList() ?? new List<CustomerDto>(),
                    TimeEntries = response.timeEntries?.Select(t => t.ToTimeEntrySaveDto()).ToList() ?? new List<TimeEntrySaveDto>(),
                    Projects = response.referencedProjects?.Select(p => p.ToProjectDto()).ToList() ?? new List<ProjectDto>(),
                    Tasks = response.referencedCommonTasks?.Select(t => t.ToTaskDto()).ToList() ?? new List<TaskDto>()
                };

                // The access code is marked processed only after mapping has finished, so an
                // exception while mapping leaves it unmarked.
                SyncService.MarkAsProcessed(accessCode);

                fault = null;
                return syncedCloudData;
            }
            else
            {
                // We have RefTabs.
                var request2 = new PullStaticDataRequest(accessCode, email);

                var response2 = SyncService.PullStaticData(request2);
                if (response2.PullStaticDataResult == null)
                {
                    // Static data carries no time entries, so that list is set empty, keeping
                    // every collection non-null as in the other pull paths.
                    var syncedCloudData = new SyncedCloudDataDto
                    {
                        Customers = response2.customers?.Select(c => c.ToCustomerDto()).ToList() ?? new List<CustomerDto>(),
                        Projects = response2.projects?.Select(p => p.ToProjectDto()).ToList() ?? new List<ProjectDto>(),
                        Tasks = response2.commonTasks?.Select(t => t.ToTaskDto()).ToList() ?? new List<TaskDto>(),
                        TimeEntries = new List<TimeEntrySaveDto>()
                    };

                    SyncService.MarkAsProcessed(accessCode);

                    fault = null;
                    return syncedCloudData;
                }

                fault = new TpFault(response2.PullStaticDataResult.ErrorCode, response2.PullStaticDataResult.Reason);
                return null;
            }
        }

        #endregion
    }
}
