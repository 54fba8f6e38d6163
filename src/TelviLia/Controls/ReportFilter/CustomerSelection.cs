/*
 * Lets the user limit a time-entry search to chosen customers. Initialize loads active customers
 * through the injected service into a FilteredCustomerList bound to the checked list, and the text
 * box narrows that list by name. BindData and TakeData copy check marks between the list and the
 * search DTO's FilteredCustomers. Initialize must run first, because BindData, TakeData and
 * FilterAtLeastOneCustomer all read filterFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Dao.Core;
using TellaLin.Locale;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Utils;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    public partial class CustomerSelection : LocalizedControl
    {
        private TimeEntrySearchDto filterFilter;
        private List<CustomerDto> customers;
        /// <summary>
        /// Asks the Ninject kernel for a CustomerServiceDelegate each time CustomerService is read,
        /// not once at construction.
        /// </summary>
        private readonly Func<CustomerServiceDelegate> customerService;

        private TpAuthentication Authentication { get; set; }

        public CustomerSelection()
        {
            InitializeComponent();
            // The list is bound to customerBinding here, but it stays empty until Initialize gives
            // the binding a data source. DisplayMember shows each CustomerDto by its CustomerName.
            lstCustomers.DataSource = customerBinding;
            lstCustomers.DisplayMember = "CustomerName";
            customerService = () => IoC.Kernel.Get<CustomerServiceDelegate>();
        }

        public CustomerServiceDelegate CustomerService => customerService();

        public void Initialize(TimeEntrySearchDto timeEntryFilter, TpAuthentication authentication)
        {
            try
            {
                filterFilter = timeEntryFilter;
                Authentication = authentication;

                controlState.Initialize(this);

                // fault is assigned inside the service callback and checked after the callback
                // returns. A service-side fault therefore becomes a FaultException that the catch
                // below shows to the user, so it never reaches the caller.
                TpFault fault = null;
                
                CustomerService(service =>
                {
                    string error;
                    (service as ICommunicationObject).SecuredWebCall(out error, delegate
                    {
                        customers = service.SearchActiveCustomers(out fault, Authentication, new CustomerSearchDto());
                    });
                });
                
                if (fault != null)
                {
                    throw new FaultException(fault.Message);
                }

                // Wrapping the results in FilteredCustomerList gives customerBinding a list it can
                // narrow by text through its Filter property.
                customerBinding.DataSource = new FilteredCustomerList(customers);
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        public void TakeData()
        {
            // Only the Ids of checked items are stored. When the box is unchecked an empty list is
            // written, and BindData reads that back as no customer filter.
            filterFilter.FilteredCustomers = chkSelectedCustomers.Checked
                ? lstCustomers.CheckedItems.OfType<CustomerDto>().Select(c => c.Id).ToList()
                : new List<Guid>();
        }

        public void BindData()
        {
            // All check marks are cleared first so the list reflects only the DTO's Ids. A stored
            // Id that is not among the current items is skipped, and nothing gets checked for it.
            lstCustomers.ClearSelected();
            for (var i = 0; i < lstCustomers.Items.Count; i++)
            {
                lstCustomers.SetItemChecked(i, false);
            }
            foreach (var selected in filterFilter.FilteredCustomers)
            {
                var index = lstCustomers.Items.Cast<CustomerDto>().FindIndex(c => c.Id == selected);
                if (index >= 0)
                {
                    lstCustomers.SetItemChecked(index, true);
                }
            }
            // The checkbox follows whether any Ids were stored, not whether any of them were found
            // in the list.
            chkSelectedCustomers.Checked = filterFilter.FilteredCustomers.Any();
        }

        public void FilterAtLeastOneCustomer()
        {
            // With an empty list the checkbox is still checked, and TakeData then writes an empty
            // Id list.
            if (lstCustomers.CheckedItems.Count == 0 && lstCustomers.Items.Count > 0)
            {
                lstCustomers.SetItemChecked(0, true);
            }
            chkSelectedCustomers.Checked = true;
            TakeData();
        }

        /// <summary>
        /// sender is ignored; the result is only the checkbox state.
        /// </summary>
        public bool FilterCustomers(object sender)
        {
            return chkSelectedCustomers.Checked;
        }

        public void DontFiltercustomers()
        {
            chkSelectedCustomers.Checked = false;
        }

        private void OnFilterCustomersChanged(object sender, EventArgs e)
        {
            controlState.Refresh();
        }

        private void OnFilterText(object sender, EventArgs e)
        {
            // BindingSource passes the text to FilteredCustomerList.Filter, which rebuilds the
            // visible items on every change. An empty box shows every customer.
            customerBinding.Filter = textFilter.Text;
        }        

        private void lstCustomers_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}
