/*
 * Request-reply WCF contract for synchronisation. It lists the user profiles and connected devices
 * usable for sync, pulls and syncs the devices of one user profile, binds a client to a device or
 * releases it, and reads device and client information. It also hands out time entries with their
 * projects, tasks and customers, applies incoming static data and time entries, and records the
 * last sync date. Failures come back through the leading out TpFault, which, like every out
 * parameter, travels in the reply message.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.SyncService
{
    [ServiceContract]
    public interface ITpSyncService
    {
        [OperationContract]
        List<SyncUserProfileDto> GetUseableSyncUserProfiles(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        List<ConnectedDeviceDto> GetUseableConnectedDevicesForSync(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void PullAndSyncConnectedDevices(out TpFault fault, TpAuthentication authentication, Guid userProfileId);

        [OperationContract]
        void BindClientToDevice(out TpFault fault, TpAuthentication authentication, ConnectedDeviceDto connectedDevice);

        [OperationContract]
        void ReleaseClientFromDevice(out TpFault fault, TpAuthentication authentication, ConnectedDeviceDto connectedDevice);

        [OperationContract]
        ConnectedDeviceDto GetDeviceInfo(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId);

        [OperationContract]
        ConnectedDeviceDto GetClientInfo(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId, Guid clientConnectionId);

        /// <summary>
        /// All four result sets come back as out parameters in a single reply, and the method
        /// itself returns nothing; lastSyncTime may be null.
        /// </summary>
        [OperationContract]
        void SearchTimeEntriesForSynchronisation(out TpFault fault, TpAuthentication authentication, DateTime? lastSyncTime, out IEnumerable<TimeEntryDto> timeEntries, out IEnumerable<ProjectDto> projects, out IEnumerable<TaskDto> commonTasks, out IEnumerable<CustomerDto> customers);

        [OperationContract]
        IEnumerable<ProjectDto> SearchProjectsForSynchronisation(out TpFault fault, TpAuthentication authentication);

        /// <summary>
        /// Here syncDate comes before authentication, unlike the parameter order of the other
        /// operations in this contract.
        /// </summary>
        [OperationContract]
        void UpdateLastSyncDate(out TpFault fault, DateTime? syncDate, TpAuthentication authentication);

        [OperationContract]
        void ApplyStaticData(out TpFault fault, TpAuthentication authentication, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks, IEnumerable<CustomerDto> customers);

        /// <summary>
        /// Unlike the one-way ApplyTimeEntries of ITpSyncAsyncService, this one also carries
        /// customers and waits for a reply that holds the fault.
        /// </summary>
        [OperationContract]
        void ApplyTimeEntries(out TpFault fault, TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks, IEnumerable<CustomerDto> customers);

        /// <summary>
        /// Takes no authentication, so it can be called without a session.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
