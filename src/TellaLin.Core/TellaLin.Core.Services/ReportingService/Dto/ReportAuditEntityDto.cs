using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    /// <summary>
    /// Not an AuditEntityDto: the report DTOs keep object identity on the wire (IsReference), which
    /// a data contract may only declare when its base does too.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class ReportAuditEntityDto : IReportEntity
    {
        [DataMember]
        public Guid Id { get; set; } = Guid.NewGuid();

        [DataMember]
        public DateTime LastUpdate { get; set; }

        [DataMember(Order = 2)]
        public DateTime Created { get; set; }

        [DataMember]
        public Guid CreatedBy { get; set; }

        [DataMember]
        public string CreatedByUser { get; set; }

        [DataMember]
        public bool IsNew { get; set; }

        [DataMember]
        public Guid LastUpdateBy { get; set; }

        [DataMember]
        public string LastUpdateByUser { get; set; }
    }
}
