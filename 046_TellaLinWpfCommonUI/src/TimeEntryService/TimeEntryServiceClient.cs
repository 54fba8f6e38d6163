namespace TellaLin.Wpf.Common.UI.TimeEntryService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TimeEntryServiceClient : System.ServiceModel.ClientBase<ITimeEntryService>, ITimeEntryService {
        private BeginOperationDelegate onBeginDeleteTimeEntriesDelegate;
        
        private EndOperationDelegate onEndDeleteTimeEntriesDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteTimeEntriesCompletedDelegate;
        
        private BeginOperationDelegate onBeginValidateAndSaveTimeEntryDelegate;
        
        private EndOperationDelegate onEndValidateAndSaveTimeEntryDelegate;
        
        private System.Threading.SendOrPostCallback onValidateAndSaveTimeEntryCompletedDelegate;
        
        private BeginOperationDelegate onBeginValidateAndSaveRestrictedTimeEntryDelegate;
        
        private EndOperationDelegate onEndValidateAndSaveRestrictedTimeEntryDelegate;
        
        private System.Threading.SendOrPostCallback onValidateAndSaveRestrictedTimeEntryCompletedDelegate;
        
        public event System.EventHandler<DeleteTimeEntriesCompletedEventArgs> DeleteTimeEntriesCompleted;
        
        public event System.EventHandler<ValidateAndSaveTimeEntryCompletedEventArgs> ValidateAndSaveTimeEntryCompleted;
        
        public event System.EventHandler<ValidateAndSaveRestrictedTimeEntryCompletedEventArgs> ValidateAndSaveRestrictedTimeEntryCompleted;
        
        public TimeEntryServiceClient() {
        }
        
        public TimeEntryServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TimeEntryServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TimeEntryServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TimeEntryServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault DeleteTimeEntries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid[] timeEntryIds) {
            return base.Channel.DeleteTimeEntries(authentication, timeEntryIds);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteTimeEntries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid[] timeEntryIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteTimeEntries(authentication, timeEntryIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndDeleteTimeEntries(System.IAsyncResult result) {
            return base.Channel.EndDeleteTimeEntries(result);
        }
        
        private System.IAsyncResult OnBeginDeleteTimeEntries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Guid[] timeEntryIds = ((System.Guid[])(inValues[1]));
            return this.BeginDeleteTimeEntries(authentication, timeEntryIds, callback, asyncState);
        }
        
        private object[] OnEndDeleteTimeEntries(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault retVal = this.EndDeleteTimeEntries(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDeleteTimeEntriesCompleted(object state) {
            if ((this.DeleteTimeEntriesCompleted != null)) {
                System.ServiceModel.ClientBase<ITimeEntryService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITimeEntryService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteTimeEntriesCompleted(this, new DeleteTimeEntriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteTimeEntriesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid[] timeEntryIds) {
            this.DeleteTimeEntriesAsync(authentication, timeEntryIds, null);
        }
        
        public void DeleteTimeEntriesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid[] timeEntryIds, object userState) {
            if ((this.onBeginDeleteTimeEntriesDelegate == null)) {
                this.onBeginDeleteTimeEntriesDelegate = new BeginOperationDelegate(this.OnBeginDeleteTimeEntries);
            }
            if ((this.onEndDeleteTimeEntriesDelegate == null)) {
                this.onEndDeleteTimeEntriesDelegate = new EndOperationDelegate(this.OnEndDeleteTimeEntries);
            }
            if ((this.onDeleteTimeEntriesCompletedDelegate == null)) {
                this.onDeleteTimeEntriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteTimeEntriesCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteTimeEntriesDelegate, new object[] {
                        authentication,
                        timeEntryIds}, this.onEndDeleteTimeEntriesDelegate, this.onDeleteTimeEntriesCompletedDelegate, userState);
        }
        
        public TimeEntrySaveResult ValidateAndSaveTimeEntry(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySaveDto timeEntry) {
            return base.Channel.ValidateAndSaveTimeEntry(out fault, authentication, timeEntry);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginValidateAndSaveTimeEntry(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySaveDto timeEntry, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateAndSaveTimeEntry(authentication, timeEntry, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TimeEntrySaveResult EndValidateAndSaveTimeEntry(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndValidateAndSaveTimeEntry(out fault, result);
        }
        
        private System.IAsyncResult OnBeginValidateAndSaveTimeEntry(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySaveDto timeEntry = ((TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySaveDto)(inValues[1]));
            return this.BeginValidateAndSaveTimeEntry(authentication, timeEntry, callback, asyncState);
        }
        
        private object[] OnEndValidateAndSaveTimeEntry(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = base.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TimeEntrySaveResult retVal = this.EndValidateAndSaveTimeEntry(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnValidateAndSaveTimeEntryCompleted(object state) {
            if ((this.ValidateAndSaveTimeEntryCompleted != null)) {
                System.ServiceModel.ClientBase<ITimeEntryService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITimeEntryService>.InvokeAsyncCompletedEventArgs)(state));
                this.ValidateAndSaveTimeEntryCompleted(this, new ValidateAndSaveTimeEntryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ValidateAndSaveTimeEntryAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySaveDto timeEntry) {
            this.ValidateAndSaveTimeEntryAsync(authentication, timeEntry, null);
        }
        
        public void ValidateAndSaveTimeEntryAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySaveDto timeEntry, object userState) {
            if ((this.onBeginValidateAndSaveTimeEntryDelegate == null)) {
                this.onBeginValidateAndSaveTimeEntryDelegate = new BeginOperationDelegate(this.OnBeginValidateAndSaveTimeEntry);
            }
            if ((this.onEndValidateAndSaveTimeEntryDelegate == null)) {
                this.onEndValidateAndSaveTimeEntryDelegate = new EndOperationDelegate(this.OnEndValidateAndSaveTimeEntry);
            }
            if ((this.onValidateAndSaveTimeEntryCompletedDelegate == null)) {
                this.onValidateAndSaveTimeEntryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateAndSaveTimeEntryCompleted);
            }
            base.InvokeAsync(this.onBeginValidateAndSaveTimeEntryDelegate, new object[] {
                        authentication,
                        timeEntry}, this.onEndValidateAndSaveTimeEntryDelegate, this.onValidateAndSaveTimeEntryCompletedDelegate, userState);
        }
        
        public TimeEntrySaveResult ValidateAndSaveRestrictedTimeEntry(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntryRestrictedSaveDto timeEntry) {
            return base.Channel.ValidateAndSaveRestrictedTimeEntry(out fault, authentication, timeEntry);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginValidateAndSaveRestrictedTimeEntry(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntryRestrictedSaveDto timeEntry, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateAndSaveRestrictedTimeEntry(authentication, timeEntry, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TimeEntrySaveResult EndValidateAndSaveRestrictedTimeEntry(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndValidateAndSaveRestrictedTimeEntry(out fault, result);
        }
        
        private System.IAsyncResult OnBeginValidateAndSaveRestrictedTimeEntry(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.TimeEntryService.Dto.TimeEntryRestrictedSaveDto timeEntry = ((TellaLin.Core.Services.TimeEntryService.Dto.TimeEntryRestrictedSaveDto)(inValues[1]));
            return this.BeginValidateAndSaveRestrictedTimeEntry(authentication, timeEntry, callback, asyncState);
        }
        
        private object[] OnEndValidateAndSaveRestrictedTimeEntry(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = base.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TimeEntrySaveResult retVal = this.EndValidateAndSaveRestrictedTimeEntry(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnValidateAndSaveRestrictedTimeEntryCompleted(object state) {
            if ((this.ValidateAndSaveRestrictedTimeEntryCompleted != null)) {
                System.ServiceModel.ClientBase<ITimeEntryService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITimeEntryService>.InvokeAsyncCompletedEventArgs)(state));
                this.ValidateAndSaveRestrictedTimeEntryCompleted(this, new ValidateAndSaveRestrictedTimeEntryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ValidateAndSaveRestrictedTimeEntryAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntryRestrictedSaveDto timeEntry) {
            this.ValidateAndSaveRestrictedTimeEntryAsync(authentication, timeEntry, null);
        }
        
        public void ValidateAndSaveRestrictedTimeEntryAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntryRestrictedSaveDto timeEntry, object userState) {
            if ((this.onBeginValidateAndSaveRestrictedTimeEntryDelegate == null)) {
                this.onBeginValidateAndSaveRestrictedTimeEntryDelegate = new BeginOperationDelegate(this.OnBeginValidateAndSaveRestrictedTimeEntry);
            }
            if ((this.onEndValidateAndSaveRestrictedTimeEntryDelegate == null)) {
                this.onEndValidateAndSaveRestrictedTimeEntryDelegate = new EndOperationDelegate(this.OnEndValidateAndSaveRestrictedTimeEntry);
            }
            if ((this.onValidateAndSaveRestrictedTimeEntryCompletedDelegate == null)) {
                this.onValidateAndSaveRestrictedTimeEntryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateAndSaveRestrictedTimeEntryCompleted);
            }
            base.InvokeAsync(this.onBeginValidateAndSaveRestrictedTimeEntryDelegate, new object[] {
                        authentication,
                        timeEntry}, this.onEndValidateAndSaveRestrictedTimeEntryDelegate, this.onValidateAndSaveRestrictedTimeEntryCompletedDelegate, userState);
        }
    }
}
