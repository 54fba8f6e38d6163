/*
 * Duplex client for a sync service whose two operations are one-way: each call sends its message
 * and returns without waiting for a reply, so neither yields a result or a fault. The contract
 * names ITpSyncCallbackService as its callback contract, so the client is built on
 * DuplexClientBase and must be given an InstanceContext wrapping an object that implements that
 * callback.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.SyncService;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.SyncAsyncService
{
    [ServiceContract(CallbackContract = typeof(ITpSyncCallbackService))]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ITpSyncAsyncService : ICommunicationObject
    {
        /// <summary>
        /// A one-way call returns once the message is sent. An error raised while the service
        /// processes it is not reported back to this caller.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ApplyProjects(TpAuthentication authentication, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks);
        [OperationContract(IsOneWay = true)]
        void ApplyTimeEntries(TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks);
    }

    /// <summary>
    /// Callback contract of the sync-async service as the client sees it.
    /// </summary>
    public interface ITpSyncAsyncServiceCallback : ITpSyncCallbackService
    {
    }

    public class TpSyncAsyncServiceClient : DuplexClientBase<ITpSyncAsyncService>, ITpSyncAsyncService
    {
        public TpSyncAsyncServiceClient(InstanceContext callbackInstance, Binding binding, EndpointAddress remoteAddress) : base(callbackInstance, binding, remoteAddress)
        {
        }

        public void ApplyProjects(TpAuthentication authentication, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks) => Channel.ApplyProjects(authentication, projects, commonTasks);
        public void ApplyTimeEntries(TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks) => Channel.ApplyTimeEntries(authentication, timeEntries, projects, commonTasks);
    }
}
