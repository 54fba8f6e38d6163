/*
 * Sets up a two-way object mapping between IWorkday and WorkdayDto on the shared static Mapper,
 * and offers extension methods that convert in either direction. Init registers both maps once,
 * guarded by a static flag. ToWorkdayDto and ToWorkday rely on the maps that Init registers.
 * Members that a map ignores are filled afterwards by the caller or keep the destination's own
 * values.
 */
namespace TellaLin.Core.Services.WorkModelService.Mappings
{
    using PrilaVia.Utils.Mapping;
    using TellaLin.Core.Services.WorkModelService.Dto;
    using TellaLin.Dao.Users;

    /// <summary>
    /// Mapping for Object <see cref="IWorkday"/> to/from <see cref="WorkdayDto"/>
    /// </summary>
    public static class WorkdayMapping
    {
        #region properties

        /// <summary>
        /// Set only at the very end of Init, after both maps are created and checked, so if a check
        /// throws, a later Init call builds the maps again.
        /// </summary>
        private static bool isInitialized = false;
        #endregion properties

        #region methods

        #region public methods

        /// <summary>
        /// Init of Mapping
        /// </summary>
        public static void Init()
        {
            // Repeated calls return here, so the maps are registered at most once per successful
            // Init.
            if (isInitialized)
            {
                return;
            }

            // Several members differ in name between the two sides (WorkTime to WorkingTime,
            // EstimatedWorkTime to EstimatedWorkingTime, EstimatedFractionOfDay to
            // EstimatedDurationAsDay). Date and IsPublicHoliday are ignored, and
            // EstimatedHasToWork takes the same value as HasToWork. RegularWorkday is mapped
            // through this same map, and a null source stays null.
            Mapper.CreateMap<IWorkday, WorkdayDto>()
                .ForMember(dto => dto.Date, opt => opt.Ignore())

                .ForMember(dto => dto.HasToWork, opt => opt.MapFrom(src => src.HasToWork))
                .ForMember(dto => dto.IsBreakDefined, opt => opt.MapFrom(src => src.IsBreakDefined))

                .ForMember(dto => dto.ForceBreakAbove, opt => opt.MapFrom(src => src.ForceBreakAbove))

                .ForMember(dto => dto.WorkingTime, opt => opt.MapFrom(src => src.WorkTime))
                .ForMember(dto => dto.BeginOfWork, opt => opt.MapFrom(src => src.BeginOfWork))

                .ForMember(dto => dto.BreakTime, opt => opt.MapFrom(src => src.BreakTime))
                .ForMember(dto => dto.EstimatedWorkingTime, opt => opt.MapFrom(src => src.EstimatedWorkTime))

                .ForMember(dto => dto.EstimatedBreakTime, opt => opt.MapFrom(src => src.EstimatedBreakTime))

                .ForMember(dto => dto.FractionOfDay, opt => opt.MapFrom(src => src.FractionOfDay))
                .ForMember(dto => dto.EstimatedDurationAsDay, opt => opt.MapFrom(src => src.EstimatedFractionOfDay))
                .ForMember(dto => dto.EstimatedDuration, opt => opt.MapFrom(src => src.EstimatedDuration))

                .ForMember(dto => dto.IsPublicHoliday, opt => opt.Ignore())
                .ForMember(dto => dto.EstimatedHasToWork, opt => opt.MapFrom(src => src.HasToWork))
                .ForMember(dto => dto.IsShortTimeWorkToday, opt => opt.MapFrom(src => src.IsShortTimeWorkToday))

                .ForMember(dto => dto.RegularWorkday, opt => opt.MapFrom(
                    src => src.RegularWorkday == null ? null :
                        Mapper.Map<IWorkday, WorkdayDto>(src.RegularWorkday)))
                .ForMember(dto => dto.WorktimeOffset, opt => opt.MapFrom(src => src.WorktimeOffset))

                .ForMember(dto => dto.DynamicWorktime, opt => opt.MapFrom(src => src.DynamicWorktime))

                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))

                .ForMember(dto => dto.BeginOfCoreTime, opt => opt.MapFrom(src => src.BeginOfCoreTime))
                .ForMember(dto => dto.EndOfCoreTime, opt => opt.MapFrom(src => src.EndOfCoreTime))

                .AssertConfigurationIsValid();

            // The reverse map ignores EndOfWork, IsNew, EstimatedPaidTime, PaidTime,
            // IsShortTimeWorkToday and RegularWorkday, so those keep whatever the destination
            // object already holds. The DTO's EstimatedHasToWork and IsPublicHoliday are not read.
            // The check is run against a WorkdayStub, the same concrete type that ToWorkday maps
            // into.
            Mapper.CreateMap<WorkdayDto, IWorkday>()
                .ForMember(dto => dto.HasToWork, opt => opt.MapFrom(src => src.HasToWork))
                .ForMember(dto => dto.WorkTime, opt => opt.MapFrom(src => src.WorkingTime))

                .ForMember(dto => dto.IsBreakDefined, opt => opt.MapFrom(src => src.IsBreakDefined))

                .ForMember(dto => dto.BeginOfWork, opt => opt.MapFrom(src => src.BeginOfWork))
                .ForMember(dto => dto.EndOfWork, opt => opt.Ignore())

                .ForMember(dto => dto.ForceBreakAbove, opt => opt.MapFrom(src => src.ForceBreakAbove))
                .ForMember(dto => dto.BreakTime, opt => opt.MapFrom(src => src.BreakTime))
                .ForMember(dto => dto.EstimatedBreakTime, opt => opt.MapFrom(src => src.EstimatedBreakTime))

                .ForMember(dto => dto.FractionOfDay, opt => opt.MapFrom(src => src.FractionOfDay))
                .ForMember(dto => dto.EstimatedFractionOfDay, opt => opt.MapFrom(src => src.EstimatedDurationAsDay))
                .ForMember(dto => dto.EstimatedDuration, opt => opt.MapFrom(src => src.EstimatedDuration))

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
            // Reached only when neither configuration check has thrown.
            isInitialized = true;
        }

        /// <summary>
        /// Maps the given workday to its Dto representation.
        /// </summary>
        /// <param name="workday">The source object.</param>
        /// <param name="date">The date of the workday.</param>
        /// <returns>Result.</returns>
        public static WorkdayDto ToWorkdayDto(this IWorkday workday, System.DateTime date)
        {
            // A null or missing regular workday needs no care here, because the map handles
            // RegularWorkday itself.
            var result = Mapper.Map<IWorkday, WorkdayDto>(workday);
            // Date is ignored by the map, so the caller's date is set afterwards; for example,
            // mapping the same workday for two dates gives two DTOs that differ only in Date.
            result.Date = date;
            return result;
        }

        /// <summary>
        /// Maps the given Workday Dto to its Dao representation.
        /// </summary>
        /// <param name="workdayDto">The Dto source object.</param>
        /// <returns>Result.</returns>
        public static IWorkday ToWorkday(this WorkdayDto workdayDto)
        {
            // A new WorkdayStub is passed as the destination, so every call returns a fresh
            // object. Members the reverse map ignores keep the stub's initial values. A DTO mapped
            // to a workday and back therefore does not keep its RegularWorkday or
            // IsShortTimeWorkToday.
            return Mapper.Map<WorkdayDto, IWorkday>(workdayDto, new WorkdayStub());
        }
        #endregion public methods
        #endregion methods
    }
}
