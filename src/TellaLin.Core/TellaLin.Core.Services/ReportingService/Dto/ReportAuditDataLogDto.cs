/*
 * Serialisable record of one audit log entry. It holds when it happened, its title, description,
 * origin and fault text, the identity and principal involved by id and name, an optional group and
 * date range, and the account type. ReportAuditObjectModificationDto points back to it through
 * AuditDataLog, so a log entry heads a chain of object and field modifications.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportAuditDataLogDto : ReportAuditEntityDto
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public string Fault { get; set; }

        [DataMember]
        public Guid? GroupId { get; set; }

        [DataMember]
        public Guid IdentityId { get; set; }

        [DataMember]
        public string IdentityName { get; set; }

        [DataMember]
        public string Origin { get; set; }

        [DataMember]
        public Guid PrincipalId { get; set; }

        [DataMember]
        public string PrincipalName { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime Time { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public UserAccountType UserAccountType { get; set; }
    }
}
