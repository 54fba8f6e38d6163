/*
 * Serializable mail message with sender fields, To, Cc and Bcc each as a single string, a subject,
 * a body and an attachment list.
 */
using System;
using System.Collections.Generic;

namespace TellaLin.Dao.Mails
{
    [Serializable]
    public class MailingStub : IMailing
    {
        public string From { get; set; }
        public string Sender { get; set; }
        public string To { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public string Subject { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Starts as null; nothing in the stub creates the list.
        /// </summary>
        public List<IMailAttachement> MailAttachements { get; set; }
    }
}
