using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Dao.Projects;

namespace TellaLin.Core.Services.ProjectService.Mappings
{
    public static class ProjectStubMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(ProjectStubMapping).FullName))
                return;

            ProjectDtoMapping.Init();
        }

        /// <summary>
        /// A new ProjectStub filled from the DTO by the ProjectDto to IProject map.
        /// </summary>
        public static ProjectStub ToProjectStub(this ProjectDto project)
        {
            return (ProjectStub)Mapper.Map<ProjectDto, IProject>(project, new ProjectStub());
        }
    }
}
