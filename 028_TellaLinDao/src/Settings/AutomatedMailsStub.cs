using System;
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class AutomatedMailsStub : IAutomatedMails
    {
        public MailReceiver MailCoreTimeViolation { get; set; }
        public string MailCoreTimeViolationToCustomMailAddress { get; set; }
        public MailReceiver MailMonthEndClosing { get; set; }
        public string MailMonthEndClosingCustomMailAddress { get; set; }
        public MailReceiver MailTimeEntryAudit { get; set; }
        public string MailTimeEntryAuditToCustomMailAddress { get; set; }
        public MailReceiver MailFireAndHire { get; set; }
        public string MailFireAndHireToCustomMailAddress { get; set; }
    }
}
