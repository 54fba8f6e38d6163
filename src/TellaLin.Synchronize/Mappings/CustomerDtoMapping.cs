/*
 * Converts customer records between the core service CustomerDto and the TorroNor.CustomerDto,
 * with one extension method for each direction. Each method builds a new object and copies the
 * same fifteen properties by name. The outbound direction also stamps ApiVersion, which the
 * inbound direction drops, so a round trip keeps the customer data but not the version.
 */
using TellaLin.Core.Services.CustomerService.Dto;

namespace TellaLin.Synchronize.Mappings
{
    public static class CustomerDtoMapping
    {
        /// <summary>
        /// It reads every property of customer directly, so calling it on a null reference throws
        /// NullReferenceException instead of returning null.
        /// </summary>
        public static TorroNor.CustomerDto ToCustomerDto(this CustomerDto customer)
        {
            return new TorroNor.CustomerDto()
            {
                ApiVersion = 3,
                ContactPerson = customer.ContactPerson,
                ContactPersonJobPosition = customer.ContactPersonJobPosition,
                CustomerCode = customer.CustomerCode,
                CustomerName = customer.CustomerName,
                CustomerRefNr = customer.CustomerRefNr,
                EMailAddress = customer.EMailAddress,
                FaxNumber = customer.FaxNumber,
                Id = customer.Id,
                IsCustomerDeleted = customer.IsCustomerDeleted,
                MobileNumber = customer.MobileNumber,
                Notes = customer.Notes,
                PhoneNumber = customer.PhoneNumber,
                PostalAddress = customer.PostalAddress,
                VatRegNo = customer.VatRegNo,
                Website = customer.Website
            };

        }
        /// <summary>
        /// This method has the same name as the one above, and the type of the this-parameter picks
        /// the overload: x.ToCustomerDto() maps core to TorroNor or TorroNor to core, depending on
        /// the static type of x.
        /// </summary>
        public static CustomerDto ToCustomerDto(this TorroNor.CustomerDto customer)
        {
            return new CustomerDto()
            {
                ContactPerson = customer.ContactPerson,
                ContactPersonJobPosition = customer.ContactPersonJobPosition,
                CustomerCode = customer.CustomerCode,
                CustomerName = customer.CustomerName,
                CustomerRefNr = customer.CustomerRefNr,
                EMailAddress = customer.EMailAddress,
                FaxNumber = customer.FaxNumber,
                Id = customer.Id,
                IsCustomerDeleted = customer.IsCustomerDeleted,
                MobileNumber = customer.MobileNumber,
                Notes = customer.Notes,
                PhoneNumber = customer.PhoneNumber,
                PostalAddress = customer.PostalAddress,
                VatRegNo = customer.VatRegNo,
                Website = customer.Website
            };

        }
    }
}
