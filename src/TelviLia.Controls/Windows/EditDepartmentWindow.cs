/*
 * Department-editing window that sets its AvailableColumn to zero width unless the current user
 * holds the userGroups@manage permission.
 */
using TellaLin.TelviLia.Controls.Core;
using System;
using System.Windows;

namespace TellaLin.TelviLia.Controls.Windows
{
  /// <summary>
  /// Interaction logic for EditDepartmentWindow.xaml
  /// </summary>
  public partial class EditDepartmentWindow : Core.TpWindow
  {

    public EditDepartmentWindow()
    {
      this.InitializeComponent();
    }

    protected override void OnInitialized(EventArgs e)
    {
      if (!TpClientServiceLocator.Authentication.Permissions.Contains("userGroups@manage"))
      {
        AvailableColumn.Width = new System.Windows.GridLength(0);
      }
      // Called last so Initialized handlers see the column at its final width.
      base.OnInitialized(e);
    }
  }
}
