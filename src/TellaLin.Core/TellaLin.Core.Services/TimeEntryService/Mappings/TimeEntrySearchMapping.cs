/*
 * Builds a map from TimeEntrySearchDto onto itself so that a search can be cloned. Init registers
 * the map under this class's full name and then names every configured member as either copied
 * from the source or ignored. ToTimeEntrySearchDto runs that map on a given DTO. The filter lists
 * and group-id collections are rebuilt, not handed over, so the clone's collections can be edited
 * without changing the original's. Init has to run before the extension method is used, because
 * the extension only invokes the map that Init sets up.
 */
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.TimeEntryService.Mappings
{
    public static class TimeEntrySearchMapping
    {
        public static void Init()
        {
            // TryRegister is keyed by the full type name. When it returns false, Init stops here
            // and no map is created or validated on this call.
            if (!Mapper.TryRegister(typeof(TimeEntrySearchMapping).FullName)) return;
            // Each member with a plain MapFrom takes the value of the source member of the same
            // name. The four Filtered lists are each copied into a new List<Guid>, and the two
            // group-id members are copied through ToArray, with null kept as null. For example, a
            // source whose FilteredUsers holds two Guids gives a copy with a new list of those
            // same two; adding a third Guid to the copy leaves the source with two. DisplayName
            // and ProjectLifeCycle are ignored, so their values are not taken from the source.
            // AssertConfigurationIsValid is called last, once every member has been listed.
            Mapper
                .CreateMap<TimeEntrySearchDto, TimeEntrySearchDto>()
                .ForMember(dto => dto.Id,                           opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.Confidentiality,              opt => opt.MapFrom(src => src.Confidentiality))
                .ForMember(dto => dto.CreatedBy,                    opt => opt.MapFrom(src => src.CreatedBy))
                .ForMember(dto => dto.EnhanceWithAuditTrail,        opt => opt.MapFrom(src => src.EnhanceWithAuditTrail))
                .ForMember(dto => dto.FilteredCustomers,            opt => opt.MapFrom(src => src.FilteredCustomers == null ? null : new System.Collections.Generic.List<System.Guid>(src.FilteredCustomers)))
                .ForMember(dto => dto.FilteredProjects,             opt => opt.MapFrom(src => src.FilteredProjects == null ? null : new System.Collections.Generic.List<System.Guid>(src.FilteredProjects)))
                .ForMember(dto => dto.FilteredTasks,                opt => opt.MapFrom(src => src.FilteredTasks == null ? null : new System.Collections.Generic.List<System.Guid>(src.FilteredTasks)))
                .ForMember(dto => dto.FilteredUsers,                opt => opt.MapFrom(src => src.FilteredUsers == null ? null : new System.Collections.Generic.List<System.Guid>(src.FilteredUsers)))
                .ForMember(dto => dto.FirstModificationTime,        opt => opt.MapFrom(src => src.FirstModificationTime))
                .ForMember(dto => dto.IsImportant,                  opt => opt.MapFrom(src => src.IsImportant))
                .ForMember(dto => dto.IsNew,                        opt => opt.MapFrom(src => src.IsNew))
                .ForMember(dto => dto.IsNotInvoiced,                opt => opt.MapFrom(src => src.IsNotInvoiced))
                .ForMember(dto => dto.IsOnSite,                     opt => opt.MapFrom(src => src.IsOnSite))
                .ForMember(dto => dto.LastModificationTime,         opt => opt.MapFrom(src => src.LastModificationTime))
                .ForMember(dto => dto.LogoffTime,                   opt => opt.MapFrom(src => src.LogoffTime))
                .ForMember(dto => dto.LogonTime,                    opt => opt.MapFrom(src => src.LogonTime))
                .ForMember(dto => dto.Payment,                      opt => opt.MapFrom(src => src.Payment))
                .ForMember(dto => dto.ReportTitle,                  opt => opt.MapFrom(src => src.ReportTitle))
                .ForMember(dto => dto.ShowBreaks,                   opt => opt.MapFrom(src => src.ShowBreaks))
                .ForMember(dto => dto.ShowMissingdays,              opt => opt.MapFrom(src => src.ShowMissingdays))
                .ForMember(dto => dto.ShowPublicHolidays,           opt => opt.MapFrom(src => src.ShowPublicHolidays))
                .ForMember(dto => dto.ShowWeekdays,                 opt => opt.MapFrom(src => src.ShowWeekdays))
                .ForMember(dto => dto.ShowWeekends,                 opt => opt.MapFrom(src => src.ShowWeekends))
                .ForMember(dto => dto.ShowWorkingTime,              opt => opt.MapFrom(src => src.ShowWorkingTime))
                .ForMember(dto => dto.PreventDataPreview,           opt => opt.MapFrom(src => src.PreventDataPreview))
                .ForMember(dto => dto.TimeFrame,                    opt => opt.MapFrom(src => src.TimeFrame))
                .ForMember(dto => dto.Page,                         opt => opt.MapFrom(src => src.Page))
                .ForMember(dto => dto.PageSize,                     opt => opt.MapFrom(src => src.PageSize))
                .ForMember(dto => dto.UsePaging,                    opt => opt.MapFrom(src => src.UsePaging))
                .ForMember(dto => dto.MergeOvernightEntries,        opt => opt.MapFrom(src => src.MergeOvernightEntries))
                .ForMember(dto => dto.IsInGroupIds,                 opt => opt.MapFrom(src => src.IsInGroupIds == null ? null : src.IsInGroupIds.ToArray()))
                .ForMember(dto => dto.IsNotInGroupIds,              opt => opt.MapFrom(src => src.IsNotInGroupIds == null ? null : src.IsNotInGroupIds.ToArray()))
                .ForMember(dto => dto.GenericSearch,                opt => opt.MapFrom(src => src.GenericSearch))
                .ForMember(dto => dto.DisplayName,                  opt => opt.Ignore())
                .ForMember(dto => dto.ProjectLifeCycle,             opt => opt.Ignore())
                .ForMember(dto => dto.DescriptionFilter,            opt => opt.MapFrom(src => src.DescriptionFilter))
                .ForMember(dto => dto.TimesApprovalFilter,          opt => opt.MapFrom(src => src.TimesApprovalFilter))
                .AssertConfigurationIsValid();
        }

        /// <summary>
        /// Extension method that passes copy through the TimeEntrySearchDto-to-TimeEntrySearchDto
        /// map built in Init and returns what Mapper.Map produces. The result carries the rebuilt
        /// filter collections, and it does not take DisplayName or ProjectLifeCycle from copy.
        /// </summary>
        public static TimeEntrySearchDto ToTimeEntrySearchDto(this TimeEntrySearchDto copy)
        {
            return Mapper.Map<TimeEntrySearchDto, TimeEntrySearchDto>(copy);
        }
    }
}
