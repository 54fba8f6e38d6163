/*
 * Keeps the full customer list in originalList and exposes a filtered view as the BindingList's
 * items, so a BindingSource can narrow it by name through IBindingListView.Filter. Each change of
 * Filter rebuilds the items from originalList and raises a single Reset event. Sorting is reported
 * as unsupported, and ApplySort does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MoreLinq;
using TellaLin.Core.Services.CustomerService.Dto;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    public class FilteredCustomerList : BindingList<CustomerDto>, IBindingListView
    {
        private string filter;
        /// <summary>
        /// The parameterless constructor leaves this list empty, so filtering such an instance
        /// always yields no items.
        /// </summary>
        private readonly List<CustomerDto> originalList = new List<CustomerDto>();

        public FilteredCustomerList()
        {
        }

        public FilteredCustomerList(IEnumerable<CustomerDto> searchCustomers)
        {
            // originalList becomes a new list built from the sequence, and Add then shows every
            // customer, the same as having no filter.
            originalList = searchCustomers.ToList();
            foreach (var customer in originalList)
            {
                Add(customer);
            }
        }

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
        }

        public void RemoveFilter()
        {
            Filter = null;
        }

        public string Filter
        {
            get
            {
                return filter;
            }
            set
            {
                // Setting the same value again does nothing, so a repeated event with unchanged
                // text skips the rebuild.
                if (filter != value)
                {
                    filter = value;
                    // Items is rebuilt while events are suppressed, and then one Reset tells bound
                    // controls to reload everything.
                    RaiseListChangedEvents = false;
                    Items.Clear();
                    // Matching is a case-insensitive substring test on the trimmed filter, so "ab
                    // " matches "Cabin". A filter of only spaces trims to empty, which IndexOf
                    // finds at 0, so every customer is shown.
                    originalList.Where(c => String.IsNullOrEmpty(filter) || c.CustomerName.IndexOf(filter.Trim(), StringComparison.InvariantCultureIgnoreCase) >= 0).ForEach(Items.Add);
                    RaiseListChangedEvents = true;
                    OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
                }
            }
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get
            {
                return new ListSortDescriptionCollection();
            }
        }

        public bool SupportsAdvancedSorting
        {
            get
            {
                return false;
            }
        }

        public bool SupportsFiltering
        {
            get
            {
                return true;
            }
        }
    }
}
