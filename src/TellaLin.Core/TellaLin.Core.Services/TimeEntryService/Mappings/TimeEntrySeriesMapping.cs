/*
 * Builds an ITimeEntrySeries from a TimeEntrySeriesDto using a one-time mapping registration, then
 * adds the user id that the mapping leaves out. Init creates the map and ToTimeEntrySeries uses
 * it.
 */
using PrilaVia;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Mappings
{
    /// <summary>
    /// Configuration for mapping between TimeEntrySeriesDTO and ITimeEntrySeries.
    /// </summary>
    public static class TimeEntrySeriesMapping
    {
        /// <summary>
        /// Initializes this automapper configuration by registering the relevant mappings.
        /// </summary>
        public static void Init()
        {
            // Registration is keyed by this class's full name; when TryRegister returns false,
            // Init exits without creating the map again.
            if (!PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(TimeEntrySeriesMapping).FullName))
            {
                return;
            }

            // Most members copy across directly, but LogonDate and LogoffDate feed LogonTime and
            // LogoffTime. BreakTime100, Duration100 and UserId are ignored, IsPaid is always
            // false, and the configuration is checked against a TimeEntrySeriesStub instance.
            PrilaVia.Utils.Mapping.Mapper.CreateMap<TimeEntrySeriesDto, ITimeEntrySeries>()
                .ForMember(dto => dto.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dto => dto.ProjectId, opt => opt.MapFrom(src => src.ProjectId))
                .ForMember(dto => dto.CustomerId, opt => opt.MapFrom(src => src.CustomerId))
                .ForMember(dto => dto.TaskId, opt => opt.MapFrom(src => src.TaskId))
                .ForMember(dto => dto.BreakTime100, opt => opt.Ignore())
                .ForMember(dto => dto.Usage, opt => opt.MapFrom(src => src.Usage))
                .ForMember(dto => dto.Duration100, opt => opt.Ignore())
                .ForMember(dto => dto.LogonTime, opt => opt.MapFrom(src => src.LogonDate))
                .ForMember(dto => dto.LogoffTime, opt => opt.MapFrom(src => src.LogoffDate))
                .ForMember(dto => dto.LogonTimeOfDay, opt => opt.MapFrom(src => src.LogonTimeOfDay))
                .ForMember(dto => dto.LogoffTimeOfDay, opt => opt.MapFrom(src => src.LogoffTimeOfDay))
                .ForMember(dto => dto.IsPaid, opt => opt.UseValue(false))
                .ForMember(dto => dto.Weekdays, opt => opt.MapFrom(src => src.Weekdays))
                .ForMember(dto => dto.UserId, opt => opt.Ignore())
                .AssertConfigurationIsValid(new TimeEntrySeriesStub());
        }


        /// <summary>
        /// Converts the provided DTO to an ITimeEntrySeries
        /// </summary>
        /// <param name="source">the TimeEntrySeriesDto to convert</param>
        /// <param name="userId">The time entry's created userId</param>
        /// <returns>ITimeEntrySeries</returns>
        public static ITimeEntrySeries ToTimeEntrySeries(this TimeEntrySeriesDto source, System.Guid userId) 
        {
            // A null DTO is rejected before mapping.
            if (source == null)
            {
                throw new System.ArgumentNullException(nameof(source));
            }

            // ITimeEntrySeries is an interface and cannot be created, so a new TimeEntrySeriesStub
            // is passed in as the concrete destination.
            var x = PrilaVia.Utils.Mapping.Mapper.Map<TimeEntrySeriesDto, ITimeEntrySeries>(source, new TimeEntrySeriesStub());
            // The map ignores UserId, so it is set here from the caller's argument.
            x.UserId = userId;
            return x;
        }
    }
}
