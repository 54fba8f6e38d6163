/*
 * Describes a literal mail address with a display name and its MailAddressType.
 */
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Mails
{
  public interface IPlainMailAddress
  {
    string DisplayName { get; set; }
    string MailAddress { get; set; }
    MailAddressType MailAddressType { get; set; }
  }
}
