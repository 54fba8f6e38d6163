/*
 * Code-behind for a TpWindow whose content comes entirely from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using TellaLin.TelviLia.Controls.Core;

namespace TellaLin.TelviLia.Controls.Windows
{
    public partial class ExportToLexwareWindow : TpWindow
    {
        public ExportToLexwareWindow()
        {
            // Loads the window's XAML-declared controls and bindings.
            this.InitializeComponent();
        }
    }
}
