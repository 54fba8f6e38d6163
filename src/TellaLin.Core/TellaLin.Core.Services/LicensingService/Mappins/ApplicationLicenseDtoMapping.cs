/*
 * Builds a mapping from the IApplicationLicense data interface to ApplicationLicenseDto and offers
 * an extension method that applies it. Init registers the map on the static Mapper, and
 * ToApplicationLicenseDto later converts through that same shared Mapper.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Dao.Licensing;

namespace TellaLin.Core.Services.LicensingService.Mappins
{
    public static class ApplicationLicenseDtoMapping
    {
        public static void Init()
        {
            // Each listed DTO member is copied from the source member of the same name, and the
            // chain ends with the configuration check the library provides.
            Mapper.CreateMap<IApplicationLicense, ApplicationLicenseDto>()
                .ForMember(dto => dto.LicensedFor, opt => opt.MapFrom(src => src.LicensedFor))
                .ForMember(dto => dto.LicenseCode, opt => opt.MapFrom(src => src.LicenseCode))
                .ForMember(dto => dto.CountKeys, opt => opt.MapFrom(src => src.CountKeys))
                .ForMember(dto => dto.UsedKeys, opt => opt.MapFrom(src => src.UsedKeys))
                .ForMember(dto => dto.ValidUntil, opt => opt.MapFrom(src => src.ValidUntil))
                .ForMember(dto => dto.ValidForVersion, opt => opt.MapFrom(src => src.ValidForVersion))
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.IsNew, opt => opt.MapFrom(src => src.IsNew))
                // Not carried by IApplicationLicense (or computed by the query): left at the default.
                .ForMember(d => d.ApplicationKey, opt => opt.Ignore())
                .ForMember(d => d.IsLicenseValid, opt => opt.Ignore())
                .AssertConfigurationIsValid();
        }

        /// <summary>
        /// Every call maps into a freshly created DTO, so no result shares an instance with
        /// another.
        /// </summary>
        public static ApplicationLicenseDto ToApplicationLicenseDto(this IApplicationLicense license) => Mapper.Map(license, new ApplicationLicenseDto());
    }
}
