/*
 * Turns a data-layer task into a TaskDto and offers an extension method that does the conversion.
 * Init registers the map with the shared Mapper under this class's full name. ToTaskDto then hands
 * each task to Mapper.Map, so it depends on Init having created that map.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProjectService.Dto;

using DaoTask = TellaLin.Dao.Projects.ITask;

namespace TellaLin.Core.Services.ProjectService.Mappings
{
    public static class TaskDtoMapping
    {
        public static void Init()
        {
            // Returns early when TryRegister yields false for this class's full name, so the map
            // below is only built on a call where registration succeeds.
            if (!Mapper.TryRegister(typeof(TaskDtoMapping).FullName))
                return;

            // Each member is listed explicitly, and most copy the source property of the same
            // name. TaskDescription is filled from Description rather than a same-named property,
            // and Grouping is ignored so it is never taken from the source.
            Mapper.CreateMap<DaoTask, TaskDto>()
                .ForMember(target => target.Id,                             opt => opt.MapFrom(src => src.Id))
                .ForMember(target => target.TaskLifeCycle,                  opt => opt.MapFrom(src => src.TaskLifeCycle))
                .ForMember(target => target.TaskDescription,                opt => opt.MapFrom(src => src.Description))
                .ForMember(target => target.Usage,                          opt => opt.MapFrom(src => src.Usage))
                .ForMember(target => target.CostFactor,                     opt => opt.MapFrom(src => src.CostFactor))
                .ForMember(target => target.TaskNameId,                     opt => opt.MapFrom(src => src.TaskNameId))
                .ForMember(target => target.TaskCode,                       opt => opt.MapFrom(src => src.TaskCode))
                .ForMember(target => target.WorktimeFactor,                 opt => opt.MapFrom(src => src.WorktimeFactor))
                .ForMember(target => target.BudgetFactor,                   opt => opt.MapFrom(src => src.BudgetFactor))
                .ForMember(target => target.WorkTypeNo,                     opt => opt.MapFrom(src => src.WorkTypeNo))
                .ForMember(target => target.OtherTypeNo,                    opt => opt.MapFrom(src => src.OtherTypeNo))
                .ForMember(target => target.WorkTimeRestriction,            opt => opt.MapFrom(src => src.WorkTimeRestriction))
                .ForMember(target => target.MaxTaskWorkingTimePerDay,       opt => opt.MapFrom(src => src.MaxTaskWorkingTimePerDay))
                .ForMember(target => target.Grouping,                       opt => opt.Ignore())
                .ForMember(target => target.TaskBackgroundColor,            opt => opt.MapFrom(src => src.TaskBackgroundColor))
                .ForMember(target => target.LastUpdate,                      opt => opt.MapFrom(src => src.LastUpdate))
                .ForMember(target => target.Created,                         opt => opt.MapFrom(src => src.Created))
                // Not carried by DaoTask (or computed by the query): left at the default.
                .ForMember(d => d.SaveAsName, opt => opt.Ignore())
                .AssertConfigurationIsValid();
        }

        /// <summary>
        /// Extension form so callers can write task.ToTaskDto(); the result is whatever Mapper.Map
        /// produces for the map set up in Init.
        /// </summary>
        public static TaskDto ToTaskDto(this DaoTask source)
        {
            return Mapper.Map<DaoTask, TaskDto>(source);
        }
    }
}
