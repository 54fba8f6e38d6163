/*
 * Converts core users to UserProfileDto and writes profile values back onto users. Init creates
 * the map only when TryRegister succeeds for this class's full name, so later calls return early.
 * ToUserProfileDto relies on that map being created.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
    public static class CoreUserProfileMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(CoreUserProfileMapping).FullName))
                return;

            Mapper.CreateMap<ICoreUser, UserProfileDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => UserStub.GetSaveAsName(src.UserName, src.LogonName)))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
                .AssertConfigurationIsValid();
        }

        public static UserProfileDto ToUserProfileDto(this ICoreUser user)
        {
            // A null user yields null without calling the mapper.
            return user == null ? null : Mapper.Map<ICoreUser, UserProfileDto>(user);
        }

        /// <summary>
        /// Writes the logon name, user name and e-mail of an imported profile onto the user.
        /// The id and the save-as name (derived from the names) are not written back.
        /// </summary>
        public static ICoreUser UpdateCoreUser(this ICoreUser user, UserProfileDto profile)
        {
            // If either argument is null, the user is returned untouched, which is null when the
            // user is null.
            if (user == null || profile == null)
                return user;
            // Null or empty logon and user names are ignored, so a profile cannot blank them. The
            // e-mail is skipped only when null, so an empty string does clear it.
            if (!string.IsNullOrEmpty(profile.LogonName))
                user.LogonName = profile.LogonName;
            if (!string.IsNullOrEmpty(profile.UserName))
                user.UserName = profile.UserName;
            if (profile.Email != null)
                user.Email = profile.Email;
            return user;
        }
    }
}
