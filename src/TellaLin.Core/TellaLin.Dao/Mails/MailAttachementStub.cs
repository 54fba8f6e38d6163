/*
 * Serializable holder of one attachment's bytes, file name and MIME type, implementing
 * IMailAttachement.
 */
using System;

namespace TellaLin.Dao.Mails
{
    [Serializable]
    public class MailAttachementStub : IMailAttachement
    {
        public byte[] Content { get; set; }
        public string FileName { get; set; }
        public string MimeType { get; set; }
    }
}
