namespace TellaLin.TelviLia.Controls.DataFoxService {
    using System;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DataFoxServiceClient : System.ServiceModel.ClientBase<IDataFoxService>, IDataFoxService {
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginGetInitialDataDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndGetInitialDataDelegate;
        
        private System.Threading.SendOrPostCallback onGetInitialDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadTransponderOverviewDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadTransponderOverviewDelegate;
        
        private System.Threading.SendOrPostCallback onLoadTransponderOverviewCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadInfotextOverviewDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadInfotextOverviewDelegate;
        
        private System.Threading.SendOrPostCallback onLoadInfotextOverviewCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadDeviceLogsDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadDeviceLogsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadDeviceLogsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadDevicesDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadDevicesDelegate;
        
        private System.Threading.SendOrPostCallback onLoadDevicesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadArchivedTableSetsDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadArchivedTableSetsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadArchivedTableSetsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginSearchArchivedTableSetsDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndSearchArchivedTableSetsDelegate;
        
        private System.Threading.SendOrPostCallback onSearchArchivedTableSetsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadDeviceOverviewDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadDeviceOverviewDelegate;
        
        private System.Threading.SendOrPostCallback onLoadDeviceOverviewCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginAddDeviceManuallyDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndAddDeviceManuallyDelegate;
        
        private System.Threading.SendOrPostCallback onAddDeviceManuallyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginAddDeviceAutomaticallyDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndAddDeviceAutomaticallyDelegate;
        
        private System.Threading.SendOrPostCallback onAddDeviceAutomaticallyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginDeleteDevicesDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndDeleteDevicesDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteDevicesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadDatafoxSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadDatafoxSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadDatafoxSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginSaveDatafoxSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndSaveDatafoxSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveDatafoxSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginCreateTransponderDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndCreateTransponderDelegate;
        
        private System.Threading.SendOrPostCallback onCreateTransponderCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadTransponderForUserDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadTransponderForUserDelegate;

        private System.Threading.SendOrPostCallback onLoadTransponderForUserCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadTransponderDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadTransponderDelegate;

        private System.Threading.SendOrPostCallback onLoadTransponderCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginSaveTransponderDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndSaveTransponderDelegate;

        private System.Threading.SendOrPostCallback onSaveTransponderCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginSaveTransponderListDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndSaveTransponderListDelegate;

        private System.Threading.SendOrPostCallback onSaveTransponderListCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginDeleteTransponderDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndDeleteTransponderDelegate;

        private System.Threading.SendOrPostCallback onDeleteTransponderCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginImportTransponderDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndImportTransponderDelegate;

        private System.Threading.SendOrPostCallback onImportTransponderCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginCreateInfotextDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndCreateInfotextDelegate;
        
        private System.Threading.SendOrPostCallback onCreateInfotextCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginLoadInfotextDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndLoadInfotextDelegate;

        private System.Threading.SendOrPostCallback onLoadInfotextCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginSaveInfotextDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndSaveInfotextDelegate;

        private System.Threading.SendOrPostCallback onSaveInfotextCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginDeleteInfotextsDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndDeleteInfotextsDelegate;

        private System.Threading.SendOrPostCallback onDeleteInfotextsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginUpdateAllPzeMasterDelegate;
        
        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndUpdateAllPzeMasterDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateAllPzeMasterCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginUpdatePzeMasterDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndUpdatePzeMasterDelegate;

        private System.Threading.SendOrPostCallback onUpdatePzeMasterCompletedDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate onBeginPollAndIntegrateDeviceDataDelegate;

        private System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate onEndPollAndIntegrateDeviceDataDelegate;

        private System.Threading.SendOrPostCallback onPollAndIntegrateDeviceDataCompletedDelegate;
        
        /// <remarks/>
        public DataFoxServiceClient() {
        }
        
        /// <remarks/>
        public DataFoxServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public DataFoxServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public DataFoxServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public DataFoxServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public event System.EventHandler<GetInitialDataCompletedEventArgs> GetInitialDataCompleted;
        
        /// <remarks/>
        public event System.EventHandler<LoadTransponderOverviewCompletedEventArgs> LoadTransponderOverviewCompleted;
        
        /// <remarks/>
        public event System.EventHandler<LoadInfotextOverviewCompletedEventArgs> LoadInfotextOverviewCompleted;
        
        /// <remarks/>
        public event System.EventHandler<LoadDeviceLogsCompletedEventArgs> LoadDeviceLogsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<LoadDevicesCompletedEventArgs> LoadDevicesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<LoadArchivedTableSetsCompletedEventArgs> LoadArchivedTableSetsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<SearchArchivedTableSetsCompletedEventArgs> SearchArchivedTableSetsCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadDeviceOverviewCompletedEventArgs> LoadDeviceOverviewCompleted;
        
        /// <remarks/>
        public event System.EventHandler<AddDeviceManuallyCompletedEventArgs> AddDeviceManuallyCompleted;
        
        /// <remarks/>
        public event System.EventHandler<AddDeviceAutomaticallyCompletedEventArgs> AddDeviceAutomaticallyCompleted;
        
        /// <remarks/>
        public event System.EventHandler<DeleteDevicesCompletedEventArgs> DeleteDevicesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<LoadDatafoxSettingsCompletedEventArgs> LoadDatafoxSettingsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<SaveDatafoxSettingsCompletedEventArgs> SaveDatafoxSettingsCompleted;

        /// <remarks/>
        public event System.EventHandler<CreateTransponderCompletedEventArgs> CreateTransponderCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadTransponderForUserCompletedEventArgs> LoadTransponderForUserCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadTransponderCompletedEventArgs> LoadTransponderCompleted;

        /// <remarks/>
        public event System.EventHandler<SaveTransponderCompletedEventArgs> SaveTransponderCompleted;

        /// <remarks/>
        public event System.EventHandler<SaveTransponderListCompletedEventArgs> SaveTransponderListCompleted;

        /// <remarks/>
        public event System.EventHandler<DeleteTransponderCompletedEventArgs> DeleteTransponderCompleted;

        /// <remarks/>
        public event System.EventHandler<ImportTransponderCompletedEventArgs> ImportTransponderCompleted;

        /// <remarks/>
        public event System.EventHandler<CreateInfotextCompletedEventArgs> CreateInfotextCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadInfotextCompletedEventArgs> LoadInfotextCompleted;

        /// <remarks/>
        public event System.EventHandler<SaveInfotextCompletedEventArgs> SaveInfotextCompleted;

        /// <remarks/>
        public event System.EventHandler<DeleteInfotextsCompletedEventArgs> DeleteInfotextsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<UpdateAllPzeMasterCompletedEventArgs> UpdateAllPzeMasterCompleted;

        /// <remarks/>
        public event System.EventHandler<UpdatePzeMasterCompletedEventArgs> UpdatePzeMasterCompleted;

        /// <remarks/>
        public event System.EventHandler<PollAndIntegrateDeviceDataCompletedEventArgs> PollAndIntegrateDeviceDataCompleted;
        
        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault GetInitialData(out System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponderDtos, out System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto> infotextDtos, out System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto> deviceLogDtos, out System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> archiveLogDtos, out System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> deviceDtos, out TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto, out TellaLin.Core.Services.AuthenticationService.Dto.TpFault archiveLogFault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> restrictInfotextToUserId, bool showOnlyActiveInfoTexts, int daysForDeviceLogDtos, int daysForArchiveLogDtos) {
            return base.Channel.GetInitialData(out transponderDtos, out infotextDtos, out deviceLogDtos, out archiveLogDtos, out deviceDtos, out settingsDto, out archiveLogFault, authentication, restrictInfotextToUserId, showOnlyActiveInfoTexts, daysForDeviceLogDtos, daysForArchiveLogDtos);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetInitialData(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> restrictInfotextToUserId, bool showOnlyActiveInfoTexts, int daysForDeviceLogDtos, int daysForArchiveLogDtos, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetInitialData(authentication, restrictInfotextToUserId, showOnlyActiveInfoTexts, daysForDeviceLogDtos, daysForArchiveLogDtos, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndGetInitialData(out System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponderDtos, out System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto> infotextDtos, out System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto> deviceLogDtos, out System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> archiveLogDtos, out System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> deviceDtos, out TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto, out TellaLin.Core.Services.AuthenticationService.Dto.TpFault archiveLogFault, System.IAsyncResult result) {
            return base.Channel.EndGetInitialData(out transponderDtos, out infotextDtos, out deviceLogDtos, out archiveLogDtos, out deviceDtos, out settingsDto, out archiveLogFault, result);
        }
        
        private System.IAsyncResult OnBeginGetInitialData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Nullable<System.Guid> restrictInfotextToUserId = ((System.Nullable<System.Guid>)(inValues[1]));
            bool showOnlyActiveInfoTexts = ((bool)(inValues[2]));
            int daysForDeviceLogDtos = ((int)(inValues[3]));
            int daysForArchiveLogDtos = ((int)(inValues[4]));
            return this.BeginGetInitialData(authentication, restrictInfotextToUserId, showOnlyActiveInfoTexts, daysForDeviceLogDtos, daysForArchiveLogDtos, callback, asyncState);
        }
        
        private object[] OnEndGetInitialData(System.IAsyncResult result) {
            System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponderDtos = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto>>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto> infotextDtos = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto>>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto> deviceLogDtos = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto>>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> archiveLogDtos = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto>>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> deviceDtos = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto>>();
            TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto = this.GetDefaultValueForInitialization<TellaLin.Datafox.Entities.DatafoxSettingsDto>();
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault archiveLogFault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndGetInitialData(out transponderDtos, out infotextDtos, out deviceLogDtos, out archiveLogDtos, out deviceDtos, out settingsDto, out archiveLogFault, result);
            return new object[] {
                    transponderDtos,
                    infotextDtos,
                    deviceLogDtos,
                    archiveLogDtos,
                    deviceDtos,
                    settingsDto,
                    archiveLogFault,
                    _result};
        }
        
        private void OnGetInitialDataCompleted(object state) {
            if ((this.GetInitialDataCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetInitialDataCompleted(this, new GetInitialDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetInitialDataAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> restrictInfotextToUserId, bool showOnlyActiveInfoTexts, int daysForDeviceLogDtos, int daysForArchiveLogDtos) {
            this.GetInitialDataAsync(authentication, restrictInfotextToUserId, showOnlyActiveInfoTexts, daysForDeviceLogDtos, daysForArchiveLogDtos, null);
        }
        
        /// <remarks/>
        public void GetInitialDataAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> restrictInfotextToUserId, bool showOnlyActiveInfoTexts, int daysForDeviceLogDtos, int daysForArchiveLogDtos, object userState) {
            if ((this.onBeginGetInitialDataDelegate == null)) {
                this.onBeginGetInitialDataDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginGetInitialData);
            }
            if ((this.onEndGetInitialDataDelegate == null)) {
                this.onEndGetInitialDataDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndGetInitialData);
            }
            if ((this.onGetInitialDataCompletedDelegate == null)) {
                this.onGetInitialDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetInitialDataCompleted);
            }
            base.InvokeAsync(this.onBeginGetInitialDataDelegate, new object[] {
                        authentication,
                        restrictInfotextToUserId,
                        showOnlyActiveInfoTexts,
                        daysForDeviceLogDtos,
                        daysForArchiveLogDtos}, this.onEndGetInitialDataDelegate, this.onGetInitialDataCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> LoadTransponderOverview(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            return base.Channel.LoadTransponderOverview(out fault, authentication);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadTransponderOverview(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadTransponderOverview(authentication, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> EndLoadTransponderOverview(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadTransponderOverview(out fault, result);
        }
        
        private System.IAsyncResult OnBeginLoadTransponderOverview(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            return this.BeginLoadTransponderOverview(authentication, callback, asyncState);
        }
        
        private object[] OnEndLoadTransponderOverview(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> _result = this.EndLoadTransponderOverview(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnLoadTransponderOverviewCompleted(object state) {
            if ((this.LoadTransponderOverviewCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadTransponderOverviewCompleted(this, new LoadTransponderOverviewCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadTransponderOverviewAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            this.LoadTransponderOverviewAsync(authentication, null);
        }
        
        /// <remarks/>
        public void LoadTransponderOverviewAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, object userState) {
            if ((this.onBeginLoadTransponderOverviewDelegate == null)) {
                this.onBeginLoadTransponderOverviewDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadTransponderOverview);
            }
            if ((this.onEndLoadTransponderOverviewDelegate == null)) {
                this.onEndLoadTransponderOverviewDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadTransponderOverview);
            }
            if ((this.onLoadTransponderOverviewCompletedDelegate == null)) {
                this.onLoadTransponderOverviewCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadTransponderOverviewCompleted);
            }
            base.InvokeAsync(this.onBeginLoadTransponderOverviewDelegate, new object[] {
                        authentication}, this.onEndLoadTransponderOverviewDelegate, this.onLoadTransponderOverviewCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto> LoadInfotextOverview(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> restrictToUserId, bool onlyActive) {
            return base.Channel.LoadInfotextOverview(out fault, authentication, restrictToUserId, onlyActive);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadInfotextOverview(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> restrictToUserId, bool onlyActive, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadInfotextOverview(authentication, restrictToUserId, onlyActive, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto> EndLoadInfotextOverview(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadInfotextOverview(out fault, result);
        }
        
        private System.IAsyncResult OnBeginLoadInfotextOverview(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Nullable<System.Guid> restrictToUserId = ((System.Nullable<System.Guid>)(inValues[1]));
            bool onlyActive = ((bool)(inValues[2]));
            return this.BeginLoadInfotextOverview(authentication, restrictToUserId, onlyActive, callback, asyncState);
        }
        
        private object[] OnEndLoadInfotextOverview(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.InfotextDto> _result = this.EndLoadInfotextOverview(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnLoadInfotextOverviewCompleted(object state) {
            if ((this.LoadInfotextOverviewCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadInfotextOverviewCompleted(this, new LoadInfotextOverviewCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadInfotextOverviewAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> restrictToUserId, bool onlyActive) {
            this.LoadInfotextOverviewAsync(authentication, restrictToUserId, onlyActive, null);
        }
        
        /// <remarks/>
        public void LoadInfotextOverviewAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> restrictToUserId, bool onlyActive, object userState) {
            if ((this.onBeginLoadInfotextOverviewDelegate == null)) {
                this.onBeginLoadInfotextOverviewDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadInfotextOverview);
            }
            if ((this.onEndLoadInfotextOverviewDelegate == null)) {
                this.onEndLoadInfotextOverviewDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadInfotextOverview);
            }
            if ((this.onLoadInfotextOverviewCompletedDelegate == null)) {
                this.onLoadInfotextOverviewCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadInfotextOverviewCompleted);
            }
            base.InvokeAsync(this.onBeginLoadInfotextOverviewDelegate, new object[] {
                        authentication,
                        restrictToUserId,
                        onlyActive}, this.onEndLoadInfotextOverviewDelegate, this.onLoadInfotextOverviewCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto> LoadDeviceLogs(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, int days) {
            return base.Channel.LoadDeviceLogs(out fault, authentication, days);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDeviceLogs(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, int days, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDeviceLogs(authentication, days, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto> EndLoadDeviceLogs(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadDeviceLogs(out fault, result);
        }
        
        private System.IAsyncResult OnBeginLoadDeviceLogs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            int days = ((int)(inValues[1]));
            return this.BeginLoadDeviceLogs(authentication, days, callback, asyncState);
        }
        
        private object[] OnEndLoadDeviceLogs(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceLogDto> _result = this.EndLoadDeviceLogs(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnLoadDeviceLogsCompleted(object state) {
            if ((this.LoadDeviceLogsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadDeviceLogsCompleted(this, new LoadDeviceLogsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadDeviceLogsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, int days) {
            this.LoadDeviceLogsAsync(authentication, days, null);
        }
        
        /// <remarks/>
        public void LoadDeviceLogsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, int days, object userState) {
            if ((this.onBeginLoadDeviceLogsDelegate == null)) {
                this.onBeginLoadDeviceLogsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadDeviceLogs);
            }
            if ((this.onEndLoadDeviceLogsDelegate == null)) {
                this.onEndLoadDeviceLogsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadDeviceLogs);
            }
            if ((this.onLoadDeviceLogsCompletedDelegate == null)) {
                this.onLoadDeviceLogsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDeviceLogsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDeviceLogsDelegate, new object[] {
                        authentication,
                        days}, this.onEndLoadDeviceLogsDelegate, this.onLoadDeviceLogsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> LoadDevices(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            return base.Channel.LoadDevices(out fault, authentication);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDevices(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDevices(authentication, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> EndLoadDevices(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadDevices(out fault, result);
        }
        
        private System.IAsyncResult OnBeginLoadDevices(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            return this.BeginLoadDevices(authentication, callback, asyncState);
        }
        
        private object[] OnEndLoadDevices(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> _result = this.EndLoadDevices(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnLoadDevicesCompleted(object state) {
            if ((this.LoadDevicesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadDevicesCompleted(this, new LoadDevicesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadDevicesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            this.LoadDevicesAsync(authentication, null);
        }
        
        /// <remarks/>
        public void LoadDevicesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, object userState) {
            if ((this.onBeginLoadDevicesDelegate == null)) {
                this.onBeginLoadDevicesDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadDevices);
            }
            if ((this.onEndLoadDevicesDelegate == null)) {
                this.onEndLoadDevicesDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadDevices);
            }
            if ((this.onLoadDevicesCompletedDelegate == null)) {
                this.onLoadDevicesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDevicesCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDevicesDelegate, new object[] {
                        authentication}, this.onEndLoadDevicesDelegate, this.onLoadDevicesCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> LoadArchivedTableSets(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, int days, string searchString) {
            return base.Channel.LoadArchivedTableSets(out fault, authentication, days, searchString);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadArchivedTableSets(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, int days, string searchString, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadArchivedTableSets(authentication, days, searchString, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> EndLoadArchivedTableSets(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadArchivedTableSets(out fault, result);
        }
        
        private System.IAsyncResult OnBeginLoadArchivedTableSets(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            int days = ((int)(inValues[1]));
            string searchString = ((string)(inValues[2]));
            return this.BeginLoadArchivedTableSets(authentication, days, searchString, callback, asyncState);
        }
        
        private object[] OnEndLoadArchivedTableSets(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> _result = this.EndLoadArchivedTableSets(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnLoadArchivedTableSetsCompleted(object state) {
            if ((this.LoadArchivedTableSetsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadArchivedTableSetsCompleted(this, new LoadArchivedTableSetsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadArchivedTableSetsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, int days, string searchString) {
            this.LoadArchivedTableSetsAsync(authentication, days, searchString, null);
        }
        
        /// <remarks/>
        public void LoadArchivedTableSetsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, int days, string searchString, object userState) {
            if ((this.onBeginLoadArchivedTableSetsDelegate == null)) {
                this.onBeginLoadArchivedTableSetsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadArchivedTableSets);
            }
            if ((this.onEndLoadArchivedTableSetsDelegate == null)) {
                this.onEndLoadArchivedTableSetsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadArchivedTableSets);
            }
            if ((this.onLoadArchivedTableSetsCompletedDelegate == null)) {
                this.onLoadArchivedTableSetsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadArchivedTableSetsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadArchivedTableSetsDelegate, new object[] {
                        authentication,
                        days,
                        searchString}, this.onEndLoadArchivedTableSetsDelegate, this.onLoadArchivedTableSetsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> SearchArchivedTableSets(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.ArchiveTableSetSearchDto searchDto) {
            return base.Channel.SearchArchivedTableSets(out fault, authentication, searchDto);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchArchivedTableSets(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.ArchiveTableSetSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchArchivedTableSets(authentication, searchDto, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> EndSearchArchivedTableSets(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndSearchArchivedTableSets(out fault, result);
        }
        
        private System.IAsyncResult OnBeginSearchArchivedTableSets(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Datafox.Entities.ArchiveTableSetSearchDto searchDto = ((TellaLin.Datafox.Entities.ArchiveTableSetSearchDto)(inValues[1]));
            return this.BeginSearchArchivedTableSets(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndSearchArchivedTableSets(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.ArchiveTableSetDto> _result = this.EndSearchArchivedTableSets(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnSearchArchivedTableSetsCompleted(object state) {
            if ((this.SearchArchivedTableSetsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SearchArchivedTableSetsCompleted(this, new SearchArchivedTableSetsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SearchArchivedTableSetsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.ArchiveTableSetSearchDto searchDto) {
            this.SearchArchivedTableSetsAsync(authentication, searchDto, null);
        }
        
        /// <remarks/>
        public void SearchArchivedTableSetsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.ArchiveTableSetSearchDto searchDto, object userState) {
            if ((this.onBeginSearchArchivedTableSetsDelegate == null)) {
                this.onBeginSearchArchivedTableSetsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginSearchArchivedTableSets);
            }
            if ((this.onEndSearchArchivedTableSetsDelegate == null)) {
                this.onEndSearchArchivedTableSetsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndSearchArchivedTableSets);
            }
            if ((this.onSearchArchivedTableSetsCompletedDelegate == null)) {
                this.onSearchArchivedTableSetsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchArchivedTableSetsCompleted);
            }
            base.InvokeAsync(this.onBeginSearchArchivedTableSetsDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndSearchArchivedTableSetsDelegate, this.onSearchArchivedTableSetsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> LoadDeviceOverview(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            return base.Channel.LoadDeviceOverview(out fault, authentication);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDeviceOverview(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDeviceOverview(authentication, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> EndLoadDeviceOverview(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadDeviceOverview(out fault, result);
        }
        
        private System.IAsyncResult OnBeginLoadDeviceOverview(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            return this.BeginLoadDeviceOverview(authentication, callback, asyncState);
        }
        
        private object[] OnEndLoadDeviceOverview(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> _result = this.EndLoadDeviceOverview(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnLoadDeviceOverviewCompleted(object state) {
            if ((this.LoadDeviceOverviewCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadDeviceOverviewCompleted(this, new LoadDeviceOverviewCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadDeviceOverviewAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            this.LoadDeviceOverviewAsync(authentication, null);
        }
        
        /// <remarks/>
        public void LoadDeviceOverviewAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, object userState) {
            if ((this.onBeginLoadDeviceOverviewDelegate == null)) {
                this.onBeginLoadDeviceOverviewDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadDeviceOverview);
            }
            if ((this.onEndLoadDeviceOverviewDelegate == null)) {
                this.onEndLoadDeviceOverviewDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadDeviceOverview);
            }
            if ((this.onLoadDeviceOverviewCompletedDelegate == null)) {
                this.onLoadDeviceOverviewCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDeviceOverviewCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDeviceOverviewDelegate, new object[] {
                        authentication}, this.onEndLoadDeviceOverviewDelegate, this.onLoadDeviceOverviewCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TellaLin.Datafox.Entities.DeviceDto AddDeviceManually(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.DeviceDto deviceToAdd) {
            return base.Channel.AddDeviceManually(out fault, authentication, deviceToAdd);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddDeviceManually(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.DeviceDto deviceToAdd, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddDeviceManually(authentication, deviceToAdd, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.DeviceDto EndAddDeviceManually(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndAddDeviceManually(out fault, result);
        }
        
        private System.IAsyncResult OnBeginAddDeviceManually(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Datafox.Entities.DeviceDto deviceToAdd = ((TellaLin.Datafox.Entities.DeviceDto)(inValues[1]));
            return this.BeginAddDeviceManually(authentication, deviceToAdd, callback, asyncState);
        }
        
        private object[] OnEndAddDeviceManually(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.DeviceDto _result = this.EndAddDeviceManually(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnAddDeviceManuallyCompleted(object state) {
            if ((this.AddDeviceManuallyCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AddDeviceManuallyCompleted(this, new AddDeviceManuallyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void AddDeviceManuallyAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.DeviceDto deviceToAdd) {
            this.AddDeviceManuallyAsync(authentication, deviceToAdd, null);
        }
        
        /// <remarks/>
        public void AddDeviceManuallyAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.DeviceDto deviceToAdd, object userState) {
            if ((this.onBeginAddDeviceManuallyDelegate == null)) {
                this.onBeginAddDeviceManuallyDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginAddDeviceManually);
            }
            if ((this.onEndAddDeviceManuallyDelegate == null)) {
                this.onEndAddDeviceManuallyDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndAddDeviceManually);
            }
            if ((this.onAddDeviceManuallyCompletedDelegate == null)) {
                this.onAddDeviceManuallyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddDeviceManuallyCompleted);
            }
            base.InvokeAsync(this.onBeginAddDeviceManuallyDelegate, new object[] {
                        authentication,
                        deviceToAdd}, this.onEndAddDeviceManuallyDelegate, this.onAddDeviceManuallyCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TellaLin.Datafox.Entities.DeviceDto AddDeviceAutomatically(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, bool dontSaveDevice) {
            return base.Channel.AddDeviceAutomatically(out fault, authentication, dontSaveDevice);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddDeviceAutomatically(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, bool dontSaveDevice, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddDeviceAutomatically(authentication, dontSaveDevice, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.DeviceDto EndAddDeviceAutomatically(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndAddDeviceAutomatically(out fault, result);
        }
        
        private System.IAsyncResult OnBeginAddDeviceAutomatically(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            bool dontSaveDevice = ((bool)(inValues[1]));
            return this.BeginAddDeviceAutomatically(authentication, dontSaveDevice, callback, asyncState);
        }
        
        private object[] OnEndAddDeviceAutomatically(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.DeviceDto _result = this.EndAddDeviceAutomatically(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnAddDeviceAutomaticallyCompleted(object state) {
            if ((this.AddDeviceAutomaticallyCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AddDeviceAutomaticallyCompleted(this, new AddDeviceAutomaticallyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void AddDeviceAutomaticallyAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, bool dontSaveDevice) {
            this.AddDeviceAutomaticallyAsync(authentication, dontSaveDevice, null);
        }
        
        /// <remarks/>
        public void AddDeviceAutomaticallyAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, bool dontSaveDevice, object userState) {
            if ((this.onBeginAddDeviceAutomaticallyDelegate == null)) {
                this.onBeginAddDeviceAutomaticallyDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginAddDeviceAutomatically);
            }
            if ((this.onEndAddDeviceAutomaticallyDelegate == null)) {
                this.onEndAddDeviceAutomaticallyDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndAddDeviceAutomatically);
            }
            if ((this.onAddDeviceAutomaticallyCompletedDelegate == null)) {
                this.onAddDeviceAutomaticallyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddDeviceAutomaticallyCompleted);
            }
            base.InvokeAsync(this.onBeginAddDeviceAutomaticallyDelegate, new object[] {
                        authentication,
                        dontSaveDevice}, this.onEndAddDeviceAutomaticallyDelegate, this.onAddDeviceAutomaticallyCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault DeleteDevices(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> deviceIds) {
            return base.Channel.DeleteDevices(authentication, deviceIds);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteDevices(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> deviceIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteDevices(authentication, deviceIds, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndDeleteDevices(System.IAsyncResult result) {
            return base.Channel.EndDeleteDevices(result);
        }
        
        private System.IAsyncResult OnBeginDeleteDevices(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Collections.Generic.List<System.Guid> deviceIds = ((System.Collections.Generic.List<System.Guid>)(inValues[1]));
            return this.BeginDeleteDevices(authentication, deviceIds, callback, asyncState);
        }
        
        private object[] OnEndDeleteDevices(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndDeleteDevices(result);
            return new object[] {
                    _result};
        }
        
        private void OnDeleteDevicesCompleted(object state) {
            if ((this.DeleteDevicesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteDevicesCompleted(this, new DeleteDevicesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DeleteDevicesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> deviceIds) {
            this.DeleteDevicesAsync(authentication, deviceIds, null);
        }
        
        /// <remarks/>
        public void DeleteDevicesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> deviceIds, object userState) {
            if ((this.onBeginDeleteDevicesDelegate == null)) {
                this.onBeginDeleteDevicesDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginDeleteDevices);
            }
            if ((this.onEndDeleteDevicesDelegate == null)) {
                this.onEndDeleteDevicesDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndDeleteDevices);
            }
            if ((this.onDeleteDevicesCompletedDelegate == null)) {
                this.onDeleteDevicesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteDevicesCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteDevicesDelegate, new object[] {
                        authentication,
                        deviceIds}, this.onEndDeleteDevicesDelegate, this.onDeleteDevicesCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TellaLin.Datafox.Entities.DatafoxSettingsDto LoadDatafoxSettings(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            return base.Channel.LoadDatafoxSettings(out fault, authentication);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDatafoxSettings(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDatafoxSettings(authentication, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.DatafoxSettingsDto EndLoadDatafoxSettings(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadDatafoxSettings(out fault, result);
        }
        
        private System.IAsyncResult OnBeginLoadDatafoxSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            return this.BeginLoadDatafoxSettings(authentication, callback, asyncState);
        }
        
        private object[] OnEndLoadDatafoxSettings(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.DatafoxSettingsDto _result = this.EndLoadDatafoxSettings(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnLoadDatafoxSettingsCompleted(object state) {
            if ((this.LoadDatafoxSettingsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadDatafoxSettingsCompleted(this, new LoadDatafoxSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadDatafoxSettingsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            this.LoadDatafoxSettingsAsync(authentication, null);
        }
        
        /// <remarks/>
        public void LoadDatafoxSettingsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, object userState) {
            if ((this.onBeginLoadDatafoxSettingsDelegate == null)) {
                this.onBeginLoadDatafoxSettingsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadDatafoxSettings);
            }
            if ((this.onEndLoadDatafoxSettingsDelegate == null)) {
                this.onEndLoadDatafoxSettingsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadDatafoxSettings);
            }
            if ((this.onLoadDatafoxSettingsCompletedDelegate == null)) {
                this.onLoadDatafoxSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDatafoxSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDatafoxSettingsDelegate, new object[] {
                        authentication}, this.onEndLoadDatafoxSettingsDelegate, this.onLoadDatafoxSettingsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault SaveDatafoxSettings(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto) {
            return base.Channel.SaveDatafoxSettings(authentication, settingsDto);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveDatafoxSettings(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveDatafoxSettings(authentication, settingsDto, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndSaveDatafoxSettings(System.IAsyncResult result) {
            return base.Channel.EndSaveDatafoxSettings(result);
        }
        
        private System.IAsyncResult OnBeginSaveDatafoxSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto = ((TellaLin.Datafox.Entities.DatafoxSettingsDto)(inValues[1]));
            return this.BeginSaveDatafoxSettings(authentication, settingsDto, callback, asyncState);
        }
        
        private object[] OnEndSaveDatafoxSettings(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndSaveDatafoxSettings(result);
            return new object[] {
                    _result};
        }
        
        private void OnSaveDatafoxSettingsCompleted(object state) {
            if ((this.SaveDatafoxSettingsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveDatafoxSettingsCompleted(this, new SaveDatafoxSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SaveDatafoxSettingsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto) {
            this.SaveDatafoxSettingsAsync(authentication, settingsDto, null);
        }
        
        /// <remarks/>
        public void SaveDatafoxSettingsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.DatafoxSettingsDto settingsDto, object userState) {
            if ((this.onBeginSaveDatafoxSettingsDelegate == null)) {
                this.onBeginSaveDatafoxSettingsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginSaveDatafoxSettings);
            }
            if ((this.onEndSaveDatafoxSettingsDelegate == null)) {
                this.onEndSaveDatafoxSettingsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndSaveDatafoxSettings);
            }
            if ((this.onSaveDatafoxSettingsCompletedDelegate == null)) {
                this.onSaveDatafoxSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveDatafoxSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveDatafoxSettingsDelegate, new object[] {
                        authentication,
                        settingsDto}, this.onEndSaveDatafoxSettingsDelegate, this.onSaveDatafoxSettingsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TellaLin.Datafox.Entities.TransponderDto CreateTransponder(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            return base.Channel.CreateTransponder(out fault, authentication);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateTransponder(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateTransponder(authentication, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.TransponderDto EndCreateTransponder(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndCreateTransponder(out fault, result);
        }
        
        private System.IAsyncResult OnBeginCreateTransponder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            return this.BeginCreateTransponder(authentication, callback, asyncState);
        }
        
        private object[] OnEndCreateTransponder(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.TransponderDto _result = this.EndCreateTransponder(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnCreateTransponderCompleted(object state) {
            if ((this.CreateTransponderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateTransponderCompleted(this, new CreateTransponderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CreateTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            this.CreateTransponderAsync(authentication, null);
        }
        
        /// <remarks/>
        public void CreateTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, object userState) {
            if ((this.onBeginCreateTransponderDelegate == null)) {
                this.onBeginCreateTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginCreateTransponder);
            }
            if ((this.onEndCreateTransponderDelegate == null)) {
                this.onEndCreateTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndCreateTransponder);
            }
            if ((this.onCreateTransponderCompletedDelegate == null)) {
                this.onCreateTransponderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateTransponderCompleted);
            }
            base.InvokeAsync(this.onBeginCreateTransponderDelegate, new object[] {
                        authentication}, this.onEndCreateTransponderDelegate, this.onCreateTransponderCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Datafox.Entities.TransponderDto LoadTransponderForUser(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid userId) {
            return base.Channel.LoadTransponderForUser(out fault, authentication, userId);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadTransponderForUser(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid userId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadTransponderForUser(authentication, userId, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.TransponderDto EndLoadTransponderForUser(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadTransponderForUser(out fault, result);
        }

        private System.IAsyncResult OnBeginLoadTransponderForUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Guid userId = ((System.Guid)(inValues[1]));
            return this.BeginLoadTransponderForUser(authentication, userId, callback, asyncState);
        }

        private object[] OnEndLoadTransponderForUser(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.TransponderDto _result = this.EndLoadTransponderForUser(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }

        private void OnLoadTransponderForUserCompleted(object state) {
            if ((this.LoadTransponderForUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadTransponderForUserCompleted(this, new LoadTransponderForUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadTransponderForUserAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid userId) {
            this.LoadTransponderForUserAsync(authentication, userId, null);
        }

        /// <remarks/>
        public void LoadTransponderForUserAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid userId, object userState) {
            if ((this.onBeginLoadTransponderForUserDelegate == null)) {
                this.onBeginLoadTransponderForUserDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadTransponderForUser);
            }
            if ((this.onEndLoadTransponderForUserDelegate == null)) {
                this.onEndLoadTransponderForUserDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadTransponderForUser);
            }
            if ((this.onLoadTransponderForUserCompletedDelegate == null)) {
                this.onLoadTransponderForUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadTransponderForUserCompleted);
            }
            base.InvokeAsync(this.onBeginLoadTransponderForUserDelegate, new object[] {
                        authentication,
                        userId}, this.onEndLoadTransponderForUserDelegate, this.onLoadTransponderForUserCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Datafox.Entities.TransponderDto LoadTransponder(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid transponderId) {
            return base.Channel.LoadTransponder(out fault, authentication, transponderId);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadTransponder(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid transponderId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadTransponder(authentication, transponderId, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.TransponderDto EndLoadTransponder(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadTransponder(out fault, result);
        }

        private System.IAsyncResult OnBeginLoadTransponder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Guid transponderId = ((System.Guid)(inValues[1]));
            return this.BeginLoadTransponder(authentication, transponderId, callback, asyncState);
        }

        private object[] OnEndLoadTransponder(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.TransponderDto _result = this.EndLoadTransponder(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }

        private void OnLoadTransponderCompleted(object state) {
            if ((this.LoadTransponderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadTransponderCompleted(this, new LoadTransponderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid transponderId) {
            this.LoadTransponderAsync(authentication, transponderId, null);
        }

        /// <remarks/>
        public void LoadTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid transponderId, object userState) {
            if ((this.onBeginLoadTransponderDelegate == null)) {
                this.onBeginLoadTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadTransponder);
            }
            if ((this.onEndLoadTransponderDelegate == null)) {
                this.onEndLoadTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadTransponder);
            }
            if ((this.onLoadTransponderCompletedDelegate == null)) {
                this.onLoadTransponderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadTransponderCompleted);
            }
            base.InvokeAsync(this.onBeginLoadTransponderDelegate, new object[] {
                        authentication,
                        transponderId}, this.onEndLoadTransponderDelegate, this.onLoadTransponderCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault SaveTransponder(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.TransponderDto transponder) {
            return base.Channel.SaveTransponder(authentication, transponder);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveTransponder(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.TransponderDto transponder, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveTransponder(authentication, transponder, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndSaveTransponder(System.IAsyncResult result) {
            return base.Channel.EndSaveTransponder(result);
        }

        private System.IAsyncResult OnBeginSaveTransponder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Datafox.Entities.TransponderDto transponder = ((TellaLin.Datafox.Entities.TransponderDto)(inValues[1]));
            return this.BeginSaveTransponder(authentication, transponder, callback, asyncState);
        }

        private object[] OnEndSaveTransponder(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndSaveTransponder(result);
            return new object[] {
                    _result};
        }

        private void OnSaveTransponderCompleted(object state) {
            if ((this.SaveTransponderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveTransponderCompleted(this, new SaveTransponderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void SaveTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.TransponderDto transponder) {
            this.SaveTransponderAsync(authentication, transponder, null);
        }

        /// <remarks/>
        public void SaveTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.TransponderDto transponder, object userState) {
            if ((this.onBeginSaveTransponderDelegate == null)) {
                this.onBeginSaveTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginSaveTransponder);
            }
            if ((this.onEndSaveTransponderDelegate == null)) {
                this.onEndSaveTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndSaveTransponder);
            }
            if ((this.onSaveTransponderCompletedDelegate == null)) {
                this.onSaveTransponderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveTransponderCompleted);
            }
            base.InvokeAsync(this.onBeginSaveTransponderDelegate, new object[] {
                        authentication,
                        transponder}, this.onEndSaveTransponderDelegate, this.onSaveTransponderCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault SaveTransponderList(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder) {
            return base.Channel.SaveTransponderList(authentication, transponder);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveTransponderList(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveTransponderList(authentication, transponder, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndSaveTransponderList(System.IAsyncResult result) {
            return base.Channel.EndSaveTransponderList(result);
        }

        private System.IAsyncResult OnBeginSaveTransponderList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder = ((System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto>)(inValues[1]));
            return this.BeginSaveTransponderList(authentication, transponder, callback, asyncState);
        }

        private object[] OnEndSaveTransponderList(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndSaveTransponderList(result);
            return new object[] {
                    _result};
        }

        private void OnSaveTransponderListCompleted(object state) {
            if ((this.SaveTransponderListCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveTransponderListCompleted(this, new SaveTransponderListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void SaveTransponderListAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder) {
            this.SaveTransponderListAsync(authentication, transponder, null);
        }

        /// <remarks/>
        public void SaveTransponderListAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder, object userState) {
            if ((this.onBeginSaveTransponderListDelegate == null)) {
                this.onBeginSaveTransponderListDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginSaveTransponderList);
            }
            if ((this.onEndSaveTransponderListDelegate == null)) {
                this.onEndSaveTransponderListDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndSaveTransponderList);
            }
            if ((this.onSaveTransponderListCompletedDelegate == null)) {
                this.onSaveTransponderListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveTransponderListCompleted);
            }
            base.InvokeAsync(this.onBeginSaveTransponderListDelegate, new object[] {
                        authentication,
                        transponder}, this.onEndSaveTransponderListDelegate, this.onSaveTransponderListCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault DeleteTransponder(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> transponderIds) {
            return base.Channel.DeleteTransponder(authentication, transponderIds);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteTransponder(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> transponderIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteTransponder(authentication, transponderIds, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndDeleteTransponder(System.IAsyncResult result) {
            return base.Channel.EndDeleteTransponder(result);
        }

        private System.IAsyncResult OnBeginDeleteTransponder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Collections.Generic.List<System.Guid> transponderIds = ((System.Collections.Generic.List<System.Guid>)(inValues[1]));
            return this.BeginDeleteTransponder(authentication, transponderIds, callback, asyncState);
        }

        private object[] OnEndDeleteTransponder(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndDeleteTransponder(result);
            return new object[] {
                    _result};
        }

        private void OnDeleteTransponderCompleted(object state) {
            if ((this.DeleteTransponderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteTransponderCompleted(this, new DeleteTransponderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void DeleteTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> transponderIds) {
            this.DeleteTransponderAsync(authentication, transponderIds, null);
        }

        /// <remarks/>
        public void DeleteTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> transponderIds, object userState) {
            if ((this.onBeginDeleteTransponderDelegate == null)) {
                this.onBeginDeleteTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginDeleteTransponder);
            }
            if ((this.onEndDeleteTransponderDelegate == null)) {
                this.onEndDeleteTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndDeleteTransponder);
            }
            if ((this.onDeleteTransponderCompletedDelegate == null)) {
                this.onDeleteTransponderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteTransponderCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteTransponderDelegate, new object[] {
                        authentication,
                        transponderIds}, this.onEndDeleteTransponderDelegate, this.onDeleteTransponderCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault ImportTransponder(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder) {
            return base.Channel.ImportTransponder(authentication, transponder);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginImportTransponder(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginImportTransponder(authentication, transponder, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndImportTransponder(System.IAsyncResult result) {
            return base.Channel.EndImportTransponder(result);
        }

        private System.IAsyncResult OnBeginImportTransponder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder = ((System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto>)(inValues[1]));
            return this.BeginImportTransponder(authentication, transponder, callback, asyncState);
        }

        private object[] OnEndImportTransponder(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndImportTransponder(result);
            return new object[] {
                    _result};
        }

        private void OnImportTransponderCompleted(object state) {
            if ((this.ImportTransponderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ImportTransponderCompleted(this, new ImportTransponderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void ImportTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder) {
            this.ImportTransponderAsync(authentication, transponder, null);
        }

        /// <remarks/>
        public void ImportTransponderAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<TellaLin.Datafox.Entities.TransponderDto> transponder, object userState) {
            if ((this.onBeginImportTransponderDelegate == null)) {
                this.onBeginImportTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginImportTransponder);
            }
            if ((this.onEndImportTransponderDelegate == null)) {
                this.onEndImportTransponderDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndImportTransponder);
            }
            if ((this.onImportTransponderCompletedDelegate == null)) {
                this.onImportTransponderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnImportTransponderCompleted);
            }
            base.InvokeAsync(this.onBeginImportTransponderDelegate, new object[] {
                        authentication,
                        transponder}, this.onEndImportTransponderDelegate, this.onImportTransponderCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TellaLin.Datafox.Entities.InfotextDto CreateInfotext(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> userId) {
            return base.Channel.CreateInfotext(out fault, authentication, userId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateInfotext(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> userId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateInfotext(authentication, userId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.InfotextDto EndCreateInfotext(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndCreateInfotext(out fault, result);
        }
        
        private System.IAsyncResult OnBeginCreateInfotext(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Nullable<System.Guid> userId = ((System.Nullable<System.Guid>)(inValues[1]));
            return this.BeginCreateInfotext(authentication, userId, callback, asyncState);
        }
        
        private object[] OnEndCreateInfotext(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.InfotextDto _result = this.EndCreateInfotext(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnCreateInfotextCompleted(object state) {
            if ((this.CreateInfotextCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateInfotextCompleted(this, new CreateInfotextCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CreateInfotextAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> userId) {
            this.CreateInfotextAsync(authentication, userId, null);
        }
        
        /// <remarks/>
        public void CreateInfotextAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Nullable<System.Guid> userId, object userState) {
            if ((this.onBeginCreateInfotextDelegate == null)) {
                this.onBeginCreateInfotextDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginCreateInfotext);
            }
            if ((this.onEndCreateInfotextDelegate == null)) {
                this.onEndCreateInfotextDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndCreateInfotext);
            }
            if ((this.onCreateInfotextCompletedDelegate == null)) {
                this.onCreateInfotextCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateInfotextCompleted);
            }
            base.InvokeAsync(this.onBeginCreateInfotextDelegate, new object[] {
                        authentication,
                        userId}, this.onEndCreateInfotextDelegate, this.onCreateInfotextCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Datafox.Entities.InfotextDto LoadInfotext(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid infotextId) {
            return base.Channel.LoadInfotext(out fault, authentication, infotextId);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadInfotext(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid infotextId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadInfotext(authentication, infotextId, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.InfotextDto EndLoadInfotext(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndLoadInfotext(out fault, result);
        }

        private System.IAsyncResult OnBeginLoadInfotext(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Guid infotextId = ((System.Guid)(inValues[1]));
            return this.BeginLoadInfotext(authentication, infotextId, callback, asyncState);
        }

        private object[] OnEndLoadInfotext(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.InfotextDto _result = this.EndLoadInfotext(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }

        private void OnLoadInfotextCompleted(object state) {
            if ((this.LoadInfotextCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadInfotextCompleted(this, new LoadInfotextCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadInfotextAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid infotextId) {
            this.LoadInfotextAsync(authentication, infotextId, null);
        }

        /// <remarks/>
        public void LoadInfotextAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Guid infotextId, object userState) {
            if ((this.onBeginLoadInfotextDelegate == null)) {
                this.onBeginLoadInfotextDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginLoadInfotext);
            }
            if ((this.onEndLoadInfotextDelegate == null)) {
                this.onEndLoadInfotextDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndLoadInfotext);
            }
            if ((this.onLoadInfotextCompletedDelegate == null)) {
                this.onLoadInfotextCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadInfotextCompleted);
            }
            base.InvokeAsync(this.onBeginLoadInfotextDelegate, new object[] {
                        authentication,
                        infotextId}, this.onEndLoadInfotextDelegate, this.onLoadInfotextCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault SaveInfotext(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.InfotextDto infotext) {
            return base.Channel.SaveInfotext(authentication, infotext);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveInfotext(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.InfotextDto infotext, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveInfotext(authentication, infotext, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndSaveInfotext(System.IAsyncResult result) {
            return base.Channel.EndSaveInfotext(result);
        }

        private System.IAsyncResult OnBeginSaveInfotext(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Datafox.Entities.InfotextDto infotext = ((TellaLin.Datafox.Entities.InfotextDto)(inValues[1]));
            return this.BeginSaveInfotext(authentication, infotext, callback, asyncState);
        }

        private object[] OnEndSaveInfotext(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndSaveInfotext(result);
            return new object[] {
                    _result};
        }

        private void OnSaveInfotextCompleted(object state) {
            if ((this.SaveInfotextCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveInfotextCompleted(this, new SaveInfotextCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void SaveInfotextAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.InfotextDto infotext) {
            this.SaveInfotextAsync(authentication, infotext, null);
        }

        /// <remarks/>
        public void SaveInfotextAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Datafox.Entities.InfotextDto infotext, object userState) {
            if ((this.onBeginSaveInfotextDelegate == null)) {
                this.onBeginSaveInfotextDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginSaveInfotext);
            }
            if ((this.onEndSaveInfotextDelegate == null)) {
                this.onEndSaveInfotextDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndSaveInfotext);
            }
            if ((this.onSaveInfotextCompletedDelegate == null)) {
                this.onSaveInfotextCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveInfotextCompleted);
            }
            base.InvokeAsync(this.onBeginSaveInfotextDelegate, new object[] {
                        authentication,
                        infotext}, this.onEndSaveInfotextDelegate, this.onSaveInfotextCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault DeleteInfotexts(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> infotextIds) {
            return base.Channel.DeleteInfotexts(authentication, infotextIds);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteInfotexts(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> infotextIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteInfotexts(authentication, infotextIds, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndDeleteInfotexts(System.IAsyncResult result) {
            return base.Channel.EndDeleteInfotexts(result);
        }

        private System.IAsyncResult OnBeginDeleteInfotexts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.Collections.Generic.List<System.Guid> infotextIds = ((System.Collections.Generic.List<System.Guid>)(inValues[1]));
            return this.BeginDeleteInfotexts(authentication, infotextIds, callback, asyncState);
        }

        private object[] OnEndDeleteInfotexts(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndDeleteInfotexts(result);
            return new object[] {
                    _result};
        }

        private void OnDeleteInfotextsCompleted(object state) {
            if ((this.DeleteInfotextsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteInfotextsCompleted(this, new DeleteInfotextsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void DeleteInfotextsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> infotextIds) {
            this.DeleteInfotextsAsync(authentication, infotextIds, null);
        }

        /// <remarks/>
        public void DeleteInfotextsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.Collections.Generic.List<System.Guid> infotextIds, object userState) {
            if ((this.onBeginDeleteInfotextsDelegate == null)) {
                this.onBeginDeleteInfotextsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginDeleteInfotexts);
            }
            if ((this.onEndDeleteInfotextsDelegate == null)) {
                this.onEndDeleteInfotextsDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndDeleteInfotexts);
            }
            if ((this.onDeleteInfotextsCompletedDelegate == null)) {
                this.onDeleteInfotextsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteInfotextsCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteInfotextsDelegate, new object[] {
                        authentication,
                        infotextIds}, this.onEndDeleteInfotextsDelegate, this.onDeleteInfotextsCompletedDelegate, userState);
        }

        /// <remarks/>
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> UpdateAllPzeMaster(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            return base.Channel.UpdateAllPzeMaster(out fault, authentication);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateAllPzeMaster(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateAllPzeMaster(authentication, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> EndUpdateAllPzeMaster(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndUpdateAllPzeMaster(out fault, result);
        }
        
        private System.IAsyncResult OnBeginUpdateAllPzeMaster(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            return this.BeginUpdateAllPzeMaster(authentication, callback, asyncState);
        }
        
        private object[] OnEndUpdateAllPzeMaster(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Datafox.Entities.DeviceDto> _result = this.EndUpdateAllPzeMaster(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }
        
        private void OnUpdateAllPzeMasterCompleted(object state) {
            if ((this.UpdateAllPzeMasterCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateAllPzeMasterCompleted(this, new UpdateAllPzeMasterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UpdateAllPzeMasterAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            this.UpdateAllPzeMasterAsync(authentication, null);
        }
        
        /// <remarks/>
        public void UpdateAllPzeMasterAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, object userState) {
            if ((this.onBeginUpdateAllPzeMasterDelegate == null)) {
                this.onBeginUpdateAllPzeMasterDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginUpdateAllPzeMaster);
            }
            if ((this.onEndUpdateAllPzeMasterDelegate == null)) {
                this.onEndUpdateAllPzeMasterDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndUpdateAllPzeMaster);
            }
            if ((this.onUpdateAllPzeMasterCompletedDelegate == null)) {
                this.onUpdateAllPzeMasterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateAllPzeMasterCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateAllPzeMasterDelegate, new object[] {
                        authentication}, this.onEndUpdateAllPzeMasterDelegate, this.onUpdateAllPzeMasterCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TellaLin.Datafox.Entities.DeviceDto UpdatePzeMaster(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, string serialNr) {
            return base.Channel.UpdatePzeMaster(out fault, authentication, serialNr);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdatePzeMaster(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, string serialNr, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdatePzeMaster(authentication, serialNr, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Datafox.Entities.DeviceDto EndUpdatePzeMaster(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndUpdatePzeMaster(out fault, result);
        }

        private System.IAsyncResult OnBeginUpdatePzeMaster(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            string serialNr = ((string)(inValues[1]));
            return this.BeginUpdatePzeMaster(authentication, serialNr, callback, asyncState);
        }

        private object[] OnEndUpdatePzeMaster(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            TellaLin.Datafox.Entities.DeviceDto _result = this.EndUpdatePzeMaster(out fault, result);
            return new object[] {
                    fault,
                    _result};
        }

        private void OnUpdatePzeMasterCompleted(object state) {
            if ((this.UpdatePzeMasterCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdatePzeMasterCompleted(this, new UpdatePzeMasterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void UpdatePzeMasterAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, string serialNr) {
            this.UpdatePzeMasterAsync(authentication, serialNr, null);
        }

        /// <remarks/>
        public void UpdatePzeMasterAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, string serialNr, object userState) {
            if ((this.onBeginUpdatePzeMasterDelegate == null)) {
                this.onBeginUpdatePzeMasterDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginUpdatePzeMaster);
            }
            if ((this.onEndUpdatePzeMasterDelegate == null)) {
                this.onEndUpdatePzeMasterDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndUpdatePzeMaster);
            }
            if ((this.onUpdatePzeMasterCompletedDelegate == null)) {
                this.onUpdatePzeMasterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdatePzeMasterCompleted);
            }
            base.InvokeAsync(this.onBeginUpdatePzeMasterDelegate, new object[] {
                        authentication,
                        serialNr}, this.onEndUpdatePzeMasterDelegate, this.onUpdatePzeMasterCompletedDelegate, userState);
        }

        /// <remarks/>
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault PollAndIntegrateDeviceData(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            return base.Channel.PollAndIntegrateDeviceData(authentication);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPollAndIntegrateDeviceData(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPollAndIntegrateDeviceData(authentication, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault EndPollAndIntegrateDeviceData(System.IAsyncResult result) {
            return base.Channel.EndPollAndIntegrateDeviceData(result);
        }

        private System.IAsyncResult OnBeginPollAndIntegrateDeviceData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            return this.BeginPollAndIntegrateDeviceData(authentication, callback, asyncState);
        }

        private object[] OnEndPollAndIntegrateDeviceData(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault _result = this.EndPollAndIntegrateDeviceData(result);
            return new object[] {
                    _result};
        }

        private void OnPollAndIntegrateDeviceDataCompleted(object state) {
            if ((this.PollAndIntegrateDeviceDataCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.PollAndIntegrateDeviceDataCompleted(this, new PollAndIntegrateDeviceDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void PollAndIntegrateDeviceDataAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication) {
            this.PollAndIntegrateDeviceDataAsync(authentication, null);
        }

        /// <remarks/>
        public void PollAndIntegrateDeviceDataAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, object userState) {
            if ((this.onBeginPollAndIntegrateDeviceDataDelegate == null)) {
                this.onBeginPollAndIntegrateDeviceDataDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.BeginOperationDelegate(this.OnBeginPollAndIntegrateDeviceData);
            }
            if ((this.onEndPollAndIntegrateDeviceDataDelegate == null)) {
                this.onEndPollAndIntegrateDeviceDataDelegate = new System.ServiceModel.ClientBase<IDataFoxService>.EndOperationDelegate(this.OnEndPollAndIntegrateDeviceData);
            }
            if ((this.onPollAndIntegrateDeviceDataCompletedDelegate == null)) {
                this.onPollAndIntegrateDeviceDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPollAndIntegrateDeviceDataCompleted);
            }
            base.InvokeAsync(this.onBeginPollAndIntegrateDeviceDataDelegate, new object[] {
                        authentication}, this.onEndPollAndIntegrateDeviceDataDelegate, this.onPollAndIntegrateDeviceDataCompletedDelegate, userState);
        }
    }
}
