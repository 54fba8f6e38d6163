/*
 * Carries one mail attachment as raw bytes with a file name and MIME type.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.MailingService.Dto
{
    [Serializable]
    [DataContract]
    public class MailAttachementDto
    {
        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string MimeType { get; set; }
    }
}
