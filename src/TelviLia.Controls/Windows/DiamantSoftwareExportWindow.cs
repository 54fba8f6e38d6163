namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for DiamantSoftwareExportWindow.xaml
  /// </summary>
  public partial class DiamantSoftwareExportWindow : Core.TpWindow
  {
    /// <summary>
    /// Only loads the XAML; everything the export dialog does is declared there.
    /// </summary>
    public DiamantSoftwareExportWindow()
    {
      this.InitializeComponent();
    }
  }
}
