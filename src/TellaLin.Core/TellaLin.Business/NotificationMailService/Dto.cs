/*
 * Data contracts for the notification mail service's send call: the request holds authentication,
 * subject, body, culture, recipients and attachments, and the answer reports an error. The
 * namespace and the property names make up the names on the wire, so renaming a property,
 * including the spelling MailAttachement, changes the contract the service expects.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TellaLin.Business.NotificationMailService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Notification.Entities")]
    public class SendMailIn
    {
        [DataMember]
        public string Authentication { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Body { get; set; }

        [DataMember]
        public string CultureIso { get; set; }

        /// <summary>
        /// Each address carries its own type from the MailAddressType enum.
        /// </summary>
        [DataMember]
        public List<MailAddress> MailAddresses { get; set; }

        [DataMember]
        public List<MailAttachement> MailAttachements { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Notification.Entities")]
    public class MailAddress
    {
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public TellaLin.Enums.Mails.MailAddressType MailAddressType { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Notification.Entities")]
    public class MailAttachement
    {
        /// <summary>
        /// The whole file is sent inside the message as a byte array.
        /// </summary>
        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string MimeType { get; set; }
    }

    /// <summary>
    /// The service answers null when the mail was sent, else this error.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Notification.Entities")]
    public class SendMailOut
    {
        /// <summary>
        /// The numeric error reported by the service, with Message as its text.
        /// </summary>
        [DataMember]
        public int ErrorCode { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
