/*
 * Registers three object-mapping configurations between time-entry search DTOs and filter objects,
 * and offers extension methods that use them. Init must run before any conversion helper, and it
 * registers the maps only once. The forward direction puts a lone project, task or user id into a
 * single-id field and keeps several ids as stub arrays with a flag. The reverse direction rebuilds
 * id lists from either form and then replaces the logon and logoff times with those worked out
 * from the filter's time frame. The search conversion always sets the user to the caller's id.
 */
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Enums.TimeEntries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;

namespace TellaLin.Core.Services.TimeEntryService.Mappings
{
    public static class TimeEntryFilterMapping
    {
        /// <summary>
        /// Set to true only after all three maps are created, so any later Init call returns before
        /// registering the maps again.
        /// </summary>
        private static bool isInitialized = false;

        public static void Init()
        {
            if (isInitialized) return;

            #region TIMEENTRY DTO ==> FILTER

            // For projects, tasks and users a single id goes into ProjectId, TaskId or UserId and
            // leaves the Filter flag false, while two or more ids set the flag; the stub arrays
            // are filled in both cases. Customers have no single-id field, so their flag is set
            // from one id upward. Paging is zero-based: with Page 2 and PageSize 20, FirstRow is
            // 41 and LastRow is 60; without paging the range is 0 to Int32.MaxValue. Missing times
            // become DateTime.MinValue.
            Mapper
                .CreateMap<TimeEntrySearchDto, TimeEntryFilterStub>()
                .ForMember(dest => dest.Confidentiality, opt => opt.MapFrom(src => src.Confidentiality))
                .ForMember(dest => dest.Created, opt => opt.MapFrom(src => src.Created))
                .ForMember(dest => dest.CreatedBy, opt => opt.MapFrom(src => src.CreatedBy))
                .ForMember(dest => dest.FilterProjects, opt => opt.MapFrom(src => src.FilteredProjects != null && src.FilteredProjects.Count > 1))
                .ForMember(dest => dest.FilterTasks, opt => opt.MapFrom(src => src.FilteredTasks != null && src.FilteredTasks.Count > 1))
                .ForMember(dest => dest.FilterUsers, opt => opt.MapFrom(src => src.FilteredUsers != null && src.FilteredUsers.Count > 1))
                .ForMember(dest => dest.FilterCustomers, opt => opt.MapFrom(src => src.FilteredCustomers != null && src.FilteredCustomers.Count >= 1))
                .ForMember(dest => dest.FilteredProjects, opt => opt.MapFrom(src => src.FilteredProjects?.Select(p => new ProjectStub { Id = p })?.ToArray()))
                .ForMember(dest => dest.FilteredTasks, opt => opt.MapFrom(src => src.FilteredTasks?.Select(t => new TaskStub { Id = t })?.ToArray()))
                .ForMember(dest => dest.FilteredUsers, opt => opt.MapFrom(src => src.FilteredUsers?.Select(u => new Dao.Users.UserStub { Id = u })?.ToArray()))
                .ForMember(dest => dest.FirstRow, opt => opt.MapFrom(src => src.UsePaging ? ((src.Page * src.PageSize) + 1) : 0))
                .ForMember(dest => dest.LastRow, opt => opt.MapFrom(src => src.UsePaging ? (src.Page + 1) * src.PageSize : Int32.MaxValue))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.IsNew, opt => opt.MapFrom(src => src.IsNew))
                .ForMember(dest => dest.LastUpdate, opt => opt.MapFrom(src => src.LastUpdate))
                .ForMember(dest => dest.LastUpdateBy, opt => opt.MapFrom(src => src.LastUpdateBy))
                .ForMember(dest => dest.LogoffTime, opt => opt.MapFrom(src => src.LogoffTime.HasValue ? src.LogoffTime.Value : DateTime.MinValue))
                .ForMember(dest => dest.LogonTime, opt => opt.MapFrom(src => src.LogonTime.HasValue ? src.LogonTime.Value : DateTime.MinValue))
                .ForMember(dest => dest.FirstModificationTime, opt => opt.MapFrom(src => src.FirstModificationTime.HasValue ? src.FirstModificationTime.Value : DateTime.MinValue))
                .ForMember(dest => dest.LastModificationTime, opt => opt.MapFrom(src => src.LastModificationTime.HasValue ? src.LastModificationTime.Value : DateTime.MinValue))
                .ForMember(dest => dest.Payment, opt => opt.MapFrom(src => src.Payment))
                .ForMember(dest => dest.ProjectId, opt => opt.MapFrom(src => src.FilteredProjects != null && src.FilteredProjects.Count == 1 ? src.FilteredProjects.Single() : Guid.Empty))
                .ForMember(dest => dest.TaskId, opt => opt.MapFrom(src => src.FilteredTasks != null && src.FilteredTasks.Count == 1 ? src.FilteredTasks.Single() : Guid.Empty))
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
                .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => src.FilteredUsers != null && src.FilteredUsers.Count == 1 ? src.FilteredUsers.Single() : Guid.Empty))
                .ForMember(dest => dest.FilteredCustomers, opt => opt.MapFrom(src => src.FilteredCustomers?.Select(c => new CustomerStub { Id = c }).ToArray()))
                .ForMember(dest => dest.IsImportant, opt => opt.MapFrom(src => src.IsImportant))
                .ForMember(dest => dest.IsOnSite, opt => opt.MapFrom(src => src.IsOnSite))
                .ForMember(dest => dest.IsNotInvoiced, opt => opt.MapFrom(src => src.IsNotInvoiced))
                .ForMember(dest => dest.EnhanceWithAuditTrail, opt => opt.MapFrom(src => src.EnhanceWithAuditTrail))
    .ForMember(dest => dest.MergeOvernightEntries, opt => opt.MapFrom(src => src.MergeOvernightEntries))
                .ForMember(dest => dest.TimeEntryTypes, opt => opt.Ignore())
                .ForMember(dest => dest.EntryAtTime, opt => opt.Ignore())    
                .AssertConfigurationIsValid(new TimeEntryFilterStub());

            #endregion

            #region FILTER ==> TIMEENTRY DTO

            // Id lists come from the stub arrays only when the matching flag is set; otherwise a
            // non-empty single id becomes a one-item list, and if there is neither the list is
            // null. So one project id sent forward lands in ProjectId with the flag false and
            // comes back as a one-item list. Paging fields are left unmapped, and the cast times
            // are never null, so a missing time comes back as DateTime.MinValue.
            Mapper
                .CreateMap<ITimeEntryFilter, TimeEntrySearchDto>()
                .ForMember(dest => dest.FilteredProjects, opt => opt.MapFrom(src => src.FilterProjects && src.FilteredProjects != null
                    ? src.FilteredProjects.Select(p => p.Id).ToList()
                    : (src.ProjectId != Guid.Empty ? new List<Guid> { src.ProjectId } : null)))
                .ForMember(dest => dest.FilteredTasks, opt => opt.MapFrom(src => src.FilterTasks && src.FilteredTasks != null
                    ? src.FilteredTasks.Select(t => t.Id).ToList()
                    : (src.TaskId != Guid.Empty ? new List<Guid> { src.TaskId } : null)))
                .ForMember(dest => dest.FilteredUsers, opt => opt.MapFrom(src => src.FilterUsers && src.FilteredUsers != null
                    ? src.FilteredUsers.Select(u => u.Id).ToList()
                    : (src.UserId != Guid.Empty ? new List<Guid> { src.UserId } : null)))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.Created, opt => opt.MapFrom(src => src.Created))
                .ForMember(dest => dest.CreatedBy, opt => opt.MapFrom(src => src.CreatedBy))
                .ForMember(dest => dest.IsNew, opt => opt.MapFrom(src => src.IsNew))
                .ForMember(dest => dest.LastUpdate, opt => opt.MapFrom(src => src.LastUpdate))
                .ForMember(dest => dest.LastUpdateBy, opt => opt.MapFrom(src => src.LastUpdateBy))
                .ForMember(dest => dest.ReportTitle, opt => opt.MapFrom(src => src.ReportTitle))
                .ForMember(dest => dest.Confidentiality, opt => opt.MapFrom(src => src.Confidentiality))
                .ForMember(dest => dest.LogoffTime, opt => opt.MapFrom(src => (DateTime?) src.LogoffTime))
                .ForMember(dest => dest.LogonTime, opt => opt.MapFrom(src => (DateTime?) src.LogonTime))
                .ForMember(dest => dest.FirstModificationTime, opt => opt.MapFrom(src => (DateTime?) src.FirstModificationTime))
                .ForMember(dest => dest.LastModificationTime, opt => opt.MapFrom(src => (DateTime?) src.LastModificationTime))
                .ForMember(dest => dest.Payment, opt => opt.MapFrom(src => src.Payment))
                .ForMember(dest => dest.ShowWeekdays, opt => opt.MapFrom(src => src.ShowWeekdays))
                .ForMember(dest => dest.ShowMissingdays, opt => opt.MapFrom(src => src.ShowMissingdays))
                .ForMember(dest => dest.ShowBreaks, opt => opt.MapFrom(src => src.ShowBreaks))
                .ForMember(dest => dest.ShowPublicHolidays, opt => opt.MapFrom(src => src.ShowPublicHolidays))
                .ForMember(dest => dest.ShowWeekends, opt => opt.MapFrom(src => src.ShowWeekends))
                .ForMember(dest => dest.ShowWorkingTime, opt => opt.MapFrom(src => src.ShowWorkingTime))
                .ForMember(dest => dest.PreventDataPreview, opt => opt.MapFrom(src => src.PreventDataPreview))
                .ForMember(dest => dest.FilteredCustomers, opt => opt.MapFrom(src => src.FilteredCustomers?.Select(c => c.Id).ToList()))
                .ForMember(dest => dest.UsePaging, opt => opt.Ignore())
                .ForMember(dest => dest.Page, opt => opt.Ignore())
                .ForMember(dest => dest.PageSize, opt => opt.Ignore())
                .ForMember(dest => dest.IsImportant, opt => opt.MapFrom(src => src.IsImportant))
                .ForMember(dest => dest.IsOnSite, opt => opt.MapFrom(src => src.IsOnSite))
                .ForMember(dest => dest.IsNotInvoiced, opt => opt.MapFrom(src => src.IsNotInvoiced))
                .ForMember(dest => dest.EnhanceWithAuditTrail, opt => opt.MapFrom(src => src.EnhanceWithAuditTrail))
                .ForMember(dest => dest.MergeOvernightEntries, opt => opt.MapFrom(src => src.MergeOvernightEntries))
                .ForMember(dest => dest.TimeFrame, opt => opt.MapFrom(src => src.TimeFrame))
                .AssertConfigurationIsValid(new TimeEntrySearchDto());

            #endregion

            #region TIMEENTRY FILTER SEARCH DTO ==> FILTER

            // The creator, updater, new-state and user fields are not mapped; UserId is set
            // afterwards by the conversion helper from the caller's id.
            Mapper
                .CreateMap<TimeEntryFilterSearchDto, ITimeEntryFilterSearch>()
                .ForMember(entity => entity.Created, opt => opt.MapFrom(src => src.Created))
                .ForMember(entity => entity.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(entity => entity.DeepLoad, opt => opt.MapFrom(src => src.DeepLoad))
                .ForMember(entity => entity.Confidentiality, opt => opt.MapFrom(src => src.Confidentiality))
                .ForMember(entity => entity.LastUpdate, opt => opt.MapFrom(src => src.LastUpdate))
                .ForMember(dest => dest.CreatedBy, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdateBy, opt => opt.Ignore())
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(entity => entity.UserId, opt => opt.Ignore())
                .AssertConfigurationIsValid(new TimeEntryFilterSearchStub());

            #endregion
     

            // Reached only after all three maps are created; a second call then returns at the
            // guard above.
            isInitialized = true;
        }

        #region Helper

        /// <summary>
        /// Builds the query filter from a search DTO through the first map, using the caller's id
        /// as the user when the DTO names no user.
        /// </summary>
        public static ITimeEntryFilter ToTimeEntryFilter(this TimeEntrySearchDto source, Guid currentUserId)
        {
            // Assumes Init has run, since it relies on the map registered there.
            var timeEntryFilter = Mapper.Map<TimeEntrySearchDto, TimeEntryFilterStub>(source);

            // apply current user if none was specified
            if (timeEntryFilter.UserId == Guid.Empty && timeEntryFilter.FilterUsers != true)
                timeEntryFilter.UserId = currentUserId;

            // Examples: null or empty FilteredUsers gives an empty UserId with FilterUsers false,
            // so the current user is used. One id keeps that id. Two ids set FilterUsers, so
            // UserId stays empty and the current user is not added.
            return timeEntryFilter;
        }

        /// <summary>
        /// Turns a stored filter back into a search DTO, then lets the filter's time frame override
        /// the copied logon and logoff times.
        /// </summary>
        public static TimeEntrySearchDto ToTimeEntryFilter(this ITimeEntryFilter source)
        {
            // After this step LogonTime and LogoffTime always hold the filter's values, which may
            // be DateTime.MinValue, because the map casts them to nullable.
            var timeEntrySearchDto = Mapper.Map<ITimeEntryFilter, TimeEntrySearchDto>(source);

            // handle timeframe 
            Nullable<DateTime> logonTime;
            // Both values are filled by CalculateTimeFrame as out arguments before they are read.
            Nullable<DateTime> logoffTime;
            // Derives the two times from the TimeFrame value.
            TimeEntryFilterHelper.CalculateTimeFrame(source.TimeFrame, out logonTime, out logoffTime);
            // Each time is replaced only when the time frame yields a value; otherwise the time
            // copied by the map stays.
            if(logonTime.HasValue)
            {
                timeEntrySearchDto.LogonTime = logonTime;
            }    
            // Treated separately from the logon time, so a frame that yields only one bound
            // replaces only that field.
            if (logoffTime.HasValue)
            {
                timeEntrySearchDto.LogoffTime = logoffTime;
            }
                
            // Paging fields stay at their defaults, because the reverse map does not set them.
            return timeEntrySearchDto;
        }

        /// <summary>
        /// Builds a search over saved filters for the calling user; any user id in the DTO is not
        /// used.
        /// </summary>
        public static ITimeEntryFilterSearch ToTimeEntryFilter(this TimeEntryFilterSearchDto source, Guid currentUserId)
        {
            // Passes a new concrete stub as the target, because the destination type of this map
            // is an interface.
            var timeEntryFilterSearch = Mapper.Map<TimeEntryFilterSearchDto, ITimeEntryFilterSearch>(source, new TimeEntryFilterSearchStub());
            // Always overwrites UserId, since the third map does not set it.
            timeEntryFilterSearch.UserId = currentUserId;
            // The stub returned carries the current user even when the DTO named nobody.
            return timeEntryFilterSearch;
        }
        
        #endregion
    }
}
