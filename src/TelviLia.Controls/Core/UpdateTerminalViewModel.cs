/*
 * View model for a wizard page that updates a list of terminal devices one after another through
 * the Datafox service. InitializePage takes the authentication, device list and close flag from a
 * NavigateToUpdateTerminal payload and starts UpdateDevice. UpdateDevice shows the current
 * device's details and calls BeginUpdatePzeMaster; its completion callback evaluates the fault and
 * schedules the next device on the same enumerator. IsLoading and IsSuccessfull drive the step
 * buttons and the OK command, and NextStep then either closes the window or navigates to the
 * terminal overview.
 */
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Client.Events;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Datafox.Entities;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM;
using TellaLin.MVVM.Commands;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.DataFoxService;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace TellaLin.TelviLia.Controls.Core
{
    /// <summary>
    /// Signature for running an action against an IDataFoxService; the client setting and throw
    /// flag have defaults, so callers may pass only the action.
    /// </summary>
    public delegate void DatafoxServiceDelegate(Action<IDataFoxService> serviceCall, ClientSetting client = default(ClientSetting), bool throwException = false);
}
namespace TellaLin.Datafox.Client.ViewModels
{
    public class UpdateTerminalViewModel : TpAssistantViewModel
    {
        readonly Func<DatafoxServiceDelegate> datafoxService;

        public UpdateTerminalViewModel()
            : this(null)
        {
        }

        public UpdateTerminalViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc)
            : base(null)
        {
            // A null factory falls back to resolving the delegate from the Ninject kernel, and
            // that happens on each read of DatafoxService rather than once here.
            datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<DatafoxServiceDelegate>());
        }

        public override void Initialize()
        {
            // Ties the step flags to IsValid and IsLoading, the properties their getters read,
            // before the base initialisation runs.
            AddPropertyChangedNotification(() => IsValid, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => IsLoading, () => IsNextStepEnabled, () => IsPreviousStepEnabled);

            base.Initialize();
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // Any other payload type returns without starting an update, and a null Devices list
            // also starts nothing.
            var navigate = extraData as NavigateToUpdateTerminal;
            if (navigate == null)
                return;

            Authentication = navigate.Authentication;
            Devices = navigate.Devices;
            CloseWindowAfterUpdate = navigate.CloseWindowAfterUpdate;
            if (Devices != null)
                UpdateDevice(Devices.GetEnumerator());
        }

        public DatafoxServiceDelegate DatafoxService
        {
            get { return datafoxService(); }
        }

        public override bool IsNextStepEnabled
        {
            get { return !IsLoading && IsValid; }
        }

        public override bool IsPreviousStepEnabled
        {
            get { return !IsLoading; }
        }

        public bool IsSuccessfull
        {
            get { return GetPropertyValue(() => IsSuccessfull); }
            set { SetPropertyValue(() => IsSuccessfull, value); }
        }

        public List<DeviceDto> Devices { get; private set; }
        public bool CloseWindowAfterUpdate { get; private set; }

        public override void NextStep()
        {
            // Closes the window when the device is defective, the update did not succeed, or the
            // caller asked for closing; only a successful run with the flag false navigates to the
            // terminal overview.
            if (IsDefective || IsSuccessfull == false || CloseWindowAfterUpdate)
            {
                EventAggregator.PublishMessage(new CloseWindowEvent());
                return;
            }

            EventAggregator.PublishMessage(new NavigateToTerminalOverview(Authentication));
        }

        public DeviceType DeviceType
        {
            get { return GetPropertyValue(() => DeviceType); }
            set { SetPropertyValue(() => DeviceType, value); }
        }

        private void UpdateDevice(IEnumerator<DeviceDto> devicEnumerator)
        {
            // The result of MoveNext is not checked, because past the last element a List
            // enumerator's Current is null and the null test below ends the run. With two devices,
            // the first call updates A, the second updates B, and the third finds null and sets
            // IsSuccessfull. The list enumerator is boxed into the interface parameter, so the
            // same object carries the position into each later call.
            devicEnumerator.MoveNext();
            var updateDevice = devicEnumerator.Current;

            if (updateDevice == null)
            {
                IsSuccessfull = true;
                return;
            }

            DeviceType = updateDevice.DeviceType;
            Description = updateDevice.Description;
            IpAddress = updateDevice.Connection;
            SerialNr = updateDevice.SerialNr;

            // DeviceName is computed from DeviceType, so its change notification is raised by
            // hand.
            OnPropertyChanged(() => DeviceName);
            IsSuccessfull = false;
            // The step buttons stay disabled until the callback clears IsLoading.
            IsLoading = true;
            DatafoxService.Invoke(service => service.BeginUpdatePzeMaster(Authentication, updateDevice.SerialNr,
                @async =>
                    {
                        TpFault fault = null;
                        // fault is a captured local, so the out value from EndUpdatePzeMaster can
                        // be read only after SecuredWebCall has run this action.
                        Action actionX = () => service.EndUpdatePzeMaster(out fault, @async);
                        var success = SecuredWebCall(service, actionX);
                        IsLoading = false;

                        // The next device is processed only when EvaluateFault returns true; the
                        // command passed to it runs NextStep when executed.
                        if (EvaluateFault(success, fault, new DynamicCommand(x => NextStep()), Authentication))
                            DispatchDelayed(() => UpdateDevice(devicEnumerator));
                    }, null));
        }

        public string DeviceName
        {
            get
            {
                switch (DeviceType)
                {
                    case DeviceType.PZE:
                        return TerminalView.MasterIV;

                    case DeviceType.Evo28:
                        return TerminalView.Evo28;

                    case DeviceType.Evo35:
                        return TerminalView.Evo35;

                    case DeviceType.Evo35Universal:
                        return TerminalView.Evo35Universal;

                    case DeviceType.Evo43:
                        return TerminalView.Evo43;


                    case DeviceType.Basic:
                        return TerminalView.Basic;


                    // Any other DeviceType value shows this literal word.
                    default:
                        return "Terminal";
                }
            }
        }

        public string Description
        {
            get { return GetPropertyValue(() => Description); }
            set { SetPropertyValue(() => Description, value); }
        }

        public string SerialNr
        {
            get { return GetPropertyValue(() => SerialNr); }
            set { SetPropertyValue(() => SerialNr, value); }
        }

        public string IpAddress
        {
            get { return GetPropertyValue(() => IpAddress); }
            set { SetPropertyValue(() => IpAddress, value); }
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            base.CanExecuteOkDialogCommand(sender, eventArgs);
            // The OR can only widen the base result: a defect or a success enables the OK command,
            // and nothing here disables it.
            eventArgs.CanExecute |= IsDefective || IsSuccessfull;
        }
    }
}
