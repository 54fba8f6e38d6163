/*
 * Turns a project search request DTO into the IProjectSearch query object. Init builds the field
 * map once, and ToProjectSearch applies that map to each request. Along the way it converts page
 * numbers into a row range and gives the life cycle filter a default.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.ProjectService.Mappings;

public static class ProjectSearchDtoMapping
{
    /// <summary>
    /// Builds the ProjectSearchDto to IProjectSearch map and checks it against a ProjectSearchStub
    /// instance.
    /// </summary>
    public static void Init()
    {
        // If TryRegister reports false for this class's full name, Init returns without building
        // the map again.
        if (!Mapper.TryRegister(typeof(ProjectSearchDtoMapping).FullName)) return;

        // Page is zero-based. Page 2 with PageSize 10 gives FirstRow 21 and LastRow 31. A
        // UsePaging value other than true gives rows 0 to int.MaxValue. A ProjectLifeCycle of None
        // becomes Active.
        Mapper.CreateMap<ProjectSearchDto, IProjectSearch>()
            .ForMember(dto => dto.InTimeFrame, opt => opt.MapFrom(src => src.InTimeFrame))
            .ForMember(dto => dto.ParentProjectId, opt => opt.MapFrom(src => src.ParentProjectId))
            .ForMember(dto => dto.ProjectName, opt => opt.MapFrom(src => src.ProjectName))
            .ForMember(dto => dto.GenericSearch, opt => opt.MapFrom(src => src.GenericSearch))
            .ForMember(dto => dto.FirstRow, opt => opt.MapFrom(src => src.UsePaging == true ? (src.Page * src.PageSize + 1) : 0))
            .ForMember(dto => dto.LastRow, opt => opt.MapFrom(src => src.UsePaging == true ? ((src.Page + 1) * src.PageSize + 1) : int.MaxValue))
            .ForMember(dto => dto.EnrichWithTasks, opt => opt.MapFrom(src => src.EnrichWithTasks))
            .ForMember(dto => dto.ProjectLifeCycle, opt => opt.MapFrom(src => src.ProjectLifeCycle != ProjectLifeCycle.None ? src.ProjectLifeCycle : ProjectLifeCycle.Active))
            .ForMember(dto => dto.EnrichWithUserRelations, opt => opt.MapFrom(src => src.EnrichWithUserDefinedCustomer))
            .ForMember(dto => dto.EnrichWithUserDefinedCustomer, opt => opt.MapFrom(src => src.EnrichWithUserDefinedCustomer))
            .ForMember(dto => dto.TaskIds, opt => opt.MapFrom(src => src.TaskIds))
            .ForMember(dto => dto.ProjectIds, opt => opt.MapFrom(src => src.ProjectIds))
            .ForMember(dto => dto.ProjectCode, opt => opt.MapFrom(src => src.ProjectCode))
            .ForMember(dto => dto.IncludeParentProjects, opt => opt.MapFrom(src => src.IncludeParentProjects))
            .ForMember(dto => dto.SortByUsingFrequency, opt => opt.MapFrom(src => src.SortByUsingFrequency))

            .IgnoreUnmappedProperties()
            .AssertConfigurationIsValid(new ProjectSearchStub());
    }

    /// <summary>
    /// Maps onto a fresh ProjectSearchStub, the same type Init validates the map against.
    /// </summary>
    public static IProjectSearch ToProjectSearch(this ProjectSearchDto dto)
    {
        return Mapper.Map<ProjectSearchDto, IProjectSearch>(dto, new ProjectSearchStub());
    }
}
