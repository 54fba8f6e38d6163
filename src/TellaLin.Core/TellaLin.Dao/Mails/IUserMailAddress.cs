/*
 * Identifies a mail recipient by user id instead of by a literal address.
 */
using System;
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Mails
{
  public interface IUserMailAddress
  {
    Guid UserId { get; set; }
    MailAddressType MailAddressType { get; set; }
  }
}
