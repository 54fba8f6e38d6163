namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for EditMonthlySummaryWindow.xaml
  /// </summary>
  public partial class EditMonthlySummaryWindow : Core.TpWindow
  {
    /// <summary>
    /// Only loads the XAML; the summary editor's fields and bindings are declared there.
    /// </summary>
    public EditMonthlySummaryWindow()
    {
      this.InitializeComponent();
    }
  }
}
