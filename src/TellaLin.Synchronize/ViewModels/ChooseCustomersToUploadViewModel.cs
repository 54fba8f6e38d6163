/*
 * A wizard step for choosing customers to upload. InitializePage stores a
 * NavigateToChooseCustomersToUploadPage event, asynchronously searches for customers that are not
 * deleted, and on the dispatcher fills AvailableCustomers and resets SyncedCustomers. Setting
 * CurrentAvailableCustomer or CurrentSyncedCustomer moves that item between the two lists and
 * clears the selection, and the sync-all command moves every remaining customer. NextStep
 * publishes the chosen customers together with the stored projects, common tasks and email
 * address.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Core;
using TellaLin.Metro.Wpf.Resources;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Synchronize.Core;
using TellaLin.Synchronize.NavigationEvents;
using TellaLin.Xtras;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Synchronize.ViewModels
{
    public sealed class ChooseCustomersToUploadViewModel : TpAssistantViewModel
    {
        private NavigateToChooseCustomersToUploadPage Navigation { get; set; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="clientRegistry">The ClientRegistry core assembly for shared resources</param>
        public ChooseCustomersToUploadViewModel(IClientRegistry clientRegistry)
            : base(clientRegistry)
        {

            // The notifications below tie each property to what reads it: CanExecute reads
            // AvailableCustomers, and IsNextStepEnabled reads SyncedCustomers and IsLoading.
            SyncAllCustomersCommand = RegisterCommand(ExecuteSyncAllCustomersCommand, CanExecuteSyncAllCustomersCommand, true);

            this.AddPropertyChangedNotification(() => AvailableCustomers, SyncAllCustomersCommand);
            this.AddPropertyChangedNotification(() => SyncedCustomers, () => IsNextStepEnabled);
            this.AddPropertyChangedNotification(() => IsLoading, () => IsNextStepEnabled);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void InitializePage(object extraData)
        {
            // Only this navigation event triggers a load; other extraData leaves Navigation and
            // both lists unchanged.
            var navigationEvent = extraData as NavigateToChooseCustomersToUploadPage;
            if (navigationEvent != null)
            {
                this.Navigation = navigationEvent;
                this.InitializeCustomers();
            }

            base.InitializePage(extraData);
        }

        private void InitializeCustomers()
        {
            // Keeps IsNextStepEnabled false until the callback clears the flag, whether the call
            // succeeded or failed.
            this.IsLoading = true;
            IoC.Kernel.Get<CustomerServiceDelegate>()
            .Invoke(service =>
            {
                // The only search criterion is that the customer is not deleted.
                service.BeginSearchCustomers(Core.MelneTixServiceLocator.Authentication, new CustomerSearchDto
                {
                    IsCustomerDeleted = false,

                }, (async) =>
                {
                    TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;
                    List<CustomerDto> Customers = null;

                    // Customers stays null when the call throws; success then becomes false.
                    var success = this.SecuredWebCall(service, () => { Customers = service.EndSearchCustomers(out fault, async); });

                    // Cleared before the fault check, so loading ends even when the lists are not
                    // replaced.
                    this.IsLoading = false;
                    // EvaluateFault is given a command that reruns InitializeCustomers; the lists
                    // are only replaced when it returns true.
                    if (this.EvaluateFault(success, fault, new TellaLin.MVVM.Commands.DynamicCommand(obj => this.InitializeCustomers()), MelneTixServiceLocator.Authentication))
                        this.Dispatch(() =>
                        {
                            // SyncedCustomers is reset to empty on every load, so earlier choices
                            // are dropped when the page is loaded again.
                            this.AvailableCustomers = new ObservableCollection<CustomerDto>(Customers);
                            this.SyncedCustomers = new ObservableCollection<CustomerDto>();

                        });

                }, null);
            }, ClientSetting.TpProductionService);
        }

        #region Public Members

        public ObservableCollection<CustomerDto> AvailableCustomers
        {
            get { return GetPropertyValue(() => AvailableCustomers); }
            set { SetPropertyValue(() => AvailableCustomers, value); }
        }

        public ObservableCollection<CustomerDto> SyncedCustomers
        {
            get { return GetPropertyValue(() => SyncedCustomers); }
            set { SetPropertyValue(() => SyncedCustomers, value); }
        }

        public CustomerDto CurrentAvailableCustomer
        {
            get { return GetPropertyValue(() => CurrentAvailableCustomer); }
            set
            {
                SetPropertyValue(() => CurrentAvailableCustomer, value);

                if (value != null)
                {
                    // Setting the property to null re-enters this setter; the null check ends the
                    // recursion and leaves no selection.
                    CurrentAvailableCustomer = null;
                    // Picking A from Available [A, B] gives Available [B] and Synced [A]; items
                    // are appended to the end.
                    SyncedCustomers.Add(value);
                    AvailableCustomers.Remove(value);

                    // The collections are changed in place, so their references stay the same and
                    // the change is announced explicitly.
                    this.OnPropertyChanged(() => SyncedCustomers, true);
                    this.OnPropertyChanged(() => AvailableCustomers, true);
                }
            }
        }

        public CustomerDto CurrentSyncedCustomer
        {
            get { return GetPropertyValue(() => CurrentSyncedCustomer); }
            set
            {
                SetPropertyValue(() => CurrentSyncedCustomer, value);

                if (value != null)
                {
                    // The item is appended to the end of AvailableCustomers, so its original
                    // position is not restored.
                    CurrentSyncedCustomer = null;
                    AvailableCustomers.Add(value);
                    SyncedCustomers.Remove(value);

                    this.OnPropertyChanged(() => SyncedCustomers, true);
                    this.OnPropertyChanged(() => AvailableCustomers, true);
                }
            }
        }

        #endregion

        #region IStep Interface members

        /// <summary>
        /// Indicates whether the next step can be navigated
        /// </summary>
        public override bool IsNextStepEnabled { get { return !this.IsLoading && this.SyncedCustomers != null; } }

        /// <summary>
        /// Indicates whether the next step can be navigated
        /// </summary>
        public override bool IsPreviousStepEnabled { get { return true; } }

        /// <summary>
        /// The core navigation action 
        /// </summary>
        public override void NextStep()
        {
            // Navigation comes from InitializePage. SyncedCustomers may be empty, because
            // IsNextStepEnabled only requires it to be non-null.
            this.EventAggregator.PublishMessage(new NavigateToEnterUploadDataPage(Navigation.Projects, Navigation.CommonTasks, SyncedCustomers, this.Navigation.EmailAddress));
        }

        #endregion

        #region Commands

        #region SyncAllCustomersCommand

        /// <summary>
        /// Gets or sets the SyncAllCustomersCommand property value
        /// </summary>
        public ICommand SyncAllCustomersCommand
        {
            get { return GetPropertyValue(() => SyncAllCustomersCommand); }
            set { SetPropertyValue(() => SyncAllCustomersCommand, value); }
        }

        /// <summary>
        /// Method to check whether the SyncAllCustomersCommand command can be executed
        /// </summary>
        public void CanExecuteSyncAllCustomersCommand(object sender, System.Windows.Input.CanExecuteRoutedEventArgs eventArgs)
        {
            // False while the lists are still null during the first load, and false once every
            // customer has been moved.
            eventArgs.CanExecute = AvailableCustomers != null && AvailableCustomers.Count > 0;
        }

        /// <summary>
        /// Method to invoke when the SyncAllCustomersCommand command is executed
        /// </summary>
        public void ExecuteSyncAllCustomersCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs eventArgs)
        {
            // Customers are copied in a loop and cleared afterwards, because removing from
            // AvailableCustomers inside the foreach would invalidate its enumerator.
            foreach (CustomerDto customer in AvailableCustomers)
            {
                SyncedCustomers.Add(customer);
            }
            AvailableCustomers.Clear();
            this.OnPropertyChanged(() => SyncedCustomers, true);
            this.OnPropertyChanged(() => AvailableCustomers, true);
        }


        #endregion

        #endregion

    }
}
