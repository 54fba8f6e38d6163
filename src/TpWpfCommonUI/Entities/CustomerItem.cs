/*
 * View model for a customer that supplies a combined display name and a text filter test.
 */
using System;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public class CustomerItem : TpViewModelBase
    {
        public CustomerItem(IClientRegistry clientRegistry) : base(clientRegistry, null, null)
        {
        }
        public String CustomerName { get; set; }
        public String CustomerRefNr { get; set; }
        /// <summary>
        /// Builds the name as reference first, for example "K12, Acme" from CustomerRefNr "K12" and
        /// CustomerName "Acme".
        /// </summary>
        public String Name => CustomerRefNr + ", " + CustomerName;
        public Guid Id { get; set; }
        public bool IsDeleted { get; set; }

        public CustomerDto Customer { get; set; }

        public override void Initialize()
        {
        }

        public override void InitializePage(object extraData)
        {
        }

        /// <summary>
        /// An empty filter accepts the customer, and so does an empty reference number or name,
        /// whatever the filter. Otherwise the filter must appear in either field, ignoring case.
        /// For example, filter "ab" matches the name "Abel".
        /// </summary>
        public bool IsValueAccepted(string filter)
        {
            return (string.IsNullOrEmpty(filter) || 
                String.IsNullOrEmpty(CustomerRefNr) ||
                String.IsNullOrEmpty(CustomerName) ||
                    CustomerRefNr.ToLower().Contains(filter.ToLower()) ||
                    CustomerName.ToLower().Contains(filter.ToLower()));
        }
    }
}
