/*
 * Describes a mail attachment as raw bytes with a file name and MIME type.
 */
namespace TellaLin.Dao.Mails
{
  public interface IMailAttachement
  {
    byte[] Content { get; set; }
    string FileName { get; set; }
    string MimeType { get; set; }
  }
}
