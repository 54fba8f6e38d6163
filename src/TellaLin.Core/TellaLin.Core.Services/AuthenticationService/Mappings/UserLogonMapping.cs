/*
 * Turns a user logon view into a UserLogonDto through a map that Init registers once;
 * ToUserLogonDto depends on that map, so Init must run first. Most fields copy straight across,
 * one flag is derived from Rights, and two DTO fields are left unmapped.
 */
using System.Diagnostics.CodeAnalysis;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.AuthenticationService.Mappings
{
    public static class UserLogonMapping
    {
        [SuppressMessage("ReSharper", "ImpureMethodCallOnReadonlyValueField")]
        public static void Init()
        {
            // When TryRegister returns false for this class's full name, Init returns before
            // building the map again.
            if (!Mapper.TryRegister(typeof(UserLogonMapping).FullName))
                return;

            Mapper.CreateMap<IUserLogonView, UserLogonDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
                .ForMember(dto => dto.Rights, opt => opt.MapFrom(src => src.Rights))
                .ForMember(dto => dto.FirstEntry, opt => opt.MapFrom(src => src.FirstEntry))
                .ForMember(dto => dto.LastEntry, opt => opt.MapFrom(src => src.LastEntry))
                .ForMember(dto => dto.IsUserProfileInactive, opt => opt.MapFrom(src => (int)src.Rights == -10 || (int)src.Rights == -20))
                .ForMember(dto => dto.LockedUpTo, opt => opt.Ignore())
                .ForMember(dto => dto.IsInCoverage, opt => opt.Ignore())
                .ForMember(dto => dto.OAuth2Provider, opt => opt.MapFrom(src => src.OAuth2Provider))
                .AssertConfigurationIsValid();
        }

        /// <summary>
        /// There is no null check here, unlike ToUserProfileDto.
        /// </summary>
        public static UserLogonDto ToUserLogonDto(this IUserLogonView user) => Mapper.Map<IUserLogonView, UserLogonDto>(user);
    }
}
