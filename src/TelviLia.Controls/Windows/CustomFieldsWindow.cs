namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for CustomFieldsWindow.xaml
  /// </summary>
  public partial class CustomFieldsWindow : Core.TpWindow
  {

    /// <summary>
    /// Only loads the XAML, which defines the custom field list and bindings.
    /// </summary>
    public CustomFieldsWindow()
    {
      this.InitializeComponent();
    }
  }
}
