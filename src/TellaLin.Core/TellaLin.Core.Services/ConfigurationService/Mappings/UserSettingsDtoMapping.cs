/*
 * Converts user settings both ways between the IUserSettings interface and the UserSettingsDto
 * class through the shared Mapper. Init registers one map in each direction and must run before
 * either extension method, because both only call Mapper.Map on the registered type pairs. Flags
 * and modes are copied member by member under the same names. The two onboarding identifiers
 * change type on the way: they are strings on the interface side and Guids on the DTO side.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Mapping;
using System;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    public static class UserSettingsDtoMapping
    {
        /// <summary>
        /// Builds the interface-to-DTO map first and then the reverse map. Each map is checked with
        /// AssertConfigurationIsValid against a freshly built instance of its target type.
        /// </summary>
        public static void Init()
        {
            // Registration is keyed by this class's full name. When TryRegister returns false,
            // Init returns before creating either map.
            if (!Mapper.TryRegister(typeof(UserSettingsDtoMapping).FullName)) return;

            // A null or empty onboarding string maps to Guid.Empty. Any other string goes through
            // Guid.Parse, which throws FormatException when the text is not a GUID, so one
            // malformed stored id makes the whole mapping fail.
            Mapper.CreateMap<IUserSettings, UserSettingsDto>()
                .ForMember(
                    dto => dto.IsAllowedToOverwriteBreaks,
                    opt => opt.MapFrom(src => src.IsAllowedToOverwriteBreaks))
                .ForMember(
                    dto => dto.IsAllowedToManageProjectAccess,
                    opt => opt.MapFrom(src => src.IsAllowedToManageProjectAccess))
                .ForMember(
                    dto => dto.DisableCreationOfMasterdataDuringImport,
                    opt => opt.MapFrom(src => src.DisableCreationOfMasterdataDuringImport))
                .ForMember(
                    dto => dto.ProjectAvailabilityForNewProjects,
                    opt => opt.MapFrom(src => src.ProjectAvailabilityForNewProjects))
                .ForMember(
                    dto => dto.FullNameMode,
                    opt => opt.MapFrom(src => src.FullNameMode))
                .ForMember(
                    dto => dto.OnboardingProjectId,
                    opt => opt.MapFrom(src => src.OnboardingProjectId.IsNullOrEmpty()
                                                  ? Guid.Empty
                                                  : Guid.Parse(src.OnboardingProjectId)))
                .ForMember(
                    dto => dto.OnboardingTaskId,
                    opt => opt.MapFrom(src => src.OnboardingTaskId.IsNullOrEmpty()
                                                  ? Guid.Empty
                                                  : Guid.Parse(src.OnboardingTaskId)))
                .AssertConfigurationIsValid(new UserSettingsDto());

            // The inverse turns Guid.Empty back into null and any other Guid into its hyphenated
            // text. An empty string therefore becomes Guid.Empty and then null, so a round trip
            // does not keep empty strings. The check uses a UserSettingsStub because the interface
            // target cannot be constructed.
            Mapper.CreateMap<UserSettingsDto, IUserSettings>()
                .ForMember(
                    dto => dto.IsAllowedToOverwriteBreaks,
                    opt => opt.MapFrom(src => src.IsAllowedToOverwriteBreaks))
                .ForMember(
                    dto => dto.IsAllowedToManageProjectAccess,
                    opt => opt.MapFrom(src => src.IsAllowedToManageProjectAccess))
                .ForMember(
                    dto => dto.DisableCreationOfMasterdataDuringImport,
                    opt => opt.MapFrom(src => src.DisableCreationOfMasterdataDuringImport))
                .ForMember(
                    dto => dto.ProjectAvailabilityForNewProjects,
                    opt => opt.MapFrom(src => src.ProjectAvailabilityForNewProjects))
                .ForMember(
                    dto => dto.FullNameMode,
                    opt => opt.MapFrom(src => src.FullNameMode))
                .ForMember(
                    dto => dto.OnboardingProjectId,
                    opt => opt.MapFrom(src => src.OnboardingProjectId == Guid.Empty
                                                  ? null
                                                  : src.OnboardingProjectId.ToString()))
                .ForMember(
                    dto => dto.OnboardingTaskId,
                    opt => opt.MapFrom(src => src.OnboardingTaskId == Guid.Empty
                                                  ? null
                                                  : src.OnboardingTaskId.ToString()))
                .AssertConfigurationIsValid(new UserSettingsStub());
        }

        /// <summary>
        /// Requires Init to have run. No destination object is passed here, unlike ToUserSettings,
        /// because UserSettingsDto is a concrete class.
        /// </summary>
        public static UserSettingsDto ToUserSettingsDto(this IUserSettings internals)
        {
            return Mapper.Map<IUserSettings, UserSettingsDto>(internals);
        }

        /// <summary>
        /// IUserSettings is an interface and cannot be instantiated, so each call supplies a new
        /// UserSettingsStub as the object to map into.
        /// </summary>
        public static IUserSettings ToUserSettings(this UserSettingsDto internals)
        {
            return Mapper.Map<UserSettingsDto, IUserSettings>(internals, new UserSettingsStub());
        }
    }
}
