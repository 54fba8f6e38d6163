/*
 * Serializable settings for seven kinds of automated mail, each given as a MailReceiver choice
 * paired with a string for a custom mail address.
 */
using System;
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class AutomatedMailsStub : IAutomatedMails
    {
        public MailReceiver MailCoreTimeViolation { get; set; }
        /// <summary>
        /// Each custom-address string belongs to the MailReceiver property just above it, and both
        /// are stored independently. The names end either in ToCustomMailAddress or in
        /// CustomMailAddress, so match them by their exact names.
        /// </summary>
        public string MailCoreTimeViolationToCustomMailAddress { get; set; }
        public MailReceiver MailMonthEndClosing { get; set; }
        public string MailMonthEndClosingCustomMailAddress { get; set; }
        public MailReceiver MailTimeEntryAudit { get; set; }
        public string MailTimeEntryAuditToCustomMailAddress { get; set; }
        public MailReceiver MailFireAndHire { get; set; }
        public string MailFireAndHireToCustomMailAddress { get; set; }
        public MailReceiver MailAutomaticallyClosedEntry { get; set; }
        public string MailAutomaticallyClosedEntryToCustomMailAddress { get; set; }
        public MailReceiver MailFinishedWork { get; set; }
        public string MailFinishedWorkCustomMailAddress { get; set; }
        public MailReceiver MailProjectAudit { get; set; }
        public string MailProjectAuditToCustomMailAddress { get; set; }
    }
}
