/*
 * Code-behind for a TpWindow that adds no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using TellaLin.TelviLia.Controls.Core;

namespace TellaLin.TelviLia.Controls.Windows
{
    public partial class ExportToGfpImpulsLohnUndGehaltWindow : TpWindow
    {
        public ExportToGfpImpulsLohnUndGehaltWindow()
        {
            // Builds the controls that the XAML declares for this window.
            this.InitializeComponent();
        }
    }
}
