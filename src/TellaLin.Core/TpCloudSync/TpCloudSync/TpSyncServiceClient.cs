namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    public class TpSyncServiceClient : System.ServiceModel.ClientBase<ITpSyncService>, ITpSyncService {
        public TpSyncServiceClient() : 
                base(TpSyncServiceClient.GetDefaultBinding(), TpSyncServiceClient.GetDefaultEndpointAddress()) {
            this.Endpoint.Name = EndpointConfiguration.BasicHttpBinding_ITpSyncService.ToString();
        }
        
        public TpSyncServiceClient(EndpointConfiguration endpointConfiguration) : 
                base(TpSyncServiceClient.GetBindingForEndpoint(endpointConfiguration), TpSyncServiceClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public TpSyncServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(TpSyncServiceClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public TpSyncServiceClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(TpSyncServiceClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public TpSyncServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public TpSyncFault MarkAsProcessed(string accessCode) {
            return base.Channel.MarkAsProcessed(accessCode);
        }
        
        public System.Threading.Tasks.Task<TpSyncFault> MarkAsProcessedAsync(string accessCode) {
            return base.Channel.MarkAsProcessedAsync(accessCode);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PushTimeEntriesResponse ITpSyncService.PushTimeEntries(PushTimeEntriesRequest request) {
            return base.Channel.PushTimeEntries(request);
        }
        
        public SyncTicketDto PushTimeEntries(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TimeEntryDto> timeEntries, System.Collections.Generic.List<ProjectDto> referencedProjects, System.Collections.Generic.List<TaskDto> referencedCommonTasks, System.Collections.Generic.List<CustomerDto> referencedCustomers, out TpSyncFault fault) {
            PushTimeEntriesRequest inValue = new PushTimeEntriesRequest();
            inValue.culture = culture;
            inValue.emailAdress = emailAdress;
            inValue.sender = sender;
            inValue.client = client;
            inValue.timeEntries = timeEntries;
            inValue.referencedProjects = referencedProjects;
            inValue.referencedCommonTasks = referencedCommonTasks;
            inValue.referencedCustomers = referencedCustomers;
            PushTimeEntriesResponse retVal = ((ITpSyncService)(this)).PushTimeEntries(inValue);
            fault = retVal.fault;
            return retVal.PushTimeEntriesResult;
        }
        
        public System.Threading.Tasks.Task<PushTimeEntriesResponse> PushTimeEntriesAsync(PushTimeEntriesRequest request) {
            return base.Channel.PushTimeEntriesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PushTimeEntries2Response ITpSyncService.PushTimeEntries2(PushTimeEntries2Request request) {
            return base.Channel.PushTimeEntries2(request);
        }
        
        public System.Collections.Generic.List<SyncTicketDto> PushTimeEntries2(System.Collections.Generic.List<System.Guid> deviceConnectionUids, ActiveTimeEntryDto activeTimeEntry, System.Collections.Generic.List<TimeEntryDto> timeEntries, System.Collections.Generic.List<ProjectDto> referencedProjects, System.Collections.Generic.List<TaskDto> referencedCommonTasks, System.Collections.Generic.List<CustomerDto> referencedCustomers, out TpSyncFault fault) {
            PushTimeEntries2Request inValue = new PushTimeEntries2Request();
            inValue.deviceConnectionUids = deviceConnectionUids;
            inValue.activeTimeEntry = activeTimeEntry;
            inValue.timeEntries = timeEntries;
            inValue.referencedProjects = referencedProjects;
            inValue.referencedCommonTasks = referencedCommonTasks;
            inValue.referencedCustomers = referencedCustomers;
            PushTimeEntries2Response retVal = ((ITpSyncService)(this)).PushTimeEntries2(inValue);
            fault = retVal.fault;
            return retVal.PushTimeEntries2Result;
        }
        
        public System.Threading.Tasks.Task<PushTimeEntries2Response> PushTimeEntries2Async(PushTimeEntries2Request request) {
            return base.Channel.PushTimeEntries2Async(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PullTimeEntriesResponse ITpSyncService.PullTimeEntries(PullTimeEntriesRequest request) {
            return base.Channel.PullTimeEntries(request);
        }
        
        public TpSyncFault PullTimeEntries(string accessCode, string emailAdress, out System.Collections.Generic.List<TimeEntryDto> timeEntries, out System.Collections.Generic.List<ProjectDto> referencedProjects, out System.Collections.Generic.List<TaskDto> referencedCommonTasks, out System.Collections.Generic.List<CustomerDto> referencedCustomers) {
            PullTimeEntriesRequest inValue = new PullTimeEntriesRequest();
            inValue.accessCode = accessCode;
            inValue.emailAdress = emailAdress;
            PullTimeEntriesResponse retVal = ((ITpSyncService)(this)).PullTimeEntries(inValue);
            timeEntries = retVal.timeEntries;
            referencedProjects = retVal.referencedProjects;
            referencedCommonTasks = retVal.referencedCommonTasks;
            referencedCustomers = retVal.referencedCustomers;
            return retVal.PullTimeEntriesResult;
        }
        
        public System.Threading.Tasks.Task<PullTimeEntriesResponse> PullTimeEntriesAsync(PullTimeEntriesRequest request) {
            return base.Channel.PullTimeEntriesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PullTimeEntries2Response ITpSyncService.PullTimeEntries2(PullTimeEntries2Request request) {
            return base.Channel.PullTimeEntries2(request);
        }
        
        public TpSyncFault PullTimeEntries2(System.Guid clientUid, System.Guid deviceConnectionUid, out ActiveTimeEntryDto activeTimeEntry, out System.Collections.Generic.List<TimeEntryDto> timeEntries, out System.Collections.Generic.List<ProjectDto> referencedProjects, out System.Collections.Generic.List<TaskDto> referencedCommonTasks, out System.Collections.Generic.List<CustomerDto> referencedCustomers) {
            PullTimeEntries2Request inValue = new PullTimeEntries2Request();
            inValue.clientUid = clientUid;
            inValue.deviceConnectionUid = deviceConnectionUid;
            PullTimeEntries2Response retVal = ((ITpSyncService)(this)).PullTimeEntries2(inValue);
            activeTimeEntry = retVal.activeTimeEntry;
            timeEntries = retVal.timeEntries;
            referencedProjects = retVal.referencedProjects;
            referencedCommonTasks = retVal.referencedCommonTasks;
            referencedCustomers = retVal.referencedCustomers;
            return retVal.PullTimeEntries2Result;
        }
        
        public System.Threading.Tasks.Task<PullTimeEntries2Response> PullTimeEntries2Async(PullTimeEntries2Request request) {
            return base.Channel.PullTimeEntries2Async(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PushProjectsResponse ITpSyncService.PushProjects(PushProjectsRequest request) {
            return base.Channel.PushProjects(request);
        }
        
        public SyncTicketDto PushProjects(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, out TpSyncFault fault) {
            PushProjectsRequest inValue = new PushProjectsRequest();
            inValue.culture = culture;
            inValue.emailAdress = emailAdress;
            inValue.sender = sender;
            inValue.client = client;
            inValue.projects = projects;
            inValue.commonTasks = commonTasks;
            PushProjectsResponse retVal = ((ITpSyncService)(this)).PushProjects(inValue);
            fault = retVal.fault;
            return retVal.PushProjectsResult;
        }
        
        public System.Threading.Tasks.Task<PushProjectsResponse> PushProjectsAsync(PushProjectsRequest request) {
            return base.Channel.PushProjectsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PullProjectsResponse ITpSyncService.PullProjects(PullProjectsRequest request) {
            return base.Channel.PullProjects(request);
        }
        
        public TpSyncFault PullProjects(string accessCode, string emailAdress, out System.Collections.Generic.List<ProjectDto> projects, out System.Collections.Generic.List<TaskDto> commonTasks) {
            PullProjectsRequest inValue = new PullProjectsRequest();
            inValue.accessCode = accessCode;
            inValue.emailAdress = emailAdress;
            PullProjectsResponse retVal = ((ITpSyncService)(this)).PullProjects(inValue);
            projects = retVal.projects;
            commonTasks = retVal.commonTasks;
            return retVal.PullProjectsResult;
        }
        
        public System.Threading.Tasks.Task<PullProjectsResponse> PullProjectsAsync(PullProjectsRequest request) {
            return base.Channel.PullProjectsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PushStaticDataResponse ITpSyncService.PushStaticData(PushStaticDataRequest request) {
            return base.Channel.PushStaticData(request);
        }
        
        public SyncTicketDto PushStaticData(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, System.Collections.Generic.List<CustomerDto> customers, out TpSyncFault fault) {
            PushStaticDataRequest inValue = new PushStaticDataRequest();
            inValue.culture = culture;
            inValue.emailAdress = emailAdress;
            inValue.sender = sender;
            inValue.client = client;
            inValue.projects = projects;
            inValue.commonTasks = commonTasks;
            inValue.customers = customers;
            PushStaticDataResponse retVal = ((ITpSyncService)(this)).PushStaticData(inValue);
            fault = retVal.fault;
            return retVal.PushStaticDataResult;
        }
        
        public System.Threading.Tasks.Task<PushStaticDataResponse> PushStaticDataAsync(PushStaticDataRequest request) {
            return base.Channel.PushStaticDataAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PushStaticData2Response ITpSyncService.PushStaticData2(PushStaticData2Request request) {
            return base.Channel.PushStaticData2(request);
        }
        
        public System.Collections.Generic.List<SyncTicketDto> PushStaticData2(System.Collections.Generic.List<System.Guid> deviceConnectionUids, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, System.Collections.Generic.List<CustomerDto> customers, out TpSyncFault fault) {
            PushStaticData2Request inValue = new PushStaticData2Request();
            inValue.deviceConnectionUids = deviceConnectionUids;
            inValue.projects = projects;
            inValue.commonTasks = commonTasks;
            inValue.customers = customers;
            PushStaticData2Response retVal = ((ITpSyncService)(this)).PushStaticData2(inValue);
            fault = retVal.fault;
            return retVal.PushStaticData2Result;
        }
        
        public System.Threading.Tasks.Task<PushStaticData2Response> PushStaticData2Async(PushStaticData2Request request) {
            return base.Channel.PushStaticData2Async(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PullStaticDataResponse ITpSyncService.PullStaticData(PullStaticDataRequest request) {
            return base.Channel.PullStaticData(request);
        }
        
        public TpSyncFault PullStaticData(string accessCode, string emailAdress, out System.Collections.Generic.List<ProjectDto> projects, out System.Collections.Generic.List<TaskDto> commonTasks, out System.Collections.Generic.List<CustomerDto> customers) {
            PullStaticDataRequest inValue = new PullStaticDataRequest();
            inValue.accessCode = accessCode;
            inValue.emailAdress = emailAdress;
            PullStaticDataResponse retVal = ((ITpSyncService)(this)).PullStaticData(inValue);
            projects = retVal.projects;
            commonTasks = retVal.commonTasks;
            customers = retVal.customers;
            return retVal.PullStaticDataResult;
        }
        
        public System.Threading.Tasks.Task<PullStaticDataResponse> PullStaticDataAsync(PullStaticDataRequest request) {
            return base.Channel.PullStaticDataAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PullStaticData2Response ITpSyncService.PullStaticData2(PullStaticData2Request request) {
            return base.Channel.PullStaticData2(request);
        }
        
        public TpSyncFault PullStaticData2(System.Guid clientUid, System.Guid deviceConnectionUid, out System.Collections.Generic.List<ProjectDto> projects, out System.Collections.Generic.List<TaskDto> commonTasks, out System.Collections.Generic.List<CustomerDto> customers) {
            PullStaticData2Request inValue = new PullStaticData2Request();
            inValue.clientUid = clientUid;
            inValue.deviceConnectionUid = deviceConnectionUid;
            PullStaticData2Response retVal = ((ITpSyncService)(this)).PullStaticData2(inValue);
            projects = retVal.projects;
            commonTasks = retVal.commonTasks;
            customers = retVal.customers;
            return retVal.PullStaticData2Result;
        }
        
        public System.Threading.Tasks.Task<PullStaticData2Response> PullStaticData2Async(PullStaticData2Request request) {
            return base.Channel.PullStaticData2Async(request);
        }
        
        public TpSyncFault RegisterDeviceConnection(System.Guid deviceConnectionUid, string deviceName, string culture, string emailAddress, string userName) {
            return base.Channel.RegisterDeviceConnection(deviceConnectionUid, deviceName, culture, emailAddress, userName);
        }
        
        public System.Threading.Tasks.Task<TpSyncFault> RegisterDeviceConnectionAsync(System.Guid deviceConnectionUid, string deviceName, string culture, string emailAddress, string userName) {
            return base.Channel.RegisterDeviceConnectionAsync(deviceConnectionUid, deviceName, culture, emailAddress, userName);
        }
        
        public TpSyncFault BindClientToDevice(System.Guid clientUid, string clientName, System.Guid deviceConnectionUid) {
            return base.Channel.BindClientToDevice(clientUid, clientName, deviceConnectionUid);
        }
        
        public System.Threading.Tasks.Task<TpSyncFault> BindClientToDeviceAsync(System.Guid clientUid, string clientName, System.Guid deviceConnectionUid) {
            return base.Channel.BindClientToDeviceAsync(clientUid, clientName, deviceConnectionUid);
        }
        
        public TpSyncFault ReleaseClientFromDevice(System.Guid clientUid, System.Guid deviceConnectionUid) {
            return base.Channel.ReleaseClientFromDevice(clientUid, deviceConnectionUid);
        }
        
        public System.Threading.Tasks.Task<TpSyncFault> ReleaseClientFromDeviceAsync(System.Guid clientUid, System.Guid deviceConnectionUid) {
            return base.Channel.ReleaseClientFromDeviceAsync(clientUid, deviceConnectionUid);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetBindingStateResponse ITpSyncService.GetBindingState(GetBindingStateRequest request) {
            return base.Channel.GetBindingState(request);
        }
        
        public TpSyncFault GetBindingState(System.Collections.Generic.List<BindingRequestDto> request, out System.Collections.Generic.List<BindingResponseDto> response) {
            GetBindingStateRequest inValue = new GetBindingStateRequest();
            inValue.request = request;
            GetBindingStateResponse retVal = ((ITpSyncService)(this)).GetBindingState(inValue);
            response = retVal.response;
            return retVal.GetBindingStateResult;
        }
        
        public System.Threading.Tasks.Task<GetBindingStateResponse> GetBindingStateAsync(GetBindingStateRequest request) {
            return base.Channel.GetBindingStateAsync(request);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_ITpSyncService)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_ITpSyncService)) {
                return new System.ServiceModel.EndpointAddress("https://sync.cloudservice.example/TpSyncService.svc");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return TpSyncServiceClient.GetBindingForEndpoint(EndpointConfiguration.BasicHttpBinding_ITpSyncService);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return TpSyncServiceClient.GetEndpointAddress(EndpointConfiguration.BasicHttpBinding_ITpSyncService);
        }
        
        public enum EndpointConfiguration {
            
            BasicHttpBinding_ITpSyncService,
        }
    }
}
