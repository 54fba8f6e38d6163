/*
 * Converts two kinds of task data-transfer objects into TaskStub entities through a shared static
 * Mapper. Init registers one map per source type, and a static flag keeps it from registering them
 * a second time. The two ToTaskStub extension methods then look up those maps by type pair, so
 * Init must run before either one is called. Both maps copy the same scalar fields and both leave
 * IsNew and ProjectId unset. Only the ProjectTaskDto map also carries Project across.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Dao.Projects;

namespace TellaLin.Core.Services.ProjectService.Mappings
{
    public static class TaskStubMapping
    {
        /// <summary>
        /// Keeps Init from registering the maps again after its first successful call. It is set
        /// only after both map chains have finished, so a call that leaves through an exception
        /// keeps it false and a later call tries again.
        /// </summary>
        private static bool isInitialized = false;

        public static void Init()
        {
            if (!isInitialized)
            {
                // TaskDto is not given a project here, so Project is ignored along with IsNew and
                // ProjectId. Description is filled from TaskDescription, the one member whose
                // source name differs from the target. The chain ends by asserting the
                // configuration for this map.
                Mapper.CreateMap<TaskDto, TaskStub>()
                            .ForMember(target => target.Id,
                                opt => opt.MapFrom(src => src.Id))
                            .ForMember(target => target.IsDeleted,
                                opt => opt.MapFrom(src => src.IsDeleted))
                            .ForMember(target => target.TaskNameId,
                                opt => opt.MapFrom(src => src.TaskNameId))
                            .ForMember(target => target.Description,
                                opt => opt.MapFrom(src => src.TaskDescription))
                            .ForMember(target => target.Usage,
                                opt => opt.MapFrom(src => src.Usage))
                            .ForMember(target => target.CostFactor,
                                opt => opt.MapFrom(src => src.CostFactor))
                            .ForMember(target => target.TaskCode,
                                opt => opt.MapFrom(src => src.TaskCode))
                            .ForMember(target => target.WorktimeFactor,
                                opt => opt.MapFrom(src => src.WorktimeFactor))
                            .ForMember(target => target.WorkTypeNo,
                                opt => opt.MapFrom(src => src.WorkTypeNo))
                            .ForMember(target => target.OtherTypeNo,
                                opt => opt.MapFrom(src => src.OtherTypeNo))
                            .ForMember(target => target.WorkTimeRestriction,
                                opt => opt.MapFrom(src => src.WorkTimeRestriction))
                            .ForMember(target => target.MaxTaskWorkingTimePerDay,
                                opt => opt.MapFrom(src => src.MaxTaskWorkingTimePerDay))
                            .ForMember(target => target.IsNew,
                                opt => opt.Ignore())
                            .ForMember(target => target.ProjectId,
                                opt => opt.Ignore())
                            .ForMember(target => target.Project,
                                opt => opt.Ignore())
                            .AssertConfigurationIsValid();

                // Uses the same field list as the TaskDto map, but Project is copied from
                // src.Project. ProjectId is still ignored, so this map does not fill it in from
                // that Project.
                Mapper.CreateMap<ProjectTaskDto, TaskStub>()
                    .ForMember(target => target.Id,
                        opt => opt.MapFrom(src => src.Id))
                    .ForMember(target => target.IsDeleted,
                        opt => opt.MapFrom(src => src.IsDeleted))
                    .ForMember(target => target.TaskNameId,
                        opt => opt.MapFrom(src => src.TaskNameId))
                    .ForMember(target => target.Description,
                        opt => opt.MapFrom(src => src.TaskDescription))
                    .ForMember(target => target.Usage,
                        opt => opt.MapFrom(src => src.Usage))
                    .ForMember(target => target.TaskCode,
                        opt => opt.MapFrom(src => src.TaskCode))
                    .ForMember(target => target.CostFactor,
                        opt => opt.MapFrom(src => src.CostFactor))
                    .ForMember(target => target.WorktimeFactor,
                        opt => opt.MapFrom(src => src.WorktimeFactor))
                    .ForMember(target => target.WorkTypeNo,
                        opt => opt.MapFrom(src => src.WorkTypeNo))
                    .ForMember(target => target.OtherTypeNo,
                        opt => opt.MapFrom(src => src.OtherTypeNo))
                    .ForMember(target => target.Project,
                        opt => opt.MapFrom(src => src.Project))
                    .ForMember(target => target.WorkTimeRestriction,
                        opt => opt.MapFrom(src => src.WorkTimeRestriction))
                    .ForMember(target => target.MaxTaskWorkingTimePerDay,
                        opt => opt.MapFrom(src => src.MaxTaskWorkingTimePerDay))
                    .ForMember(target => target.IsNew,
                        opt => opt.Ignore())
                    .ForMember(target => target.ProjectId,
                        opt => opt.Ignore())
                    .AssertConfigurationIsValid();

                isInitialized = true;
            }
        }

        /// <summary>
        /// Relies on the TaskDto map registered by Init. Which overload runs depends on the static
        /// type of the argument, not its runtime type.
        /// </summary>
        public static TaskStub ToTaskStub(this TaskDto source) => Mapper.Map<TaskDto, TaskStub>(source);
        /// <summary>
        /// Relies on the ProjectTaskDto map, which is the only one of the two maps that sets
        /// Project on the resulting stub.
        /// </summary>
        public static TaskStub ToTaskStub(this ProjectTaskDto source) => Mapper.Map<ProjectTaskDto, TaskStub>(source);
    }
}
