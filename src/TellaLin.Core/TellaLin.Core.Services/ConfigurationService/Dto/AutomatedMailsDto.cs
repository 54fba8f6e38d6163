using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Mails;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    /// <summary>
    /// Each notification has a receiver setting and an address that the comments tie to the custom
    /// receiver case. All members share Order 470, so they are written by name within that group.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AutomatedMailsDto
    {
        /// <summary>
        /// Holds if mail for core time violation notifications and who gets it.
        /// </summary>
        [DataMember(Order = 470)]
        public MailReceiver MailCoreTimeViolation { get; set; }
        /// <summary>
        /// Holds email for core time violation notifications if this is a custom one.
        /// </summary>
        [DataMember(Order = 470)]
        public string MailCoreTimeViolationToCustomMailAddress { get; set; }
        /// <summary>
        /// Holds if mail for month end closing emails notifications and who gets it.
        /// </summary>
        [DataMember(Order = 470)]
        public MailReceiver MailMonthEndClosing { get; set; }
        /// <summary>
        /// Holds email for month end closing emails notifications if this is a custom one.
        /// </summary>
        [DataMember(Order = 470)]
        public string MailMonthEndClosingCustomMailAddress { get; set; }
        /// <summary>
        /// Holds if mail for time entry audit notifications and who gets it.
        /// </summary>
        [DataMember(Order = 470)]
        public MailReceiver MailTimeEntryAudit { get; set; }
        /// <summary>
        /// Holds email for time entry audit notifications if this is a custom one.
        /// </summary>
        [DataMember(Order = 470)]
        public string MailTimeEntryAuditToCustomMailAddress { get; set; }
        /// <summary>
        /// Holds if mail for fire and hire notificationsand who gets it.
        /// </summary>
        [DataMember(Order = 470)]
        public MailReceiver MailFireAndHire { get; set; }
        /// <summary>
        /// Holds email for fire and hire notifications if this is a custom one.
        /// </summary>
        [DataMember(Order = 470)]
        public string MailFireAndHireToCustomMailAddress { get; set; }
        [DataMember]
        public MailReceiver MailProjectAudit { get; set; }

        [DataMember]
        public string MailProjectAuditToCustomMailAddress { get; set; }

        [DataMember]
        public MailReceiver MailFinishedWork { get; set; }

        [DataMember]
        public string MailFinishedWorkCustomMailAddress { get; set; }

        [DataMember]
        public MailReceiver MailAutomaticallyClosedEntry { get; set; }

        [DataMember]
        public string MailAutomaticallyClosedEntryToCustomMailAddress { get; set; }
    }


}
