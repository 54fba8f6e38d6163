using System.Windows.Controls;

namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for DownloadICSFileWindow.xaml
  /// </summary>
  public partial class DownloadICSFileWindow : Core.TpWindow
  {
    /// <summary>
    /// Only loads the XAML; the download dialog's controls and bindings are declared there.
    /// </summary>
    public DownloadICSFileWindow()
    {
      this.InitializeComponent();
    }
  }
}
