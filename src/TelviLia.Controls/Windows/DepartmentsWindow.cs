namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for DepartmentsWindow.xaml
  /// </summary>
  public partial class DepartmentsWindow : Core.TpWindow
  {
    /// <summary>
    /// Only loads the XAML, which defines the department list and its bindings.
    /// </summary>
    public DepartmentsWindow()
    {
      this.InitializeComponent();
    }
  }
}
