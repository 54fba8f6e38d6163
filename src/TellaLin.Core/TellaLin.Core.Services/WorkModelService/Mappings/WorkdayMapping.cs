/*
 * Sets up two-way mappings between the stored workday interface and the workday DTO, and provides
 * two extension methods that convert in each direction through them. Init fills the shared Mapper
 * registry that both conversions read, so it has to run before either conversion is used. The
 * forward map copies most fields and converts a nested regular workday by calling the same map
 * again. The calendar date is not part of the map; the caller supplies it. The reverse map always
 * writes into a new WorkdayStub.
 */
using PrilaVia.Utils.Mapping;
using System;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Dao.Users;

namespace TellaLin.Core.Services.WorkModelService.Mappings
{
    /// <summary>
    /// Keeps no state of its own; the maps it builds live in the Mapper registry keyed by this
    /// class's full name.
    /// </summary>
    public static class WorkdayMapping
    {
        /// <summary>
        /// Because RegularWorkday is mapped through the same forward map, a nested regular workday
        /// gets the same field rules, and a null one stays null. Several DTO fields have no source
        /// on IWorkday, so they keep whatever value the DTO starts with.
        /// </summary>
        public static void Init()
        {
            // Registration runs once per key; a repeated Init returns here, so the maps are never
            // created twice.
            if (!Mapper.TryRegister(typeof(WorkdayMapping).FullName))
                return;

            // Date and IsPublicHoliday are ignored because the stored workday has no calendar
            // date; ToWorkdayDto stamps Date afterwards.
            Mapper.CreateMap<IWorkday, WorkdayDto>()
                .ForMember(dto => dto.Date, opt => opt.Ignore())
                .ForMember(dto => dto.HasToWork, opt => opt.MapFrom(src => src.HasToWork))
                .ForMember(dto => dto.WorkingTime, opt => opt.MapFrom(src => src.WorkTime))
                .ForMember(dto => dto.BeginOfWork, opt => opt.MapFrom(src => src.BeginOfWork))
                .ForMember(dto => dto.EstimatedWorkingTime, opt => opt.MapFrom(src => src.EstimatedWorkTime))
                .ForMember(dto => dto.FractionOfDay, opt => opt.MapFrom(src => src.FractionOfDay))
                .ForMember(dto => dto.EstimatedDurationAsDay, opt => opt.MapFrom(src => src.EstimatedFractionOfDay))
                .ForMember(dto => dto.IsPublicHoliday, opt => opt.Ignore())
                .ForMember(dto => dto.EstimatedHasToWork, opt => opt.MapFrom(src => src.HasToWork))
                .ForMember(dto => dto.IsShortTimeWorkToday, opt => opt.MapFrom(src => src.IsShortTimeWorkToday))
                .ForMember(dto => dto.RegularWorkday, opt => opt.MapFrom(
                    src => src.RegularWorkday == null
                            ? null
                            : Mapper.Map<IWorkday, WorkdayDto>(src.RegularWorkday)))
                .ForMember(dto => dto.WorktimeOffset, opt => opt.MapFrom(src => src.WorktimeOffset))
                .ForMember(dto => dto.DynamicWorktime, opt => opt.MapFrom(src => src.DynamicWorktime))
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.BeginOfCoreTime, opt => opt.MapFrom(src => src.BeginOfCoreTime))
                .ForMember(dto => dto.EndOfCoreTime, opt => opt.MapFrom(src => src.EndOfCoreTime))
                // Not carried by IWorkday (or computed by the query): left at the default.
                .ForMember(d => d.BreakTime, opt => opt.Ignore())
                .ForMember(d => d.EstimatedBreakTime, opt => opt.Ignore())
                .ForMember(d => d.EstimatedDuration, opt => opt.Ignore())
                .ForMember(d => d.ForceBreakAbove, opt => opt.Ignore())
                .ForMember(d => d.IsBreakDefined, opt => opt.Ignore())
                .AssertConfigurationIsValid();

            // The reverse map writes into a WorkdayStub, so validation is checked against that
            // concrete type rather than the interface.
            Mapper.CreateMap<WorkdayDto, IWorkday>()
                .ForMember(dto => dto.HasToWork, opt => opt.MapFrom(src => src.HasToWork))               
                .ForMember(dto => dto.WorkTime, opt => opt.MapFrom(src => src.WorkingTime))
                .ForMember(dto => dto.BeginOfWork, opt => opt.MapFrom(src => src.BeginOfWork))                
                .ForMember(dto => dto.FractionOfDay, opt => opt.MapFrom(src => src.FractionOfDay))
                .ForMember(dto => dto.EstimatedFractionOfDay, opt => opt.MapFrom(src => src.EstimatedDurationAsDay))
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.IsNew, opt => opt.Ignore())
                .ForMember(dto => dto.EstimatedPaidTime, opt => opt.Ignore())
                .ForMember(dto => dto.PaidTime, opt => opt.Ignore())
                .ForMember(dto => dto.IsShortTimeWorkToday, opt => opt.Ignore())
                .ForMember(dto => dto.RegularWorkday, opt => opt.Ignore())
                .ForMember(dto => dto.WorktimeOffset, opt => opt.MapFrom(src => src.WorktimeOffset))
                .ForMember(dto => dto.DynamicWorktime, opt => opt.MapFrom(src => src.DynamicWorktime))
                .ForMember(dto => dto.BeginOfCoreTime, opt => opt.MapFrom(src => src.BeginOfCoreTime))
                .ForMember(dto => dto.EndOfCoreTime, opt => opt.MapFrom(src => src.EndOfCoreTime))
                .AssertConfigurationIsValid(new WorkdayStub());
        }

        /// <summary>
        /// Maps the workday, then sets the calendar date the map left out.
        /// </summary>
        public static WorkdayDto ToWorkdayDto(this IWorkday workday, DateTime date)
        {
            // Only the outer DTO gets a date. A nested RegularWorkday DTO is built by the map
            // alone, so its Date stays unset.
            var dto = Mapper.Map<IWorkday, WorkdayDto>(workday);
            // The map ignores Date. Without this assignment, the returned DTO would not carry the
            // day the caller asked about.
            dto.Date = date;
            // IsPublicHoliday is also ignored by the map and is not set here, so the caller has to
            // fill it in if it is needed.
            return dto;
        }

        /// <summary>
        /// Always builds a fresh WorkdayStub; it never updates an existing workday.
        /// </summary>
        public static IWorkday ToWorkday(this WorkdayDto workdayDto)
        {
            // The reverse map ignores IsNew, PaidTime, EstimatedPaidTime, IsShortTimeWorkToday and
            // RegularWorkday, so those keep whatever a new WorkdayStub holds. For example, a
            // workday with a regular workday converted by ToWorkdayDto and back through here comes
            // back without that regular workday.
            return Mapper.Map<WorkdayDto, IWorkday>(workdayDto, new WorkdayStub());
        }
    }
}
