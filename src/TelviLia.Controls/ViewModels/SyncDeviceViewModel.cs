/*
 * Lists the mobile devices that can be synchronized and syncs the selected one. InitializePage
 * loads the usable connected devices asynchronously and sets them on the UI thread. OK is enabled
 * only for a device bound to a user profile. It pulls that user's data, announces the changed
 * entries, and closes the dialog after the service succeeds.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Lists the mobile devices bound to users; OK pulls and takes in the data of the selected device's user.</summary>
    public class SyncDeviceViewModel : TpViewModelBase
    {
        public ObservableCollection<ConnectedDeviceDto> ConnectedDevices { get => GetPropertyValue(() => ConnectedDevices); set => SetPropertyValue(() => ConnectedDevices, value); }

        public ConnectedDeviceDto SelectedConnectedDevice { get => GetPropertyValue(() => SelectedConnectedDevice); set => SetPropertyValue(() => SelectedConnectedDevice, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            Authentication = TpClientServiceLocator.Authentication;
            IsLoading = true;
            IoC.Kernel.Get<SyncServiceDelegate>()(s => s.BeginGetUseableConnectedDevicesForSync(Authentication, async =>
            {
                TpFault fault = null;
                List<ConnectedDeviceDto> devices = null;
                var success = SecuredWebCall(s, () => devices = s.EndGetUseableConnectedDevicesForSync(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => ConnectedDevices = devices.ToObservableCollection());
                }
            }, null));
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Devices without a user profile cannot be synced, because the call needs the
            // profile's id.
            eventArgs.CanExecute = SelectedConnectedDevice?.UserProfile != null;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            // Only the id of the selected device's user profile is sent.
            IoC.Kernel.Get<SyncServiceDelegate>()(s => s.BeginPullAndSyncConnectedDevices(Authentication, SelectedConnectedDevice.UserProfile.Id, async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => fault = s.EndPullAndSyncConnectedDevices(async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // Published before closing, so other views refresh their entries. On a fault,
                    // neither the event nor the close happens.
                    EventAggregator.PublishMessage(new UpdateEntriesEvent());
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
