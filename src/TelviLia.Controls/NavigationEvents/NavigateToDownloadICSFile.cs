/*
 * Parameterless message: both DownloadUrl and DialogResult are plain settable properties.
 */
namespace TellaLin.TelviLia.Controls.NavigationEvents; 
public class NavigateToDownloadICSFile {
    public bool DialogResult { get; set; }
    public string DownloadUrl { get; set; }
}
