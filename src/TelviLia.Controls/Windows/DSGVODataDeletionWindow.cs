using System.Windows.Controls;

namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for DSGVODataDeletionWindow.xaml
  /// </summary>
  public partial class DSGVODataDeletionWindow : Core.TpWindow
  {

    /// <summary>
    /// Only loads the XAML; the deletion dialog's controls and bindings are all declared there.
    /// </summary>
    public DSGVODataDeletionWindow()
    {
      this.InitializeComponent();
    }
  }
}
