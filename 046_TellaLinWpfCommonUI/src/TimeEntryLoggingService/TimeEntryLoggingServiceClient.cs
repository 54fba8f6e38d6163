using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Wpf.Common.UI.TimeEntryLoggingService
{
    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class TimeEntryLoggingServiceClient : ClientBase<ITimeEntryLoggingService>, ITimeEntryLoggingService
    {
        private BeginOperationDelegate onBeginGetActiveTimeEntryDelegate;
        private EndOperationDelegate onEndGetActiveTimeEntryDelegate;
        private SendOrPostCallback onGetActiveTimeEntryCompletedDelegate;
        private BeginOperationDelegate onBeginStartWorkTimeLoggingDelegate;
        private EndOperationDelegate onEndStartWorkTimeLoggingDelegate;
        private SendOrPostCallback onStartWorkTimeLoggingCompletedDelegate;
        private BeginOperationDelegate onBeginStartBreakTimeLoggingDelegate;
        private EndOperationDelegate onEndStartBreakTimeLoggingDelegate;
        private SendOrPostCallback onStartBreakTimeLoggingCompletedDelegate;
        private BeginOperationDelegate onBeginEndLoggingDelegate;
        private EndOperationDelegate onEndEndLoggingDelegate;
        private SendOrPostCallback onEndLoggingCompletedDelegate;
        private BeginOperationDelegate onBeginCancelLoggingDelegate;
        private EndOperationDelegate onEndCancelLoggingDelegate;
        private SendOrPostCallback onCancelLoggingCompletedDelegate;
        private BeginOperationDelegate onBeginLockSessionDelegate;
        private EndOperationDelegate onEndLockSessionDelegate;
        private SendOrPostCallback onLockSessionCompletedDelegate;
        private BeginOperationDelegate onBeginUnlockSessionDelegate;
        private EndOperationDelegate onEndUnlockSessionDelegate;
        private SendOrPostCallback onUnlockSessionCompletedDelegate;
        private BeginOperationDelegate onBeginSaveLoggingSettingsDelegate;
        private EndOperationDelegate onEndSaveLoggingSettingsDelegate;
        private SendOrPostCallback onSaveLoggingSettingsCompletedDelegate;
        private BeginOperationDelegate onBeginCreateNewTimeEntryDelegate;
        private EndOperationDelegate onEndCreateNewTimeEntryDelegate;
        private SendOrPostCallback onCreateNewTimeEntryCompletedDelegate;
        private BeginOperationDelegate onBeginGetLoggingContextDelegate;
        private EndOperationDelegate onEndGetLoggingContextDelegate;
        private SendOrPostCallback onGetLoggingContextCompletedDelegate;
        private BeginOperationDelegate onBeginValidateAndSaveActiveTimeEntryDelegate;
        private EndOperationDelegate onEndValidateAndSaveActiveTimeEntryDelegate;
        private SendOrPostCallback onValidateAndSaveActiveTimeEntryCompletedDelegate;
        private BeginOperationDelegate onBeginValidateAndSaveRestrictedActiveTimeEntryDelegate;
        private EndOperationDelegate onEndValidateAndSaveRestrictedActiveTimeEntryDelegate;
        private SendOrPostCallback onValidateAndSaveRestrictedActiveTimeEntryCompletedDelegate;

        public TimeEntryLoggingServiceClient()
        {
        }

        public TimeEntryLoggingServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public TimeEntryLoggingServiceClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public TimeEntryLoggingServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public TimeEntryLoggingServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public event EventHandler<GetActiveTimeEntryCompletedEventArgs> GetActiveTimeEntryCompleted;

        public event EventHandler<StartWorkTimeLoggingCompletedEventArgs> StartWorkTimeLoggingCompleted;

        public event EventHandler<StartBreakTimeLoggingCompletedEventArgs> StartBreakTimeLoggingCompleted;

        public event EventHandler<EndLoggingCompletedEventArgs> EndLoggingCompleted;

        public event EventHandler<CancelLoggingCompletedEventArgs> CancelLoggingCompleted;

        public event EventHandler<LockSessionCompletedEventArgs> LockSessionCompleted;

        public event EventHandler<UnlockSessionCompletedEventArgs> UnlockSessionCompleted;

        public event EventHandler<SaveLoggingSettingsCompletedEventArgs> SaveLoggingSettingsCompleted;

        public event EventHandler<CreateNewTimeEntryCompletedEventArgs> CreateNewTimeEntryCompleted;

        public event EventHandler<GetLoggingContextCompletedEventArgs> GetLoggingContextCompleted;

        public event EventHandler<ValidateAndSaveActiveTimeEntryCompletedEventArgs> ValidateAndSaveActiveTimeEntryCompleted;

        public event EventHandler<ValidateAndSaveRestrictedActiveTimeEntryCompletedEventArgs> ValidateAndSaveRestrictedActiveTimeEntryCompleted;

        #region GetActiveTimeEntry

        public ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication)
        {
            return Channel.GetActiveTimeEntry(out fault, authentication);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginGetActiveTimeEntry(TpAuthentication authentication, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginGetActiveTimeEntry(authentication, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ActiveTimeEntryDto EndGetActiveTimeEntry(out TpFault fault, IAsyncResult result)
        {
            return Channel.EndGetActiveTimeEntry(out fault, result);
        }

        private IAsyncResult OnBeginGetActiveTimeEntry(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            return BeginGetActiveTimeEntry(authentication, callback, asyncState);
        }

        private object[] OnEndGetActiveTimeEntry(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var returnVal = EndGetActiveTimeEntry(out fault, result);
            return new object[] { fault, returnVal };
        }

        private void OnGetActiveTimeEntryCompleted(object state)
        {
            if (GetActiveTimeEntryCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetActiveTimeEntryCompleted(this, new GetActiveTimeEntryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetActiveTimeEntryAsync(TpAuthentication authentication)
        {
            GetActiveTimeEntryAsync(authentication, null);
        }

        public void GetActiveTimeEntryAsync(TpAuthentication authentication, object userState)
        {
            if (onBeginGetActiveTimeEntryDelegate == null)
                onBeginGetActiveTimeEntryDelegate = OnBeginGetActiveTimeEntry;
            if (onEndGetActiveTimeEntryDelegate == null)
                onEndGetActiveTimeEntryDelegate = OnEndGetActiveTimeEntry;
            if (onGetActiveTimeEntryCompletedDelegate == null)
                onGetActiveTimeEntryCompletedDelegate = OnGetActiveTimeEntryCompleted;
            InvokeAsync(onBeginGetActiveTimeEntryDelegate, new object[] { authentication },
                        onEndGetActiveTimeEntryDelegate, onGetActiveTimeEntryCompletedDelegate, userState);
        }

        #endregion

        #region StartWorkTimeLogging

        public ActiveTimeEntryDto StartWorkTimeLogging(out TpFault fault, out TimeEntryDto[] todayEntries,
                                                       TpAuthentication authentication, Guid projectId, Guid taskId,
                                                       string description)
        {
            return Channel.StartWorkTimeLogging(out fault, out todayEntries, authentication, projectId, taskId, description);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginStartWorkTimeLogging(TpAuthentication authentication, Guid projectId, Guid taskId,
                                                      string description, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginStartWorkTimeLogging(authentication, projectId, taskId, description, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ActiveTimeEntryDto EndStartWorkTimeLogging(out TpFault fault, out TimeEntryDto[] todayEntries, IAsyncResult result)
        {
            return Channel.EndStartWorkTimeLogging(out fault, out todayEntries, result);
        }

        private IAsyncResult OnBeginStartWorkTimeLogging(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            var projectId = (Guid)inValues[1];
            var taskId = (Guid)inValues[2];
            var description = (string)inValues[3];
            return BeginStartWorkTimeLogging(authentication, projectId, taskId, description, callback, asyncState);
        }

        private object[] OnEndStartWorkTimeLogging(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var todayEntries = GetDefaultValueForInitialization<TimeEntryDto[]>();
            var returnVal = EndStartWorkTimeLogging(out fault, out todayEntries, result);
            return new object[] { fault, todayEntries, returnVal };
        }

        private void OnStartWorkTimeLoggingCompleted(object state)
        {
            if (StartWorkTimeLoggingCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                StartWorkTimeLoggingCompleted(this, new StartWorkTimeLoggingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void StartWorkTimeLoggingAsync(TpAuthentication authentication, Guid projectId, Guid taskId, string description)
        {
            StartWorkTimeLoggingAsync(authentication, projectId, taskId, description, null);
        }

        public void StartWorkTimeLoggingAsync(TpAuthentication authentication, Guid projectId, Guid taskId,
                                              string description, object userState)
        {
            if (onBeginStartWorkTimeLoggingDelegate == null)
                onBeginStartWorkTimeLoggingDelegate = OnBeginStartWorkTimeLogging;
            if (onEndStartWorkTimeLoggingDelegate == null)
                onEndStartWorkTimeLoggingDelegate = OnEndStartWorkTimeLogging;
            if (onStartWorkTimeLoggingCompletedDelegate == null)
                onStartWorkTimeLoggingCompletedDelegate = OnStartWorkTimeLoggingCompleted;
            InvokeAsync(onBeginStartWorkTimeLoggingDelegate,
                        new object[] { authentication, projectId, taskId, description },
                        onEndStartWorkTimeLoggingDelegate, onStartWorkTimeLoggingCompletedDelegate, userState);
        }

        #endregion

        #region StartBreakTimeLogging

        /// <summary>
        /// Starts a "Break time Logging" for the logged in user.  
        /// 
        /// This is a "toggle" operation.  If the login user's active time entry is currently in 
        /// the Break state. Calling this method takes him or her out the Break state.
        /// 
        /// </summary>
        /// <returns>Newly created time entry with state denoting whether its in work logging or Break state</returns>
        public ActiveTimeEntryDto StartBreakTimeLogging(out TpFault fault, TpAuthentication authentication)
        {
            return Channel.StartBreakTimeLogging(out fault, authentication);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginStartBreakTimeLogging(TpAuthentication authentication, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginStartBreakTimeLogging(authentication, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ActiveTimeEntryDto EndStartBreakTimeLogging(out TpFault fault, IAsyncResult result)
        {
            return Channel.EndStartBreakTimeLogging(out fault, result);
        }

        private IAsyncResult OnBeginStartBreakTimeLogging(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            return BeginStartBreakTimeLogging(authentication, callback, asyncState);
        }

        private object[] OnEndStartBreakTimeLogging(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var returnVal = EndStartBreakTimeLogging(out fault, result);
            return new object[] { fault, returnVal };
        }

        private void OnStartBreakTimeLoggingCompleted(object state)
        {
            if (StartBreakTimeLoggingCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                StartBreakTimeLoggingCompleted(this, new StartBreakTimeLoggingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void StartBreakTimeLoggingAsync(TpAuthentication authentication)
        {
            StartBreakTimeLoggingAsync(authentication, null);
        }

        public void StartBreakTimeLoggingAsync(TpAuthentication authentication, object userState)
        {
            if (onBeginStartBreakTimeLoggingDelegate == null)
                onBeginStartBreakTimeLoggingDelegate = OnBeginStartBreakTimeLogging;
            if (onEndStartBreakTimeLoggingDelegate == null)
                onEndStartBreakTimeLoggingDelegate = OnEndStartBreakTimeLogging;
            if (onStartBreakTimeLoggingCompletedDelegate == null)
                onStartBreakTimeLoggingCompletedDelegate = OnStartBreakTimeLoggingCompleted;
            InvokeAsync(onBeginStartBreakTimeLoggingDelegate, new object[] { authentication },
                        onEndStartBreakTimeLoggingDelegate, onStartBreakTimeLoggingCompletedDelegate, userState);
        }

        #endregion

        #region EndLogging

        public ActiveTimeEntryDto EndLogging(out TpFault fault, out TimeSpan? committedWorkTime,
                                             out TimeEntryDto[] todayEntries, TpAuthentication authentication,
                                             DateTime? endTime)
        {
            return Channel.EndLogging(out fault, out committedWorkTime, out todayEntries, authentication, endTime);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginEndLogging(TpAuthentication authentication, DateTime? endTime, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginEndLogging(authentication, endTime, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ActiveTimeEntryDto EndEndLogging(out TpFault fault, out TimeSpan? committedWorkTime,
                                                out TimeEntryDto[] todayEntries, IAsyncResult result)
        {
            return Channel.EndEndLogging(out fault, out committedWorkTime, out todayEntries, result);
        }

        private IAsyncResult OnBeginEndLogging(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            var endTime = (DateTime?)inValues[1];
            return BeginEndLogging(authentication, endTime, callback, asyncState);
        }

        private object[] OnEndEndLogging(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var committedWorkTime = GetDefaultValueForInitialization<TimeSpan?>();
            var todayEntries = GetDefaultValueForInitialization<TimeEntryDto[]>();
            var returnVal = EndEndLogging(out fault, out committedWorkTime, out todayEntries, result);
            return new object[] { fault, committedWorkTime, todayEntries, returnVal };
        }

        private void OnEndLoggingCompleted(object state)
        {
            if (EndLoggingCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                EndLoggingCompleted(this, new EndLoggingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void EndLoggingAsync(TpAuthentication authentication, DateTime? endTime)
        {
            EndLoggingAsync(authentication, endTime, null);
        }

        public void EndLoggingAsync(TpAuthentication authentication, DateTime? endTime, object userState)
        {
            if (onBeginEndLoggingDelegate == null)
                onBeginEndLoggingDelegate = OnBeginEndLogging;
            if (onEndEndLoggingDelegate == null)
                onEndEndLoggingDelegate = OnEndEndLogging;
            if (onEndLoggingCompletedDelegate == null)
                onEndLoggingCompletedDelegate = OnEndLoggingCompleted;
            InvokeAsync(onBeginEndLoggingDelegate, new object[] { authentication, endTime },
                        onEndEndLoggingDelegate, onEndLoggingCompletedDelegate, userState);
        }

        #endregion

        #region CancelLogging

        public TpFault CancelLogging(TpAuthentication authentication)
        {
            return Channel.CancelLogging(authentication);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginCancelLogging(TpAuthentication authentication, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginCancelLogging(authentication, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TpFault EndCancelLogging(IAsyncResult result)
        {
            return Channel.EndCancelLogging(result);
        }

        private IAsyncResult OnBeginCancelLogging(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            return BeginCancelLogging(authentication, callback, asyncState);
        }

        private object[] OnEndCancelLogging(IAsyncResult result)
        {
            var returnVal = EndCancelLogging(result);
            return new object[] { returnVal };
        }

        private void OnCancelLoggingCompleted(object state)
        {
            if (CancelLoggingCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                CancelLoggingCompleted(this, new CancelLoggingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CancelLoggingAsync(TpAuthentication authentication)
        {
            CancelLoggingAsync(authentication, null);
        }

        public void CancelLoggingAsync(TpAuthentication authentication, object userState)
        {
            if (onBeginCancelLoggingDelegate == null)
                onBeginCancelLoggingDelegate = OnBeginCancelLogging;
            if (onEndCancelLoggingDelegate == null)
                onEndCancelLoggingDelegate = OnEndCancelLogging;
            if (onCancelLoggingCompletedDelegate == null)
                onCancelLoggingCompletedDelegate = OnCancelLoggingCompleted;
            InvokeAsync(onBeginCancelLoggingDelegate, new object[] { authentication },
                        onEndCancelLoggingDelegate, onCancelLoggingCompletedDelegate, userState);
        }

        #endregion

        #region LockSession

        public TpFault LockSession(TpAuthentication authentication, DateTime? lockTime)
        {
            return Channel.LockSession(authentication, lockTime);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginLockSession(TpAuthentication authentication, DateTime? lockTime, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginLockSession(authentication, lockTime, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TpFault EndLockSession(IAsyncResult result)
        {
            return Channel.EndLockSession(result);
        }

        private IAsyncResult OnBeginLockSession(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            var lockTime = (DateTime?)inValues[1];
            return BeginLockSession(authentication, lockTime, callback, asyncState);
        }

        private object[] OnEndLockSession(IAsyncResult result)
        {
            var returnVal = EndLockSession(result);
            return new object[] { returnVal };
        }

        private void OnLockSessionCompleted(object state)
        {
            if (LockSessionCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                LockSessionCompleted(this, new LockSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LockSessionAsync(TpAuthentication authentication, DateTime? lockTime)
        {
            LockSessionAsync(authentication, lockTime, null);
        }

        public void LockSessionAsync(TpAuthentication authentication, DateTime? lockTime, object userState)
        {
            if (onBeginLockSessionDelegate == null)
                onBeginLockSessionDelegate = OnBeginLockSession;
            if (onEndLockSessionDelegate == null)
                onEndLockSessionDelegate = OnEndLockSession;
            if (onLockSessionCompletedDelegate == null)
                onLockSessionCompletedDelegate = OnLockSessionCompleted;
            InvokeAsync(onBeginLockSessionDelegate, new object[] { authentication, lockTime },
                        onEndLockSessionDelegate, onLockSessionCompletedDelegate, userState);
        }

        #endregion

        #region UnlockSession

        public ActiveTimeEntryDto UnlockSession(out TpFault fault, TpAuthentication authentication)
        {
            return Channel.UnlockSession(out fault, authentication);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginUnlockSession(TpAuthentication authentication, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginUnlockSession(authentication, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ActiveTimeEntryDto EndUnlockSession(out TpFault fault, IAsyncResult result)
        {
            return Channel.EndUnlockSession(out fault, result);
        }

        private IAsyncResult OnBeginUnlockSession(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            return BeginUnlockSession(authentication, callback, asyncState);
        }

        private object[] OnEndUnlockSession(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var returnVal = EndUnlockSession(out fault, result);
            return new object[] { fault, returnVal };
        }

        private void OnUnlockSessionCompleted(object state)
        {
            if (UnlockSessionCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                UnlockSessionCompleted(this, new UnlockSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UnlockSessionAsync(TpAuthentication authentication)
        {
            UnlockSessionAsync(authentication, null);
        }

        public void UnlockSessionAsync(TpAuthentication authentication, object userState)
        {
            if (onBeginUnlockSessionDelegate == null)
                onBeginUnlockSessionDelegate = OnBeginUnlockSession;
            if (onEndUnlockSessionDelegate == null)
                onEndUnlockSessionDelegate = OnEndUnlockSession;
            if (onUnlockSessionCompletedDelegate == null)
                onUnlockSessionCompletedDelegate = OnUnlockSessionCompleted;
            InvokeAsync(onBeginUnlockSessionDelegate, new object[] { authentication },
                        onEndUnlockSessionDelegate, onUnlockSessionCompletedDelegate, userState);
        }

        #endregion

        #region SaveLoggingSettings

        /// <summary>
        /// Saves a set of logging setting for the current user. Synchronously execution.
        /// </summary>
        /// <param name="authentication">Authentication of the current user.</param>
        /// <param name="settingsDto">Holds settings data.</param>
        public TpFault SaveLoggingSettings(TpAuthentication authentication, LoggingSettingsDto settingsDto)
        {
            return Channel.SaveLoggingSettings(authentication, settingsDto);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginSaveLoggingSettings(TpAuthentication authentication, LoggingSettingsDto settingsDto,
                                                     AsyncCallback callback, object asyncState)
        {
            return Channel.BeginSaveLoggingSettings(authentication, settingsDto, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TpFault EndSaveLoggingSettings(IAsyncResult result)
        {
            return Channel.EndSaveLoggingSettings(result);
        }

        private IAsyncResult OnBeginSaveLoggingSettings(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            var settingsDto = (LoggingSettingsDto)inValues[1];
            return BeginSaveLoggingSettings(authentication, settingsDto, callback, asyncState);
        }

        private object[] OnEndSaveLoggingSettings(IAsyncResult result)
        {
            var returnVal = EndSaveLoggingSettings(result);
            return new object[] { returnVal };
        }

        private void OnSaveLoggingSettingsCompleted(object state)
        {
            if (SaveLoggingSettingsCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                SaveLoggingSettingsCompleted(this, new SaveLoggingSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Saves a set of logging setting for the current user. Asynchronous execution.
        /// </summary>
        /// <param name="authentication">Authentication of the current user.</param>
        /// <param name="settingsDto">Holds settings data.</param>
        public void SaveLoggingSettingsAsync(TpAuthentication authentication, LoggingSettingsDto settingsDto)
        {
            SaveLoggingSettingsAsync(authentication, settingsDto, null);
        }

        public void SaveLoggingSettingsAsync(TpAuthentication authentication, LoggingSettingsDto settingsDto, object userState)
        {
            if (onBeginSaveLoggingSettingsDelegate == null)
                onBeginSaveLoggingSettingsDelegate = OnBeginSaveLoggingSettings;
            if (onEndSaveLoggingSettingsDelegate == null)
                onEndSaveLoggingSettingsDelegate = OnEndSaveLoggingSettings;
            if (onSaveLoggingSettingsCompletedDelegate == null)
                onSaveLoggingSettingsCompletedDelegate = OnSaveLoggingSettingsCompleted;
            InvokeAsync(onBeginSaveLoggingSettingsDelegate, new object[] { authentication, settingsDto },
                        onEndSaveLoggingSettingsDelegate, onSaveLoggingSettingsCompletedDelegate, userState);
        }

        #endregion

        #region CreateNewTimeEntry

        /// <summary>
        /// Creates a new time entry for the current user and returns it.
        /// </summary>
        /// <param name="fault">Fault returned by the service.</param>
        /// <param name="authentication">Authentication of the current user.</param>
        /// <param name="date">Date when entry is for.</param>
        /// <returns>time entry dto</returns>
        public TimeEntryDto CreateNewTimeEntry(out TpFault fault, TpAuthentication authentication, DateTime date)
        {
            return Channel.CreateNewTimeEntry(out fault, authentication, date);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginCreateNewTimeEntry(TpAuthentication authentication, DateTime date, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginCreateNewTimeEntry(authentication, date, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TimeEntryDto EndCreateNewTimeEntry(out TpFault fault, IAsyncResult result)
        {
            return Channel.EndCreateNewTimeEntry(out fault, result);
        }

        private IAsyncResult OnBeginCreateNewTimeEntry(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            var date = (DateTime)inValues[1];
            return BeginCreateNewTimeEntry(authentication, date, callback, asyncState);
        }

        private object[] OnEndCreateNewTimeEntry(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var returnVal = EndCreateNewTimeEntry(out fault, result);
            return new object[] { fault, returnVal };
        }

        private void OnCreateNewTimeEntryCompleted(object state)
        {
            if (CreateNewTimeEntryCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                CreateNewTimeEntryCompleted(this, new CreateNewTimeEntryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateNewTimeEntryAsync(TpAuthentication authentication, DateTime date)
        {
            CreateNewTimeEntryAsync(authentication, date, null);
        }

        public void CreateNewTimeEntryAsync(TpAuthentication authentication, DateTime date, object userState)
        {
            if (onBeginCreateNewTimeEntryDelegate == null)
                onBeginCreateNewTimeEntryDelegate = OnBeginCreateNewTimeEntry;
            if (onEndCreateNewTimeEntryDelegate == null)
                onEndCreateNewTimeEntryDelegate = OnEndCreateNewTimeEntry;
            if (onCreateNewTimeEntryCompletedDelegate == null)
                onCreateNewTimeEntryCompletedDelegate = OnCreateNewTimeEntryCompleted;
            InvokeAsync(onBeginCreateNewTimeEntryDelegate, new object[] { authentication, date },
                        onEndCreateNewTimeEntryDelegate, onCreateNewTimeEntryCompletedDelegate, userState);
        }

        #endregion

        #region GetLoggingContext

        /// <summary>
        /// Get a data context for time entry views. (project and task names, etc.)
        /// </summary>
        /// <returns>logging context dto</returns>
        public LoggingContextDto GetLoggingContext(out TpFault fault, TpAuthentication authentication)
        {
            return Channel.GetLoggingContext(out fault, authentication);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginGetLoggingContext(TpAuthentication authentication, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginGetLoggingContext(authentication, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public LoggingContextDto EndGetLoggingContext(out TpFault fault, IAsyncResult result)
        {
            return Channel.EndGetLoggingContext(out fault, result);
        }

        private IAsyncResult OnBeginGetLoggingContext(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            return BeginGetLoggingContext(authentication, callback, asyncState);
        }

        private object[] OnEndGetLoggingContext(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var returnVal = EndGetLoggingContext(out fault, result);
            return new object[] { fault, returnVal };
        }

        private void OnGetLoggingContextCompleted(object state)
        {
            if (GetLoggingContextCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetLoggingContextCompleted(this, new GetLoggingContextCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetLoggingContextAsync(TpAuthentication authentication)
        {
            GetLoggingContextAsync(authentication, null);
        }

        public void GetLoggingContextAsync(TpAuthentication authentication, object userState)
        {
            if (onBeginGetLoggingContextDelegate == null)
                onBeginGetLoggingContextDelegate = OnBeginGetLoggingContext;
            if (onEndGetLoggingContextDelegate == null)
                onEndGetLoggingContextDelegate = OnEndGetLoggingContext;
            if (onGetLoggingContextCompletedDelegate == null)
                onGetLoggingContextCompletedDelegate = OnGetLoggingContextCompleted;
            InvokeAsync(onBeginGetLoggingContextDelegate, new object[] { authentication },
                        onEndGetLoggingContextDelegate, onGetLoggingContextCompletedDelegate, userState);
        }

        #endregion

        #region ValidateAndSaveActiveTimeEntry

        /// <summary>
        /// Validate and save active (new or existing) and open (not closed) time entry.
        /// </summary>
        /// <param name="fault">Fault returned by the service.</param>
        /// <param name="authentication">Authentication of the current user.</param>
        /// <param name="activeTimeEntry">Time Entry to be saved</param>
        /// <returns>The time entry saved.</returns>
        public ActiveTimeEntryDto ValidateAndSaveActiveTimeEntry(out TpFault fault, TpAuthentication authentication,
                                                                 ActiveTimeEntryDto activeTimeEntry)
        {
            return Channel.ValidateAndSaveActiveTimeEntry(out fault, authentication, activeTimeEntry);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginValidateAndSaveActiveTimeEntry(TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry,
                                                                AsyncCallback callback, object asyncState)
        {
            return Channel.BeginValidateAndSaveActiveTimeEntry(authentication, activeTimeEntry, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ActiveTimeEntryDto EndValidateAndSaveActiveTimeEntry(out TpFault fault, IAsyncResult result)
        {
            return Channel.EndValidateAndSaveActiveTimeEntry(out fault, result);
        }

        private IAsyncResult OnBeginValidateAndSaveActiveTimeEntry(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            var activeTimeEntry = (ActiveTimeEntryDto)inValues[1];
            return BeginValidateAndSaveActiveTimeEntry(authentication, activeTimeEntry, callback, asyncState);
        }

        private object[] OnEndValidateAndSaveActiveTimeEntry(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var returnVal = EndValidateAndSaveActiveTimeEntry(out fault, result);
            return new object[] { fault, returnVal };
        }

        private void OnValidateAndSaveActiveTimeEntryCompleted(object state)
        {
            if (ValidateAndSaveActiveTimeEntryCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                ValidateAndSaveActiveTimeEntryCompleted(this, new ValidateAndSaveActiveTimeEntryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ValidateAndSaveActiveTimeEntryAsync(TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry)
        {
            ValidateAndSaveActiveTimeEntryAsync(authentication, activeTimeEntry, null);
        }

        public void ValidateAndSaveActiveTimeEntryAsync(TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry,
                                                        object userState)
        {
            if (onBeginValidateAndSaveActiveTimeEntryDelegate == null)
                onBeginValidateAndSaveActiveTimeEntryDelegate = OnBeginValidateAndSaveActiveTimeEntry;
            if (onEndValidateAndSaveActiveTimeEntryDelegate == null)
                onEndValidateAndSaveActiveTimeEntryDelegate = OnEndValidateAndSaveActiveTimeEntry;
            if (onValidateAndSaveActiveTimeEntryCompletedDelegate == null)
                onValidateAndSaveActiveTimeEntryCompletedDelegate = OnValidateAndSaveActiveTimeEntryCompleted;
            InvokeAsync(onBeginValidateAndSaveActiveTimeEntryDelegate, new object[] { authentication, activeTimeEntry },
                        onEndValidateAndSaveActiveTimeEntryDelegate, onValidateAndSaveActiveTimeEntryCompletedDelegate,
                        userState);
        }

        #endregion

        #region ValidateAndSaveRestrictedActiveTimeEntry

        /// <summary>
        /// Validate and save existing, new and modified time entires that have cancellation, start, end 
        /// and comments only. Things which are not allowed for the web service, such as resubmitting 
        /// Submitted of Approved entries, or modifying client/project/task, etc., are not allowed.  We 
        /// created this method to support restricted project time entries in which the user can't 
        /// insert time entries in the past.  Rather he/she can just modify the comments for the entry.
        /// </summary>
        /// <param name="fault">Fault returned by the service.</param>
        /// <param name="authentication">Authentication of the current user.</param>
        /// <param name="activeTimeEntry">Time Entry to be saved</param>
        /// <returns>The time entry saved</returns>
        public ActiveTimeEntryDto ValidateAndSaveRestrictedActiveTimeEntry(out TpFault fault, TpAuthentication authentication,
                                                                           TimeEntryRestrictedSaveDto activeTimeEntry)
        {
            return Channel.ValidateAndSaveRestrictedActiveTimeEntry(out fault, authentication, activeTimeEntry);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginValidateAndSaveRestrictedActiveTimeEntry(TpAuthentication authentication,
                                                                          TimeEntryRestrictedSaveDto activeTimeEntry,
                                                                          AsyncCallback callback, object asyncState)
        {
            return Channel.BeginValidateAndSaveRestrictedActiveTimeEntry(authentication, activeTimeEntry, callback, asyncState);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ActiveTimeEntryDto EndValidateAndSaveRestrictedActiveTimeEntry(out TpFault fault, IAsyncResult result)
        {
            return Channel.EndValidateAndSaveRestrictedActiveTimeEntry(out fault, result);
        }

        private IAsyncResult OnBeginValidateAndSaveRestrictedActiveTimeEntry(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var authentication = (TpAuthentication)inValues[0];
            var activeTimeEntry = (TimeEntryRestrictedSaveDto)inValues[1];
            return BeginValidateAndSaveRestrictedActiveTimeEntry(authentication, activeTimeEntry, callback, asyncState);
        }

        private object[] OnEndValidateAndSaveRestrictedActiveTimeEntry(IAsyncResult result)
        {
            var fault = GetDefaultValueForInitialization<TpFault>();
            var returnVal = EndValidateAndSaveRestrictedActiveTimeEntry(out fault, result);
            return new object[] { fault, returnVal };
        }

        private void OnValidateAndSaveRestrictedActiveTimeEntryCompleted(object state)
        {
            if (ValidateAndSaveRestrictedActiveTimeEntryCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                ValidateAndSaveRestrictedActiveTimeEntryCompleted(this, new ValidateAndSaveRestrictedActiveTimeEntryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ValidateAndSaveRestrictedActiveTimeEntryAsync(TpAuthentication authentication,
                                                                  TimeEntryRestrictedSaveDto activeTimeEntry)
        {
            ValidateAndSaveRestrictedActiveTimeEntryAsync(authentication, activeTimeEntry, null);
        }

        public void ValidateAndSaveRestrictedActiveTimeEntryAsync(TpAuthentication authentication,
                                                                  TimeEntryRestrictedSaveDto activeTimeEntry,
                                                                  object userState)
        {
            if (onBeginValidateAndSaveRestrictedActiveTimeEntryDelegate == null)
                onBeginValidateAndSaveRestrictedActiveTimeEntryDelegate = OnBeginValidateAndSaveRestrictedActiveTimeEntry;
            if (onEndValidateAndSaveRestrictedActiveTimeEntryDelegate == null)
                onEndValidateAndSaveRestrictedActiveTimeEntryDelegate = OnEndValidateAndSaveRestrictedActiveTimeEntry;
            if (onValidateAndSaveRestrictedActiveTimeEntryCompletedDelegate == null)
                onValidateAndSaveRestrictedActiveTimeEntryCompletedDelegate = OnValidateAndSaveRestrictedActiveTimeEntryCompleted;
            InvokeAsync(onBeginValidateAndSaveRestrictedActiveTimeEntryDelegate,
                        new object[] { authentication, activeTimeEntry },
                        onEndValidateAndSaveRestrictedActiveTimeEntryDelegate,
                        onValidateAndSaveRestrictedActiveTimeEntryCompletedDelegate, userState);
        }

        #endregion
    }
}
