/*
 * Serializable implementation of IPlainMailAddress holding a display name, the literal address and
 * its MailAddressType.
 */
using System;
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Mails
{
    [Serializable]
    public class PlainMailAddressStub : IPlainMailAddress
    {
        public string DisplayName { get; set; }
        public string MailAddress { get; set; }
        public MailAddressType MailAddressType { get; set; }
    }
}
