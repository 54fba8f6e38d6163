/*
 * Converts visual settings both ways between the IVisualSettings interface and the
 * VisualSettingsDto class through the shared Mapper. It copies the three members by name with no
 * type changes. Init must register both maps before either extension method is used, since those
 * methods only call Mapper.Map on the registered pairs.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    public static class VisualSettingsDtoMapping
    {
        public static void Init()
        {
            // Registration is keyed by this class's full name. When TryRegister returns false,
            // Init leaves without creating the maps.
            if (!Mapper.TryRegister(typeof(VisualSettingsDtoMapping).FullName)) return;

            Mapper.CreateMap<IVisualSettings, VisualSettingsDto>()
                .ForMember(
                    dest => dest.DefaultShowAccountingDetails,
                    opt => opt.MapFrom(src => src.DefaultShowAccountingDetails))
                .ForMember(
                    dest => dest.DefaultIsDescriptionMandatory,
                    opt => opt.MapFrom(src => src.DefaultIsDescriptionMandatory))
                .ForMember(
                    dest => dest.TimeEntryCheckboxes,
                    opt => opt.MapFrom(src => src.TimeEntryCheckboxes))
                 .AssertConfigurationIsValid(new VisualSettingsDto());

            // The reverse map is checked against a VisualSettingsStub because its target is an
            // interface, which cannot be constructed directly.
            Mapper.CreateMap<VisualSettingsDto, IVisualSettings>()
                .ForMember(
                    dest => dest.DefaultShowAccountingDetails,
                    opt => opt.MapFrom(src => src.DefaultShowAccountingDetails))
                .ForMember(
                    dest => dest.DefaultIsDescriptionMandatory,
                    opt => opt.MapFrom(src => src.DefaultIsDescriptionMandatory))
                .ForMember(
                    dest => dest.TimeEntryCheckboxes,
                    opt => opt.MapFrom(src => src.TimeEntryCheckboxes))
                 .AssertConfigurationIsValid(new VisualSettingsStub());
        }

        /// <summary>
        /// No destination is passed, because VisualSettingsDto is a concrete class.
        /// </summary>
        public static VisualSettingsDto ToVisualSettingsDto(this IVisualSettings internals)
        {
            return Mapper.Map<IVisualSettings, VisualSettingsDto>(internals);
        }

        /// <summary>
        /// Each call supplies a new VisualSettingsStub as the destination, since the interface
        /// target cannot be instantiated.
        /// </summary>
        public static IVisualSettings ToVisualSettings(this VisualSettingsDto internals)
        {
            return Mapper.Map<VisualSettingsDto, IVisualSettings>(internals, new VisualSettingsStub());
        }
    }
}
