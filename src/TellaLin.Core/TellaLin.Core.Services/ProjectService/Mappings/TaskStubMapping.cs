/*
 * Builds two member-by-member maps into TaskStub on the shared Mapper, one from TaskDto and one
 * from ProjectTaskDto, and exposes ToTaskStub extension methods that run them. Init is the entry
 * point: it asks Mapper.TryRegister for this class's full name and creates both maps only when
 * that call returns true. Each ToTaskStub overload converts through the map for its own source
 * type, so Init has to run before any conversion. Both maps copy the same task fields, take
 * Description from TaskDescription, and leave the project and audit-user members unset.
 */
namespace TellaLin.Core.Services.ProjectService.Mappings
{
    using System.Runtime.CompilerServices;
    using PrilaVia.Utils.Mapping;
    using TellaLin.Core.Services.Core.Dto;
    using TellaLin.Core.Services.ProjectService.Dto;
    using TellaLin.Dao.Projects;
    /// <summary>
    /// Contains the mapping ts to tsd.
    /// </summary>
    public static class TaskStubMapping
    {
        /// <summary>
        /// Initializes mapping between Task and TaskStub.
        /// Initializes mapping between ProjectTask and TaskStub.
        /// </summary>
        public static void Init()
        {
            // The class's full name is the registration key. When TryRegister returns false, this
            // call returns at once and neither map below is created.
            if (!Mapper.TryRegister(typeof(TaskStubMapping).FullName))
            {
                return;
            }

            // Each helper creates the map for one source type paired with TaskStub. Both must run
            // so that each ToTaskStub overload has a map to use.
            TaskStubMapping.MapTaskToTaskStub();
            TaskStubMapping.MapProjectTaskToTaskStub();
        }

        /// <summary>
        /// Converts a Task to a TaskStub.
        /// </summary>
        public static TaskStub ToTaskStub(this TaskDto source)
        {
            // Converts through the TaskDto map built by MapTaskToTaskStub. IsNew, ProjectId,
            // CreatedBy, LastUpdateBy, CreatedByUser and LastUpdateByUser are ignored there, so
            // the returned stub carries none of them from the source.
            return Mapper.Map<TaskDto, TaskStub>(source);
        }

        /// <summary>
        /// Converts a ProjectTask to a TaskStub.
        /// </summary>
        public static TaskStub ToTaskStub(this ProjectTaskDto source)
        {
            // Works like the TaskDto overload but uses the ProjectTaskDto map. That map also
            // ignores IsDeleted, so the result never takes that value from the source.
            return Mapper.Map<ProjectTaskDto, TaskStub>(source);
        }

        /// <summary>
        /// Map TaskDto to TaskStUB.
        /// </summary>
        private static void MapTaskToTaskStub()
        {
            // Sixteen members are copied from same-named TaskDto members, except Description,
            // which is read from TaskDescription. Six members are ignored: IsNew, ProjectId, and
            // the four audit-user fields. Of the audit data, only the LastUpdate and Created
            // timestamps are copied. The chain ends with AssertConfigurationIsValid, so the check
            // runs during Init, at the moment the map is created.
            Mapper.CreateMap<TaskDto, TaskStub>()
                .ForMember(target => target.Id, opt => opt.MapFrom(
                    src => src.Id))
                .ForMember(target => target.TaskLifeCycle, opt => opt.MapFrom(
                    src => src.TaskLifeCycle))
                .ForMember(target => target.TaskNameId, opt => opt.MapFrom(
                    src => src.TaskNameId))
                .ForMember(target => target.Description, opt => opt.MapFrom(
                    src => src.TaskDescription))
                .ForMember(target => target.Usage, opt => opt.MapFrom(
                    src => src.Usage))
                .ForMember(target => target.CostFactor, opt => opt.MapFrom(
                    src => src.CostFactor))
                .ForMember(target => target.TaskCode, opt => opt.MapFrom(
                    src => src.TaskCode))
                .ForMember(target => target.WorktimeFactor, opt => opt.MapFrom(
                    src => src.WorktimeFactor))
                .ForMember(target => target.WorkTypeNo, opt => opt.MapFrom(
                    src => src.WorkTypeNo))
                .ForMember(target => target.OtherTypeNo, opt => opt.MapFrom(
                    src => src.OtherTypeNo))
                .ForMember(target => target.WorkTimeRestriction, opt => opt.MapFrom(
                    src => src.WorkTimeRestriction))
                .ForMember(target => target.MaxTaskWorkingTimePerDay, opt => opt.MapFrom(
                    src => src.MaxTaskWorkingTimePerDay))
                .ForMember(target => target.IsNew, opt => opt.Ignore())
                .ForMember(target => target.ProjectId, opt => opt.Ignore())
                .ForMember(target => target.LastUpdate, opt => opt.MapFrom(
                    src => src.LastUpdate))
                .ForMember(target => target.LastUpdateBy, opt => opt.Ignore())
                .ForMember(target => target.Created, opt => opt.MapFrom(
                    src => src.Created))
                .ForMember(target => target.CreatedBy, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedByUser, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdateByUser, opt => opt.Ignore())
                .ForMember(dest => dest.TaskBackgroundColor, opt => opt.MapFrom(
                    src => src.TaskBackgroundColor))
                .ForMember(dest => dest.BudgetFactor, opt => opt.MapFrom(
                    src => src.BudgetFactor))
                .AssertConfigurationIsValid();
        }

        /// <summary>
        /// Map ProjectTaskDto to TaskStUB.
        /// </summary>
        private static void MapProjectTaskToTaskStub()
        {
            // Follows MapTaskToTaskStub member for member, including taking Description from
            // TaskDescription, and adds an Ignore for IsDeleted. When a TaskStub member is added
            // or renamed, both maps need the same change so that the two ToTaskStub overloads keep
            // filling the same set of members.
            Mapper.CreateMap<ProjectTaskDto, TaskStub>()
                .ForMember(target => target.Id, opt => opt.MapFrom(
                    src => src.Id))
                .ForMember(target => target.TaskLifeCycle, opt => opt.MapFrom(
                    src => src.TaskLifeCycle))
                .ForMember(target => target.TaskNameId, opt => opt.MapFrom(
                    src => src.TaskNameId))
                .ForMember(target => target.Description, opt => opt.MapFrom(
                    src => src.TaskDescription))
                .ForMember(target => target.Usage, opt => opt.MapFrom(
                    src => src.Usage))
                .ForMember(target => target.TaskCode, opt => opt.MapFrom(
                    src => src.TaskCode))
                .ForMember(target => target.CostFactor, opt => opt.MapFrom(
                    src => src.CostFactor))
                .ForMember(target => target.WorktimeFactor, opt => opt.MapFrom(
                    src => src.WorktimeFactor))
                .ForMember(target => target.WorkTypeNo, opt => opt.MapFrom(
                    src => src.WorkTypeNo))
                .ForMember(target => target.OtherTypeNo, opt => opt.MapFrom(
                    src => src.OtherTypeNo))
                .ForMember(target => target.WorkTimeRestriction, opt => opt.MapFrom(
                    src => src.WorkTimeRestriction))
                .ForMember(target => target.MaxTaskWorkingTimePerDay, opt => opt.MapFrom(
                     src => src.MaxTaskWorkingTimePerDay))
                .ForMember(target => target.IsNew, opt => opt.Ignore())
                .ForMember(target => target.ProjectId, opt => opt.Ignore())
                .ForMember(target => target.LastUpdate, opt => opt.MapFrom(
                    src => src.LastUpdate))
                .ForMember(target => target.LastUpdateBy, opt => opt.Ignore())
                .ForMember(target => target.Created, opt => opt.MapFrom(
                    src => src.Created))
                .ForMember(target => target.CreatedBy, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedByUser, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdateByUser, opt => opt.Ignore())
                .ForMember(dest => dest.TaskBackgroundColor, opt => opt.MapFrom(
                    src => src.TaskBackgroundColor))
                .ForMember(dest => dest.BudgetFactor, opt => opt.MapFrom(
                    src => src.BudgetFactor))
                // Not carried by ProjectTaskDto (or computed by the query): left at the default.
                .ForMember(d => d.IsDeleted, opt => opt.Ignore())
                .AssertConfigurationIsValid();
        }
    }
}
