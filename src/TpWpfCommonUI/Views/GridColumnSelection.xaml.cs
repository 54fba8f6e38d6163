using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TellaLin.Wpf.Common.UI.Views
{
    /// <summary>
    /// Interaction logic for GridColumnSelection.xaml
    /// </summary>
    public partial class GridColumnSelection : Controls.ModalDialog.ModalDialog
    {
        /// <summary>
        /// Standard Constructor
        /// </summary>
        public GridColumnSelection()
        {
            // InitializeComponent loads the XAML markup; it must run before any named element or
            // binding of this dialog is used.
            InitializeComponent();
        }

    }
}
