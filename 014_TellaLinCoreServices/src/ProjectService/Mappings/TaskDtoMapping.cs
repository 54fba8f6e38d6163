/*
 * Registers a mapping from ITask to TaskDto once per process and offers an extension method that
 * converts a task through it. Call Init before ToTaskDto, since the conversion relies on the
 * registered map.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Dao.Projects;

namespace TellaLin.Core.Services.ProjectService.Mappings
{
    public static class TaskDtoMapping
    {
        /// <summary>
        /// Set only after the whole map has been built and checked, so later Init calls return
        /// early.
        /// </summary>
        static bool isInitialized;

        public static void Init()
        {
            if (isInitialized)
                return;

            // Fields are listed one by one; only Description changes name, to TaskDescription. If
            // the final check throws, the flag stays false and the next Init call tries again.
            Mapper.CreateMap<ITask, TaskDto>()
                .ForMember(target => target.Id,              opt => opt.MapFrom(src => src.Id))
                .ForMember(target => target.IsDeleted,       opt => opt.MapFrom(src => src.IsDeleted))
                .ForMember(target => target.TaskDescription, opt => opt.MapFrom(src => src.Description))
                .ForMember(target => target.Usage,           opt => opt.MapFrom(src => src.Usage))
                .ForMember(target => target.CostFactor,      opt => opt.MapFrom(src => src.CostFactor))
                .ForMember(target => target.TaskNameId,      opt => opt.MapFrom(src => src.TaskNameId))
                .ForMember(target => target.TaskCode,        opt => opt.MapFrom(src => src.TaskCode))
                .ForMember(target => target.WorktimeFactor,  opt => opt.MapFrom(src => src.WorktimeFactor))
                .ForMember(target => target.WorkTypeNo,      opt => opt.MapFrom(src => src.WorkTypeNo))
                .ForMember(target => target.OtherTypeNo,     opt => opt.MapFrom(src => src.OtherTypeNo))
                .ForMember(target => target.WorkTimeRestriction, opt => opt.MapFrom(src => src.WorkTimeRestriction))
                .ForMember(target => target.MaxTaskWorkingTimePerDay,  opt => opt.MapFrom(src => src.MaxTaskWorkingTimePerDay))
                .AssertConfigurationIsValid();

            isInitialized = true;
        }

        /// <summary>
        /// Called as task.ToTaskDto().
        /// </summary>
        public static TaskDto ToTaskDto(this ITask source)
        {
            return Mapper.Map<ITask, TaskDto>(source);
        }
    }
}
