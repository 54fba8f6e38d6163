/*
 * Restricted edit of a time entry that carries only customer, project, an optional task, a
 * description and three flags. The mapping to ITimeEntry ignores Created and LastUpdate, so this
 * DTO never sets either of them.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class TimeEntryRestrictedSaveDto : AuditEntityDto
    {
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsImportant { get; set; }

        [DataMember]
        public bool IsNotInvoiced { get; set; }

        [DataMember]
        public bool IsOnSite { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Nullable, unlike TimeEntrySaveDto.TaskId, so a restricted edit can be sent without any
        /// task.
        /// </summary>
        [DataMember]
        public Guid? TaskId { get; set; }
    }
}
