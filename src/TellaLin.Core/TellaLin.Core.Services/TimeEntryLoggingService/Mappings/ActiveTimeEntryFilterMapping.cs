/*
 * Turns an ActiveTimeEntrySearchDto into an ActiveTimeEntryFilterStub. Init registers the mapping
 * once through Mapper, and it must run before ToActiveTimeEntryFilter, which maps with it and then
 * supplies a default user.
 */
using PrilaVia.Utils.Mapping;
using System;
using System.Linq;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings
{
    public static class ActiveTimeEntryFilterMapping
    {
        public static void Init()
        {
            // When TryRegister returns false, Init leaves without creating the map again.
            if (!Mapper.TryRegister(typeof(ActiveTimeEntryFilterMapping).FullName))
                return;

            // Each id list maps three ways. With exactly one id, that id goes into the single-id
            // field (ProjectId, TaskId or UserId) and the Filter flag stays false. With two or
            // more ids, the flag is true and the single-id field is Guid.Empty. A null list gives
            // a null array. Paging is zero-based: Page 2 with PageSize 10 gives FirstRow 21 and
            // LastRow 30. Without paging the range is 0 to int.MaxValue.
            Mapper.CreateMap<ActiveTimeEntrySearchDto, ActiveTimeEntryFilterStub>()
                .ForMember(dest => dest.FilterProjects, opt => opt.MapFrom(src => src.FilteredProjects != null && src.FilteredProjects.Count > 1))
                .ForMember(dest => dest.FilterTasks, opt => opt.MapFrom(src => src.FilteredTasks != null && src.FilteredTasks.Count > 1))
                .ForMember(dest => dest.FilterUsers, opt => opt.MapFrom(src => src.FilteredUsers != null && src.FilteredUsers.Count > 1))
                .ForMember(dest => dest.FilteredProjects, opt => opt.MapFrom(src => src.FilteredProjects == null ? null : src.FilteredProjects.Select(p => new ProjectStub { Id = p }).ToArray()))
                .ForMember(dest => dest.FilteredTasks, opt => opt.MapFrom(src => src.FilteredTasks == null ? null : src.FilteredTasks.Select(t => new TaskStub { Id = t }).ToArray()))
                .ForMember(dest => dest.FilteredUsers, opt => opt.MapFrom(src => src.FilteredUsers == null ? null : src.FilteredUsers.Select(u => new UserStub { Id = u }).ToArray()))
                .ForMember(dest => dest.FirstRow, opt => opt.MapFrom(src => src.UsePaging ? (src.Page * src.PageSize) + 1 : 0))
                .ForMember(dest => dest.LastRow, opt => opt.MapFrom(src => src.UsePaging ? (src.Page + 1) * src.PageSize : int.MaxValue))
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.ProjectId, opt => opt.MapFrom(src => src.FilteredProjects != null && src.FilteredProjects.Count == 1 ? src.FilteredProjects.Single() : Guid.Empty))
                .ForMember(dest => dest.TaskId, opt => opt.MapFrom(src => src.FilteredTasks != null && src.FilteredTasks.Count == 1 ? src.FilteredTasks.Single() : Guid.Empty))
                .ForMember(dest => dest.RowCount, opt => opt.Ignore())
                .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => src.FilteredUsers != null && src.FilteredUsers.Count == 1 ? src.FilteredUsers.Single() : Guid.Empty))
                // Not carried by ActiveTimeEntrySearchDto (or computed by the query): left at the default.
                .ForMember(d => d.FilteredUserJoinGroup, opt => opt.Ignore())
                .ForMember(d => d.FilteredUserJoinGroupCondition, opt => opt.Ignore())
                .ForMember(d => d.Scope, opt => opt.Ignore())
                .ForMember(d => d.OrderBy, opt => opt.Ignore())
                .AssertConfigurationIsValid(new ActiveTimeEntryFilterStub());
        }

        /// <summary>
        /// This depends on Init having registered the map already.
        /// </summary>
        public static IActiveTimeEntryFilter ToActiveTimeEntryFilter(this ActiveTimeEntrySearchDto source, Guid currentUserId)
        {
            var filter = Mapper.Map<ActiveTimeEntrySearchDto, ActiveTimeEntryFilterStub>(source);
            // UserId is Guid.Empty when FilteredUsers is null, empty or has several ids. In each
            // of these cases the filter falls back to currentUserId, even when FilterUsers is
            // true.
            if (filter.UserId == Guid.Empty)
                filter.UserId = currentUserId;
            return filter;
        }
    }
}
