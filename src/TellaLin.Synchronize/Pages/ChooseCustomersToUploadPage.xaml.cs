/*
 * Code-behind of the customer choice page; it only builds its XAML content.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class ChooseCustomersToUploadPage : Page
    {
        public ChooseCustomersToUploadPage()
        {
            InitializeComponent();
        }
    }
}
