/*
 * Customer-editing window that only loads its markup-declared layout, inheriting everything else
 * from TpWindow.
 */
using TellaLin.TelviLia.Controls.Core;
using System.Windows;

namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for EditCustomerWindow.xaml
  /// </summary>
  public partial class EditCustomerWindow : Core.TpWindow
  {
    public EditCustomerWindow()
    {
      this.InitializeComponent();
    }

  }
}
