namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for EditHolidaysWindow.xaml
  /// </summary>
  public partial class EditHolidaysWindow : Core.TpWindow
  {
    /// <summary>
    /// Only loads the XAML, which defines the holiday editor and bindings.
    /// </summary>
    public EditHolidaysWindow()
    {
      this.InitializeComponent();
    }
  }
}
