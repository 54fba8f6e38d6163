/*
 * Code-behind for a TpWindow that only loads its XAML-defined layout and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using TellaLin.TelviLia.Controls.Core;

namespace TellaLin.TelviLia.Controls.Windows
{
    public partial class EditPublicHolidayWindow : TpWindow
    {
        public EditPublicHolidayWindow()
        {
            // Builds the controls declared in the XAML for this window.
            this.InitializeComponent();
        }
    }
}
