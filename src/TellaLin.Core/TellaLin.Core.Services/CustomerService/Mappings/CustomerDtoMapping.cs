/*
 * Converts customer records between the data interface and its transfer object, in both
 * directions. Init defines both maps on the shared static Mapper, and the two extension methods
 * then run those maps, so Init must have been called before either conversion is used. Audit
 * fields and some identity fields are left out of one or both directions.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Dao.Customers;

namespace TellaLin.Core.Services.CustomerService.Mappings {
  public static class CustomerDtoMapping {
    public static void Init() {
      // Init returns without defining any map when TryRegister answers false for this class's full
      // name, so only a call that TryRegister accepts goes on to create the maps.
      if(!Mapper.TryRegister(typeof(CustomerDtoMapping).FullName)) {
        return;
      }
      // Each shared field is copied one to one. Created and LastUpdate are ignored, so a DTO built
      // here does not take those values from the customer.
      Mapper.CreateMap<ICustomer, CustomerDto>()
        .ForMember(dto => dto.CustomerName, opt => opt.MapFrom(src => src.CustomerName))
        .ForMember(dto => dto.CustomerRefNr, opt => opt.MapFrom(src => src.CustomerRefNr))
        .ForMember(dto => dto.EMailAddress, opt => opt.MapFrom(src => src.EMailAddress))
        .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
        .ForMember(dto => dto.IsCustomerDeleted, opt => opt.MapFrom(src => src.IsCustomerDeleted))
        .ForMember(dto => dto.PostalAddress, opt => opt.MapFrom(src => src.PostalAddress))
        .ForMember(dto => dto.ContactPerson, opt => opt.MapFrom(src => src.ContactPerson))
        .ForMember(dto => dto.ContactPersonJobPosition, opt => opt.MapFrom(src => src.ContactPersonJobPosition))
        .ForMember(dto => dto.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
        .ForMember(dto => dto.MobileNumber, opt => opt.MapFrom(src => src.MobileNumber))
        .ForMember(dto => dto.Notes, opt => opt.MapFrom(src => src.Notes))
        .ForMember(dto => dto.PhoneNumber, opt => opt.MapFrom(src => src.PhoneNumber))
        .ForMember(dto => dto.Website, opt => opt.MapFrom(src => src.Website))
        .ForMember(dto => dto.VatRegNo, opt => opt.MapFrom(src => src.VatRegNo))
        .ForMember(dto => dto.CustomerCode, opt => opt.MapFrom(src => src.CustomerCode))
        .ForMember(dto => dto.Created, opt => opt.Ignore())
        .ForMember(dto => dto.LastUpdate, opt => opt.Ignore())
        .AssertConfigurationIsValid();

      // The reverse map copies the same fields back but ignores IsNew, the created and last-update
      // fields with their user references, and CustomerId. A customer rebuilt from a DTO therefore
      // gets Id but not CustomerId from it. The check receives a CustomerStub, the same concrete
      // type that ToCustomer maps into.
      Mapper.CreateMap<CustomerDto, ICustomer>()
        .ForMember(dest => dest.CustomerName, opt => opt.MapFrom(src => src.CustomerName))
        .ForMember(dest => dest.CustomerRefNr, opt => opt.MapFrom(src => src.CustomerRefNr))
        .ForMember(dest => dest.EMailAddress, opt => opt.MapFrom(src => src.EMailAddress))
        .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
        .ForMember(dest => dest.IsCustomerDeleted, opt => opt.MapFrom(src => src.IsCustomerDeleted))
        .ForMember(dest => dest.IsNew, opt => opt.Ignore())
        .ForMember(dest => dest.PostalAddress, opt => opt.MapFrom(src => src.PostalAddress))
        .ForMember(dto => dto.ContactPerson, opt => opt.MapFrom(src => src.ContactPerson))
        .ForMember(dto => dto.ContactPersonJobPosition, opt => opt.MapFrom(src => src.ContactPersonJobPosition))
        .ForMember(dto => dto.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
        .ForMember(dto => dto.MobileNumber, opt => opt.MapFrom(src => src.MobileNumber))
        .ForMember(dto => dto.Notes, opt => opt.MapFrom(src => src.Notes))
        .ForMember(dto => dto.PhoneNumber, opt => opt.MapFrom(src => src.PhoneNumber))
        .ForMember(dto => dto.Website, opt => opt.MapFrom(src => src.Website))
        .ForMember(dto => dto.VatRegNo, opt => opt.MapFrom(src => src.VatRegNo))
        .ForMember(dto => dto.CustomerCode, opt => opt.MapFrom(src => src.CustomerCode))
        .ForMember(dto => dto.Created, opt => opt.Ignore())
        .ForMember(dto => dto.CreatedBy, opt => opt.Ignore())
        .ForMember(dto => dto.LastUpdate, opt => opt.Ignore())
        .ForMember(dto => dto.LastUpdateBy, opt => opt.Ignore())
        .ForMember(dest => dest.CreatedByUser, opt => opt.Ignore())
        .ForMember(dest => dest.LastUpdateByUser, opt => opt.Ignore())
        .ForMember(dest => dest.CustomerId, opt => opt.Ignore())
        .AssertConfigurationIsValid(new CustomerStub());
    }

    /// <summary>
    /// Relies on the ICustomer-to-CustomerDto map that Init defines.
    /// </summary>
    public static CustomerDto ToCustomerDto(this ICustomer customer) {
      return Mapper.Map<ICustomer, CustomerDto>(customer);
    }

    /// <summary>
    /// Maps into a new CustomerStub, so the result's concrete type is CustomerStub. Every member
    /// the reverse map ignores keeps whatever value the new stub starts with.
    /// </summary>
    public static ICustomer ToCustomer(this CustomerDto customer) {
      return Mapper.Map<CustomerDto, ICustomer>(customer, new CustomerStub());
    }
  }
}
