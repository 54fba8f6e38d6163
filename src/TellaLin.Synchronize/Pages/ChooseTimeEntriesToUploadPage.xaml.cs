/*
 * Code-behind with no logic; the constructor only loads the page's XAML markup.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class ChooseTimeEntriesToUploadPage : Page
    {
        public ChooseTimeEntriesToUploadPage()
        {
            InitializeComponent();
        }
    }
}
