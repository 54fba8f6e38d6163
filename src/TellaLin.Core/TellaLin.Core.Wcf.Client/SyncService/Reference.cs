/*
 * Client-side proxy for a WCF sync service, laid out like the summary client: the interface
 * declares the wire operations, and TpSyncServiceClient forwards each to the channel ClientBase
 * builds from the given binding and address. Each operation reports problems through a TpFault,
 * either as an out parameter beside the result or, where MessageParameter names the return value
 * fault, as the return value itself. Every operation except ApplyTimeEntries and
 * SearchTimeEntriesForSynchronisation also has a Begin/End pair. The client implements those pairs
 * with a private delegate's BeginInvoke and EndInvoke, so an End call needs the IAsyncResult from
 * its own Begin call.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.SyncService
{
    /// <summary>
    /// The known types let the serializer recognise these concrete types when they appear where
    /// another declared type is expected. Inheriting ICommunicationObject exposes Open, Close and
    /// Abort through the interface.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ITpSyncService : ICommunicationObject
    {
        /// <summary>
        /// Sends the time entries together with projects, common tasks and customers in one
        /// message. The fault is the return value, named fault in the reply, and there is no
        /// Begin/End pair for this operation.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault ApplyTimeEntries(TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks, IEnumerable<CustomerDto> customers);
        /// <summary>
        /// BindClientToDevice and ReleaseClientFromDevice take the same ConnectedDeviceDto argument
        /// and return only a fault.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault BindClientToDevice(TpAuthentication authentication, ConnectedDeviceDto connectedDevice);
        /// <summary>
        /// Implemented locally by the client rather than sent over the wire. The End method takes
        /// only the IAsyncResult because the fault is the delegate's return value.
        /// </summary>
        IAsyncResult BeginBindClientToDevice(TpAuthentication authentication, ConnectedDeviceDto connectedDevice, AsyncCallback callback, object asyncState = null);
        TpFault EndBindClientToDevice(IAsyncResult result);
        /// <summary>
        /// deviceConnectionId and clientConnectionId are both Guids, so passing them in the wrong
        /// order still compiles; only their position tells them apart.
        /// </summary>
        [OperationContract]
        ConnectedDeviceDto GetClientInfo(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId, Guid clientConnectionId);
        IAsyncResult BeginGetClientInfo(TpAuthentication authentication, Guid deviceConnectionId, Guid clientConnectionId, AsyncCallback callback, object asyncState = null);
        ConnectedDeviceDto EndGetClientInfo(out TpFault fault, IAsyncResult result);
        [OperationContract]
        ConnectedDeviceDto GetDeviceInfo(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId);
        IAsyncResult BeginGetDeviceInfo(TpAuthentication authentication, Guid deviceConnectionId, AsyncCallback callback, object asyncState = null);
        ConnectedDeviceDto EndGetDeviceInfo(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<ConnectedDeviceDto> GetUseableConnectedDevicesForSync(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginGetUseableConnectedDevicesForSync(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<ConnectedDeviceDto> EndGetUseableConnectedDevicesForSync(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<SyncUserProfileDto> GetUseableSyncUserProfiles(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginGetUseableSyncUserProfiles(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<SyncUserProfileDto> EndGetUseableSyncUserProfiles(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Returns only a fault, so any data the pull produces does not come back to this caller
        /// through this call.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault PullAndSyncConnectedDevices(TpAuthentication authentication, Guid userProfileId);
        IAsyncResult BeginPullAndSyncConnectedDevices(TpAuthentication authentication, Guid userProfileId, AsyncCallback callback, object asyncState = null);
        TpFault EndPullAndSyncConnectedDevices(IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault ReleaseClientFromDevice(TpAuthentication authentication, ConnectedDeviceDto connectedDevice);
        IAsyncResult BeginReleaseClientFromDevice(TpAuthentication authentication, ConnectedDeviceDto connectedDevice, AsyncCallback callback, object asyncState = null);
        TpFault EndReleaseClientFromDevice(IAsyncResult result);
        /// <summary>
        /// Sanity is the only operation here without an authentication argument.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The only operation with several out parameters: the reply carries the fault as its
        /// return element plus four collections, each deserialized into its out argument. It has no
        /// Begin/End pair. A null lastSyncTime is sent as an absent value.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SearchTimeEntriesForSynchronisation(TpAuthentication authentication, DateTime? lastSyncTime, out IEnumerable<TimeEntryDto> timeEntries, out IEnumerable<ProjectDto> projects, out IEnumerable<TaskDto> commonTasks, out IEnumerable<CustomerDto> customers);
    }

    /// <summary>
    /// ClientBase supplies Channel; every method here forwards to it unchanged, so all behaviour
    /// comes from the binding and the remote service.
    /// </summary>
    public class TpSyncServiceClient : ClientBase<ITpSyncService>, ITpSyncService
    {
        public TpSyncServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// IEnumerable arguments are enumerated when the request is serialized, so a lazy query
        /// passed here runs at that point.
        /// </summary>
        public TpFault ApplyTimeEntries(TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks, IEnumerable<CustomerDto> customers) => Channel.ApplyTimeEntries(authentication, timeEntries, projects, commonTasks, customers);
        public TpFault BindClientToDevice(TpAuthentication authentication, ConnectedDeviceDto connectedDevice) => Channel.BindClientToDevice(authentication, connectedDevice);
        /// <summary>
        /// Private delegate matching the operation. Its generated EndInvoke returns the TpFault,
        /// which is why EndBindClientToDevice needs no out parameter.
        /// </summary>
        private delegate TpFault BindClientToDeviceCall(TpAuthentication authentication, ConnectedDeviceDto connectedDevice);
        /// <summary>
        /// BeginInvoke queues the synchronous channel call on a thread pool thread and returns at
        /// once. The callback fires on completion, and asyncState becomes AsyncState.
        /// </summary>
        public IAsyncResult BeginBindClientToDevice(TpAuthentication authentication, ConnectedDeviceDto connectedDevice, AsyncCallback callback, object asyncState = null) => new BindClientToDeviceCall(Channel.BindClientToDevice).BeginInvoke(authentication, connectedDevice, callback, asyncState);
        /// <summary>
        /// Recovers the delegate created in Begin from the Remoting AsyncResult and calls
        /// EndInvoke, which waits for the call and rethrows any exception it raised. A result
        /// obtained from another Begin method fails the cast.
        /// </summary>
        public TpFault EndBindClientToDevice(IAsyncResult result) => ((BindClientToDeviceCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public ConnectedDeviceDto GetClientInfo(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId, Guid clientConnectionId) => Channel.GetClientInfo(out fault, authentication, deviceConnectionId, clientConnectionId);
        private delegate ConnectedDeviceDto GetClientInfoCall(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId, Guid clientConnectionId);
        /// <summary>
        /// The out _ discard only satisfies the generated BeginInvoke signature; the fault is
        /// filled in later by EndGetClientInfo.
        /// </summary>
        public IAsyncResult BeginGetClientInfo(TpAuthentication authentication, Guid deviceConnectionId, Guid clientConnectionId, AsyncCallback callback, object asyncState = null) => new GetClientInfoCall(Channel.GetClientInfo).BeginInvoke(out _, authentication, deviceConnectionId, clientConnectionId, callback, asyncState);
        /// <summary>
        /// EndInvoke assigns the fault from the completed call and returns the device info. Calling
        /// it a second time on the same result throws.
        /// </summary>
        public ConnectedDeviceDto EndGetClientInfo(out TpFault fault, IAsyncResult result) => ((GetClientInfoCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public ConnectedDeviceDto GetDeviceInfo(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId) => Channel.GetDeviceInfo(out fault, authentication, deviceConnectionId);
        private delegate ConnectedDeviceDto GetDeviceInfoCall(out TpFault fault, TpAuthentication authentication, Guid deviceConnectionId);
        public IAsyncResult BeginGetDeviceInfo(TpAuthentication authentication, Guid deviceConnectionId, AsyncCallback callback, object asyncState = null) => new GetDeviceInfoCall(Channel.GetDeviceInfo).BeginInvoke(out _, authentication, deviceConnectionId, callback, asyncState);
        public ConnectedDeviceDto EndGetDeviceInfo(out TpFault fault, IAsyncResult result) => ((GetDeviceInfoCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<ConnectedDeviceDto> GetUseableConnectedDevicesForSync(out TpFault fault, TpAuthentication authentication) => Channel.GetUseableConnectedDevicesForSync(out fault, authentication);
        private delegate List<ConnectedDeviceDto> GetUseableConnectedDevicesForSyncCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginGetUseableConnectedDevicesForSync(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetUseableConnectedDevicesForSyncCall(Channel.GetUseableConnectedDevicesForSync).BeginInvoke(out _, authentication, callback, asyncState);
        public List<ConnectedDeviceDto> EndGetUseableConnectedDevicesForSync(out TpFault fault, IAsyncResult result) => ((GetUseableConnectedDevicesForSyncCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<SyncUserProfileDto> GetUseableSyncUserProfiles(out TpFault fault, TpAuthentication authentication) => Channel.GetUseableSyncUserProfiles(out fault, authentication);
        private delegate List<SyncUserProfileDto> GetUseableSyncUserProfilesCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginGetUseableSyncUserProfiles(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetUseableSyncUserProfilesCall(Channel.GetUseableSyncUserProfiles).BeginInvoke(out _, authentication, callback, asyncState);
        public List<SyncUserProfileDto> EndGetUseableSyncUserProfiles(out TpFault fault, IAsyncResult result) => ((GetUseableSyncUserProfilesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault PullAndSyncConnectedDevices(TpAuthentication authentication, Guid userProfileId) => Channel.PullAndSyncConnectedDevices(authentication, userProfileId);
        private delegate TpFault PullAndSyncConnectedDevicesCall(TpAuthentication authentication, Guid userProfileId);
        /// <summary>
        /// userProfileId is captured by BeginInvoke and sent when the thread pool thread runs the
        /// channel call.
        /// </summary>
        public IAsyncResult BeginPullAndSyncConnectedDevices(TpAuthentication authentication, Guid userProfileId, AsyncCallback callback, object asyncState = null) => new PullAndSyncConnectedDevicesCall(Channel.PullAndSyncConnectedDevices).BeginInvoke(authentication, userProfileId, callback, asyncState);
        public TpFault EndPullAndSyncConnectedDevices(IAsyncResult result) => ((PullAndSyncConnectedDevicesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault ReleaseClientFromDevice(TpAuthentication authentication, ConnectedDeviceDto connectedDevice) => Channel.ReleaseClientFromDevice(authentication, connectedDevice);
        private delegate TpFault ReleaseClientFromDeviceCall(TpAuthentication authentication, ConnectedDeviceDto connectedDevice);
        public IAsyncResult BeginReleaseClientFromDevice(TpAuthentication authentication, ConnectedDeviceDto connectedDevice, AsyncCallback callback, object asyncState = null) => new ReleaseClientFromDeviceCall(Channel.ReleaseClientFromDevice).BeginInvoke(authentication, connectedDevice, callback, asyncState);
        public TpFault EndReleaseClientFromDevice(IAsyncResult result) => ((ReleaseClientFromDeviceCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// With no operation arguments, only the out discard, callback and state go to BeginInvoke.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Synchronous only. C# requires all four out arguments to be assigned; the channel call
        /// assigns them before returning, and their contents come from the reply.
        /// </summary>
        public TpFault SearchTimeEntriesForSynchronisation(TpAuthentication authentication, DateTime? lastSyncTime, out IEnumerable<TimeEntryDto> timeEntries, out IEnumerable<ProjectDto> projects, out IEnumerable<TaskDto> commonTasks, out IEnumerable<CustomerDto> customers) => Channel.SearchTimeEntriesForSynchronisation(authentication, lastSyncTime, out timeEntries, out projects, out commonTasks, out customers);
    }
}
