/*
 * Copies the global recording options, the ad hoc project creation flag and the project name
 * template, between IGlobalRecordingSettings and GlobalRecordingSettingsDto. Init registers both
 * directions once under this class's full name. The two extension methods then map through those
 * registrations.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ConfigurationService.Dto;

using TellaLin.Dao.Settings;


namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    public static class GlobalRecordingSettingsDtoMapping
    {
        public static void Init()
        {
            // A false result from TryRegister for this key ends Init without creating the maps.
            if (!Mapper.TryRegister(typeof(GlobalRecordingSettingsDtoMapping).FullName))
            {
                return;
            }

            Mapper.CreateMap<IGlobalRecordingSettings, GlobalRecordingSettingsDto>()
                .ForMember(dest => dest.IsAdHocProjectCreationAllowed, opt => opt.MapFrom(src => src.IsAdHocProjectCreationAllowed))
                .ForMember(dest => dest.ProjectNameTemplate, opt => opt.MapFrom(src => src.ProjectNameTemplate))
                .AssertConfigurationIsValid(new GlobalRecordingSettingsDto());

            Mapper.CreateMap<GlobalRecordingSettingsDto, IGlobalRecordingSettings>()
                .ForMember(dest => dest.IsAdHocProjectCreationAllowed, opt => opt.MapFrom(src => src.IsAdHocProjectCreationAllowed))
                .ForMember(dest => dest.ProjectNameTemplate, opt => opt.MapFrom(src => src.ProjectNameTemplate))
                .AssertConfigurationIsValid(new GlobalRecordingSettingsStub());
        }

        public static GlobalRecordingSettingsDto ToGlobalRecordingSettingsDto(this IGlobalRecordingSettings internals)
        {
            return Mapper.Map<IGlobalRecordingSettings, GlobalRecordingSettingsDto>(internals);
        }

        public static IGlobalRecordingSettings ToGlobalRecordingSettings(this GlobalRecordingSettingsDto internals)
        {
            // Each call passes a new stub as the destination for the interface-typed result.
            return Mapper.Map<GlobalRecordingSettingsDto, IGlobalRecordingSettings>(internals, new GlobalRecordingSettingsStub());
        }
    }
}
