using Microsoft.Win32;


namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for DatevExportToLodasWindow.xaml
  /// </summary>
  public partial class DatevExportToLodasWindow : Core.TpWindow
  {
    /// <summary>
    /// All dialog behaviour is declared in the XAML; the constructor only builds the component
    /// tree.
    /// </summary>
    public DatevExportToLodasWindow()
    {
      this.InitializeComponent();
    }
  }
}
