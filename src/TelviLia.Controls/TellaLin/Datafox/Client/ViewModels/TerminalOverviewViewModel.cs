/*
 * Shows the list of terminal devices on the first page of an assistant and sends the user on to
 * add, edit, delete, update or inspect them. InitializePage takes the Authentication from a
 * NavigateToTerminalOverview parameter, then LoadTerminals fetches the devices through a Begin/End
 * call pair on the Datafox service. Each command is enabled by checks on Authentication, its
 * permission strings and, for most, SelectedDevices. Commands mostly act by publishing navigation
 * messages on the EventAggregator. Refresh, deletion, UpdateTerminalListEvent and the returns from
 * the update and automatic-add flows all reload through LoadTerminals. Initialize has to run
 * before any command is used, because it creates the commands and SelectedDevices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Localization = TellaLin.TelviLia.Controls.Resources;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Client.Events;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.Datafox.Entities;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.DataFoxService;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Extensions.Assistent;

namespace TellaLin.Datafox.Client.ViewModels
{
    public class TerminalOverviewViewModel : TpAssistantViewModel, IHandleMessage<UpdateTerminalListEvent>
    {
        /// <summary>
        /// Factory called on every read of DatafoxService, so the service is looked up again for
        /// each call rather than held by this class.
        /// </summary>
        private readonly Func<DatafoxServiceDelegate> datafoxService;

        /// <summary>
        /// Passes null so the constructor below falls back to resolving the service from the IoC
        /// kernel.
        /// </summary>
        public TerminalOverviewViewModel()
            : this(null)
        {
        }

        public TerminalOverviewViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc)
            : base((IClientRegistry)null)
        {
            // The lambda defers the kernel lookup until the service is first used, so constructing
            // the view model never touches the container.
            datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<DatafoxServiceDelegate>());
        }

        public override void Initialize()
        {
            base.Initialize();
            // The command properties stay null until this runs, so bindings made before Initialize
            // see no commands.
            AddDeviceCommand = this.RegisterCommand(ExecuteAddDeviceCommand, CanExecuteAddDeviceCommand, true);
            EditDeviceCommand = this.RegisterCommand(ExecuteEditDeviceCommand, CanExecuteEditDeviceCommand, true);
            RemoveDeviceCommand = this.RegisterCommand(ExecuteRemoveDeviceCommand, CanExecuteRemoveDeviceCommand, true);
            RemoveDeviceAsyncCommand = this.RegisterCommand(ExecuteRemoveDeviceAsyncCommand, CanExecuteRemoveDeviceAsyncCommand, true);
            UpdateSingleDeviceCommand = this.RegisterCommand(ExecuteUpdateSingleDeviceCommand, CanExecuteUpdateSingleDeviceCommand, true);
            AddAutoDeviceCommand = this.RegisterCommand(ExecuteAddAutoDeviceCommand, CanExecuteAddAutoDeviceCommand, true);
            RefreshCommand = this.RegisterCommand(ExecuteRefreshCommand, CanExecuteRefreshCommand, true);
            ShowProtocolCommand = this.RegisterCommand(ExecuteShowProtocolCommand, CanExecuteShowProtocolCommand, true);
            NavigateToInfoTextOverviewCommand = this.RegisterCommand(ExecuteNavigateToInfoTextOverviewCommand, CanExecuteNavigateToInfoTextOverviewCommand, true);
            ApplyCommand = this.RegisterCommand(ExecuteApplyCommand, CanExecuteApplyCommand, true);

            SelectedDevices = new ObservableCollection<DeviceDto>();
            // Registers the listed commands with SelectedDevices, so changes to the selection are
            // linked to those selection-based commands.
            this.AddPropertyChangedNotification(() => SelectedDevices, AddDeviceCommand, RemoveDeviceCommand, RemoveDeviceAsyncCommand, EditDeviceCommand, ShowProtocolCommand, NavigateToInfoTextOverviewCommand);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // For any other parameter type the page stays empty: Authentication is not set, so no
            // devices load, no menu is built and every permission-checked command stays disabled.
            var parameters = extraData as NavigateToTerminalOverview;
            if (parameters == null)
            {
                return;
            }

            Authentication = parameters.Authentication;

            LoadTerminals();

            CreateMenuItems();
        }

        private void CreateMenuItems()
        {
            MenuItems = new ObservableCollection<MenuItemModel>
            {
                CreateClassicalTimelineBookingMenu(),
                CreateGridLayoutMenu()
            };
        }

        /// <summary>
        /// Reading this property invokes the factory, so each access may yield a different
        /// DatafoxServiceDelegate instance.
        /// </summary>
        public DatafoxServiceDelegate DatafoxService
        {
            get { return datafoxService(); }
        }

        public override bool IsNextStepEnabled
        {
            // Blocks moving on while a device load or delete is running, because both set
            // IsLoading until their callback returns.
            get { return !IsLoading; }
        }

        public override bool IsPreviousStepEnabled
        {
            // This is the first page, so there is nothing to go back to.
            get { return false; }
        }

        public override void NextStep()
        {
            EventAggregator.PublishMessage(new NavigateToAddNewTerminal(Authentication));
        }

        /// <summary>
        /// Does nothing without Authentication. Otherwise it sets IsLoading, starts the load and
        /// handles the result in the callback; the fault is captured through the out parameter of
        /// EndLoadDevices inside SecuredWebCall.
        /// </summary>
        private void LoadTerminals()
        {
            if (Authentication == null)
            {
                return;
            }

            IsLoading = true;
            DatafoxService(service => service.BeginLoadDevices(Authentication, delegate(IAsyncResult async)
            {
                TpFault fault = null;
                List<DeviceDto> devices = null;
                var success = SecuredWebCall(service, () =>
                {
                    devices = service.EndLoadDevices(out fault, async);
                });

                // Cleared before the fault is evaluated, so the busy state ends on both success
                // and failure.
                IsLoading = false;

                // The retry command handed to EvaluateFault reruns this whole method, so a retry
                // starts a fresh load rather than repeating the End call.
                if (EvaluateFault(success, fault, new DynamicCommand(x => LoadTerminals()), Authentication))
                {
                    // Replacing Devices with a new collection would lose the position, so the
                    // index is saved and put back; with row 2 selected, row 2 is selected again
                    // after the reload even if a different device now sits there.
                    var selectionIndex = SelectionIndex;
                    Devices = devices.ToObservableCollection();
                    SelectionIndex = selectionIndex;
                }
            }, null));
        }

        public ObservableCollection<DeviceDto> Devices
        {
            get { return GetPropertyValue(() => Devices); }
            set { SetPropertyValue(() => Devices, value); }
        }

        public ObservableCollection<DeviceDto> SelectedDevices
        {
            get { return GetPropertyValue(() => SelectedDevices); }
            set { SetPropertyValue(() => SelectedDevices, value); }
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            base.ExecuteOkDialogCommand(sender, eventArgs);
            // Asks for the window to close once the base OK handling has run.
            EventAggregator.PublishMessage(new CloseWindowEvent());
        }

        public ICommand AddDeviceCommand
        {
            get { return GetPropertyValue(() => AddDeviceCommand); }
            set { SetPropertyValue(() => AddDeviceCommand, value); }
        }

        public void CanExecuteAddDeviceCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Adding needs only the "device@manage" permission, not a selection.
            eventArgs.CanExecute = Authentication != null && Authentication.Permissions.Contains("device@manage");
        }

        public void ExecuteAddDeviceCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            EventAggregator.PublishMessage(new NavigateToNextPageEvent());            
        }

        public ICommand EditDeviceCommand
        {
            get { return GetPropertyValue(() => EditDeviceCommand); }
            set { SetPropertyValue(() => EditDeviceCommand, value); }
        }

        public void CanExecuteEditDeviceCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = Authentication != null && SelectedDevices != null && SelectedDevices.Any()
                && Authentication.Permissions.Contains("device@manage");
        }

        public void ExecuteEditDeviceCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {                     
            // When SetLastFiredCommand returns false, the page requests a back navigation instead
            // of opening the editor.
            if (!SetLastFiredCommand(sender, EditDeviceCommand))
            {
                EventAggregator.PublishMessage(new GoBackPageNavigationRequest(null));
                return;
            }

            // Only the first selected device is edited, even when several are selected.
            var device = SelectedDevices.FirstOrDefault();
            if (device != null)
            {
                EventAggregator.PublishMessage(new NavigateToEditTerminal(Authentication, device));
            }
        }

        public ICommand ShowProtocolCommand
        {
            get { return GetPropertyValue(() => ShowProtocolCommand); }
            set { SetPropertyValue(() => ShowProtocolCommand, value); }
        }

        public void CanExecuteShowProtocolCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Uses the separate "devicelogs@access" permission rather than "device@manage".
            eventArgs.CanExecute = Authentication != null && SelectedDevices != null && SelectedDevices.Any()
                && Authentication.Permissions.Contains("devicelogs@access");
        }

        public void ExecuteShowProtocolCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (!SetLastFiredCommand(sender, ShowProtocolCommand))
            {
                EventAggregator.PublishMessage(new GoBackPageNavigationRequest(null));
                return;
            }

            var device = SelectedDevices.FirstOrDefault();
            if (device != null)
            {
                EventAggregator.PublishMessage(new NavigateToShowTerminalProtocol(Authentication, device));
            }
        }

        public ICommand AddAutoDeviceCommand
        {
            get { return GetPropertyValue(() => AddAutoDeviceCommand); }
            set { SetPropertyValue(() => AddAutoDeviceCommand, value); }
        }

        public void CanExecuteAddAutoDeviceCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = Authentication != null && Authentication.Permissions.Contains("device@manage");
        }

        /// <summary>
        /// Waits for the automatic-add flow to finish. If that flow found a device, the manual-add
        /// page opens prefilled with it; if not, the list is reloaded.
        /// </summary>
        public async void ExecuteAddAutoDeviceCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var autoPublishMessage = await EventAggregator.PublishMessageAsync(new NavigateToAddAutomaticTerminal(Authentication));
            if (autoPublishMessage.AddedDevice != null)
            {
                EventAggregator.PublishMessage(new NavigateToAddManualTerminal(Authentication)
                {
                    AddedDevice = autoPublishMessage.AddedDevice
                });
            }
            else
            {
                LoadTerminals();
            }
        }

        public ICommand RemoveDeviceCommand
        {
            get { return GetPropertyValue(() => RemoveDeviceCommand); }
            set { SetPropertyValue(() => RemoveDeviceCommand, value); }
        }

        public void CanExecuteRemoveDeviceCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = Authentication != null && SelectedDevices != null && SelectedDevices.Any()
                && Authentication.Permissions.Contains("device@manage");
        }

        public void ExecuteRemoveDeviceCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The synchronous PublishMessage returns the event, and the user's answer is read from
            // its MessageBoxResult; only Yes deletes anything.
            var messageBoxResult = EventAggregator.PublishMessage(new MessageBoxEvent(Localization.TerminalView.RemoveTerminals,
                                                                        CoreStrings.SecurityQuestion,
                                                                        MessageBoxButton.YesNo,
                                                                        MessageBoxImage.Question));

            if (messageBoxResult.MessageBoxResult == MessageBoxResult.Yes)
            {
                IsLoading = true;
                // The ids of every selected device are sent in a single delete call, taken from
                // the selection as it stands when the call is built.
                DatafoxService(service => service.BeginDeleteDevices(Authentication, SelectedDevices.Select(device => device.Id).ToList(), delegate(IAsyncResult async)
                {
                    TpFault fault = null;
                    var success = SecuredWebCall(service, () =>
                    {
                        fault = service.EndDeleteDevices(async);
                    });

                    IsLoading = false;

                    // The retry passed on failure is RemoveDeviceCommand, and the list is reloaded
                    // only after a successful delete.
                    if (EvaluateFault(success, fault, RemoveDeviceCommand, Authentication))
                    {
                        LoadTerminals();
                    }
                }, null));
            }
        }

        public ICommand RemoveDeviceAsyncCommand
        {
            get { return GetPropertyValue(() => RemoveDeviceAsyncCommand); }
            set { SetPropertyValue(() => RemoveDeviceAsyncCommand, value); }
        }

        public void CanExecuteRemoveDeviceAsyncCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = Authentication != null && SelectedDevices != null && SelectedDevices.Any()
                && Authentication.Permissions.Contains("device@manage");
        }

        /// <summary>
        /// Same deletion as ExecuteRemoveDeviceCommand, except that the confirmation dialog is
        /// awaited instead of being read synchronously.
        /// </summary>
        public async void ExecuteRemoveDeviceAsyncCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var messageBoxResult = await EventAggregator.PublishMessageAsync(new MessageBoxEvent(Localization.TerminalView.RemoveTerminals,
                                                                        CoreStrings.SecurityQuestion,
                                                                        MessageBoxButton.YesNo,
                                                                        MessageBoxImage.Question));

            if (messageBoxResult.MessageBoxResult == MessageBoxResult.Yes)
            {
                IsLoading = true;
                DatafoxService(service => service.BeginDeleteDevices(Authentication, SelectedDevices.Select(device => device.Id).ToList(), delegate(IAsyncResult async)
                {
                    TpFault fault = null;
                    var success = SecuredWebCall(service, () =>
                    {
                        fault = service.EndDeleteDevices(async);
                    });

                    IsLoading = false;

                    // The retry reference is RemoveDeviceCommand, not this async command.
                    if (EvaluateFault(success, fault, RemoveDeviceCommand, Authentication))
                    {
                        LoadTerminals();
                    }
                }, null));
            }
        }

        public ICommand UpdateSingleDeviceCommand
        {
            get { return GetPropertyValue(() => UpdateSingleDeviceCommand); }
            set { SetPropertyValue(() => UpdateSingleDeviceCommand, value); }
        }

        public void CanExecuteUpdateSingleDeviceCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Unlike edit and remove, this does not depend on the selection; the terminal to
            // update arrives as the command parameter.
            eventArgs.CanExecute = Authentication != null && Authentication.Permissions.Contains("device@update");
        }

        public async void ExecuteUpdateSingleDeviceCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The command parameter is the row's device (each row's button passes its own). Any
            // other parameter makes the command do nothing.
            var device = eventArgs.Parameter as DeviceDto;
            if (device == null)
            {
                return;
            }

            // The update page takes a list, so the single device is wrapped in a one-element list;
            // the same true flag is passed as in ExecuteApplyCommand.
            var terminalList = new List<DeviceDto> { device };
            await EventAggregator.PublishMessageAsync(new NavigateToUpdateTerminal(Authentication, terminalList, true));

            // Runs only after the awaited update flow completes, so the list shows the state after
            // the update.
            LoadTerminals();
        }

        public ICommand RefreshCommand
        {
            get { return GetPropertyValue(() => RefreshCommand); }
            set { SetPropertyValue(() => RefreshCommand, value); } 
        }

        public void CanExecuteRefreshCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Always enabled; without Authentication the refresh still does nothing, because
            // LoadTerminals returns at once.
            eventArgs.CanExecute = true;
        }

        public void ExecuteRefreshCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            LoadTerminals();
        }

        /// <summary>
        /// Lets other parts of the client trigger a reload by publishing UpdateTerminalListEvent.
        /// </summary>
        public void Handle(UpdateTerminalListEvent message)
        {
            LoadTerminals();
        }

        public ICommand NavigateToInfoTextOverviewCommand
        {
            get { return GetPropertyValue(() => NavigateToInfoTextOverviewCommand); }
            set { SetPropertyValue(() => NavigateToInfoTextOverviewCommand, value); }
        }

        public void CanExecuteNavigateToInfoTextOverviewCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // The only selection-based command with no permission check.
            eventArgs.CanExecute = Authentication != null && SelectedDevices != null && SelectedDevices.Any();
        }

        public void ExecuteNavigateToInfoTextOverviewCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (!SetLastFiredCommand(sender, NavigateToInfoTextOverviewCommand))
            {
                EventAggregator.PublishMessage(new GoBackPageNavigationRequest(null));
                return;
            }

            // As with editing, only the first selected device is used.
            var device = SelectedDevices.FirstOrDefault();
            if (device != null)
            {
                EventAggregator.PublishMessage(new NavigateToInformationalTextsOverview(Authentication, device));
            }
        }

        public ICommand ApplyCommand
        {
            get { return GetPropertyValue(() => ApplyCommand); }
            set { SetPropertyValue(() => ApplyCommand, value); }
        }

        public void CanExecuteApplyCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Always enabled; ExecuteApplyCommand guards against a missing list itself.
            eventArgs.CanExecute = true;
        }

        public void ExecuteApplyCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The navigation is dispatched with a delay, and Devices is checked for null inside
            // the delayed action, so a list that is still null at that point sends nothing; the
            // whole loaded list is sent, not the selection.
            this.DispatchDelayed(() => { if (Devices != null) EventAggregator.PublishMessage(new NavigateToUpdateTerminal(Authentication, Devices.ToList(), true)); });
        }
    }
}
