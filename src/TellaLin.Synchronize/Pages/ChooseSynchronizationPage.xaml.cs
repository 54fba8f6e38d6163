/*
 * Page code-behind that only builds its XAML-declared content when constructed.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class ChooseSynchronizationPage : Page
    {
        public ChooseSynchronizationPage()
        {
            InitializeComponent();
        }
    }
}
