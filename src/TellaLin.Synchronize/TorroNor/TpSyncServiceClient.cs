namespace TellaLin.Synchronize.TorroNor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TpSyncServiceClient : System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>, TellaLin.Synchronize.TorroNor.ITpSyncService {
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate onBeginMarkAsProcessedDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate onEndMarkAsProcessedDelegate;
        
        private System.Threading.SendOrPostCallback onMarkAsProcessedCompletedDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate onBeginPushTimeEntriesDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate onEndPushTimeEntriesDelegate;
        
        private System.Threading.SendOrPostCallback onPushTimeEntriesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate onBeginPullTimeEntriesDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate onEndPullTimeEntriesDelegate;
        
        private System.Threading.SendOrPostCallback onPullTimeEntriesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate onBeginPushProjectsDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate onEndPushProjectsDelegate;
        
        private System.Threading.SendOrPostCallback onPushProjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate onBeginPullProjectsDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate onEndPullProjectsDelegate;
        
        private System.Threading.SendOrPostCallback onPullProjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate onBeginPushStaticDataDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate onEndPushStaticDataDelegate;
        
        private System.Threading.SendOrPostCallback onPushStaticDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate onBeginPullStaticDataDelegate;
        
        private System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate onEndPullStaticDataDelegate;
        
        private System.Threading.SendOrPostCallback onPullStaticDataCompletedDelegate;
        
        public TpSyncServiceClient() {
        }
        
        public TpSyncServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TpSyncServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TpSyncServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TpSyncServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<MarkAsProcessedCompletedEventArgs> MarkAsProcessedCompleted;
        
        public event System.EventHandler<PushTimeEntriesCompletedEventArgs> PushTimeEntriesCompleted;
        
        public event System.EventHandler<PullTimeEntriesCompletedEventArgs> PullTimeEntriesCompleted;
        
        public event System.EventHandler<PushProjectsCompletedEventArgs> PushProjectsCompleted;
        
        public event System.EventHandler<PullProjectsCompletedEventArgs> PullProjectsCompleted;
        
        public event System.EventHandler<PushStaticDataCompletedEventArgs> PushStaticDataCompleted;
        
        public event System.EventHandler<PullStaticDataCompletedEventArgs> PullStaticDataCompleted;
        
        public TellaLin.Synchronize.TorroNor.TpSyncFault MarkAsProcessed(string accessCode) {
            return base.Channel.MarkAsProcessed(accessCode);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMarkAsProcessed(string accessCode, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMarkAsProcessed(accessCode, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Synchronize.TorroNor.TpSyncFault EndMarkAsProcessed(System.IAsyncResult result) {
            return base.Channel.EndMarkAsProcessed(result);
        }
        
        private System.IAsyncResult OnBeginMarkAsProcessed(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string accessCode = ((string)(inValues[0]));
            return this.BeginMarkAsProcessed(accessCode, callback, asyncState);
        }
        
        private object[] OnEndMarkAsProcessed(System.IAsyncResult result) {
            TellaLin.Synchronize.TorroNor.TpSyncFault retVal = this.EndMarkAsProcessed(result);
            return new object[] {
                    retVal};
        }
        
        private void OnMarkAsProcessedCompleted(object state) {
            if ((this.MarkAsProcessedCompleted != null)) {
                System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs)(state));
                this.MarkAsProcessedCompleted(this, new MarkAsProcessedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MarkAsProcessedAsync(string accessCode) {
            this.MarkAsProcessedAsync(accessCode, null);
        }
        
        public void MarkAsProcessedAsync(string accessCode, object userState) {
            if ((this.onBeginMarkAsProcessedDelegate == null)) {
                this.onBeginMarkAsProcessedDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate(this.OnBeginMarkAsProcessed);
            }
            if ((this.onEndMarkAsProcessedDelegate == null)) {
                this.onEndMarkAsProcessedDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate(this.OnEndMarkAsProcessed);
            }
            if ((this.onMarkAsProcessedCompletedDelegate == null)) {
                this.onMarkAsProcessedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMarkAsProcessedCompleted);
            }
            base.InvokeAsync(this.onBeginMarkAsProcessedDelegate, new object[] {
                        accessCode}, this.onEndMarkAsProcessedDelegate, this.onMarkAsProcessedCompletedDelegate, userState);
        }
        
        public TellaLin.Synchronize.TorroNor.SyncTicketDto PushTimeEntries(out TellaLin.Synchronize.TorroNor.TpSyncFault fault, string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto> timeEntries, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> referencedProjects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> referencedCommonTasks, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> referencedCustomers) {
            return base.Channel.PushTimeEntries(out fault, culture, emailAdress, sender, client, timeEntries, referencedProjects, referencedCommonTasks, referencedCustomers);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPushTimeEntries(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto> timeEntries, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> referencedProjects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> referencedCommonTasks, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> referencedCustomers, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPushTimeEntries(culture, emailAdress, sender, client, timeEntries, referencedProjects, referencedCommonTasks, referencedCustomers, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Synchronize.TorroNor.SyncTicketDto EndPushTimeEntries(out TellaLin.Synchronize.TorroNor.TpSyncFault fault, System.IAsyncResult result) {
            return base.Channel.EndPushTimeEntries(out fault, result);
        }
        
        private System.IAsyncResult OnBeginPushTimeEntries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string culture = ((string)(inValues[0]));
            string emailAdress = ((string)(inValues[1]));
            string sender = ((string)(inValues[2]));
            string client = ((string)(inValues[3]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto> timeEntries = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto>)(inValues[4]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> referencedProjects = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto>)(inValues[5]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> referencedCommonTasks = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto>)(inValues[6]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> referencedCustomers = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto>)(inValues[7]));
            return this.BeginPushTimeEntries(culture, emailAdress, sender, client, timeEntries, referencedProjects, referencedCommonTasks, referencedCustomers, callback, asyncState);
        }
        
        private object[] OnEndPushTimeEntries(System.IAsyncResult result) {
            TellaLin.Synchronize.TorroNor.TpSyncFault fault = this.GetDefaultValueForInitialization<TellaLin.Synchronize.TorroNor.TpSyncFault>();
            TellaLin.Synchronize.TorroNor.SyncTicketDto retVal = this.EndPushTimeEntries(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnPushTimeEntriesCompleted(object state) {
            if ((this.PushTimeEntriesCompleted != null)) {
                System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs)(state));
                this.PushTimeEntriesCompleted(this, new PushTimeEntriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PushTimeEntriesAsync(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto> timeEntries, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> referencedProjects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> referencedCommonTasks, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> referencedCustomers) {
            this.PushTimeEntriesAsync(culture, emailAdress, sender, client, timeEntries, referencedProjects, referencedCommonTasks, referencedCustomers, null);
        }
        
        public void PushTimeEntriesAsync(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto> timeEntries, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> referencedProjects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> referencedCommonTasks, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> referencedCustomers, object userState) {
            if ((this.onBeginPushTimeEntriesDelegate == null)) {
                this.onBeginPushTimeEntriesDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate(this.OnBeginPushTimeEntries);
            }
            if ((this.onEndPushTimeEntriesDelegate == null)) {
                this.onEndPushTimeEntriesDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate(this.OnEndPushTimeEntries);
            }
            if ((this.onPushTimeEntriesCompletedDelegate == null)) {
                this.onPushTimeEntriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPushTimeEntriesCompleted);
            }
            base.InvokeAsync(this.onBeginPushTimeEntriesDelegate, new object[] {
                        culture,
                        emailAdress,
                        sender,
                        client,
                        timeEntries,
                        referencedProjects,
                        referencedCommonTasks,
                        referencedCustomers}, this.onEndPushTimeEntriesDelegate, this.onPushTimeEntriesCompletedDelegate, userState);
        }
        
        public TellaLin.Synchronize.TorroNor.TpSyncFault PullTimeEntries(out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto> timeEntries, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> referencedProjects, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> referencedCommonTasks, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> referencedCustomers, string accessCode, string emailAdress) {
            return base.Channel.PullTimeEntries(out timeEntries, out referencedProjects, out referencedCommonTasks, out referencedCustomers, accessCode, emailAdress);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPullTimeEntries(string accessCode, string emailAdress, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPullTimeEntries(accessCode, emailAdress, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Synchronize.TorroNor.TpSyncFault EndPullTimeEntries(out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto> timeEntries, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> referencedProjects, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> referencedCommonTasks, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> referencedCustomers, System.IAsyncResult result) {
            return base.Channel.EndPullTimeEntries(out timeEntries, out referencedProjects, out referencedCommonTasks, out referencedCustomers, result);
        }
        
        private System.IAsyncResult OnBeginPullTimeEntries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string accessCode = ((string)(inValues[0]));
            string emailAdress = ((string)(inValues[1]));
            return this.BeginPullTimeEntries(accessCode, emailAdress, callback, asyncState);
        }
        
        private object[] OnEndPullTimeEntries(System.IAsyncResult result) {
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto> timeEntries = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TimeEntryDto>>();
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> referencedProjects = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto>>();
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> referencedCommonTasks = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto>>();
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> referencedCustomers = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto>>();
            TellaLin.Synchronize.TorroNor.TpSyncFault retVal = this.EndPullTimeEntries(out timeEntries, out referencedProjects, out referencedCommonTasks, out referencedCustomers, result);
            return new object[] {
                    timeEntries,
                    referencedProjects,
                    referencedCommonTasks,
                    referencedCustomers,
                    retVal};
        }
        
        private void OnPullTimeEntriesCompleted(object state) {
            if ((this.PullTimeEntriesCompleted != null)) {
                System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs)(state));
                this.PullTimeEntriesCompleted(this, new PullTimeEntriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PullTimeEntriesAsync(string accessCode, string emailAdress) {
            this.PullTimeEntriesAsync(accessCode, emailAdress, null);
        }
        
        public void PullTimeEntriesAsync(string accessCode, string emailAdress, object userState) {
            if ((this.onBeginPullTimeEntriesDelegate == null)) {
                this.onBeginPullTimeEntriesDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate(this.OnBeginPullTimeEntries);
            }
            if ((this.onEndPullTimeEntriesDelegate == null)) {
                this.onEndPullTimeEntriesDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate(this.OnEndPullTimeEntries);
            }
            if ((this.onPullTimeEntriesCompletedDelegate == null)) {
                this.onPullTimeEntriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPullTimeEntriesCompleted);
            }
            base.InvokeAsync(this.onBeginPullTimeEntriesDelegate, new object[] {
                        accessCode,
                        emailAdress}, this.onEndPullTimeEntriesDelegate, this.onPullTimeEntriesCompletedDelegate, userState);
        }
        
        public TellaLin.Synchronize.TorroNor.SyncTicketDto PushProjects(out TellaLin.Synchronize.TorroNor.TpSyncFault fault, string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks) {
            return base.Channel.PushProjects(out fault, culture, emailAdress, sender, client, projects, commonTasks);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPushProjects(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPushProjects(culture, emailAdress, sender, client, projects, commonTasks, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Synchronize.TorroNor.SyncTicketDto EndPushProjects(out TellaLin.Synchronize.TorroNor.TpSyncFault fault, System.IAsyncResult result) {
            return base.Channel.EndPushProjects(out fault, result);
        }
        
        private System.IAsyncResult OnBeginPushProjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string culture = ((string)(inValues[0]));
            string emailAdress = ((string)(inValues[1]));
            string sender = ((string)(inValues[2]));
            string client = ((string)(inValues[3]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto>)(inValues[4]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto>)(inValues[5]));
            return this.BeginPushProjects(culture, emailAdress, sender, client, projects, commonTasks, callback, asyncState);
        }
        
        private object[] OnEndPushProjects(System.IAsyncResult result) {
            TellaLin.Synchronize.TorroNor.TpSyncFault fault = this.GetDefaultValueForInitialization<TellaLin.Synchronize.TorroNor.TpSyncFault>();
            TellaLin.Synchronize.TorroNor.SyncTicketDto retVal = this.EndPushProjects(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnPushProjectsCompleted(object state) {
            if ((this.PushProjectsCompleted != null)) {
                System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs)(state));
                this.PushProjectsCompleted(this, new PushProjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PushProjectsAsync(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks) {
            this.PushProjectsAsync(culture, emailAdress, sender, client, projects, commonTasks, null);
        }
        
        public void PushProjectsAsync(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, object userState) {
            if ((this.onBeginPushProjectsDelegate == null)) {
                this.onBeginPushProjectsDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate(this.OnBeginPushProjects);
            }
            if ((this.onEndPushProjectsDelegate == null)) {
                this.onEndPushProjectsDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate(this.OnEndPushProjects);
            }
            if ((this.onPushProjectsCompletedDelegate == null)) {
                this.onPushProjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPushProjectsCompleted);
            }
            base.InvokeAsync(this.onBeginPushProjectsDelegate, new object[] {
                        culture,
                        emailAdress,
                        sender,
                        client,
                        projects,
                        commonTasks}, this.onEndPushProjectsDelegate, this.onPushProjectsCompletedDelegate, userState);
        }
        
        public TellaLin.Synchronize.TorroNor.TpSyncFault PullProjects(out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, string accessCode, string emailAdress) {
            return base.Channel.PullProjects(out projects, out commonTasks, accessCode, emailAdress);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPullProjects(string accessCode, string emailAdress, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPullProjects(accessCode, emailAdress, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Synchronize.TorroNor.TpSyncFault EndPullProjects(out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, System.IAsyncResult result) {
            return base.Channel.EndPullProjects(out projects, out commonTasks, result);
        }
        
        private System.IAsyncResult OnBeginPullProjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string accessCode = ((string)(inValues[0]));
            string emailAdress = ((string)(inValues[1]));
            return this.BeginPullProjects(accessCode, emailAdress, callback, asyncState);
        }
        
        private object[] OnEndPullProjects(System.IAsyncResult result) {
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto>>();
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto>>();
            TellaLin.Synchronize.TorroNor.TpSyncFault retVal = this.EndPullProjects(out projects, out commonTasks, result);
            return new object[] {
                    projects,
                    commonTasks,
                    retVal};
        }
        
        private void OnPullProjectsCompleted(object state) {
            if ((this.PullProjectsCompleted != null)) {
                System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs)(state));
                this.PullProjectsCompleted(this, new PullProjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PullProjectsAsync(string accessCode, string emailAdress) {
            this.PullProjectsAsync(accessCode, emailAdress, null);
        }
        
        public void PullProjectsAsync(string accessCode, string emailAdress, object userState) {
            if ((this.onBeginPullProjectsDelegate == null)) {
                this.onBeginPullProjectsDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate(this.OnBeginPullProjects);
            }
            if ((this.onEndPullProjectsDelegate == null)) {
                this.onEndPullProjectsDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate(this.OnEndPullProjects);
            }
            if ((this.onPullProjectsCompletedDelegate == null)) {
                this.onPullProjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPullProjectsCompleted);
            }
            base.InvokeAsync(this.onBeginPullProjectsDelegate, new object[] {
                        accessCode,
                        emailAdress}, this.onEndPullProjectsDelegate, this.onPullProjectsCompletedDelegate, userState);
        }
        
        public TellaLin.Synchronize.TorroNor.SyncTicketDto PushStaticData(out TellaLin.Synchronize.TorroNor.TpSyncFault fault, string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> customers) {
            return base.Channel.PushStaticData(out fault, culture, emailAdress, sender, client, projects, commonTasks, customers);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPushStaticData(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> customers, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPushStaticData(culture, emailAdress, sender, client, projects, commonTasks, customers, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Synchronize.TorroNor.SyncTicketDto EndPushStaticData(out TellaLin.Synchronize.TorroNor.TpSyncFault fault, System.IAsyncResult result) {
            return base.Channel.EndPushStaticData(out fault, result);
        }
        
        private System.IAsyncResult OnBeginPushStaticData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string culture = ((string)(inValues[0]));
            string emailAdress = ((string)(inValues[1]));
            string sender = ((string)(inValues[2]));
            string client = ((string)(inValues[3]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto>)(inValues[4]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto>)(inValues[5]));
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> customers = ((System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto>)(inValues[6]));
            return this.BeginPushStaticData(culture, emailAdress, sender, client, projects, commonTasks, customers, callback, asyncState);
        }
        
        private object[] OnEndPushStaticData(System.IAsyncResult result) {
            TellaLin.Synchronize.TorroNor.TpSyncFault fault = this.GetDefaultValueForInitialization<TellaLin.Synchronize.TorroNor.TpSyncFault>();
            TellaLin.Synchronize.TorroNor.SyncTicketDto retVal = this.EndPushStaticData(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnPushStaticDataCompleted(object state) {
            if ((this.PushStaticDataCompleted != null)) {
                System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs)(state));
                this.PushStaticDataCompleted(this, new PushStaticDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PushStaticDataAsync(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> customers) {
            this.PushStaticDataAsync(culture, emailAdress, sender, client, projects, commonTasks, customers, null);
        }
        
        public void PushStaticDataAsync(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> customers, object userState) {
            if ((this.onBeginPushStaticDataDelegate == null)) {
                this.onBeginPushStaticDataDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate(this.OnBeginPushStaticData);
            }
            if ((this.onEndPushStaticDataDelegate == null)) {
                this.onEndPushStaticDataDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate(this.OnEndPushStaticData);
            }
            if ((this.onPushStaticDataCompletedDelegate == null)) {
                this.onPushStaticDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPushStaticDataCompleted);
            }
            base.InvokeAsync(this.onBeginPushStaticDataDelegate, new object[] {
                        culture,
                        emailAdress,
                        sender,
                        client,
                        projects,
                        commonTasks,
                        customers}, this.onEndPushStaticDataDelegate, this.onPushStaticDataCompletedDelegate, userState);
        }
        
        public TellaLin.Synchronize.TorroNor.TpSyncFault PullStaticData(out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> customers, string accessCode, string emailAdress) {
            return base.Channel.PullStaticData(out projects, out commonTasks, out customers, accessCode, emailAdress);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPullStaticData(string accessCode, string emailAdress, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPullStaticData(accessCode, emailAdress, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Synchronize.TorroNor.TpSyncFault EndPullStaticData(out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks, out System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> customers, System.IAsyncResult result) {
            return base.Channel.EndPullStaticData(out projects, out commonTasks, out customers, result);
        }
        
        private System.IAsyncResult OnBeginPullStaticData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string accessCode = ((string)(inValues[0]));
            string emailAdress = ((string)(inValues[1]));
            return this.BeginPullStaticData(accessCode, emailAdress, callback, asyncState);
        }
        
        private object[] OnEndPullStaticData(System.IAsyncResult result) {
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto> projects = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.ProjectDto>>();
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto> commonTasks = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.TaskDto>>();
            System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto> customers = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Synchronize.TorroNor.CustomerDto>>();
            TellaLin.Synchronize.TorroNor.TpSyncFault retVal = this.EndPullStaticData(out projects, out commonTasks, out customers, result);
            return new object[] {
                    projects,
                    commonTasks,
                    customers,
                    retVal};
        }
        
        private void OnPullStaticDataCompleted(object state) {
            if ((this.PullStaticDataCompleted != null)) {
                System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.InvokeAsyncCompletedEventArgs)(state));
                this.PullStaticDataCompleted(this, new PullStaticDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PullStaticDataAsync(string accessCode, string emailAdress) {
            this.PullStaticDataAsync(accessCode, emailAdress, null);
        }
        
        public void PullStaticDataAsync(string accessCode, string emailAdress, object userState) {
            if ((this.onBeginPullStaticDataDelegate == null)) {
                this.onBeginPullStaticDataDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.BeginOperationDelegate(this.OnBeginPullStaticData);
            }
            if ((this.onEndPullStaticDataDelegate == null)) {
                this.onEndPullStaticDataDelegate = new System.ServiceModel.ClientBase<TellaLin.Synchronize.TorroNor.ITpSyncService>.EndOperationDelegate(this.OnEndPullStaticData);
            }
            if ((this.onPullStaticDataCompletedDelegate == null)) {
                this.onPullStaticDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPullStaticDataCompleted);
            }
            base.InvokeAsync(this.onBeginPullStaticDataDelegate, new object[] {
                        accessCode,
                        emailAdress}, this.onEndPullStaticDataDelegate, this.onPullStaticDataCompletedDelegate, userState);
        }
    }
}
