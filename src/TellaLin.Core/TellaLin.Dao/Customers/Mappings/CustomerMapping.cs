/*
 * Registers a member-by-member mapping from ICustomer to ICustomer and offers two extension
 * methods built on it. Init must run first: ToCustomer copies a customer into a new Customer, and
 * Update copies one customer's values onto another. Both copy the listed contact and identity
 * fields, including Id, which is read through IEntity. Audit fields, CustomerId and IsNew are
 * ignored, so the destination keeps its own values for those.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Customers.Mappings
{
    public static class CustomerMapping
    {
        public static void Init()
        {
            // TryRegister guards against a second registration. When it returns false, Init
            // returns at once, so calling Init many times creates the map only once.
            if (!Mapper.TryRegister(typeof (CustomerMapping).FullName))
                return;

            // The same interface is both source and destination, so one map serves both ToCustomer
            // and Update, whatever the concrete types are.
            Mapper.CreateMap<ICustomer, ICustomer>()
                .ForMember(dest => dest.CustomerName, opt => opt.MapFrom(src => src.CustomerName))
                .ForMember(dest => dest.CustomerRefNr, opt => opt.MapFrom(src => src.CustomerRefNr))
                .ForMember(dest => dest.EMailAddress, opt => opt.MapFrom(src => src.EMailAddress))
                .ForMember(dest => dest.IsCustomerDeleted, opt => opt.MapFrom(src => src.IsCustomerDeleted))
                .ForMember(dest => dest.PostalAddress, opt => opt.MapFrom(src => src.PostalAddress))
                .ForMember(dest => dest.ContactPerson, opt => opt.MapFrom(src => src.ContactPerson))
                .ForMember(dest => dest.ContactPersonJobPosition, opt => opt.MapFrom(src => src.ContactPersonJobPosition))
                .ForMember(dest => dest.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
                .ForMember(dest => dest.MobileNumber, opt => opt.MapFrom(src => src.MobileNumber))
                .ForMember(dest => dest.VatRegNo, opt => opt.MapFrom(src => src.VatRegNo))
                .ForMember(dest => dest.Notes, opt => opt.MapFrom(src => src.Notes))
                .ForMember(dest => dest.PhoneNumber, opt => opt.MapFrom(src => src.PhoneNumber))
                .ForMember(dest => dest.Website, opt => opt.MapFrom(src => src.Website))
                .ForMember(dest => dest.CustomerCode, opt => opt.MapFrom(src => src.CustomerCode))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => ((IEntity)src).Id))

                // Ignore servertime fields
                .ForMember(dest => dest.Created, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedBy, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdate, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdateBy, opt => opt.Ignore())
                .ForMember(dest => dest.CustomerId, opt => opt.Ignore())
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedByUser, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdateByUser, opt => opt.Ignore())
                .AssertConfigurationIsValid(new CustomerStub());
        }

        /// <summary>
        /// Maps into a new Customer, so the ignored members keep that new object's defaults. The
        /// "as" cast yields null if the mapping result is not a Customer.
        /// </summary>
        public static Customer ToCustomer(this ICustomer customer)
        {
            return Mapper.Map<ICustomer, ICustomer>(customer, new Customer()) as Customer;
        }

        /// <summary>
        /// Copies the mapped members of updateWidth into customer and returns the object the mapper
        /// returns.
        /// </summary>
        public static ICustomer Update(this ICustomer customer, ICustomer updateWidth)
        {
            return Mapper.Map<ICustomer, ICustomer>(updateWidth, customer);
        }
    }
}
