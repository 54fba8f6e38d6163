/*
 * Defines two mappings between IUser and UserProfileRightsDto: outward it copies identity fields
 * and rights, and inward it copies back only rights. Init registers both maps and must run before
 * either extension is used. ToUserProfileRightsDto builds a new DTO, and
 * UpdateWithUserProfileRights maps a DTO onto an existing user.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProfileService.Mappings
{
    public static class UserProfileRightsMapping
    {
        public static void Init()
        {
            // When TryRegister returns false, both maps are skipped, not just the first.
            if (!Mapper.TryRegister(typeof(UserProfileRightsMapping).FullName))
            {
                return;
            }

            Mapper.CreateMap<IUser, UserProfileRightsDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
                .ForMember(dto => dto.UserRights, opt => opt.MapFrom(src => src.Rights))
                .AssertConfigurationIsValid();
            // Only Rights is mapped back from UserRights, and IgnoreUnmappedProperties leaves
            // every other IUser member out, so the DTO's names and email are not written onto the
            // user.
            Mapper.CreateMap<UserProfileRightsDto, IUser>()
                .ForMember(dto => dto.Rights, opt => opt.MapFrom(src => src.UserRights))
                .IgnoreUnmappedProperties();
        }

        public static UserProfileRightsDto ToUserProfileRightsDto(this IUser user)
        {
            var result = Mapper.Map<IUser, UserProfileRightsDto>(user);

            return result;
        }

        public static IUser UpdateWithUserProfileRights(this IUser user, UserProfileRightsDto rights)
        {
            // The existing user is passed as the destination, so the mapping updates that user's
            // rights rather than building a user from the DTO alone.
            var result = Mapper.Map<UserProfileRightsDto, IUser>(rights, user);

            return result;
        }
    }
}
