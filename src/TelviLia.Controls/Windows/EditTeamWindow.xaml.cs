/*
 * Code-behind for a TpWindow that loads its XAML layout and hides one grid column unless the
 * current permissions include a specific entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TellaLin.TelviLia.Controls.Core;

namespace TellaLin.TelviLia.Controls.Windows
{
    public partial class EditTeamWindow : TpWindow
    {
        public EditTeamWindow()
        {
            this.InitializeComponent();
        }
        protected override void OnInitialized(EventArgs e)
        {

            // When the permissions lack "userGroups@manage", the column named AvailableColumn is
            // set to zero width, which hides its content; this runs before base.OnInitialized
            // raises the Initialized event.
            if (!TpClientServiceLocator.Authentication.Permissions.Contains("userGroups@manage"))
            {
                this.AvailableColumn.Width = new GridLength(0);
            }
            base.OnInitialized(e);
        }
    }
}
