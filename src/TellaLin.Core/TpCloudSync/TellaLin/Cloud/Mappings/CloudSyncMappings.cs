/*
 * Each mapping creates the target and presets the members whose names or shapes differ. It then
 * hands both objects to the reflection-based Copy, which fills every other writable property that
 * has a readable counterpart of the same name. Because Copy runs after the presets, a same-named
 * source property of a fitting type overrides a preset value.
 */
using System;
using System.Linq;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Cloud.Mappings
{
    /// <summary>
    /// Converts between the core service DTOs and the cloud sync service's data contracts; members
    /// of the same name are copied, enums by their numeric value; a project's task list is mapped task by task.
    /// </summary>
    public static class CloudSyncMappings
    {
        public static TpCloudSync.TimeEntryDto ToTimeEntryDto(this TimeEntrySaveDto dto) => Copy(dto, new TpCloudSync.TimeEntryDto());

        /// <summary>
        /// IsNew is preset to true for every entry taken from the cloud contract.
        /// </summary>
        public static TimeEntrySaveDto ToTimeEntrySaveDto(this TpCloudSync.TimeEntryDto dto) => Copy(dto, new TimeEntrySaveDto { IsNew = true });

        public static TpCloudSync.CustomerDto ToCustomerDto(this CustomerDto dto) => Copy(dto, new TpCloudSync.CustomerDto());

        public static CustomerDto ToCustomerDto(this TpCloudSync.CustomerDto dto) => Copy(dto, new CustomerDto());

        /// <summary>
        /// A null Customer gives Guid.Empty and a null TaskList stays null. The mapped task list
        /// survives Copy because a list of core tasks isn't assignable to a list of cloud tasks.
        /// </summary>
        public static TpCloudSync.ProjectDto ToProjectDto(this ProjectDto dto) => Copy(dto, new TpCloudSync.ProjectDto { CustomerId = dto.Customer?.Id ?? Guid.Empty, TaskList = dto.TaskList?.Select(t => t.ToTaskDto()).ToList() });

        /// <summary>
        /// Guid.Empty maps back to no customer; any other id yields a CustomerDto carrying only
        /// that Id.
        /// </summary>
        public static ProjectDto ToProjectDto(this TpCloudSync.ProjectDto dto) => Copy(dto, new ProjectDto { Customer = dto.CustomerId == Guid.Empty ? null : new CustomerDto { Id = dto.CustomerId }, TaskList = dto.TaskList?.Select(t => t.ToTaskDto()).ToList() });

        public static TpCloudSync.TaskDto ToTaskDto(this TaskDto dto) => Copy(dto, new TpCloudSync.TaskDto { TaskName = dto.TaskDescription });

        public static TaskDto ToTaskDto(this TpCloudSync.TaskDto dto) => Copy(dto, new TaskDto { TaskDescription = dto.TaskName });

        /// <summary>
        /// Matching is by exact, case-sensitive name against the runtime type of the source, and
        /// the source must not be null. Assignable values are set as the same reference, so lists
        /// end up shared. Other type mismatches are skipped and keep the target's current value.
        /// </summary>
        private static T Copy<T>(object source, T target)
        {
            foreach (var to in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                var from = source.GetType().GetProperty(to.Name);
                if (from == null || !from.CanRead)
                {
                    continue;
                }
                if (to.PropertyType.IsAssignableFrom(from.PropertyType))
                {
                    to.SetValue(target, from.GetValue(source));
                }
                else if (to.PropertyType.IsEnum && from.PropertyType.IsEnum)
                {
                    // Enums cross by number: a source member with value 2 becomes the target
                    // member with value 2, whatever its name. A value outside the int range throws
                    // OverflowException.
                    to.SetValue(target, Enum.ToObject(to.PropertyType, Convert.ToInt32(from.GetValue(source))));
                }
            }
            return target;
        }
    }
}
