/*
 * Converts time-entry search requests between the service DTOs and the data-layer filter types, in
 * both directions. Init registers three maps with the shared Mapper, but exits before creating any
 * of them when Mapper.TryRegister returns false for this class's full name. The three
 * ToTimeEntryFilter extension methods then run those maps. Two of them go on to overwrite the
 * log-on and log-off bounds with whatever TimeFrameFilteringHelper.CalculateTimeFrame yields for
 * the requested time frame. Going from DTO to filter turns id lists into stub arrays plus flags
 * and single ids, page numbers into row bounds, and nullable booleans into nullable bytes; the
 * reverse direction rebuilds the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.TimeEntryService.Mappings
{
    /// <summary>
    /// This class correlates the dependency injectors for object mapping
    /// </summary>
    public static class TimeEntryFilterMapping
    {
        /// <summary>
        /// Registers the object mappings once
        /// </summary>
        public static void Init()
        {
            // The registration key is this class's full type name; when TryRegister returns false,
            // this call creates none of the maps below.
            if (!Mapper.TryRegister(typeof(TimeEntryFilterMapping).FullName))
            {
                return;
            }

            // A list with exactly one project, task or user id sets ProjectId, TaskId or UserId
            // and leaves the matching Filter flag false; two or more ids set the flag and leave
            // the single id as Guid.Empty. Customers have no single-id member, so FilterCustomers
            // is true for one or more. A null list stays null, while an empty list gives an empty
            // stub array, a false flag and Guid.Empty.
            Mapper.CreateMap<TimeEntrySearchDto, TimeEntryFilterStub>()
                  .ForMember(dest => dest.Confidentiality, opt => opt.MapFrom(src => src.Confidentiality))
                  .ForMember(dest => dest.FilterProjects, opt => opt.MapFrom(src => (src.FilteredProjects != null && src.FilteredProjects.Count > 1)))
                  .ForMember(dest => dest.FilterTasks, opt => opt.MapFrom(src => (src.FilteredTasks != null && src.FilteredTasks.Count > 1)))
                  .ForMember(dest => dest.FilterUsers, opt => opt.MapFrom(src => (src.FilteredUsers != null && src.FilteredUsers.Count > 1)))
                  .ForMember(dest => dest.FilterCustomers, opt => opt.MapFrom(src => (src.FilteredCustomers != null && src.FilteredCustomers.Count >= 1)))
                  .ForMember(dest => dest.FilteredProjects, opt => opt.MapFrom(src => src.FilteredProjects == null ? null : src.FilteredProjects.Select(p => new ProjectStub { Id = p }).ToArray()))
                  .ForMember(dest => dest.FilteredTasks, opt => opt.MapFrom(src => src.FilteredTasks == null ? null : src.FilteredTasks.Select(t => new TaskStub { Id = t }).ToArray()))
                  .ForMember(dest => dest.FilteredUsers, opt => opt.MapFrom(src => src.FilteredUsers == null ? null : src.FilteredUsers.Select(u => new Dao.Users.UserStub { Id = u }).ToArray()))
                  .ForMember(dest => dest.FirstRow, opt => opt.MapFrom(src => src.UsePaging ? (src.Page * src.PageSize) + 1 : 0))
                  .ForMember(dest => dest.LastRow, opt => opt.MapFrom(src => src.UsePaging ? (src.Page + 1) * src.PageSize : int.MaxValue))
                  .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                  .ForMember(dest => dest.IsNew, opt => opt.MapFrom(src => src.IsNew))
                  .ForMember(dest => dest.CreatedBy, opt => opt.MapFrom(src => src.CreatedBy))
                  .ForMember(dest => dest.LogoffTime, opt => opt.MapFrom(src => src.LogoffTime ?? DateTime.MinValue))
                  .ForMember(dest => dest.LogonTime, opt => opt.MapFrom(src => src.LogonTime ?? DateTime.MinValue))
                  .ForMember(dest => dest.FirstModificationTime, opt => opt.MapFrom(src => src.FirstModificationTime ?? DateTime.MinValue))
                  .ForMember(dest => dest.LastModificationTime, opt => opt.MapFrom(src => src.LastModificationTime ?? DateTime.MinValue))
                  .ForMember(dest => dest.Payment, opt => opt.MapFrom(src => src.Payment))
                  .ForMember(dest => dest.ProjectId, opt => opt.MapFrom(src => (src.FilteredProjects != null && src.FilteredProjects.Count == 1) ? src.FilteredProjects.Single() : Guid.Empty))
                  .ForMember(dest => dest.TaskId, opt => opt.MapFrom(src => (src.FilteredTasks != null && src.FilteredTasks.Count == 1) ? src.FilteredTasks.Single() : Guid.Empty))
                  .ForMember(dest => dest.ReportTitle, opt => opt.MapFrom(src => src.ReportTitle))
                  .ForMember(dest => dest.RowCount, opt => opt.Ignore())
                  .ForMember(dest => dest.ShowWeekdays, opt => opt.MapFrom(src => src.ShowWeekdays))
                  .ForMember(dest => dest.ShowMissingdays, opt => opt.MapFrom(src => src.ShowMissingdays))
                  .ForMember(dest => dest.ShowBreaks, opt => opt.MapFrom(src => src.ShowBreaks))
                  .ForMember(dest => dest.ShowPublicHolidays, opt => opt.MapFrom(src => src.ShowPublicHolidays))
                  .ForMember(dest => dest.ShowWeekends, opt => opt.MapFrom(src => src.ShowWeekends))
                  .ForMember(dest => dest.ShowWorkingTime, opt => opt.MapFrom(src => src.ShowWorkingTime))
                  .ForMember(dest => dest.PreventDataPreview, opt => opt.MapFrom(src => src.PreventDataPreview))
                  .ForMember(dest => dest.TimeFrame, opt => opt.MapFrom(src => src.TimeFrame))
                  .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => (src.FilteredUsers != null && src.FilteredUsers.Count == 1) ? src.FilteredUsers.Single() : Guid.Empty))
                  .ForMember(dest => dest.FilteredCustomers, opt => opt.MapFrom(src => src.FilteredCustomers == null ? null : src.FilteredCustomers.Select(c => new CustomerStub { Id = c }).ToArray()))
                  .ForMember(dest => dest.IsImportant, opt => opt.MapFrom(src => src.IsImportant == null ? (byte?)null : (byte?)(src.IsImportant.Value ? 1 : 0)))
                  .ForMember(dest => dest.IsOnSite, opt => opt.MapFrom(src => src.IsOnSite == null ? (byte?)null : (byte?)(src.IsOnSite.Value ? 1 : 0)))
                  .ForMember(dest => dest.IsNotInvoiced, opt => opt.MapFrom(src => src.IsNotInvoiced == null ? (byte?)null : (byte?)(src.IsNotInvoiced.Value ? 1 : 0)))
                  .ForMember(dest => dest.EnhanceWithAuditTrail, opt => opt.MapFrom(src => src.EnhanceWithAuditTrail))
                  .ForMember(dest => dest.MergeOvernightEntries, opt => opt.MapFrom(src => src.MergeOvernightEntries))
                  .ForMember(dest => dest.TimeEntryTypes, opt => opt.Ignore())
                  .ForMember(dest => dest.EntryAtTime, opt => opt.Ignore())
                  .ForMember(dest => dest.GenericSearch, opt => opt.MapFrom(src => src.GenericSearch))
                  .ForMember(dest => dest.ProjectLifeCycle, opt => opt.MapFrom(src => src.ProjectLifeCycle))
                  .ForMember(dest => dest.DescriptionFilter, opt => opt.MapFrom(src => src.DescriptionFilter))
                  .ForMember(dest => dest.TimesApprovalFilter, opt => opt.MapFrom(src => src.TimesApprovalFilter))
                  // Query state of the 039 filter, computed when the search runs.
                  .ForMember(dest => dest.FilterProjectsCondition, opt => opt.Ignore())
                  .ForMember(dest => dest.FilterTasksCondition, opt => opt.Ignore())
                  .ForMember(dest => dest.FilterUsersCondition, opt => opt.Ignore())
                  .ForMember(dest => dest.FilterCustomersCondition, opt => opt.Ignore())
                  .ForMember(dest => dest.HasGlobalProjectApproval, opt => opt.Ignore())
                  .ForMember(dest => dest.HasGlobalAttendanceApproval, opt => opt.Ignore())
                  .ForMember(dest => dest.Scope, opt => opt.Ignore())
                  .ForMember(dest => dest.OrderBy, opt => opt.Ignore())
                  .AssertConfigurationIsValid(new TimeEntryFilterStub());

            // Each id list is rebuilt as the stub list's ids when its flag is set and the list is
            // present. Otherwise it is a one-element list of ProjectId, TaskId or UserId when that
            // is not Guid.Empty, and null if neither holds. So a single project id carried forward
            // as ProjectId comes back as a list of one. Customer ids are copied whenever the list
            // is non-null, without checking FilterCustomers.
            Mapper.CreateMap<ITimeEntryFilter, TimeEntrySearchDto>()
                  .ForMember(dest => dest.FilteredProjects, opt => opt.MapFrom(src => (src.FilterProjects && src.FilteredProjects != null) ? src.FilteredProjects.Select(p => p.Id).ToList() : src.ProjectId != Guid.Empty ? new List<Guid> { src.ProjectId } : null))
                  .ForMember(dest => dest.FilteredTasks, opt => opt.MapFrom(src => (src.FilterTasks && src.FilteredTasks != null) ? src.FilteredTasks.Select(t => t.Id).ToList() : src.TaskId != Guid.Empty ? new List<Guid> { src.TaskId } : null))
                  .ForMember(dest => dest.FilteredUsers, opt => opt.MapFrom(src => (src.FilterUsers && src.FilteredUsers != null) ? src.FilteredUsers.Select(u => u.Id).ToList() : src.UserId != Guid.Empty ? new List<Guid> { src.UserId } : null))
                  .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                  .ForMember(dest => dest.IsNew, opt => opt.MapFrom(src => src.IsNew))
                  .ForMember(dest => dest.CreatedBy, opt => opt.MapFrom(src => src.CreatedBy))
                  .ForMember(dest => dest.ReportTitle, opt => opt.MapFrom(src => src.ReportTitle))
                  .ForMember(dest => dest.Confidentiality, opt => opt.MapFrom(src => src.Confidentiality))
                  .ForMember(dest => dest.LogoffTime, opt => opt.MapFrom(src => (DateTime?)src.LogoffTime))
                  .ForMember(dest => dest.LogonTime, opt => opt.MapFrom(src => (DateTime?)src.LogonTime))
                  .ForMember(dest => dest.FirstModificationTime, opt => opt.MapFrom(src => (DateTime?)src.FirstModificationTime))
                  .ForMember(dest => dest.LastModificationTime, opt => opt.MapFrom(src => (DateTime?)src.LastModificationTime))
                  .ForMember(dest => dest.Payment, opt => opt.MapFrom(src => src.Payment))
                  .ForMember(dest => dest.ShowWeekdays, opt => opt.MapFrom(src => src.ShowWeekdays))
                  .ForMember(dest => dest.ShowMissingdays, opt => opt.MapFrom(src => src.ShowMissingdays))
                  .ForMember(dest => dest.ShowBreaks, opt => opt.MapFrom(src => src.ShowBreaks))
                  .ForMember(dest => dest.ShowPublicHolidays, opt => opt.MapFrom(src => src.ShowPublicHolidays))
                  .ForMember(dest => dest.ShowWeekends, opt => opt.MapFrom(src => src.ShowWeekends))
                  .ForMember(dest => dest.ShowWorkingTime, opt => opt.MapFrom(src => src.ShowWorkingTime))
                  .ForMember(dest => dest.PreventDataPreview, opt => opt.MapFrom(src => src.PreventDataPreview))
                  .ForMember(dest => dest.FilteredCustomers, opt => opt.MapFrom(src => src.FilteredCustomers == null ? null : src.FilteredCustomers.Select(c => c.Id).ToList()))
                  .ForMember(dest => dest.UsePaging, opt => opt.Ignore())
                  .ForMember(dest => dest.Page, opt => opt.Ignore())
                  .ForMember(dest => dest.PageSize, opt => opt.Ignore())
                  .ForMember(dest => dest.IsImportant, opt => opt.MapFrom(src => src.IsImportant))
                  .ForMember(dest => dest.IsOnSite, opt => opt.MapFrom(src => src.IsOnSite))
                  .ForMember(dest => dest.IsNotInvoiced, opt => opt.MapFrom(src => src.IsNotInvoiced))
                  .ForMember(dest => dest.EnhanceWithAuditTrail, opt => opt.MapFrom(src => src.EnhanceWithAuditTrail))
                  .ForMember(dest => dest.MergeOvernightEntries, opt => opt.MapFrom(src => src.MergeOvernightEntries))
                  .ForMember(dest => dest.TimeFrame, opt => opt.MapFrom(src => src.TimeFrame))
                  .ForMember(dest => dest.IsInGroupIds, opt => opt.Ignore())
                  .ForMember(dest => dest.IsNotInGroupIds, opt => opt.Ignore())
                  .ForMember(dest => dest.GenericSearch, opt => opt.MapFrom(src => src.GenericSearch))
                  .ForMember(dest => dest.ProjectLifeCycle, opt => opt.MapFrom(src => ProjectLifeCycle.All))
                  .ForMember(dest => dest.DescriptionFilter, opt => opt.MapFrom(src => src.DescriptionFilter))
                  .ForMember(dest => dest.TimesApprovalFilter, opt => opt.MapFrom(src => src.TimesApprovalFilter))
                  .ForMember(dest => dest.DisplayName, opt => opt.Ignore())
                  .AssertConfigurationIsValid(new TimeEntrySearchDto());

            // Only Id, DeepLoad and Confidentiality are copied; IsNew and UserId are ignored here,
            // and UserId is filled in afterwards by the third ToTimeEntryFilter overload.
            Mapper.CreateMap<TimeEntryFilterSearchDto, ITimeEntryFilterSearch>()
                .ForMember(entity => entity.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(entity => entity.DeepLoad, opt => opt.MapFrom(src => src.DeepLoad))
                .ForMember(entity => entity.Confidentiality, opt => opt.MapFrom(src => src.Confidentiality))
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.UserId, opt => opt.Ignore())
                .AssertConfigurationIsValid(new TimeEntryFilterSearchStub());
        }

        /// <summary>
        /// Converts a search DTO into a data-layer filter for the given user, relying on the first
        /// map that Init creates, then fills in the user and the time-frame bounds.
        /// </summary>
        public static ITimeEntryFilter ToTimeEntryFilter(this TimeEntrySearchDto source, Guid currentUserId)
        {
            // The result is a new TimeEntryFilterStub built by the DTO-to-stub rules registered in
            // Init.
            TimeEntryFilterStub result = Mapper.Map<TimeEntrySearchDto, TimeEntryFilterStub>(source);

            // Falls back to the current user only when no single user was picked and no multi-user
            // filter is active. For example, null or empty FilteredUsers yields Guid.Empty and a
            // false flag, so the current user is used; two user ids set FilterUsers and leave
            // UserId empty, so the filter keeps the listed users.
            if (result.UserId == Guid.Empty && !result.FilterUsers)
            {
                result.UserId = currentUserId;
            }

            DateTime? filterLogonTime;
            DateTime? filterLogoffTime;
            // The time frame comes from the source DTO. Any bound it yields replaces the LogonTime
            // or LogoffTime mapped from the DTO, and a bound left null keeps the mapped value,
            // which is DateTime.MinValue when the DTO had none.
            TimeFrameFilteringHelper.CalculateTimeFrame(source.TimeFrame, out filterLogonTime, out filterLogoffTime);

            if (filterLogonTime.HasValue)
            {
                result.LogonTime = filterLogonTime.Value;
            }

            if (filterLogoffTime.HasValue)
            {
                result.LogoffTime = filterLogoffTime.Value;
            }

            return result;
        }

        /// <summary>
        /// Converts a stored filter back into a search DTO using the second map from Init, then
        /// applies the same time-frame override to the DTO's nullable times. Paging fields keep the
        /// DTO's defaults because that map ignores them.
        /// </summary>
        public static TimeEntrySearchDto ToTimeEntryFilter(this ITimeEntryFilter source)
        {
            TimeEntrySearchDto result = Mapper.Map<ITimeEntryFilter, TimeEntrySearchDto>(source);

            DateTime? filterLogonTime;
            DateTime? filterLogoffTime;
            // A bound that comes back null leaves the time copied by the map, so only the bounds
            // the time frame defines replace the stored ones.
            TimeFrameFilteringHelper.CalculateTimeFrame(source.TimeFrame, out filterLogonTime, out filterLogoffTime);

            if (filterLogonTime.HasValue)
            {
                result.LogonTime = filterLogonTime;
            }

            if (filterLogoffTime.HasValue)
            {
                result.LogoffTime = filterLogoffTime;
            }

            return result;
        }

        /// <summary>
        /// Maps into a fresh TimeEntryFilterSearchStub, so members the map ignores, such as IsNew,
        /// keep that stub's defaults.
        /// </summary>
        public static ITimeEntryFilterSearch ToTimeEntryFilter(this TimeEntryFilterSearchDto source, Guid currentUserId)
        {
            ITimeEntryFilterSearch result = Mapper.Map<TimeEntryFilterSearchDto, ITimeEntryFilterSearch>(source, new TimeEntryFilterSearchStub());

            // UserId is always overwritten with the caller's id, whatever the DTO carried.
            result.UserId = currentUserId;

            return result;
        }
    }
}
