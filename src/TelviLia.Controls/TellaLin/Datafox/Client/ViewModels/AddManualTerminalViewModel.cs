/*
 * View model for an assistant page where the user enters a Datafox terminal by hand (location,
 * connection type, IP address and port, serial number, device type) and registers it through the
 * Datafox service. Initialize builds the two choice lists and wires change notifications.
 * InitializePage then resets the fields and, for an add or edit navigation message, fills them
 * from the passed device. NextStep and SaveDeviceCommand both build a DeviceDto and call the
 * service asynchronously, with IsLoading blocking navigation until the callback returns.
 * ValidateViewModel chooses the mandatory fields by connection type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Client.Events;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Datafox.Enums;
using TellaLin.Datafox.Entities;
using TellaLin.MVVM.Commands;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.DataFoxService;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.Datafox.Client.ViewModels
{
    public class AddManualTerminalViewModel : TpAssistantViewModel
    {
        /// <summary>
        /// Factory for the service delegate; it is invoked again on every read of DatafoxService
        /// rather than cached.
        /// </summary>
        private readonly Func<DatafoxServiceDelegate> datafoxService;

        /// <summary>
        /// Passing null selects the default IoC-based factory.
        /// </summary>
        public AddManualTerminalViewModel() : this(null)
        {
        }

        public AddManualTerminalViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc) : base(null)
        {
            // The fallback lambda defers the IoC.Kernel lookup until the service is first used,
            // not construction time.
            datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<DatafoxServiceDelegate>());
        }

        public override void Initialize()
        {
            // IsNextStepEnabled is computed from IsValid and IsLoading, so changes to those must
            // raise its notification for bindings to refresh.
            AddPropertyChangedNotification(() => IsValid, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => IsLoading, () => IsNextStepEnabled, () => IsPreviousStepEnabled);

            // The first entry, LegacyPolling, becomes the default selection both here and in
            // InitializePage.
            IpConnectionTypes = new ObservableCollection<Resource<IpConnectionType>>
            {
                new Resource<IpConnectionType>(DfServerStrings.IpConnectionType_LegacyPolling,
                    IpConnectionType.LegacyPolling),
                new Resource<IpConnectionType>(DfServerStrings.IpConnectionType_Active, IpConnectionType.Active),
                new Resource<IpConnectionType>(DfServerStrings.IpConnectionType_SemiAutomatic,
                    IpConnectionType.SemiAutomatic)
            };

            // The setter's LegacyPolling branch reads DeviceTypes, which is only assigned below,
            // through a null-conditional.
            SelectedIpConnectionType = IpConnectionTypes.First();

            DeviceTypes = new ObservableCollection<Resource<DeviceType>>
            {
                new Resource<DeviceType>(TerminalView.OtherDatafox, (DeviceType) (-1)),
                new Resource<DeviceType>(TerminalView.Evo28, DeviceType.Evo28),
                new Resource<DeviceType>(TerminalView.Evo35, DeviceType.Evo35),
                new Resource<DeviceType>(TerminalView.Evo35Universal, DeviceType.Evo35Universal),
                new Resource<DeviceType>(TerminalView.Evo43, DeviceType.Evo43),
                new Resource<DeviceType>(TerminalView.MasterIV, DeviceType.MasterIV),
                new Resource<DeviceType>(TerminalView.Basic, DeviceType.Basic),
                new Resource<DeviceType>(TerminalView.AEMaster4, DeviceType.AEMaster4)
            };

            SelectedDeviceType = DeviceTypes.First();
            SaveDeviceCommand = RegisterCommand(ExecuteSaveDeviceCommand, CanExecuteSaveDeviceCommand, true);
            // Re-queries the command's availability whenever IsValid changes, matching
            // CanExecuteSaveDeviceCommand.
            AddPropertyChangedNotification(() => IsValid, SaveDeviceCommand);
            base.Initialize();
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Reset before reading extraData so values from a previous visit do not leak into a
            // new page; Port defaults to 8000.
            SelectedIpConnectionType = IpConnectionTypes.First();
            SelectedDeviceType = DeviceTypes.First();
            IpAddress = string.Empty;
            Port = 8000;
            if (extraData is NavigateToAddManualTerminal addTerminal)
            {
                if (addTerminal.AddedDevice != null)
                {
                    var ipAndPort = addTerminal.AddedDevice.Connection.Split(':');
                    // A device type not in the list falls back to the first (other) entry.
                    SelectedDeviceType =
                        DeviceTypes.FirstOrDefault(df => df.Value == addTerminal.AddedDevice.DeviceType) ??
                        DeviceTypes.First();

                    SelectedIpConnectionType = IpConnectionTypes.FirstOrDefault(df =>
                        df.Value == addTerminal.AddedDevice.IpConnectionType) ?? IpConnectionTypes.First();

                    IpAddress = ipAndPort.First();
                    if (int.TryParse(ipAndPort.Last(), out var port))
                    {
                        Port = port;
                    }

                    SerialNr = addTerminal.AddedDevice.SerialNr;
                    Location = addTerminal.AddedDevice.Description;
                }

                // Kept for the later service calls and navigation messages.
                Authentication = addTerminal.Authentication;
                Mode = DialogMode.Add;
            }

            // Same field mapping as the add branch, read from Device.
            if (extraData is NavigateToEditTerminal editTerminal)
            {
                if (editTerminal.Device != null)
                {
                    var ipAndPort = editTerminal.Device.Connection.Split(':');
                    SelectedDeviceType =
                        DeviceTypes.FirstOrDefault(df => df.Value == editTerminal.Device.DeviceType) ??
                        DeviceTypes.First();

                    SelectedIpConnectionType = IpConnectionTypes.FirstOrDefault(df =>
                        df.Value == editTerminal.Device.IpConnectionType) ?? IpConnectionTypes.First();

                    IpAddress = ipAndPort.First();
                    if (int.TryParse(ipAndPort.Last(), out var port))
                    {
                        Port = port;
                    }

                    SerialNr = editTerminal.Device.SerialNr;
                    Location = editTerminal.Device.Description;
                }

                Authentication = editTerminal.Authentication;
                Mode = DialogMode.Edit;
            }
        }

        private DialogMode Mode { get; set; }

        /// <summary>
        /// Each access invokes the factory.
        /// </summary>
        public DatafoxServiceDelegate DatafoxService => datafoxService();

        /// <summary>
        /// Blocks moving on while a service call is pending or the input fails validation.
        /// </summary>
        public override bool IsNextStepEnabled => !IsLoading && IsValid;
        public override bool IsPreviousStepEnabled => !IsLoading;

        public override void NextStep()
        {
            // When IsDefective is set, the page only navigates to the help page and saves nothing.
            if (IsDefective)
            {
                EventAggregator.PublishMessage(new NavigateToChooseDeviceHelp(Authentication));
            }
            else
            {
                var device = new DeviceDto
                {
                    Description = Location,
                    IpConnectionType = SelectedIpConnectionType.Value,
                    Connection = IpAddress + ":" + Port,
                    SerialNr = SerialNr,
                    DeviceType = SelectedDeviceType.Value
                };
                // Disables both navigation buttons until the callback below resets it.
                IsLoading = true;
                DatafoxService(service =>
                {
                    // Begin/End asynchronous pattern; the lambda runs when the call completes and
                    // finishes it with EndAddDeviceManually.
                    service.BeginAddDeviceManually(Authentication, device, async =>
                    {
                        TpFault fault = null;
                        // SecuredWebCall reports whether the End call succeeded; any service fault
                        // comes back through the out parameter.
                        var success = SecuredWebCall(service, () =>
                        {
                            // Replaces the local DTO with the one the service returns, so the next
                            // page receives the server's version.
                            device = service.EndAddDeviceManually(out fault, async);
                        });
                        // Cleared on every outcome, before the fault is evaluated, so the page
                        // does not stay locked after an error.
                        IsLoading = false;

                        // EvaluateFault receives a command that re-runs NextStep; navigation
                        // happens only when it returns true.
                        if (EvaluateFault(success, fault, new DynamicCommand(x => { NextStep(); }), Authentication))
                        {
                            DispatchDelayed(() =>
                            {
                                EventAggregator.PublishMessage(
                                    new NavigateToUpdateTerminal(Authentication, new List<DeviceDto> {device}, false));
                            });
                        }
                    }, null);
                });
            }
        }

        public string Location
        {
            get { return GetPropertyValue(() => Location); }
            set { SetPropertyValue(() => Location, value); }
        }

        public string IpAddress
        {
            get { return GetPropertyValue(() => IpAddress); }
            set
            {
                // Any earlier error message is cleared only when the value actually changed.
                if (SetPropertyValue(() => IpAddress, value))
                {
                    Error = string.Empty;
                }
            }
        }

        public int Port
        {
            get { return GetPropertyValue(() => Port); }
            set
            {
                if (SetPropertyValue(() => Port, value))
                {
                    Error = string.Empty;
                }
            }
        }

        /// <summary>
        /// Errors are keyed by property name. LegacyPolling needs an IP address and a nonzero port;
        /// every other connection type, including no selection, needs a serial number instead.
        /// </summary>
        public override Dictionary<string, string> ValidateViewModel()
        {
            var baseErrors = base.ValidateViewModel();

            if (string.IsNullOrWhiteSpace(Location))
            {
                baseErrors.Add("Location",
                    string.Format(CoreStrings.MandatoryField, TerminalView.Location));
            }

            if (SelectedIpConnectionType?.Value == IpConnectionType.LegacyPolling)
            {
                if (string.IsNullOrWhiteSpace(IpAddress))
                {
                    baseErrors.Add("IpAddress",
                        string.Format(CoreStrings.MandatoryField, TerminalView.IpAddress));
                }

                // Port 0 counts as not entered.
                if (Port == 0)
                {
                    baseErrors.Add("Port", string.Format(CoreStrings.MandatoryField, TerminalView.Port));
                }
            }
            else if (string.IsNullOrWhiteSpace(SerialNr))
            {
                baseErrors.Add("SerialNr",
                    string.Format(CoreStrings.MandatoryField, TerminalView.SerialNr));
            }

            return baseErrors;
        }

        public string SerialNr
        {
            get { return GetPropertyValue(() => SerialNr); }
            set { SetPropertyValue(() => SerialNr, value); }
        }

        public Resource<IpConnectionType> SelectedIpConnectionType
        {
            get { return GetPropertyValue(() => SelectedIpConnectionType); }
            set
            {
                if (SetPropertyValue(() => SelectedIpConnectionType, value))
                {
                    switch (SelectedIpConnectionType.Value)
                    {
                        case IpConnectionType.None:
                            break;
                        case IpConnectionType.Active:
                            IpAddress = "0.0.0.0";
                            break;
                        case IpConnectionType.SemiAutomatic:
                            IpAddress = "0.0.0.0";
                            break;
                        case IpConnectionType.LegacyPolling:
                            // Null-conditional because this runs from Initialize before
                            // DeviceTypes is assigned.
                            SelectedDeviceType = DeviceTypes?.First();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        public ObservableCollection<Resource<IpConnectionType>> IpConnectionTypes
        {
            get { return GetPropertyValue(() => IpConnectionTypes); }
            set { SetPropertyValue(() => IpConnectionTypes, value); }
        }

        public ObservableCollection<Resource<DeviceType>> DeviceTypes
        {
            get { return GetPropertyValue(() => DeviceTypes); }
            set { SetPropertyValue(() => DeviceTypes, value); }
        }

        public Resource<DeviceType> SelectedDeviceType
        {
            get { return GetPropertyValue(() => SelectedDeviceType); }
            set { SetPropertyValue(() => SelectedDeviceType, value); }
        }

        public ICommand SaveDeviceCommand
        {
            get { return GetPropertyValue(() => SaveDeviceCommand); }
            set { SetPropertyValue(() => SaveDeviceCommand, value); }
        }

        /// <summary>
        /// Enabled exactly when validation passes; re-evaluated through the notification registered
        /// in Initialize.
        /// </summary>
        public void CanExecuteSaveDeviceCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = IsValid;
        }

        /// <summary>
        /// Builds and sends the DTO as NextStep does, without the IsDefective check. On success it
        /// publishes UpdateTerminalListEvent instead of navigating to the update page.
        /// </summary>
        public void ExecuteSaveDeviceCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var device = new DeviceDto
            {
                Description = Location,
                IpConnectionType = SelectedIpConnectionType.Value,
                Connection = IpAddress + ":" + Port,
                SerialNr = SerialNr,
                DeviceType = SelectedDeviceType.Value
            };
            IsLoading = true;
            DatafoxService(service =>
            {
                service.BeginAddDeviceManually(Authentication, device, async =>
                {
                    TpFault fault = null;
                    var success = SecuredWebCall(service, () =>
                    {
                        // The returned DTO replaces the local one; only the success path below
                        // follows.
                        device = service.EndAddDeviceManually(out fault, async);
                    });
                    IsLoading = false;

                    // The retry command given to EvaluateFault runs NextStep.
                    if (EvaluateFault(success, fault, new DynamicCommand(x => { NextStep(); }), Authentication))
                    {
                        DispatchDelayed(() =>
                        {
                            EventAggregator.PublishMessage(new UpdateTerminalListEvent());
                        });
                    }
                }, null);
            });
        }

        #region Private Enums

        /// <summary>
        /// Records whether InitializePage was reached by an add or an edit navigation message.
        /// </summary>
        private enum DialogMode
        {
            Add,
            Edit
        }

        #endregion
    }
}
