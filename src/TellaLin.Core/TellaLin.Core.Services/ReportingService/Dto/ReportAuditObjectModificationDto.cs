/*
 * Serialisable record of a change to one object, identified by ObjectId, ObjectType and display
 * name. It holds the kind of change and additional info, and links upward to its
 * ReportAuditDataLogDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Core;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportAuditObjectModificationDto : ReportAuditEntityDto
    {
        [DataMember]
        public string AdditionalInfo { get; set; }

        [DataMember]
        public ReportAuditDataLogDto AuditDataLog { get; set; }

        [DataMember]
        public string ObjectDisplayName { get; set; }

        [DataMember]
        public Guid ObjectId { get; set; }

        [DataMember]
        public Modification ObjectModification { get; set; }

        [DataMember]
        public string ObjectType { get; set; }
    }
}
