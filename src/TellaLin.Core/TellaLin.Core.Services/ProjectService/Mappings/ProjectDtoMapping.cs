/*
 * Builds two-way maps between IProject and ProjectDto in the shared Mapper; ToProjectDto and
 * Update work only after Init has run. Going to the DTO, tasks become TaskDtos, the owner becomes
 * a UserProfileDto, and a null MaxWorkingTime becomes 0. The customer is skipped by the map and
 * filled in afterwards. Going back, owner and customer shrink to ids, with Guid.Empty when absent,
 * and tasks become task stubs.
 */
using System;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.CustomerService.Mappings;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;

namespace TellaLin.Core.Services.ProjectService.Mappings
{
    /// <summary>
    /// Members of the same name and type are copied; tasks, owner and customer travel as DTOs.
    /// </summary>
    public static class ProjectDtoMapping
    {
        public static void Init()
        {
            // If TryRegister reports false for this class's full name, Init returns at once, so
            // repeated calls never build the maps twice.
            if (!Mapper.TryRegister(typeof(ProjectDtoMapping).FullName))
                return;

            Mapper.CreateMap<IProject, ProjectDto>()
                .ForMember(dto => dto.TaskList, opt => opt.MapFrom(src => src.TaskList == null ? null : src.TaskList.Select(t => t.ToTaskDto()).ToList()))
                .ForMember(dto => dto.ProjectOwner, opt => opt.MapFrom(src => src.ProjectOwner.ToUserProfileDto()))
                .ForMember(dto => dto.MaxWorkingTime, opt => opt.MapFrom(src => src.MaxWorkingTime ?? 0))
                .ForMember(dto => dto.Customer, opt => opt.Ignore());

            // This rule undoes the one above: any MaxWorkingTime of 0 or less becomes null. For
            // example, -1 becomes null, 0 becomes null, and 7.5 stays 7.5.
            Mapper.CreateMap<ProjectDto, IProject>()
                .ForMember(dest => dest.TaskList, opt => opt.MapFrom(src => src.TaskList == null ? null : src.TaskList.Select(t => (ITask)t.ToTaskStub()).ToList()))
                .ForMember(dest => dest.ProjectOwnerId, opt => opt.MapFrom(src => src.ProjectOwner == null ? Guid.Empty : src.ProjectOwner.Id))
                .ForMember(dest => dest.CustomerId, opt => opt.MapFrom(src => src.Customer == null ? Guid.Empty : src.Customer.Id))
                // The DTO carries no "unset": 0 hours means the project has no working-time limit.
                .ForMember(dest => dest.MaxWorkingTime, opt => opt.MapFrom(src => src.MaxWorkingTime > 0 ? src.MaxWorkingTime : (double?)null));
        }

        public static ProjectDto ToProjectDto(this IProject project, ICustomer customer = null)
        {
            // The map ignores Customer, so without a customer argument dto.Customer stays null.
            var dto = Mapper.Map<IProject, ProjectDto>(project);
            dto.Customer = customer?.ToCustomerDto();
            return dto;
        }

        /// <summary>
        /// Writes the DTO's members onto the given project and returns it.
        /// </summary>
        public static IProject Update(IProject project, ProjectDto dto)
        {
            // This goes through the ProjectDto to IProject map, so owner and customer arrive only
            // as ids.
            return Mapper.Map(dto, project);
        }
    }
}
