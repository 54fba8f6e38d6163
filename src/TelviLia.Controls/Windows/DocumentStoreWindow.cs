namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for DocumentStoreWindow.xaml
  /// </summary>
  public partial class DocumentStoreWindow : Core.TpWindow
  {

    /// <summary>
    /// Only loads the XAML, which defines the document list and its bindings.
    /// </summary>
    public DocumentStoreWindow()
    {
      this.InitializeComponent();
    }
  }
}
