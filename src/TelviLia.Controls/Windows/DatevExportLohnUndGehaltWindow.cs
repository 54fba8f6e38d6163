/*
 * Window derived from TpWindow whose constructor only builds the controls declared in its markup.
 */
using Microsoft.Win32;


namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for DatevExportLohnUndGehaltWindow.xaml
  /// </summary>
  public partial class DatevExportLohnUndGehaltWindow : Core.TpWindow
  {
    public DatevExportLohnUndGehaltWindow()
    {
      this.InitializeComponent();
    }
  }
}
