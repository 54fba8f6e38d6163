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

    using Wpf.Common.UI.Core;
    using Wpf.Extensions.Resources;

    using CoreStrings = Wpf.Extensions.Resources.CoreStrings;

    #endregion

    /// <summary>
    /// The add manual terminal view model.
    /// </summary>
    public class AddManualTerminalViewModel : TpAssistantViewModel
    {
        #region Fields

        /// <summary>
        /// The datafox service.
        /// </summary>
        private readonly Func<DatafoxServiceDelegate> datafoxService;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddManualTerminalViewModel"/> class.
        /// </summary>
        public AddManualTerminalViewModel() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddManualTerminalViewModel"/> class.
        /// </summary>
        public AddManualTerminalViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc): base(null)
        {
            // When no factory is passed, the service is resolved from the IoC kernel on every
            // access of DatafoxService.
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
        /// Gets a value indicating whether next step enabled.
        /// </summary>
        public override bool IsNextStepEnabled => !this.IsLoading && this.IsValid;

        /// <summary>
        /// Gets a value indicating whether previous step enabled.
        /// </summary>
        public override bool IsPreviousStepEnabled => !this.IsLoading;

        /// <summary>
        /// Gets the Authentication.
        /// </summary>
        public TpAuthentication Authentication { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The initialize.
        /// </summary>
        public override void Initialize()
        {
            // IsNextStepEnabled depends on both IsValid and IsLoading, so both must raise its
            // change notification for the Next button to follow validation and loading.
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

            var navigation = extraData as NavigateToAddManualTerminal;
            // Without NavigateToAddManualTerminal the authentication stays unset and the later
            // service call is made with it as is.
            if (navigation == null) return;
            this.Authentication = navigation.Authentication;
        }

        /// <summary>
        /// The next step.
        /// </summary>
        public override void NextStep()
        {
            // When IsDefective is set, Next skips the service call and goes straight to the help
            // step.
            if (this.IsDefective)
            {
                this.EventAggregator.PublishMessage(new NavigateToChooseDeviceHelp(this.Authentication));
                return;
            }

            // The add request uses the current Location and IpAddress; Next is only enabled while
            // validation passes, so neither is empty or whitespace here.
            this.IsLoading = true;
            this.DatafoxService(service => {
                service.BeginAddDeviceManually(this.Authentication, this.Location, this.IpAddress, async => {
                    TpFault fault = null;
                    DeviceDto device = null;
                    // Exceptions from the End call are turned into the success flag by
                    // SecuredWebCall instead of leaving the callback.
                    var success = this.SecuredWebCall(service, () => {
                        device = service.EndAddDeviceManually(out fault, async);
                    });
                    // Loading is cleared before fault evaluation so the buttons come back even
                    // after a failure.
                    this.IsLoading = false;
                    // Retrying calls NextStep again, which re-reads Location and IpAddress as they
                    // are at retry time.
                    if (this.EvaluateFault(success, fault, new DynamicCommand(x => {
                        this.NextStep();
                    }), this.Authentication))
                    {
                        // The device is passed on even when the service returns null, giving the
                        // update step a one-element list that holds null.
                        this.DispatchDelayed(() => {
                            this.EventAggregator.PublishMessage(new NavigateToUpdateTerminal(this.Authentication, new List<DeviceDto>() { device }));
                        });
                    }
                }, null);
            });
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        public string Location
        {
            get
            {
                return this.GetPropertyValue(() => this.Location);
            }

            set
            {
                this.SetPropertyValue(() => this.Location, value);
            }
        }

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        public string IpAddress
        {
            get
            {
                return this.GetPropertyValue(() => this.IpAddress);
            }

            set
            {
                // A prior error, such as a failed lookup, is cleared only when the address
                // actually changes, not when the same value is set again.
                if (this.SetPropertyValue(() => this.IpAddress, value))
                    this.Error = string.Empty;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The validate view model.
        /// </summary>
        /// <returns>
        /// The System.Collections.Generic.Dictionary`2[T -&gt; System.String, T -&gt; System.String].
        /// </returns>
        public override Dictionary<string, string> ValidateViewModel()
        {
            // Errors are keyed by property name, so each of the two checks adds at most one entry;
            // whitespace-only input counts as missing.
            var errors = base.ValidateViewModel();
            if (string.IsNullOrWhiteSpace(this.Location))
            {
                errors.Add(nameof(this.Location), string.Format(CoreStrings.MandatoryField, TerminalView.Location));
            }

            if (string.IsNullOrWhiteSpace(this.IpAddress))
            {
                errors.Add(nameof(this.IpAddress), string.Format(CoreStrings.MandatoryField, TerminalView.IpAddress));
            }
            
            return errors;

        }

        #endregion
    }
}
