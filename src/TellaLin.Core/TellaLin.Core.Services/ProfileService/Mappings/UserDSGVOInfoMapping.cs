namespace TellaLin.Core.Services.ProfileService.Mappings
{
    using System;
    using PrilaVia.Utils.Mapping;
    using TellaLin.Core.Services.ProfileService.Dto;
    using TellaLin.Dao.Users;

    /// <summary>
    /// This class extends the functionality of the <see cref="IUserDelete"/> interface by mapping it to a <see cref="UserDSGVOInfoDto"/> dto.
    /// </summary>
    public static class UserDSGVOInfoMapping
    {
        /// <summary>
        /// Indicates if this class has finished it's initialization
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// This method initializes this class.
        /// </summary>
        public static void Init()
        {
            // Repeated calls return here without registering the map a second time.
            if (isInitialized)
            {
                // Everything is already initialized
                return;
            }

            // Branch, Department and Team are ignored on purpose and stay unset. Every other
            // member is copied one to one. The final assertion checks the whole map while it is
            // being set up.
            Mapper.CreateMap<IUserDelete, UserDSGVOInfoDto>()
                .ForMember<Guid>(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember<string>(dest => dest.Email, opt => opt.MapFrom(src => src.Email))
                .ForMember<string>(dest => dest.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember<string>(dest => dest.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
                .ForMember<string>(dest => dest.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember<DateTime?>(dest => dest.FirstEntry, opt => opt.MapFrom(src => src.FirstEntry))
                .ForMember<DateTime?>(dest => dest.DeleteUntil, opt => opt.MapFrom(src => src.DeleteUntil))
                .ForMember<string>(dest => dest.Branch, opt => opt.Ignore())
                .ForMember<string>(dest => dest.Department, opt => opt.Ignore())
                .ForMember<string>(dest => dest.Team, opt => opt.Ignore())
                .AssertConfigurationIsValid();

            // This is set only after the assertion has passed, so if set-up throws, the next call
            // to Init tries again.
            isInitialized = true;
        }

        /// <summary>
        /// Converts the user to a <see cref="UserDSGVOInfoDto"/>
        /// </summary>
        /// <param name="user">the user to convert</param>
        /// <returns>the converted user</returns>
        public static UserDSGVOInfoDto ToUserDSGVOInfoDto(this IUserDelete user)
        {
            // The map this relies on is registered only in Init, so Init must run first.
            return Mapper.Map<IUserDelete, UserDSGVOInfoDto>(user);
        }
    }
}
