/*
 * The constructor sets up the XAML-declared page; there is no other code.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class SynchronizeProjectsPage : Page
    {
        public SynchronizeProjectsPage()
        {
            InitializeComponent();
        }
    }
}
