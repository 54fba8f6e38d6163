/*
 * Search criteria for SearchTimeEntries, which can also be stored as a filter through the save,
 * load, update, delete and batch filter operations. Id lists and group id arrays narrow the search
 * by customer, project, task, user and group. Nullable flags and dates can be sent without a
 * value, and the remaining booleans are plain flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class TimeEntrySearchDto : EntityDto
    {
        [DataMember]
        public Confidentiality Confidentiality { get; set; }

        /// <summary>
        /// A user id here, whereas TimeEntryDto.CreatedBy carries a whole UserProfileDto.
        /// </summary>
        [DataMember]
        public Guid CreatedBy { get; set; }

        /// <summary>
        /// Nullable, unlike the plain bool flags, so the sender can leave this criterion without a
        /// value; the same holds for IsImportant, IsNotInvoiced and IsOnSite.
        /// </summary>
        [DataMember]
        public bool? DescriptionFilter { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public bool EnhanceWithAuditTrail { get; set; }

        [DataMember]
        public List<Guid> FilteredCustomers { get; set; }

        [DataMember]
        public List<Guid> FilteredProjects { get; set; }

        [DataMember]
        public List<Guid> FilteredTasks { get; set; }

        [DataMember]
        public List<Guid> FilteredUsers { get; set; }

        /// <summary>
        /// FirstModificationTime and LastModificationTime are both nullable, so either one can be
        /// sent without a value.
        /// </summary>
        [DataMember]
        public DateTime? FirstModificationTime { get; set; }

        [DataMember]
        public string GenericSearch { get; set; }

        [DataMember]
        public bool? IsImportant { get; set; }

        /// <summary>
        /// IsInGroupIds and IsNotInGroupIds are arrays while the other id filters are lists; any of
        /// them that the sender leaves out arrives as null, not as an empty collection.
        /// </summary>
        [DataMember]
        public Guid[] IsInGroupIds { get; set; }

        [DataMember]
        public bool IsNew { get; set; }

        [DataMember]
        public Guid[] IsNotInGroupIds { get; set; }

        [DataMember]
        public bool? IsNotInvoiced { get; set; }

        [DataMember]
        public bool? IsOnSite { get; set; }

        [DataMember]
        public DateTime? LastModificationTime { get; set; }

        [DataMember]
        public DateTime? LogoffTime { get; set; }

        [DataMember]
        public DateTime? LogonTime { get; set; }

        [DataMember]
        public bool MergeOvernightEntries { get; set; }

        /// <summary>
        /// Page and PageSize are plain ints, so a sender that leaves them out sends 0, just as an
        /// omitted UsePaging arrives as false.
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        [DataMember]
        public int PageSize { get; set; }

        [DataMember]
        public TimeEntrySearchPayment Payment { get; set; }

        [DataMember]
        public bool PreventDataPreview { get; set; }

        [DataMember]
        public ProjectLifeCycle ProjectLifeCycle { get; set; }

        [DataMember]
        public string ReportTitle { get; set; }

        [DataMember]
        public bool ShowBreaks { get; set; }

        [DataMember]
        public bool ShowMissingdays { get; set; }

        [DataMember]
        public bool ShowPublicHolidays { get; set; }

        [DataMember]
        public bool ShowWeekdays { get; set; }

        [DataMember]
        public bool ShowWeekends { get; set; }

        // The filter's default (TimeEntryFilterHelper.SetDefault); the sender's value travels, as the server runs no initializer.
        [DataMember]
        public bool ShowWorkingTime { get; set; } = true;

        // The filter's default too: with none (0) the filter drops LogonTime and LogoffTime.
        [DataMember]
        public TimeFrameFiltering TimeFrame { get; set; } = TimeFrameFiltering.All;

        [DataMember]
        public TimesApprovalFilter TimesApprovalFilter { get; set; }

        [DataMember]
        public bool UsePaging { get; set; }
    }
}
