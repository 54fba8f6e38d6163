/*
 * Addresses a mail to a known user by id rather than by address text, with a MailAddressType.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Mails;

namespace TellaLin.Core.Services.MailingService.Dto
{
    [Serializable]
    [DataContract]
    public class UserMailAddressDto
    {
        [DataMember]
        public MailAddressType MailAddressType { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
    }
}
