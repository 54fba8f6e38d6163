/*
 * Describes a file system entry with its path, name, MIME type, size, entry type and optional
 * parent. It also carries access and manage permissions, an estimated delete date, a legal hold
 * date with a nested UserProfileDto, and a document type id. Id, LastUpdate and Created come from
 * AuditEntityDto.
 */
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Documents;
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.DocumentService.Dto
{
    [DataContract]
    public class FileSystemEntryDto :AuditEntityDto
    {
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string MimeType { get; set; }
        [DataMember]
        public long Size { get; set; }
        [DataMember]
        public FileSystemEntryType EntryType { get; set; }
        [DataMember]
        public SourceData RelatedTo { get; set; }
        /// <summary>
        /// Nullable, so an entry can be sent without a parent id.
        /// </summary>
        [DataMember]
        public Guid? ParentId { get; set; }
        [DataMember]
        public string AccessPermission { get; set; }
        [DataMember]
        public string ManagePermission { get; set; }
        [DataMember]
        public DateTime? EstimatedDeleteDate { get; set; }
        /// <summary>
        /// Held as a nullable date rather than a flag, so it is either empty or a date.
        /// </summary>
        [DataMember]
        public DateTime? LegalHold { get; set; }
        [DataMember]
        public UserProfileDto LegalHoldBy { get; set; }
        [DataMember]
        public Guid DocumentTypeId { get; set; }

    }
}
