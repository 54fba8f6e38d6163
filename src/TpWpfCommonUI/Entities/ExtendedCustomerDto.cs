/*
 * Extension for text filtering of customer DTOs. A blank filter accepts every customer; otherwise
 * the filter is matched as a substring of SaveAsName, ignoring case under the current culture.
 */
using System;
using TellaLin.Core.Services.CustomerService.Dto;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public static class ExtendedCustomerDto
    {
        public static bool IsValueAccepted(this CustomerDto customer, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
                return true;

            return customer.SaveAsName.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
