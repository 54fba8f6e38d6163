using System.Collections.Generic;

namespace TellaLin.Dao.Mails
{
  /// <summary>
  /// A mail ready to send; To, Cc and Bcc hold ";"-separated addresses ("Name &lt;address&gt;" or the bare address)
  /// </summary>
  public interface IMailing
  {
    string From { get; set; }
    string Sender { get; set; }
    string To { get; set; }
    string Cc { get; set; }
    string Bcc { get; set; }
    string Subject { get; set; }
    string Content { get; set; }
    List<IMailAttachement> MailAttachements { get; set; }
  }
}
