/*
 * Assigns a set of time entries to one active customer. InitializePage takes the entry ids and the
 * currently assigned customer from the navigation message and starts the first customer search;
 * the authentication comes from TpClientServiceLocator, not from the message. Every change of
 * GenericSearch runs the same server search again and tries to keep the current selection. OK
 * sends the entry ids and the chosen customer in one asynchronous call and closes only when
 * EvaluateFault accepts the result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Assigns the chosen time entries to the customer picked from the active customers.</summary>
    public class AssignCustomerViewModel : TpViewModelBase
    {
        /// <summary>
        /// Set only from the navigation message; OK sends a copy of it made with ToList.
        /// </summary>
        private List<Guid> timeEntryIds;

        public AssignCustomerViewModel() : base(null, null, null)
        {
        }

        public ObservableCollection<CustomerDto> Customers
        {
            get => GetPropertyValue(() => Customers);
            set => SetPropertyValue(() => Customers, value);
        }

        public CustomerDto SelectedCustomer
        {
            get => GetPropertyValue(() => SelectedCustomer);
            set => SetPropertyValue(() => SelectedCustomer, value);
        }

        public string GenericSearch
        {
            get => GetPropertyValue(() => GenericSearch);
            set
            {
                // The reload runs only when SetPropertyValue reports a real change. The id of the
                // current selection is passed along so that the same customer stays selected if it
                // is still in the new results.
                if (SetPropertyValue(() => GenericSearch, value))
                {
                    LoadCustomers(SelectedCustomer?.Id ?? Guid.Empty);
                }
            }
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToAssignCustomer message)
            {
                Authentication = TpClientServiceLocator.Authentication;
                timeEntryIds = message.TimeEntryIds;
                LoadCustomers(message.AssignedCustomerId);
            }
        }

        private void LoadCustomers(Guid selectedId)
        {
            IsLoading = true;
            // UsePaging = false asks for all matching active customers in one response.
            IoC.Kernel.Get<CustomerServiceDelegate>()(s => s.BeginSearchActiveCustomers(Authentication, new CustomerSearchDto { GenericSearch = GenericSearch, UsePaging = false }, async =>
            {
                TpFault fault = null;
                List<CustomerDto> customers = null;
                var success = SecuredWebCall(s, () => customers = s.EndSearchActiveCustomers(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // The collection is replaced with a new one sorted by SaveAsName, not
                    // refilled.
                    Customers = customers.OrderBy(c => c.SaveAsName).ToObservableCollection();
                    // If selectedId is not among the results, the selection becomes null and
                    // validation then reports it. For example, a search that filters out the
                    // chosen customer clears the selection, and Guid.Empty matches no customer
                    // unless one has an empty id.
                    SelectedCustomer = Customers.FirstOrDefault(c => c.Id == selectedId);
                }
            }, null));
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            if (SelectedCustomer == null)
            {
                // Unlike the other mandatory checks, this one formats the localized SelectCustomer
                // text instead of a property name.
                errors.Add(nameof(SelectedCustomer), string.Format(Wpf.Common.UI.Resources.CoreStrings.MandatoryField, Resources.CustomerView.SelectCustomer));
            }

            return errors;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            IoC.Kernel.Get<TimeEntryServiceDelegate>()(s => s.BeginAssignTimeEntriesToCustomer(Authentication, timeEntryIds.ToList(), SelectedCustomer.Id, async =>
            {
                TpFault fault = null;
                // This End call returns the fault directly instead of through an out parameter.
                var success = SecuredWebCall(s, () => fault = s.EndAssignTimeEntriesToCustomer(async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
