using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for IAutomatedMails
  /// </summary>
  public interface IAutomatedMails
  {
    /// <summary>
    /// Mail receiver regading to core time violation
    /// </summary>
    MailReceiver MailCoreTimeViolation { get; set; }

    /// <summary>
    /// Custom mail receiver if nobody else should receive this mail
    /// </summary>
    string MailCoreTimeViolationToCustomMailAddress { get; set; }

    /// <summary>
    /// Mail receiver regading to month end closing
    /// </summary>
    MailReceiver MailMonthEndClosing { get; set; }

    /// <summary>
    /// Custom mail receiver if nobody else should receive this mail
    /// </summary>
    string MailMonthEndClosingCustomMailAddress { get; set; }

    /// <summary>
    /// Mail receiver regading to time auditing
    /// </summary>
    MailReceiver MailTimeEntryAudit { get; set; }

    /// <summary>
    /// Custom mail receiver if nobody else should receive this mail
    /// </summary>
    string MailTimeEntryAuditToCustomMailAddress { get; set; }

    /// <summary>
    /// Mail receiver regading to change in users
    /// </summary>
    MailReceiver MailFireAndHire { get; set; }

    /// <summary>
    /// Custom mail receiver if nobody else should receive this mail
    /// </summary>
    string MailFireAndHireToCustomMailAddress { get; set; }
    MailReceiver MailAutomaticallyClosedEntry { get; set; }
    string MailAutomaticallyClosedEntryToCustomMailAddress { get; set; }
    MailReceiver MailFinishedWork { get; set; }
    string MailFinishedWorkCustomMailAddress { get; set; }
    MailReceiver MailProjectAudit { get; set; }
    string MailProjectAuditToCustomMailAddress { get; set; }
  }
}
