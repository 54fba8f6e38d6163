/*
 * Sets up a mapping from IProjectTime to ProjectTimeDto and offers an extension method that
 * converts through it. Init builds the map, and ToProjectTimeDto later asks Mapper for that same
 * type pair.
 */
using PrilaVia.Utils.Mapping;
using System.Linq.Expressions;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Dao.Projects;

namespace TellaLin.Core.Services.ProjectService.Mappings
{
    public static class ProjectTimeMapping
    {
        public static void Init()
        {
            // The registration key is this class's full name, so every call to Init checks the
            // same entry; when TryRegister returns false, the map is not built again.
            if (!Mapper.TryRegister(typeof(ProjectTimeMapping).FullName))
            {
                return;
            }
            // Each of the nine DTO members is copied from the source property of the same name.
            // The validity check runs only after all members are configured.
            Mapper.CreateMap<IProjectTime, ProjectTimeDto>()
                .ForMember(dto => dto.HoursWorked, opt => opt.MapFrom(src => src.HoursWorked))
                .ForMember(dto => dto.Date, opt => opt.MapFrom(src => src.Date))
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.AvailableWork, opt => opt.MapFrom(src => src.AvailableWork))
                .ForMember(dto => dto.ScheduledWork, opt => opt.MapFrom(src => src.ScheduledWork))
                .ForMember(dto => dto.ProjectId, opt => opt.MapFrom(src => src.ProjectId))
                .ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserId))
                .ForMember(dto => dto.ApprovedHours, opt => opt.MapFrom(src => src.ApprovedHours))
                .ForMember(dto => dto.HoursToApprove, opt => opt.MapFrom(src => src.HoursToApprove))
                .AssertConfigurationIsValid();
        }

        /// <summary>
        /// The source and target types are given explicitly, so the IProjectTime to ProjectTimeDto
        /// map is used even when the object passed in is a concrete class.
        /// </summary>
        public static ProjectTimeDto ToProjectTimeDto(this IProjectTime source) => Mapper.Map<IProjectTime, ProjectTimeDto>(source);
    }
}
