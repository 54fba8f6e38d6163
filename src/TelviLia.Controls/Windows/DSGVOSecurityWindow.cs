/*
 * Window with no logic beyond loading its markup-declared layout on top of TpWindow.
 */
using System.Windows.Controls;
using Microsoft.Win32;

namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for DSGVOSecurityWindow.xaml
  /// </summary>
  public partial class DSGVOSecurityWindow : Core.TpWindow
  {

    public DSGVOSecurityWindow()
    {
      this.InitializeComponent();
    }

  }
}
