/*
 * Paged search request for audit data, narrowed by an object id and a SourceData value, with
 * paging inherited from PagingContextDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Core.Services.AuditTrailService.Dto
{
    [DataContract]
    public class AuditDataSearchDto : PagingContextDto
    {
        [DataMember]
        public Guid ObjectId { get; set; }
        [DataMember]
        public SourceData SourceData { get; set; }
    }
}
