using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportAuditEntityDto : AuditEntityDto, IReportEntity
    {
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
