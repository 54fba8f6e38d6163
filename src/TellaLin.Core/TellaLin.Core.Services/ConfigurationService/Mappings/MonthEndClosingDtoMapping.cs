using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;
using PrilaVia.Utils.Mapping;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    /// <summary>
    /// Dtos for Entities are only visible in the business layer, so extensions for binding these entities to the dtos have to be implemented in the business layer too.
    /// If used elsewhere, a dependency would be created to the implementation of the service (i.e. the wcf-proxy).
    /// </summary>
    public static class MonthEndClosingDtoMapping
    {
        /// <summary>
        /// As dtos are visible in the business layer and the WCF contracts, the build-in mapping has the source type "IMonthEndClosingSettings" that it can be
        /// reused by other services.
        /// </summary>
        public static void Init()
        {
            // TryRegister gates the registration by this class's full name, so repeated Init calls
            // register the two maps only once and later calls return here without touching the
            // mapper.
            if (!Mapper.TryRegister(typeof(MonthEndClosingDtoMapping).FullName))
            {
                return;
            }

            /****************************** Map Settings to Dto **********************************/
            Mapper.CreateMap<IMonthEndClosingSettings, MonthEndClosingSettingsDto>()
                  .ForMember(dto => dto.HasGlobalAttendanceTimesApproval, opt => opt.MapFrom(src => src.HasGlobalAttendanceTimesApproval))
                  .ForMember(dto => dto.HasGlobalProjectTimesApproval, opt => opt.MapFrom(src => src.HasGlobalProjectTimesApproval))
                  .AssertConfigurationIsValid(new MonthEndClosingSettingsDto());

            /****************************** Map Dto to Settings **********************************/
            Mapper.CreateMap<MonthEndClosingSettingsDto, IMonthEndClosingSettings>()
                  .ForMember(dto => dto.HasGlobalAttendanceTimesApproval, opt => opt.MapFrom(src => src.HasGlobalAttendanceTimesApproval))
                  .ForMember(dto => dto.HasGlobalProjectTimesApproval, opt => opt.MapFrom(src => src.HasGlobalProjectTimesApproval))
                  .IgnoreUnmappedProperties()
                  .AssertConfigurationIsValid(new MonthEndClosingSettingsStub());
        }

        /// <summary>
        /// Builds a new dto from the settings; only the two approval flags are copied.
        /// </summary>
        public static MonthEndClosingSettingsDto ToMonthEndClosingSettingsDto(this IMonthEndClosingSettings internals)
        {
            return Mapper.Map<IMonthEndClosingSettings, MonthEndClosingSettingsDto>(internals);
        }

        /// <summary>
        /// Fills a new MonthEndClosingSettingsStub, because the target is an interface and cannot
        /// be created by the mapper; properties other than the two flags keep the stub's own
        /// values.
        /// </summary>
        public static IMonthEndClosingSettings ToMonthEndClosingSettings(this MonthEndClosingSettingsDto internals)
        {
            return Mapper.Map<MonthEndClosingSettingsDto, IMonthEndClosingSettings>(internals, new MonthEndClosingSettingsStub());
        }
    }
}
