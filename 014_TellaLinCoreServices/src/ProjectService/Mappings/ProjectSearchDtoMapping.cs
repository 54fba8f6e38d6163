/*
 * Translates a project search request DTO into the IProjectSearch query object: Init registers the
 * field mapping once, and the ToProjectSearch extension then applies it to fill a fresh
 * ProjectSearchStub.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Dao.Projects;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Core.Services.ProjectService.Mappings
{
    public static class ProjectSearchDtoMapping
    {
        /// <summary>
        /// Set after the map is registered, so later Init calls return early and the map is created
        /// only once.
        /// </summary>
        private static bool isInitialized;
    
        public static void Init()
        {
            if (isInitialized)
            {
                return;
            }
    
            // Page is zero-based: Page 2 with PageSize 10 gives FirstRow 21 and LastRow 31, while
            // with paging off the range runs from 0 to int.MaxValue. A lifecycle of Invalid falls
            // back to Live, so a request without one searches live projects.
            Mapper.CreateMap<ProjectSearchDto, IProjectSearch>()
                .ForMember(dto => dto.InTimeFrame, opt => opt.MapFrom(src => src.InTimeFrame))
                .ForMember(dto => dto.ParentProjectId, opt => opt.MapFrom(src => src.ParentProjectId))
                .ForMember(dto => dto.ProjectName, opt => opt.MapFrom(src => src.ProjectName))
                .ForMember(dto => dto.GenericSearch, opt => opt.MapFrom(src => src.GenericSearch))
                .ForMember(dto => dto.FirstRow, opt => opt.MapFrom(src => src.UsePaging ? src.Page * src.PageSize + 1 : 0))
                .ForMember(dto => dto.LastRow, opt => opt.MapFrom(src => src.UsePaging ? ((src.Page + 1) * src.PageSize) + 1 : int.MaxValue))
                .ForMember(dto => dto.EnrichWithTasks, opt => opt.MapFrom(src => src.EnrichWithTasks))
                .ForMember(dto => dto.ProjectLifeCycle, opt => opt.MapFrom(src => src.ProjectLifeCycle != Enums.Projects.ProjectLifeCycle.Invalid ? src.ProjectLifeCycle : Enums.Projects.ProjectLifeCycle.Live))
                .ForMember(dto => dto.EnrichWithUserRelations, opt => opt.MapFrom(src => src.EnrichWithUserDefinedCustomer))
                .ForMember(dto => dto.EnrichWithUserDefinedCustomer, opt => opt.MapFrom(src => src.EnrichWithUserDefinedCustomer))
                .ForMember(dto => dto.TaskIds, opt => opt.MapFrom(src => src.TaskIds))
                .ForMember(dto => dto.ProjectIds, opt => opt.MapFrom(src => src.ProjectIds))
                .ForMember(dto => dto.ProjectCode, opt => opt.MapFrom(src => src.ProjectCode))
                .IgnoreUnmappedProperties()
                .AssertConfigurationIsValid(new ProjectSearchStub());
    
            isInitialized = true;
        }

        /// <summary>
        /// Relies on the map that Init registers, and each call maps into a new ProjectSearchStub.
        /// </summary>
        public static IProjectSearch ToProjectSearch(this ProjectSearchDto dto)
        {
            return Mapper.Map<ProjectSearchDto, IProjectSearch>(dto, new ProjectSearchStub());
        }
    }
}
