using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;
using PrilaVia.Utils.Mapping;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    /// <summary>
    /// Dtos for Entities are only visible in the business layer, so extensions for binding these entities to the dtos have to be implemented in the business layer too.
    /// If used elsewhere, a dependency would be created to the implementation of the service (i.e. the wcf-proxy).
    /// </summary>
    public static class RetroactiveProjectAssignmentDtoMapping
    {
        /// <summary>
        /// As dtos are visible in the business layer and the WCF contracts, the build-in mapping has the source type "IRetroactiveProjectAssignment" that it can be
        /// reused by other services.
        /// </summary>
        public static void Init()
        {
            // Registration is keyed by this class's full name, so a second Init call returns
            // without creating the maps again.
            if (!Mapper.TryRegister(typeof(RetroactiveProjectAssignmentDtoMapping).FullName))
            {
                return;
            }

            /****************************** Map Settings to Dto **********************************/
            Mapper.CreateMap<IRetroactiveProjectAssignment, RetroactiveProjectAssignmentDto>()
                  .ForMember(dto => dto.RemindUserAfterDays, opt => opt.MapFrom(src => src.RemindUserAfterDays))
                  .ForMember(dto => dto.InformProjectLeadAfterDays, opt => opt.MapFrom(src => src.InformProjectLeadAfterDays))
                  .ForMember(dto => dto.DaysForRetroactiveAssignment, opt => opt.MapFrom(src => src.DaysForRetroactiveAccounting))
                  .ForMember(dto => dto.DefaultAccountingProjectId, opt => opt.MapFrom(src => src.DefaultAccountingProjectId))
                  .ForMember(dto => dto.MinimumUnassignedTimeInMinutes, opt => opt.MapFrom(src => src.MinimumUnassignedTimeInMinutes))
                  .ForMember(dto => dto.IsDefaultBreakProjectAllowed, opt => opt.MapFrom(src => src.IsDefaultBreakProjectAllowed))
                  .AssertConfigurationIsValid(new RetroactiveProjectAssignmentDto());

            /****************************** Map Dto to Settings **********************************/
            Mapper.CreateMap<RetroactiveProjectAssignmentDto, IRetroactiveProjectAssignment>()
                  .ForMember(dto => dto.RemindUserAfterDays, opt => opt.MapFrom(src => src.RemindUserAfterDays))
                  .ForMember(dto => dto.InformProjectLeadAfterDays, opt => opt.MapFrom(src => src.InformProjectLeadAfterDays))
                  .ForMember(dto => dto.DaysForRetroactiveAccounting, opt => opt.MapFrom(src => src.DaysForRetroactiveAssignment))
                  .ForMember(dto => dto.DefaultAccountingProjectId, opt => opt.MapFrom(src => src.DefaultAccountingProjectId))
                  .ForMember(dto => dto.MinimumUnassignedTimeInMinutes, opt => opt.MapFrom(src => src.MinimumUnassignedTimeInMinutes))
                  .ForMember(dto => dto.IsDefaultBreakProjectAllowed, opt => opt.MapFrom(src => src.IsDefaultBreakProjectAllowed))
                  .IgnoreUnmappedProperties()
                  .AssertConfigurationIsValid(new RetroactiveProjectAssignmentStub());
        }

        /// <summary>
        /// The settings property DaysForRetroactiveAccounting arrives in the dto as
        /// DaysForRetroactiveAssignment; any rename on either side has to change both maps, or that
        /// value is lost in one direction.
        /// </summary>
        public static RetroactiveProjectAssignmentDto ToRetroactiveProjectAssignmentDto(this IRetroactiveProjectAssignment internals)
        {
            return Mapper.Map<IRetroactiveProjectAssignment, RetroactiveProjectAssignmentDto>(internals);
        }

        /// <summary>
        /// The target is an interface, so a fresh RetroactiveProjectAssignmentStub is passed as the
        /// instance to fill; unmapped properties are ignored and keep the stub's values.
        /// DaysForRetroactiveAssignment is written back to DaysForRetroactiveAccounting, mirroring
        /// the settings-to-dto map, so a value survives the round trip unchanged, e.g. 14 days out
        /// and 14 days back.
        /// </summary>
        public static IRetroactiveProjectAssignment ToRetroactiveProjectAssignment(this RetroactiveProjectAssignmentDto internals)
        {
            return Mapper.Map<RetroactiveProjectAssignmentDto, IRetroactiveProjectAssignment>(internals, new RetroactiveProjectAssignmentStub());
        }
    }
}
