/*
 * Constructing the page loads its XAML layout; no further code-behind logic exists.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class ValidatePulledProjectsPage : Page
    {
        public ValidatePulledProjectsPage()
        {
            InitializeComponent();
        }
    }
}
