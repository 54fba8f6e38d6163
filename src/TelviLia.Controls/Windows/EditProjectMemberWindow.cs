namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for EditProjectMemberWindow.xaml
  /// </summary>
  public partial class EditProjectMemberWindow : Core.TpWindow
  {
    /// <summary>
    /// Only loads the XAML, which defines the member editor and bindings.
    /// </summary>
    public EditProjectMemberWindow()
    {
      this.InitializeComponent();
    }
  }
}
