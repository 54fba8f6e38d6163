/*
 * Stores the mail addresses last used for sync download and upload.
 */
namespace TellaLin.UIDataModel.Settings
{
    public interface IRegSyncSettings
    {
        string LastUsedDownloadMail { get; set; }
        string LastUsedUploadMail { get; set; }
    }
}
