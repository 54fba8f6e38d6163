/*
 * Code-behind for a TpWindow that only builds its XAML layout, with no extra logic.
 */
using System.Windows;
using System.Windows.Controls;
using TellaLin.TelviLia.Controls.Core;

namespace TellaLin.TelviLia.Controls.Windows
{
    public partial class EditTaskWindow : TpWindow
    {
        public EditTaskWindow()
        {
            this.InitializeComponent();
        }
    }
}
