/*
 * Carries a document's raw bytes with its MIME type, name and size as a serializable data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.DocumentService.Dto
{
    [Serializable]
    [DataContract]
    public class DocumentContentDto
    {
        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public string MimeType { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Size is transferred as a separate value and is not computed from Content here.
        /// </summary>
        [DataMember]
        public long Size { get; set; }
    }
}
