/*
 * Lists the devices available to an authenticated user and lets them add or delete devices.
 * InitializePage stores the authentication from a NavigateToTerminalOverview message and triggers
 * LoadTerminals. LoadTerminals calls the Datafox service's begin/end pair and replaces Devices
 * when the result is accepted. Removal asks for confirmation, deletes the selected device ids,
 * then reloads the list. IsLoading is set before each service call and cleared in its callback,
 * which gates the next-step button. Initialize must run before the commands and SelectedDevices
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;
using TellaLin.Metro.Wpf.Commands;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.DataFoxService;
using TellaLin.TelviLia.Controls.NavigationEvents.Terminals;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Extensions.Assistent;
using TellaLin.Wpf.Extensions.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels.Terminals
{
    public class TerminalOverviewViewModel : TpAssistantViewModel
    {
        /// <summary>
        /// Stored as a factory rather than an instance, so every read of DatafoxService invokes it
        /// again.
        /// </summary>
        private readonly Func<DatafoxServiceDelegate> datafoxService;

        public TerminalOverviewViewModel()
            : this(null)
        {
        }

        public TerminalOverviewViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc)
        {
            // The parameterless constructor passes null here, so the factory resolves a
            // DatafoxServiceDelegate from the IoC kernel on each call.
            datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<DatafoxServiceDelegate>());
        }

        public override void Initialize()
        {
            base.Initialize();

            AddDeviceCommand = RegisterCommand(ExecuteAddDeviceCommand, CanExecuteAddDeviceCommand);
            RemoveDeviceCommand = RegisterCommand(ExecuteRemoveDeviceCommand, CanExecuteRemoveDeviceCommand);
            SelectedDevices = new ObservableCollection<DeviceDto>();

            // Connects SelectedDevices to both commands, since the CanExecute check of
            // RemoveDeviceCommand depends on that collection.
            this.AddPropertyChangedNotification(() => SelectedDevices, AddDeviceCommand, RemoveDeviceCommand);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            var navigationParameters = extraData as NavigateToTerminalOverview;

            if (navigationParameters == null)
            {
                return;
            }

            Authentication = navigationParameters.Authentication;

            // Devices are fetched again each time the page is initialized with valid parameters.
            LoadTerminals();
        }

        #region Service Properties

        public DatafoxServiceDelegate DatafoxService => datafoxService();

        #endregion

        #region Assistent Properties

        public override bool IsNextStepEnabled => !IsLoading;

        /// <summary>
        /// Removes the back button from the message window.
        /// </summary>
        public override bool IsPreviousStepEnabled => false;

        #endregion

        #region Navigation Properties

        public TpAuthentication Authentication { get; private set; }

        #endregion
        #region Navigation

        public override void NextStep()
        {
            // Always moves to the add-terminal page with the same authentication, whatever devices
            // are selected.
            EventAggregator.PublishMessage(new NavigateToAddNewTerminal(Authentication));
        }

        #endregion

        #region Load Terminals

        private void LoadTerminals()
        {
            // Without authentication nothing is requested and IsLoading is left as it was.
            if (Authentication == null)
            {
                return;
            }

            // loading state to reflect busy data within UI (disable controls while loading)
            IsLoading = true;

            DatafoxService(service =>
            {
                service.BeginLoadDevices(Authentication, async =>
                {
                    TpFault fault = null;
                    List<DeviceDto> devices = null;

                    // The end call runs inside SecuredWebCall. Its boolean result and the fault
                    // filled in by EndLoadDevices are both handed to EvaluateFault.
                    var success = SecuredWebCall(service, () =>
                    {
                        devices = service.EndLoadDevices(out fault, async);
                    });

                    // Cleared before the result is evaluated, so the controls are re-enabled after
                    // a failure as well as after a success.
                    IsLoading = false;

                    // A DynamicCommand that reruns LoadTerminals goes to EvaluateFault along with
                    // the result. Devices is replaced as a whole only when EvaluateFault returns
                    // true.
                    if (EvaluateFault(success, fault, new DynamicCommand(x => LoadTerminals()), Authentication))
                    {
                        Devices = devices.ToObservableCollection();
                    }
                }, null);
            });
        }
        
        public ObservableCollection<DeviceDto> Devices
        {
            get => GetPropertyValue(() => Devices);
            set => SetPropertyValue(() => Devices, value);
        }

        public ObservableCollection<DeviceDto> SelectedDevices
        {
            get => GetPropertyValue(() => SelectedDevices);
            set => SetPropertyValue(() => SelectedDevices, value);
        }

        #endregion

        #region Finish Wizard

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            base.ExecuteOkDialogCommand(sender, eventArgs);
            // The base OK handling runs first, then the assistant window is closed.
            EventAggregator.PublishMessage(new CloseWindowEvent());
        }

        #endregion

        #region Add Device

        public System.Windows.Input.ICommand AddDeviceCommand
        {
            get => GetPropertyValue(() => AddDeviceCommand);
            set => SetPropertyValue(() => AddDeviceCommand, value);
        }

        public void CanExecuteAddDeviceCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Adding requires the "device@manage" permission. A null Authentication disables the
            // command without reading Permissions.
            eventArgs.CanExecute = Authentication != null
                && Authentication.Permissions.Contains("device@manage");
        }

        public void ExecuteAddDeviceCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Publishes a plain NavigateToNextPageEvent, which, unlike NextStep, carries no
            // authentication.
            EventAggregator.PublishMessage(new NavigateToNextPageEvent());
        }

        #endregion

        #region Remove Device

        public System.Windows.Input.ICommand RemoveDeviceCommand
        {
            get => GetPropertyValue(() => RemoveDeviceCommand);
            set => SetPropertyValue(() => RemoveDeviceCommand, value);
        }

        public void CanExecuteRemoveDeviceCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // The checks run in order, so Permissions is read only when authentication exists and
            // at least one device is selected.
            eventArgs.CanExecute = Authentication != null
                && SelectedDevices != null
                && SelectedDevices.Any()
                && Authentication.Permissions.Contains("device@manage");
        }

        public void ExecuteRemoveDeviceCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var messageResult = EventAggregator.PublishMessage(new MessageBoxEvent(
                TerminalView.RemoveTerminals,
                CoreStrings.SecurityQuestion,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question));

            // Any answer other than Yes, such as No or closing the box, returns before the service
            // is contacted or IsLoading is set.
            if (messageResult.MessageBoxResult != MessageBoxResult.Yes)
            {
                return;
            }

            IsLoading = true;

            DatafoxService(service =>
            {
                // Only the Id of each selected device is sent. The list is built when the call
                // starts, so selection changes during the request do not affect it.
                service.BeginDeleteDevices(Authentication, SelectedDevices.Select(device => device.Id).ToList(), async =>
                {
                    TpFault fault = null;

                    var success = SecuredWebCall(service, () =>
                    {
                        // The delete returns only a fault and no data, so the list is not changed
                        // here.
                        fault = service.EndDeleteDevices(async);
                    });

                    IsLoading = false;

                    // RemoveDeviceCommand is passed to EvaluateFault for the failure case. On
                    // success, LoadTerminals sets IsLoading again and replaces Devices with the
                    // server's current list.
                    if (EvaluateFault(success, fault, RemoveDeviceCommand, Authentication))
                    {
                        LoadTerminals();
                    }
                }, null);
            });
        }

        #endregion
    }
}
