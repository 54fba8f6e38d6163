/*
 * Drives a dialog that creates or edits one customer through the customer service. A create
 * message asks the server for a new customer object; an edit message loads the single customer by
 * its id. Both fill Customer on success. OK saves that customer, publishes a list-refresh event
 * and closes through the base handler. Call and Evaluate wrap each round trip: Call sets IsLoading
 * and sends the request, and Evaluate clears it, checks the fault and runs the follow-up only on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;
using CustomerView = TellaLin.TelviLia.Controls.Resources.CustomerView;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Creates a customer or edits an existing one; saving refreshes the customer list.</summary>
    public class EditCustomerViewModel : TpViewModelBase
    {
        public EditCustomerViewModel() : base(null, null, null)
        {
        }

        public string Title
        {
            get => GetPropertyValue(() => Title);
            set => SetPropertyValue(() => Title, value);
        }

        public CustomerDto Customer
        {
            get => GetPropertyValue(() => Customer);
            set => SetPropertyValue(() => Customer, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToAddCustomer add)
            {
                Authentication = add.Authentication;
                Title = CustomerView.CreateTitle;
                // Even a new customer comes from the server rather than being built locally.
                Call(s => s.BeginCreateCustomer(Authentication, async =>
                {
                    TpFault fault = null;
                    CustomerDto customer = null;
                    Evaluate(SecuredWebCall(s, () => customer = s.EndCreateCustomer(out fault, async)), fault, () => Customer = customer);
                }, null));
            }
            else if (extraData is NavigateToEditCustomer edit)
            {
                Authentication = edit.Authentication;
                Title = CustomerView.EditTitle;
                Call(s => s.BeginLoadCustomers(Authentication, new List<Guid> { edit.CustomerId }, async =>
                {
                    TpFault fault = null;
                    List<CustomerDto> customers = null;
                    // A list with exactly one id is requested, so the first returned entry is
                    // taken as that customer.
                    Evaluate(SecuredWebCall(s, () => customers = s.EndLoadCustomers(out fault, async)), fault, () => Customer = customers[0]);
                }, null));
            }
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            // The null-conditional lets validation run before the asynchronous load has set
            // Customer; that state counts as a missing name.
            if (string.IsNullOrWhiteSpace(Customer?.CustomerName))
            {
                // The key is the binding path of the name field, so the error is shown on that
                // field.
                errors.Add("Customer.CustomerName", string.Format(CoreStrings.MandatoryField, CustomerView.CustomerName));
            }

            return errors;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            Call(s => s.BeginSaveCustomers(Authentication, new List<CustomerDto> { Customer }, async =>
            {
                TpFault fault = null;
                Evaluate(SecuredWebCall(s, () => s.EndSaveCustomers(out fault, async)), fault, () =>
                {
                    // The refresh event is published before the dialog closes, so listening lists
                    // reload after the save has succeeded.
                    EventAggregator.PublishMessage(new UpdateCustomerList());
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                });
            }, null));
        }

        /// <summary>
        /// The delegate runs against the service client and starts a Begin call. Its result arrives
        /// later in that call's callback, which then uses Evaluate.
        /// </summary>
        private void Call(System.Action<TellaLin.Core.Wcf.Client.CustomerService.ICustomerService> call)
        {
            IsLoading = true;
            IoC.Kernel.Get<CustomerServiceDelegate>()(call);
        }

        /// <summary>
        /// IsLoading is cleared on success and on failure. okAction runs on the callback's thread,
        /// which is why the save path wraps the close in Dispatch.
        /// </summary>
        private void Evaluate(bool success, TpFault fault, System.Action okAction)
        {
            IsLoading = false;
            if (EvaluateFault(success, fault, null, Authentication))
            {
                okAction();
            }
        }
    }
}
