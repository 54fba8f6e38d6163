/*
 * Builds flat export rows from stored project-user relations and turns imported rows back into
 * relations, using the PrilaVia mapper for the shared fields. Init must have run before either
 * extension method is used. It creates both maps only when TryRegister accepts the class name as a
 * key.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;

namespace TellaLin.Core.Services.ProjectService.Mappings
{
    /// <summary>
    /// The export row names project, user and customer; the relation itself carries the ids.
    /// </summary>
    public static class ProjectUserRelationDtoMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(ProjectUserRelationDtoMapping).FullName))
                return;

            Mapper.CreateMap<IProjectUserRelation, ProjectUserRelationDto>();
            // ProjectId and UserId are skipped because the row carries names only;
            // ToProjectUserRelation sets both afterwards from resolved ids.
            Mapper.CreateMap<ProjectUserRelationDto, IProjectUserRelation>()
                .ForMember(dest => dest.ProjectId, opt => opt.Ignore())
                .ForMember(dest => dest.UserId, opt => opt.Ignore());
        }

        public static ProjectUserRelationDto ToProjectUserRelationDto(this IProjectUserRelation relation, IProject project, IUser user, ICustomer customer)
        {
            var dto = Mapper.Map<IProjectUserRelation, ProjectUserRelationDto>(relation);
            // project must not be null, while a missing user or customer leaves the name fields
            // null and the rights at their default.
            dto.Project = project.ProjectName;
            dto.SaveAsName = user?.SaveAsName;
            dto.UserRights = user?.Rights ?? default;
            dto.CustomerName = customer?.CustomerName;
            dto.CustomerRefNr = customer?.CustomerRefNr;
            return dto;
        }

        public static IProjectUserRelation ToProjectUserRelation(this ProjectUserRelationDto dto, Guid projectId, Guid userId)
        {
            var relation = Mapper.Map<ProjectUserRelationDto, IProjectUserRelation>(dto, new ProjectUserRelationStub());
            relation.ProjectId = projectId;
            relation.UserId = userId;
            return relation;
        }
    }
}
