namespace TellaLin.TelviLia.Controls.ViewModels.Terminals
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    using PrilaVia.Utils.IoC;

    using Core;

    using Datafox.Entities;

    using Metro.Wpf.Commands;

    using NavigationEvents.Terminals;

    using Resources;

    using TellaLin.Core.Services.AuthenticationService.Dto;

    using TellaLin.Wpf.Common.UI.Core;

    #endregion

    /// <summary>
    /// The add automatic terminal view model.
    /// </summary>
    public class AddAutomaticTerminalViewModel : TpAssistantViewModel
    {
        #region Fields

        /// <summary>
        /// The datafox service.
        /// </summary>
        private readonly Func<DatafoxServiceDelegate> datafoxService;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddAutomaticTerminalViewModel"/> class.
        /// </summary>
        public AddAutomaticTerminalViewModel() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddAutomaticTerminalViewModel"/> class.
        /// </summary>
        public AddAutomaticTerminalViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc): base(null)
        {
            // When no factory is passed, the service is resolved from the IoC kernel on every
            // access of DatafoxService, not once here, so the parameterless constructor works
            // without a container at construction time.
            this.datafoxService = datafoxServiceFunc
                                  ?? new Func<DatafoxServiceDelegate>(() => IoC.Kernel.Get<DatafoxServiceDelegate>());
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the datafox service.
        /// </summary>
        public DatafoxServiceDelegate DatafoxService => this.datafoxService();


        /// <summary>
        /// Gets the authentication.
        /// </summary>
        public TpAuthentication Authentication { get; private set; }

        /// <summary>
        /// Gets a value indicating wheather the next step is available or not.
        /// </summary>
        public override bool IsNextStepEnabled =>
            !this.IsLoading;

        /// <summary>
        /// Gets a value indicating wheather the previous step is available or not.
        /// </summary>
        public override bool IsPreviousStepEnabled =>
            !this.IsLoading;
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The initialize.
        /// </summary>
        public override void Initialize()
        {
            // IsNextStepEnabled and IsPreviousStepEnabled are computed properties, so the bindings
            // only refresh when these dependency notifications are registered before base
            // initialization runs.
            this.AddPropertyChangedNotification(() => this.IsValid, () => this.IsNextStepEnabled);
            this.AddPropertyChangedNotification(() => this.IsLoading, () => this.IsNextStepEnabled, () => this.IsPreviousStepEnabled);
            base.Initialize();
        }

        /// <summary>
        /// The initialize page.
        /// </summary>
        /// <param name="extraData">
        /// The extra data.
        /// </param>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // The search starts only when the page is reached through
            // NavigateToAddAutomaticTerminal; any other extra data leaves the page idle with no
            // authentication set.
            var navigation = extraData as NavigateToAddAutomaticTerminal;
            if (navigation != null)
            {
                this.Authentication = navigation.Authentication;
                this.SearchForTerminal();
            }
        }

        /// <summary>
        /// The next step.
        /// </summary>
        public override void NextStep()
        {
            // A found device moves on to the update step as a one-element list; a null device
            // means the search failed, so the help step follows instead.
            if (this.Device != null)
            {
                this.EventAggregator.PublishMessage(
                    new NavigateToUpdateTerminal(
                        this.Authentication,
                        new List<DeviceDto>() {this.Device}));
                return;
            }

            this.EventAggregator.PublishMessage(new NavigateToChooseDeviceHelp(this.Authentication));

        }
        #endregion

        #region Methods

        /// <summary>
        /// The search for terminal.
        /// </summary>
        private void SearchForTerminal()
        {
            // IsLoading disables both wizard buttons until the callback clears it, which keeps the
            // user from navigating away mid-search.
            this.IsLoading = true;
            this.DatafoxService(
                service => {
                    service.BeginAddDeviceAutomatically(this.Authentication, async => {
                        TpFault fault = null;
                        DeviceDto device = null;
                        // The End call runs inside SecuredWebCall, so a thrown call is reported
                        // through the success flag rather than escaping the callback.
                        var success = this.SecuredWebCall(service, () => {
                            device = service.EndAddDeviceAutomatically(out fault, async);
                        });
                        // Loading is cleared before the fault is evaluated so the buttons are
                        // re-enabled even when the call failed.
                        this.IsLoading = false;
                        // The retry command restarts the whole search with the same
                        // authentication, so one retry means one more full service round trip.
                        if (this.EvaluateFault(success, fault, new DynamicCommand(x => {
                            this.SearchForTerminal();
                        }), this.Authentication))
                        {
                            // A successful call that returns no device is not a fault; it sets the
                            // "no device found" error and leaves the user to press Next, which
                            // then opens the help step.
                            this.IsSuccessfull = device != null;
                            this.Device = device;
                            if (this.Device == null)
                            {
                                this.Error = TerminalView.SearchNoDeviceFound;
                            }

                            if (this.IsSuccessfull)
                            {
                                // Only a found device advances automatically, through a delayed
                                // dispatch rather than a direct call from the service callback.
                                this.DispatchDelayed(this.NextStep);
                            }
                        }
                    }, null);
                });
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the device.
        /// </summary>
        private DeviceDto Device { get; set; }

        /// <summary>
        /// Gets a value indicating whether is successful.
        /// </summary>
        public bool IsSuccessfull
        {
            get
            {
                return this.GetPropertyValue(() => this.IsSuccessfull);
            }
            set
            {
                this.SetPropertyValue(() => this.IsSuccessfull, value);
            }
        }

        #endregion
    }
}
