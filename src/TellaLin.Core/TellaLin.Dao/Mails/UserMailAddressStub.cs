/*
 * Serializable implementation of IUserMailAddress that pairs a user id with a MailAddressType.
 */
using System;
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Mails
{
    [Serializable]
    public class UserMailAddressStub : IUserMailAddress
    {
        public Guid UserId { get; set; }
        public MailAddressType MailAddressType { get; set; }
    }
}
