/*
 * Addresses a mail to a literal address with an optional display name, using MailAddressType for
 * the kind of recipient.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Mails;

namespace TellaLin.Core.Services.MailingService.Dto
{
    [Serializable]
    [DataContract]
    public class PlainMailAddressDto
    {
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string MailAddress { get; set; }

        [DataMember]
        public MailAddressType MailAddressType { get; set; }
    }
}
