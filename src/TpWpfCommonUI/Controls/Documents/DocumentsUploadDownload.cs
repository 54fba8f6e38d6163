using System.Windows.Controls;

namespace TellaLin.Wpf.Common.UI.Controls.Documents
{
    /// <summary>The documents strip of the project and time entry windows (035), bound to a DocumentsUploadDownloadViewModel.</summary>
    public class DocumentsUploadDownload : UserControl
    {
    }
}
