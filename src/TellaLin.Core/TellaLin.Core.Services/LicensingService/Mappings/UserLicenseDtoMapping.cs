/*
 * Builds a UserLicenseDto from two sources: license fields come from an IUserLicense map and the
 * User profile comes from an ICoreUser map, and each map ignores the members the other fills.
 * ToUserLicenseDto applies both maps in turn to the same DTO instance, so Init has to have
 * registered both maps first.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Dao.Licensing;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.LicensingService.Mappings;

/// <summary>
/// UserLicenseDto mapping extension
/// </summary>
public static class UserLicenseDtoMapping
{
    /// <summary>
    /// Initialize mapping
    /// </summary>
    public static void Init()
    {
        if (!Mapper.TryRegister(typeof(UserLicenseDtoMapping).FullName))
            return;

        // Only Id, ApplicationKey (from AppKey) and ApplicationLicenseId are set here; User and
        // every other DTO member are left for the second map.
        Mapper.CreateMap<IUserLicense, UserLicenseDto>()
            .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
            .ForMember(dto => dto.ApplicationKey, opt => opt.MapFrom(src => src.AppKey))
            .ForMember(dto => dto.ApplicationLicenseId, opt => opt.MapFrom(src => src.ApplicationLicenseId))
            //Ignore user property due to reference
            .IgnoreUnmappedProperties();

        Mapper.CreateMap<ICoreUser, UserLicenseDto>()
            .ForMember(dto => dto.User, opt => opt.MapFrom(src => src.ToUserProfileDto()))
            .IgnoreUnmappedProperties();
    }

    /// <summary>
    /// Convert license to DTO
    /// </summary>
    /// <param name="license">License</param>
    /// <param name="coreUser">Core User</param>
    /// <returns></returns>
    public static UserLicenseDto ToUserLicenseDto(this IUserLicense license, ICoreUser coreUser)
    {
        var resultDto = Mapper.Map(license, new UserLicenseDto());
        // A null coreUser skips the second map, which leaves User at the new DTO's default.
        if (coreUser != null)
            resultDto = Mapper.Map(coreUser, resultDto);
        return resultDto;
    }
}
