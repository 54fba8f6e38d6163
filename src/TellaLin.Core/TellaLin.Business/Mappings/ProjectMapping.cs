/*
 * Registers, once, an IProject-to-IProject map that leaves out identity, tasks and members, and
 * applies it to copy one project's data onto another. Init must have run before UpdateProjectCore.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Dao.Projects;

namespace TellaLin.Business.Mappings
{
    /// <summary>
    /// Copies a project's own data onto a stored project; its identity, tasks and members stay.
    /// </summary>
    public static class ProjectMapping
    {
        public static void Init()
        {
            // Returns here when TryRegister refuses the class's full name, so repeated Init calls
            // create the map only once.
            if (!Mapper.TryRegister(typeof(ProjectMapping).FullName))
                return;

            Mapper.CreateMap<IProject, IProject>()
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.ProjectId, opt => opt.Ignore())
                .ForMember(dest => dest.TaskList, opt => opt.Ignore())
                .ForMember(dest => dest.UserRelations, opt => opt.Ignore());
        }

        public static IProject UpdateProjectCore(IProject project, IProject source)
        {
            // The source's values are written into the given project; ignored members keep the
            // values it already has.
            return Mapper.Map(source, project);
        }
    }
}
