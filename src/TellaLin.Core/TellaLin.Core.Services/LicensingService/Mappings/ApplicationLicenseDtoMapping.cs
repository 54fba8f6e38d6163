/*
 * Converts application license records into ApplicationLicenseDto objects, hiding the license code
 * from callers without access. Init must run before ToApplicationLicenseDto, because the extension
 * relies on the map that Init registers in the shared Mapper. Init does nothing when TryRegister
 * rejects this class's full name. IsLicenseValid is not filled by the map.
 */
using PrilaVia.Utils.Mapping;
using System.Threading;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Security;

namespace TellaLin.Core.Services.LicensingService.Mappings
{
    public static class ApplicationLicenseDtoMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(ApplicationLicenseDtoMapping).FullName))
                return;

            Mapper.CreateMap<IApplicationLicense, ApplicationLicenseDto>()
                .ForMember(dto => dto.LicensedFor, opt => opt.MapFrom(src => src.LicensedFor))
                .ForMember(dto => dto.LicenseCode, opt => opt.MapFrom(src => Thread.CurrentPrincipal is TellaLinPrincipal && Thread.CurrentPrincipal.IsInRole("licenses@access") ? src.LicenseCode : string.Empty))
                .ForMember(dto => dto.CountKeys, opt => opt.MapFrom(src => src.CountKeys))
                .ForMember(dto => dto.UsedKeys, opt => opt.MapFrom(src => src.UsedKeys))
                .ForMember(dto => dto.ValidUntil, opt => opt.MapFrom(src => src.ValidUntil))
                .ForMember(dto => dto.ValidForVersion, opt => opt.MapFrom(src => src.ValidForVersion))
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.IsLicenseValid, opt => opt.Ignore())
                .ForMember(dto => dto.ApplicationKey, opt => opt.MapFrom(src => src.AppKey))
                .AssertConfigurationIsValid();
        }

        public static ApplicationLicenseDto ToApplicationLicenseDto(this IApplicationLicense license)
        {
            // Each call maps into a new ApplicationLicenseDto, so IsLicenseValid keeps that
            // object's default value.
            var dto = Mapper.Map<IApplicationLicense, ApplicationLicenseDto>(license, new ApplicationLicenseDto());
            return dto;
        }
    }
}
