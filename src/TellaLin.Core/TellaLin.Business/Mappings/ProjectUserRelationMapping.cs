using System.Threading;
using PrilaVia.Utils.Mapping;
using TellaLin.Dao.Projects;

namespace TellaLin.Business.Mappings
{
    /// <summary>
    /// Copies the settings of a project member onto the stored relation; the price per hour only
    /// when the current principal may manage it, as it is not transmitted otherwise.
    /// </summary>
    public static class ProjectUserRelationMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(ProjectUserRelationMapping).FullName))
                return;

            Mapper.CreateMap<IProjectUserRelation, IProjectUserRelation>()
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.ProjectId, opt => opt.Ignore())
                .ForMember(dest => dest.UserId, opt => opt.Ignore());
        }

        public static IProjectUserRelation UpdateProjectUserRelation(IProjectUserRelation relation, IProjectUserRelation source)
        {
            var pricePerHour = relation.PricePerHour;
            Mapper.Map(source, relation);
            if (!Thread.CurrentPrincipal.IsInRole("projectsMonetary@manage"))
                relation.PricePerHour = pricePerHour;
            return relation;
        }
    }
}
