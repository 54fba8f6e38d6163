/*
 * Lets the user pick a sync user profile and bind it to, or release it from, a mobile device by
 * calling a cloud sync service asynchronously. Page initialization loads the usable profiles first
 * and only then the device info, because the device callback picks a profile out of the loaded
 * list. Picking a profile in turn loads that profile's client binding state. Each remote call sets
 * IsLoading, finishes in a callback through SecuredWebCall and EvaluateFault, and updates the
 * bindable properties only on success. The device DTO from the last device lookup is kept and
 * reused as the payload for bind and release requests, and both commands are re-queried whenever
 * binding state or selection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;

using Ninject;

using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.MobileSync;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class BindClientToDeviceViewModel : TpViewModelBase
    {
        /// <summary>
        /// A factory rather than an instance, so the CloudSyncService getter invokes it on every
        /// access; without an injected factory each access resolves SyncServiceDelegate from the
        /// IoC kernel again.
        /// </summary>
        private readonly Func<SyncServiceDelegate> cloudSyncService;
        /// <summary>
        /// Set at the end of every LoadDeviceInfo callback, even a failed one, so it can be null;
        /// both Execute methods return early in that case. Connect and Disconnect change its Id and
        /// UserProfile before sending it.
        /// </summary>
        private ConnectedDeviceDto backingConnectedDevice;
        /// <summary>
        /// All three dependencies are null here, so the sync service comes from the kernel fallback
        /// in the other constructor.
        /// </summary>
        public BindClientToDeviceViewModel() : this(null, null, null) {}

        public BindClientToDeviceViewModel(Func<SyncServiceDelegate> cloudSyncServiceFunc, IClientRegistry clientRegistry, ITechLogService techLogService) : base(clientRegistry, techLogService)
        {
            this.cloudSyncService = cloudSyncServiceFunc ?? (() => IoC.Kernel.Get<SyncServiceDelegate>());
        }

        protected SyncServiceDelegate CloudSyncService
        {
            get { return cloudSyncService(); }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Commands are created here, not in the constructor, so ConnectCommand and
            // DisconnectCommand stay null until Initialize has run.
            ConnectCommand = RegisterCommand(ExecuteConnectCommand, CanExecuteConnectCommand);
            DisconnectCommand = RegisterCommand(ExecuteDisconnectCommand, CanExecuteDisconnectCommand);

            // The text properties are computed from the states, so a state change must also raise
            // change notification for the matching text.
            this.AddPropertyChangedNotification(() => BindingState, () => BindingStateText);
            this.AddPropertyChangedNotification(() => ClientBindingState, () => ClientBindingStateText);

            // CanExecute of both commands reads BindingState, ClientBindingState and
            // SelectedUserProfile, so a change to any of them makes the commands re-query.
            this.AddPropertyChangedNotification(() => BindingState, ConnectCommand, DisconnectCommand);
            this.AddPropertyChangedNotification(() => ClientBindingState, ConnectCommand, DisconnectCommand);
            this.AddPropertyChangedNotification(() => SelectedUserProfile, ConnectCommand, DisconnectCommand);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            var bindDevice = extraData as NavigateToBindDeviceId;
            if (bindDevice != null)
            {
                Authentication = bindDevice.Authentication;
                // Device info is requested only inside the profiles callback, since LoadDeviceInfo
                // looks up the selected profile in UserProfiles. If loading the profiles fails,
                // okAction never runs and no device info is loaded.
                LoadSyncUserProfiles(() => LoadDeviceInfo(bindDevice.DeviceId));
            }
        }

        private void LoadSyncUserProfiles(Action okAction)
        {
            IsLoading = true;
            CloudSyncService(cliSrv => cliSrv.BeginGetUseableSyncUserProfiles(Authentication, async =>
            {
                TpFault fault = null;
                List<SyncUserProfileDto> userProfiles = null;
                // The End call runs inside SecuredWebCall; its result and the fault captured
                // through the out parameter are judged together by EvaluateFault.
                var result = SecuredWebCall(cliSrv, () => userProfiles = cliSrv.EndGetUseableSyncUserProfiles(out fault, async));
                // The loading flag is cleared before the outcome is checked, so it is reset on
                // failure as well as on success.
                IsLoading = false;

                if (EvaluateFault(result, fault, null, Authentication) && userProfiles != null)
                {
                    // Profiles are shown sorted by SaveAsName, and okAction runs only after this
                    // list is in place.
                    UserProfiles = userProfiles.OrderBy(up => up.SaveAsName).ToList();
                    okAction();
                }
            }, null));
        }

        private void LoadDeviceInfo(Guid bindDeviceId)
        {
            IsLoading = true;
            CloudSyncService(cliSrv => cliSrv.BeginGetDeviceInfo(Authentication, bindDeviceId, async =>
            {
                TpFault fault = null;
                ConnectedDeviceDto connectionInfo = null;
                var result = SecuredWebCall(cliSrv, () => connectionInfo = cliSrv.EndGetDeviceInfo(out fault, async));
                IsLoading = false;

                if (EvaluateFault(result, fault, null, Authentication) && connectionInfo != null)
                {
                    DeviceConnectionId = connectionInfo.DeviceConnectionId;
                    DeviceName = connectionInfo.DeviceName;
                    DeviceUser = connectionInfo.DeviceUser;
                    SyncMail = connectionInfo.SyncMail;

                    BindingState = connectionInfo.BindingState;
                    // Setting null first makes the next assignment count as a change even when the
                    // same profile was selected before, so its client info is reloaded. The null
                    // step also resets ClientConnectionId and ClientBindingState. If no profile Id
                    // matches connectionInfo.Id, the selection stays null.
                    SelectedUserProfile = null;
                    SelectedUserProfile = UserProfiles.FirstOrDefault(up => up.Id == connectionInfo.Id);
                }
                // Assigned outside the success branch, so a failed or empty lookup clears the kept
                // device to null.
                backingConnectedDevice = connectionInfo;
            }, null));
        }

        private void LoadClientInfo(Guid bindClientId)
        {
            // Without a device connection id no request is made, and the client properties keep
            // their previous values.
            if (DeviceConnectionId == null)
                return;

            IsLoading = true;
            CloudSyncService(cliSrv => cliSrv.BeginGetClientInfo(Authentication, DeviceConnectionId.Value, bindClientId, async =>
            {
                TpFault fault = null;
                ConnectedDeviceDto connectionInfo = null;
                var result = SecuredWebCall(cliSrv, () => connectionInfo = cliSrv.EndGetClientInfo(out fault, async));
                IsLoading = false;

                if (EvaluateFault(result, fault, null, Authentication) && connectionInfo != null)
                {
                    ClientDeviceConnectionId = connectionInfo.DeviceConnectionId;
                    ClientConnectionId = connectionInfo.Id;
                    // ClientDeviceConnectionId is set before ClientBindingState, so
                    // ClientBindingStateText, raised by this change, already compares against the
                    // new device id.
                    ClientBindingState = connectionInfo.BindingState;
                }
            }, null));
        }

        public List<SyncUserProfileDto> UserProfiles
        {
            get { return GetPropertyValue(() => UserProfiles); }
            set { SetPropertyValue(() => UserProfiles, value, NotifyChangeType.ValidateOnly); }
        }

        public SyncUserProfileDto SelectedUserProfile
        {
            get { return GetPropertyValue(() => SelectedUserProfile); }
            set
            {
                // Reacts only when the value really changed, so assigning the current profile
                // again triggers no reload.
                if (SetPropertyValue(() => SelectedUserProfile, value, NotifyChangeType.ValidateOnly))
                {
                    if (value != null)
                    {
                        LoadClientInfo(value.Id);
                    }
                    else
                    {
                        ClientConnectionId = null;
                        // With no profile selected, the client is shown as not registered and
                        // ClientConnectionId is cleared, which blocks Disconnect.
                        ClientBindingState = BindingState.NotRegistered;
                    }
                }
            }
        }

        public Guid? DeviceConnectionId
        {
            get { return GetPropertyValue(() => DeviceConnectionId); }
            set { SetPropertyValue(() => DeviceConnectionId, value, NotifyChangeType.ValidateOnly); }
        }

        public string DeviceName
        {
            get { return GetPropertyValue(() => DeviceName); }
            set { SetPropertyValue(() => DeviceName, value, NotifyChangeType.ValidateOnly); }
        }

        public string SyncMail
        {
            get { return GetPropertyValue(() => SyncMail); }
            set { SetPropertyValue(() => SyncMail, value, NotifyChangeType.ValidateOnly); }
        }

        public BindingState BindingState
        {
            get { return GetPropertyValue(() => BindingState); }
            set { SetPropertyValue(() => BindingState, value, NotifyChangeType.ValidateOnly); }
        }

        public string BindingStateText
        {
            get
            {
                // Any value outside the four known states throws, including an undefined numeric
                // enum value.
                switch (BindingState)
                {
                    case BindingState.NotRegistered:
                        return MobileSync.Binding_NotRegistered;
                    case BindingState.Registered:
                        return MobileSync.Binding_Registered;
                    case BindingState.WaitingForConfirmation:
                        return MobileSync.Binding_WaitingForConfirmation;
                    case BindingState.BoundToDevice:
                        return MobileSync.Binding_BoundToDevice;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public string DeviceUser
        {
            get { return GetPropertyValue(() => DeviceUser); }
            set { SetPropertyValue(() => DeviceUser, value, NotifyChangeType.ValidateOnly); }
        }

        public Guid? ClientDeviceConnectionId
        {
            get { return GetPropertyValue(() => ClientDeviceConnectionId); }
            set { SetPropertyValue(() => ClientDeviceConnectionId, value, NotifyChangeType.ValidateOnly); }
        }

        public Guid? ClientConnectionId
        {
            get { return GetPropertyValue(() => ClientConnectionId); }
            set { SetPropertyValue(() => ClientConnectionId, value, NotifyChangeType.ValidateOnly); }
        }

        public BindingState ClientBindingState
        {
            get { return GetPropertyValue(() => ClientBindingState); }
            set { SetPropertyValue(() => ClientBindingState, value, NotifyChangeType.ValidateOnly); }
        }

        public string ClientBindingStateText
        {
            get
            {
                switch (ClientBindingState)
                {
                    case BindingState.NotRegistered:
                        return MobileSync.Binding_NotRegistered;
                    case BindingState.Registered:
                        return MobileSync.Binding_Registered;
                    case BindingState.WaitingForConfirmation:
                        return MobileSync.Binding_WaitingForConfirmation;
                    case BindingState.BoundToDevice:
                        // A bound client is told apart by comparing the nullable Guids. Two nulls
                        // count as equal, so a client with no device connection id shows as bound
                        // to this device while DeviceConnectionId is also unset.
                        return ClientDeviceConnectionId == DeviceConnectionId ? MobileSync.Binding_BoundToThisDevice : MobileSync.Binding_BoundToOtherDevice;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        // Connect

        public ICommand ConnectCommand
        {
            get { return GetPropertyValue(() => ConnectCommand); }
            set { SetPropertyValue(() => ConnectCommand, value, NotifyChangeType.ValidateOnly); }
        }

        public void CanExecuteConnectCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Connect is enabled only with a selected profile whose client is either not
            // registered or bound to a different device. Registered and WaitingForConfirmation
            // both give false, and so does being bound to this device.
            eventArgs.CanExecute = (SelectedUserProfile != null) &&
                                   (ClientBindingState == BindingState.NotRegistered ||
                                   ClientBindingState == BindingState.BoundToDevice && ClientDeviceConnectionId != DeviceConnectionId);
        }

        public void ExecuteConnectCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (backingConnectedDevice == null || SelectedUserProfile == null)
                return;

            // The kept device DTO becomes the request payload: its Id is replaced by the profile
            // Id and the profile is attached.
            backingConnectedDevice.Id = SelectedUserProfile.Id;
            backingConnectedDevice.UserProfile = SelectedUserProfile;

            IsLoading = true;
            CloudSyncService(cliSrv => cliSrv.BeginBindClientToDevice(Authentication, backingConnectedDevice, async =>
            {
                TpFault fault = null;

                var result = SecuredWebCall(cliSrv, () => fault = cliSrv.EndBindClientToDevice(async));
                IsLoading = false;

                if (EvaluateFault(result, fault, null, Authentication))
                {
                    // After a successful bind, the client info for the currently selected profile
                    // is reloaded to refresh its binding state and the commands.
                    LoadClientInfo(SelectedUserProfile.Id);
                }
            }, null));
        }

        // Disconnect

        public ICommand DisconnectCommand
        {
            get { return GetPropertyValue(() => DisconnectCommand); }
            set { SetPropertyValue(() => DisconnectCommand, value, NotifyChangeType.ValidateOnly); }
        }

        public void CanExecuteDisconnectCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Disconnect is the counterpart of Connect and is enabled only while the selected
            // profile's client is bound to this very device.
            eventArgs.CanExecute = (SelectedUserProfile != null) &&
                                   (ClientBindingState == BindingState.BoundToDevice &&
                                    ClientDeviceConnectionId == DeviceConnectionId);
        }

        public void ExecuteDisconnectCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // All three ids or objects are needed: the kept DTO is the payload and
            // DeviceConnectionId is used for the reload afterwards.
            if (ClientConnectionId == null || backingConnectedDevice == null || DeviceConnectionId == null)
                return;

            var dialogMsg = new Wpf.Common.UI.Events.MessageBoxEvent(MobileSync.ReallyDisconnect, MobileSync.DisconnectClient, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
            // Only an answer of Yes proceeds; No and Cancel leave everything unchanged.
            if (EventAggregator.PublishMessage(dialogMsg).MessageBoxResult == System.Windows.MessageBoxResult.Yes)
            {
                // Only the profile is attached here; the Id keeps whatever value the DTO already
                // carries.
                backingConnectedDevice.UserProfile = SelectedUserProfile;

                IsLoading = true;
                CloudSyncService(cliSrv => cliSrv.BeginReleaseClientFromDevice(Authentication, backingConnectedDevice, async =>
                {
                    TpFault fault = null;

                    var result = SecuredWebCall(cliSrv, () => fault = cliSrv.EndReleaseClientFromDevice(async));
                    IsLoading = false;

                    if (EvaluateFault(result, fault, null, Authentication))
                    {
                        // Reloading the device info also resets and reselects the profile, which
                        // reloads the client state through the SelectedUserProfile setter.
                        LoadDeviceInfo(DeviceConnectionId.Value);
                    }
                }, null));
            }
        }
    }
}
