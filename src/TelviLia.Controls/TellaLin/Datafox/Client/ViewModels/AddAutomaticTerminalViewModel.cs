using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.DataFoxService;
using TellaLin.MVVM.Commands;
using System.Linq.Expressions;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Datafox.Client.NavigationEvents;

namespace TellaLin.Datafox.Client.ViewModels
{
    /// <summary>
    /// Describes the behavior of the AddAutomaticTerminalViewModel
    /// </summary>
    public class AddAutomaticTerminalViewModel : TpAssistantViewModel
    {
        /// <summary>
        /// Held as a factory so each DatafoxService access resolves the service anew instead of
        /// holding one instance.
        /// </summary>
        private readonly Func<DatafoxServiceDelegate> datafoxService;

        /// <summary>
        /// Create a new instance of the <see cref="AddAutomaticTerminalViewModel"/>
        /// </summary>
        public AddAutomaticTerminalViewModel()
            : this(null)
        {
        }

        /// <summary>
        /// Create a new instance of the <see cref="AddAutomaticTerminalViewModel"/>
        /// </summary>
        /// <param name="datafoxServiceFunc">Datafox service</param>
        public AddAutomaticTerminalViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc)
            :base(null)
        {
            // Without an injected factory the service is resolved from the Ninject kernel on every
            // access.
            this.datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<DatafoxServiceDelegate>());
        }

        /// <summary>
        /// Initialize the viewmodel with extra data
        /// </summary>
        /// <param name="extraData">extra data object</param>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            var navigateToSearch = extraData as NavigateToAddAutomaticTerminal;
            if (navigateToSearch != null)
            {
                Authentication = navigateToSearch.Authentication;
                // The search only starts when the page receives a NavigateToAddAutomaticTerminal;
                // other extra data leaves Authentication unset and no search runs.
                SearchForTerminal();
            }
        }

        /// <summary>
        /// Gets the datafox service
        /// </summary>
        public DatafoxServiceDelegate DatafoxService
        {
            get
            {
                return this.datafoxService();
            }
        }

        /// <summary>
        /// Gets or sets the terminal of the search
        /// </summary>
        public DeviceDto Device { get; set; }

        /// <summary>
        /// Gets or sets whether the search was successfull or not
        /// </summary>
        public bool IsSuccessfull
        {
            get { return this.GetPropertyValue(() => IsSuccessfull); }
            set { this.SetPropertyValue(() => IsSuccessfull, value); }
        }

        /// <summary>
        /// Gets whether next step is enabled or not
        /// </summary>
        public override bool IsNextStepEnabled => !this.IsLoading;

        /// <summary>
        /// Gets whether previous step is enabled or not
        /// </summary>
        public override bool IsPreviousStepEnabled => !this.IsLoading;

        /// <summary>
        /// Navigates to next step
        /// </summary>
        public override void NextStep()
        {
            // A found device goes to the update step as a one-element list; with none, the help
            // page is shown instead.
            if (Device != null)
                EventAggregator.PublishMessage(new NavigateToUpdateTerminal(Authentication, new List<DeviceDto> { Device }, false));
            else
                EventAggregator.PublishMessage(new NavigateToChooseDeviceHelp(Authentication));
        }

        /// <summary>
        /// Click on the cancel button
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="eventArgs">The event arguments</param>
        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            base.ExecuteCancelDialogCommand(sender, eventArgs);
        }

        private void SearchForTerminal()
        {
            // Passed as the "don't save" flag, so the device found here is not stored by the
            // search call itself.
            var dontSaveDevice = false;
            IsLoading = true;
            DatafoxService(service =>
            {
                service.BeginAddDeviceAutomatically(this.Authentication, dontSaveDevice,
                    async =>
                    {
                        TpFault fault = null;
                        DeviceDto device = null;
                        // The result and fault are checked together below; device stays null if
                        // the call fails.
                        var result = SecuredWebCall(service, () => { device = service.EndAddDeviceAutomatically(out fault, async); });
                        // Cleared before fault evaluation so the next and previous buttons are
                        // enabled again even when an error is shown.
                        IsLoading = false;
                        // The retry command reruns the whole search, which sets IsLoading again.
                        if (this.EvaluateFault(result, fault, new DynamicCommand(x => { this.SearchForTerminal(); }), Authentication))
                        {
                            IsSuccessfull = device != null;
                            Device = device;

                            if (Device == null)
                            {
                                Error = global::TellaLin.TelviLia.Controls.Resources.TerminalView.SearchNoDeviceFound;
                            }

                            // Advancing is delayed through the dispatcher so it runs after the
                            // callback has finished; the user moves on only when a device was
                            // found, otherwise the error stays visible.
                            if (IsSuccessfull)
                                this.DispatchDelayed(() => NextStep());
                        }
                    }, null);
            });
        }
    }
}
