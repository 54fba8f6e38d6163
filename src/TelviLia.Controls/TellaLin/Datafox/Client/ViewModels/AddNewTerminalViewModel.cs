/*
 * View model for an assistant step in which the user chooses whether a new terminal's IP address
 * is found automatically or entered manually. Initialize builds the two choices and preselects
 * one, InitializePage takes the authentication from the navigation data, and NextStep publishes
 * the navigation message that matches the choice, passing that authentication on.
 */
using PrilaVia.Utils.IoC;
using Ninject;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using TellaLin.Datafox.Client;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Datafox.Client.ViewModels
{
    public class AddNewTerminalViewModel : TpAssistantViewModel
    {
        private readonly Func<DatafoxServiceDelegate> datafoxService;
        public AddNewTerminalViewModel() : this(null)
        {
        }

        public AddNewTerminalViewModel(Func<DatafoxServiceDelegate> datafoxServiceFunc) : base(null)
        {
            // With no factory supplied, the lambda defers resolving the service from the IoC
            // kernel until DatafoxService is read.
            datafoxService = datafoxServiceFunc ?? (() => IoC.Kernel.Get<DatafoxServiceDelegate>());
        }

        public override void Initialize()
        {
            base.Initialize();

            // The list order sets the default: Automatic comes first, so the step starts with
            // automatic search selected.
            this.IpAdressSearch = new ObservableCollection<Resource<IpAdressSearchType>>
            {
                new Resource<IpAdressSearchType>(global::TellaLin.TelviLia.Controls.Resources.TerminalView.AutomaticIp, IpAdressSearchType.Automatic),
                new Resource<IpAdressSearchType>(global::TellaLin.TelviLia.Controls.Resources.TerminalView.ManualIp, IpAdressSearchType.Manual)
            };
            this.SelectedIpAddressSearch = this.IpAdressSearch.First();
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // Null or other navigation data returns early, leaving Authentication as it was.
            if (!(extraData is NavigateToAddNewTerminal terminalNavigationData))
                return;
            this.Authentication = terminalNavigationData.Authentication;
        }

        /// <summary>
        /// Each read calls the factory again rather than caching a service instance.
        /// </summary>
        public DatafoxServiceDelegate DatafoxService => this.datafoxService();

        public enum IpAdressSearchType
        {
            Automatic,
            Manual
        }

        public ObservableCollection<Resource<IpAdressSearchType>> IpAdressSearch
        {
            get => GetPropertyValue(() => IpAdressSearch);
            set => SetPropertyValue(() => IpAdressSearch, value);
        }

        public Resource<IpAdressSearchType> SelectedIpAddressSearch
        {
            get => GetPropertyValue(() => SelectedIpAddressSearch);
            set => SetPropertyValue(() => SelectedIpAddressSearch, value);
        }

        /// <summary>
        /// Both navigation buttons stay disabled while loading.
        /// </summary>
        public override bool IsNextStepEnabled => !this.IsLoading;
        public override bool IsPreviousStepEnabled => !this.IsLoading;

        public override void NextStep()
        {
            // SelectedIpAddressSearch must not be null here, so Initialize must run first; any
            // value other than Manual takes the automatic route.
            if (this.SelectedIpAddressSearch.Value == IpAdressSearchType.Manual)
            {
                EventAggregator.PublishMessage(new NavigateToAddManualTerminal(this.Authentication));
            }
            else
            {
                EventAggregator.PublishMessage(new NavigateToAddAutomaticTerminal(this.Authentication));
            }
        }
    }
}
