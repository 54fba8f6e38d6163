/*
 * Maps a user into a UserProfileDto that carries only identity and contact fields, using a map
 * that Init registers once and that must be in place before ToUserProfileDto is called.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.AuthenticationService.Mappings
{
    public static class UserProfileMapping
    {
        public static void Init()
        {
            // This is the same guard as in the logon mapping: a false result from TryRegister
            // skips building the map.
            if (!Mapper.TryRegister(typeof(UserProfileMapping).FullName))
                return;

            Mapper.CreateMap<IUser, UserProfileDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
                .AssertConfigurationIsValid();
        }

        public static UserProfileDto ToUserProfileDto(this IUser user)
        {
            // A null user yields null instead of reaching Mapper.Map.
            if (user == null)
                return null;

            var mapped = Mapper.Map<IUser, UserProfileDto>(user);

            return mapped;
        }
    }
}
