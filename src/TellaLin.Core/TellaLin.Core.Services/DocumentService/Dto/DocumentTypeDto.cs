/*
 * Describes a document type by name and an integer retention period, on top of EntityDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.DocumentService.Dto
{
    [Serializable]
    [DataContract]
    public class DocumentTypeDto : EntityDto
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int RetentionPeriod { get; set; }
    }
}
