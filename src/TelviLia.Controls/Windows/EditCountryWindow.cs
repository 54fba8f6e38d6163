/*
 * Window with no code of its own besides building the layout declared in its markup, on the
 * TpWindow base.
 */
using TellaLin.TelviLia.Controls.Core;
using System.Windows;
using System.Windows.Controls;

namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for EditCountryWindow.xaml
  /// </summary>
  public partial class EditCountryWindow : Core.TpWindow
  {
    public EditCountryWindow()
    {
      this.InitializeComponent();
    }
  }
}
