/*
 * Converts a customer search DTO into the search interface by mapping it onto a fresh
 * CustomerSearchStub.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Dao.Customers;

namespace TellaLin.Core.Services.CustomerService.Mappings
{
    public static class CustomerSearchDtoMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(CustomerSearchDtoMapping).FullName))
                return;

            // Only the DTO-to-interface direction is registered, so nothing maps a search back
            // into a DTO.
            Mapper.CreateMap<CustomerSearchDto, ICustomerSearch>();
        }

        public static ICustomerSearch ToCustomerSearch(this CustomerSearchDto search)
        {
            return Mapper.Map<CustomerSearchDto, ICustomerSearch>(search, new CustomerSearchStub());
        }
    }
}
