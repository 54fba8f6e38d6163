/*
 * Backs a dialog for editing one project member relation. InitializePage copies the values of a
 * NavigateToEditProjectMember message into bindable properties, loads the first page of active
 * customers and then selects the relation's stored customer. A customer can also be picked through
 * the autocomplete filter or a separate select-customer dialog message. On OK the edited values
 * are written back into the same message's ProjectUserRelation, partly depending on quota, order
 * and permission flags, before the base class closes the dialog.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Controls.AutoCompleteTextBox;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Mappings;
using TellaLin.Wpf.Common.UI.NavigationEvents;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class EditProjectMemberViewModel : TpViewModelBase
    {
        /// <summary>
        /// Factory that is invoked on every read of CustomerService, so each search gets a delegate
        /// from it rather than one cached instance.
        /// </summary>
        private readonly Func<CustomerServiceDelegate> customerService;
        #region fields

        /// <summary>
        /// Set only by InitializePage when it receives a NavigateToEditProjectMember.
        /// ExecuteOkDialogCommand writes through it, so that message must have been received first.
        /// </summary>
        private NavigateToEditProjectMember backingMessage;

        #endregion

        #region constructor + setup
        /// <summary>
        /// Passing null makes the other constructor fall back to resolving the service from the IoC
        /// kernel.
        /// </summary>
        public EditProjectMemberViewModel() : this(null) { }

        public EditProjectMemberViewModel(Func<CustomerServiceDelegate> customerServiceFunc) : base(null, null, null)
        {
            customerService = customerServiceFunc ?? (() => IoC.Kernel.Get<CustomerServiceDelegate>());
        }
        public CustomerServiceDelegate CustomerService => customerService();

        public override void Initialize()
        {
            base.Initialize();

            SelectCustomerCommand = RegisterCommand(ExecuteSelectCustomerCommand, CanExecuteSelectCustomerCommand);

            // Registers the expression-bodied permission properties as dependents, so bindings to
            // them are notified when Authentication or IsOrderBased changes.
            AddPropertyChangedNotification(() => Authentication, () => CanManageProjectsMonetary, () => CanAccessProjectsMonetaryAndIsOrderBased);
            AddPropertyChangedNotification(() => IsOrderBased, () => CanAccessProjectsMonetaryAndIsOrderBased);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // Any other kind of extraData leaves every property and backingMessage unchanged.
            if (extraData is NavigateToEditProjectMember msg)
            {
                backingMessage = msg;
                Authentication = msg.Authentication;
                HasQuotaOfHours = msg.HasQuotaOfHours;
                IsOrderBased = msg.IsOrderBased;

                SaveAsName = msg.ProjectUserRelation.SaveAsName;
                MaxWorkingTime = msg.ProjectUserRelation.MaxWorkingTime;
                PricePerHour = msg.ProjectUserRelation.PricePerHour;
                ChargingJourneyTime = msg.ProjectUserRelation.ChargingJourneyTime;

                // The stored customer is set only after the first search result arrives. Setting
                // it earlier would let the result replace Customers and drop the added entry. A
                // relation without a customer leaves no customer selected.
                UpdateCustomerList(string.Empty, () =>
                {
                    CurrentCustomer = msg.ProjectUserRelation.CustomerId == null ? null : new CustomerItem(null)
                    {
                        Id = msg.ProjectUserRelation.CustomerId ?? Guid.Empty,
                        CustomerName = msg.ProjectUserRelation.CustomerName,
                        CustomerRefNr = msg.ProjectUserRelation.CustomerRefNr
                    };
                });
            }
        }
        #endregion

        #region properties

        public bool HasQuotaOfHours
        {
            get { return GetPropertyValue(() => HasQuotaOfHours); }
            set { SetPropertyValue(() => HasQuotaOfHours, value); }
        }

        public bool IsOrderBased
        {
            get { return GetPropertyValue(() => IsOrderBased); }
            set { SetPropertyValue(() => IsOrderBased, value); }
        }

        public string SaveAsName
        {
            get { return GetPropertyValue(() => SaveAsName); }
            set { SetPropertyValue(() => SaveAsName, value); }
        }

        public double? MaxWorkingTime
        {
            get { return GetPropertyValue(() => MaxWorkingTime); }
            set { SetPropertyValue(() => MaxWorkingTime, value); }
        }

        public double? PricePerHour
        {
            get { return GetPropertyValue(() => PricePerHour); }
            set { SetPropertyValue(() => PricePerHour, value); }
        }

        public double? ChargingJourneyTime
        {
            get { return GetPropertyValue(() => ChargingJourneyTime); }
            set { SetPropertyValue(() => ChargingJourneyTime, value); }
        }

        public ObservableCollection<CustomerItem> Customers
        {
            get { return GetPropertyValue(() => Customers); }
            set { SetPropertyValue(() => Customers, value); }
        }

        public CustomerItem CurrentCustomer
        {
            get
            {
                return GetPropertyValue(() => CurrentCustomer);
            }

            // The setter always sets the property to an item that is inside Customers, or to null.
            // It takes one of three paths, and revalidates only when the stored value actually
            // changes.
            set
            {
                // Ctor
                if (Customers == null)
                {
                    // Customers is still null before the first search result arrives, so it is
                    // created empty here.
                    Customers = new ObservableCollection<CustomerItem>();
                }

                // User action or initialize from table
                if (value == null || Customers.Contains(value))
                {
                    // A null value or the very instance already in the list is stored as is.
                    if (SetPropertyValue(() => CurrentCustomer, value))
                    {
                        RefreshContent();
                    }
                    return;
                }

                // Programmatic change
                var found = Customers.FirstOrDefault(c => c.Id == value.Id);
                if (found != null)
                {
                    if (SetPropertyValue(() => CurrentCustomer, found))
                    {
                        RefreshContent();
                    }
                }
                else
                {
                    // If the value is not in the list, it is added and selected on the dispatcher.
                    // WaitOne blocks until that work signals, so the property holds the new value
                    // when the setter returns.
                    using (var waitEvent = new AutoResetEvent(false))
                    {
                        Dispatch(() =>
                            {
                                Customers.Add(value);
                                if (SetPropertyValue(() => CurrentCustomer, value))
                                {
                                    RefreshContent();
                                }
                                waitEvent.Set();
                            });
                        waitEvent.WaitOne();
                    }
                }
            }
        }

        public ICommand SelectCustomerCommand
        {
            get { return GetPropertyValue(() => SelectCustomerCommand); }
            set { SetPropertyValue(() => SelectCustomerCommand, value); }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Always enabled.
        /// </summary>
        public void CanExecuteSelectCustomerCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = true;
        }

        public void ExecuteSelectCustomerCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Guid.Empty is sent when no customer is selected.
            var msg = new NavigateToSelectCustomer(CurrentCustomer?.Id ?? Guid.Empty);
            EventAggregator.PublishMessage(msg);

            // DialogResult and Result are read right after publishing, so this relies on the
            // handler filling them before PublishMessage returns.
            if (msg.DialogResult)
            {
                CurrentCustomer = msg.Result.ToCustomerItem();
            }
        }
        #endregion

        /// <summary>
        /// Hands UpdateCustomerList to the autocomplete box as its filter, so typed text triggers a
        /// server search.
        /// </summary>
        public AutoCompleteFilterDelegate FilterCustomer
        {
            get
            {
                return UpdateCustomerList;
            }
        }

        /// <summary>
        /// Searches active customers by name, one page of MaxPageSize entries. The callback
        /// completes the call inside SecuredWebCall. IsLoading is cleared whether or not the call
        /// succeeded. Only when EvaluateFault accepts the result is Customers replaced wholesale
        /// and resultAction invoked. On failure resultAction never runs, so InitializePage then
        /// selects no stored customer.
        /// </summary>
        public void UpdateCustomerList(string searchValue, Action resultAction)
        {
            var searchDto = new CustomerSearchDto { CustomerName = searchValue, UsePaging = true, PageSize = MaxPageSize };

            IsLoading = true;

            CustomerService(s => s.BeginSearchActiveCustomers(Authentication, searchDto, async =>
            {
                var foundCustomers = new List<CustomerDto>();
                // Stays null unless EndSearchActiveCustomers sets it through its out parameter.
                TpFault fault = null;
                var success = SecuredWebCall(s, () =>
                    {
                        foundCustomers = s.EndSearchActiveCustomers(out fault, async);
                    });

                IsLoading = false;

                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Customers = foundCustomers.Select(c => c.ToCustomerItem()).ToObservableCollection();
                    resultAction();
                }
            }, null));
        }

        protected void RefreshContent()
        {
            // IsValid is true only when ValidateViewModel reports no entries.
            IsValid = !ValidateViewModel().Any();
        }

        #region access methods

        /// <summary>
        /// Manage permission alone, with no dependence on IsOrderBased.
        /// </summary>
        public bool CanManageProjectsMonetary => Authentication != null && Authentication.Permissions.Contains("projectsMonetary@manage");
        /// <summary>
        /// Requires both an order-based member and the access permission. It is false whenever
        /// Authentication is null.
        /// </summary>
        public bool CanAccessProjectsMonetaryAndIsOrderBased => IsOrderBased && Authentication != null && Authentication.Permissions.Contains("projectsMonetary@access");

        #endregion

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Publishing this first lets pending edits in bound controls reach the properties
            // before they are copied below.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());
            // ChargingJourneyTime is always copied. The other fields are copied conditionally, and
            // skipped ones keep their original values. For example, with IsOrderBased false, price
            // and customer stay as they were.
            backingMessage.ProjectUserRelation.ChargingJourneyTime = ChargingJourneyTime;
            if (HasQuotaOfHours)
            {
                backingMessage.ProjectUserRelation.MaxWorkingTime = MaxWorkingTime;
            }

            // Price is written only with the manage permission and an order-based member.
            if (CanManageProjectsMonetary && IsOrderBased)
            {
                backingMessage.ProjectUserRelation.PricePerHour = PricePerHour;
            }

            if (IsOrderBased)
            {
                // With no customer selected, the null-conditional reads clear all three customer
                // fields.
                backingMessage.ProjectUserRelation.CustomerId = CurrentCustomer?.Id;
                backingMessage.ProjectUserRelation.CustomerName = CurrentCustomer?.CustomerName;
                backingMessage.ProjectUserRelation.CustomerRefNr = CurrentCustomer?.CustomerRefNr;
            }

            base.ExecuteOkDialogCommand(sender, eventArgs);
        }
    }
}
