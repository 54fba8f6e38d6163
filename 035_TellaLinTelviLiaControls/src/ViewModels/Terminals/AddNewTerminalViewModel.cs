namespace TellaLin.TelviLia.Controls.ViewModels.Terminals
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using PrilaVia.Utils.IoC;

    using Core;

    using NavigationEvents.Terminals;

    using Resources;

    using TellaLin.Core.Services.AuthenticationService.Dto;

    using Wpf.Common.UI.Core;
    using Wpf.Extensions.Entities;

    #endregion

    /// <summary>
    /// The add new terminal view model.
    /// </summary>
    public class AddNewTerminalViewModel : TpAssistantViewModel
    {
        #region Fields

        /// <summary>
        /// The datafox service.
        /// </summary>
        private readonly Func<DatafoxServiceDelegate> datafoxService;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddNewTerminalViewModel"/> class.
        /// </summary>
        public AddNewTerminalViewModel() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddNewTerminalViewModel"/> class.
        /// </summary>
        public AddNewTerminalViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc): base(null)
        {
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
        public override bool IsNextStepEnabled => !this.IsLoading;

        /// <summary>
        /// Gets a value indicating whether previous step enabled.
        /// </summary>
        public override bool IsPreviousStepEnabled => !this.IsLoading;

        /// <summary>
        /// Gets the current Authentication.
        /// </summary>
        public TpAuthentication Authentication { get; private set; }

        /// <summary>
        /// The choices are built after base initialization and before any page is shown, so
        /// NextStep can rely on a selection existing.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.IpAdressSearch = new ObservableCollection<Resource<IpAdressSearchType>>()
            {
                new Resource<IpAdressSearchType>(TerminalView.AutomaticIp, IpAdressSearchType.Automatic),
                new Resource<IpAdressSearchType>(TerminalView.ManualIp, IpAdressSearchType.Manual),
            };

            // Automatic lookup is the default because it is the first entry in the list.
            this.SelectedIpAddressSearch = this.IpAdressSearch.First();
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The initialize page.
        /// </summary>
        /// <param name="extraData">
        /// The extra data.
        /// </param>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            var navigation = extraData as NavigateToAddNewTerminal;
            // Without NavigateToAddNewTerminal the authentication stays unset and is forwarded
            // unset to the next step.
            if (navigation == null) return;
            this.Authentication = navigation.Authentication;
        }

        /// <summary>
        /// The next step.
        /// </summary>
        public override void NextStep()
        {
            // Only Manual opens manual entry; every other value, including Automatic, falls
            // through to automatic lookup, and a null selection would throw here.
            if (this.SelectedIpAddressSearch.Value == IpAdressSearchType.Manual)
            {
                this.EventAggregator.PublishMessage(new NavigateToAddManualTerminal(this.Authentication));
                return;
            }

            // The authentication is passed along so each following step can call the terminal
            // service as the same user.
            this.EventAggregator.PublishMessage(new NavigateToAddAutomaticTerminal(this.Authentication));
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the IP address search.
        /// </summary>
        public ObservableCollection<Resource<IpAdressSearchType>> IpAdressSearch
        {
            get
            {
                return this.GetPropertyValue(() => this.IpAdressSearch);
            }

            set
            {
                this.SetPropertyValue(() => this.IpAdressSearch, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected IP address search.
        /// </summary>
        public Resource<IpAdressSearchType> SelectedIpAddressSearch
        {
            get
            {
                return this.GetPropertyValue(() => this.SelectedIpAddressSearch);
            }

            set
            {
                this.SetPropertyValue(() => this.SelectedIpAddressSearch, value);
            }
        }
        #endregion

        /// <summary>
        /// Ip finden
        /// </summary>
        public enum IpAdressSearchType
        {
            /// <summary>
            /// automatisch
            /// </summary>
            Automatic,

            /// <summary>
            /// manuell
            /// </summary>
            Manual,
        }
    }
}
