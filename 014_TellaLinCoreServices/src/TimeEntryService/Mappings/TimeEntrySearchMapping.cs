/*
 * Registers a mapping from TimeEntrySearchDto to itself and offers an extension method that uses
 * it to copy a search request. Init must run before ToTimeEntrySearchDto, and a static flag makes
 * repeated Init calls do nothing. Every member is listed in the map, and the four filter lists are
 * rebuilt rather than passed along. A copy can therefore change its filters without touching the
 * request it came from.
 */
using PrilaVia.Utils.Mapping;
using System;
using System.Collections.Generic;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.Core;

namespace TellaLin.Core.Services.TimeEntryService.Mappings
{
    public static class TimeEntrySearchMapping
    {
        #region Fields

        /// <summary>
        /// Set only at the very end of Init, so if registration or the configuration check throws
        /// first, it stays false and the next Init call tries again.
        /// </summary>
        private static bool isInitialized = false;

        #endregion

        #region Methods

        public static void Init()
        {
            // Returning early keeps the self-mapping from being created a second time when several
            // callers each call Init.
            if (isInitialized)
                return;

            // Each property is mapped by hand with MapFrom; scalar and enum values such as Page,
            // PageSize or TimeFrame are simply carried over.
            Mapper.CreateMap<TimeEntrySearchDto, TimeEntrySearchDto>()
             .ForMember(dto => dto.Id, opt => opt.MapFrom((src) => src.Id))
             .ForMember(dto => dto.Confidentiality, opt => opt.MapFrom((src) => src.Confidentiality))
             .ForMember(dto => dto.Created, opt => opt.MapFrom((src) => src.Created))
             .ForMember(dto => dto.CreatedBy, opt => opt.MapFrom((src) => src.CreatedBy))
             .ForMember(dto => dto.EnhanceWithAuditTrail, opt => opt.MapFrom((src) => src.EnhanceWithAuditTrail))
             .ForMember(dto => dto.FilteredCustomers, opt => opt.MapFrom((src) => (src.FilteredCustomers == null) ? null : new List<Guid>(src.FilteredCustomers)))
             .ForMember(dto => dto.FilteredProjects, opt => opt.MapFrom((src) => (src.FilteredProjects == null) ? null : new List<Guid>(src.FilteredProjects)))
             .ForMember(dto => dto.FilteredTasks, opt => opt.MapFrom((src) => (src.FilteredTasks == null) ? null : new List<Guid>(src.FilteredTasks)))
             .ForMember(dto => dto.FilteredUsers, opt => opt.MapFrom((src) => (src.FilteredUsers == null) ? null : new List<Guid>(src.FilteredUsers)))
             .ForMember(dto => dto.FirstModificationTime, opt => opt.MapFrom((src) => src.FirstModificationTime))
             .ForMember(dto => dto.IsImportant, opt => opt.MapFrom((src) => src.IsImportant))
             .ForMember(dto => dto.IsNew, opt => opt.MapFrom((src) => src.IsNew))
             .ForMember(dto => dto.IsNotInvoiced, opt => opt.MapFrom((src) => src.IsNotInvoiced))
             .ForMember(dto => dto.IsOnSite, opt => opt.MapFrom((src) => src.IsOnSite))
             .ForMember(dto => dto.LastUpdate, opt => opt.MapFrom((src) => src.LastUpdate))
             .ForMember(dto => dto.LastUpdateBy, opt => opt.MapFrom((src) => src.LastUpdateBy))
             .ForMember(dto => dto.LastModificationTime, opt => opt.MapFrom((src) => src.LastModificationTime))
             .ForMember(dto => dto.LogoffTime, opt => opt.MapFrom((src) => src.LogoffTime))
             .ForMember(dto => dto.LogonTime, opt => opt.MapFrom((src) => src.LogonTime))
             .ForMember(dto => dto.Payment, opt => opt.MapFrom((src) => src.Payment))
             .ForMember(dto => dto.ReportTitle, opt => opt.MapFrom((src) => src.ReportTitle))
             .ForMember(dto => dto.ShowBreaks, opt => opt.MapFrom((src) => src.ShowBreaks))
             .ForMember(dto => dto.ShowMissingdays, opt => opt.MapFrom((src) => src.ShowMissingdays))
             .ForMember(dto => dto.ShowPublicHolidays, opt => opt.MapFrom((src) => src.ShowPublicHolidays))
             .ForMember(dto => dto.ShowWeekdays, opt => opt.MapFrom((src) => src.ShowWeekdays))
             .ForMember(dto => dto.ShowWeekends, opt => opt.MapFrom((src) => src.ShowWeekends))
             .ForMember(dto => dto.ShowWorkingTime, opt => opt.MapFrom((src) => src.ShowWorkingTime))
             .ForMember(dto => dto.PreventDataPreview, opt => opt.MapFrom((src) => src.PreventDataPreview))
             .ForMember(dto => dto.TimeFrame, opt => opt.MapFrom((src) => src.TimeFrame))
             .ForMember(dto => dto.Page, opt => opt.MapFrom((src) => src.Page))
             .ForMember(dto => dto.PageSize, opt => opt.MapFrom((src) => src.PageSize))
             .ForMember(dto => dto.UsePaging, opt => opt.MapFrom((src) => src.UsePaging))
             .ForMember(dto => dto.MergeOvernightEntries, opt => opt.MapFrom((src) => src.MergeOvernightEntries))
             .AssertConfigurationIsValid();

            // The flag is only set after the configuration check has been reached and returned.
            isInitialized = true;
        }

        /// <summary>
        /// Uses the map registered in Init, so Init has to have run before this is called.
        /// </summary>
        public static TimeEntrySearchDto ToTimeEntrySearchDto(this TimeEntrySearchDto copy) =>
            Mapper.Map<TimeEntrySearchDto, TimeEntrySearchDto>(copy);

        #endregion
    }
}
