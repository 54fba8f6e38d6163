/*
 * Page whose code does nothing but load its XAML layout when constructed.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class StartPage : Page
    {
        public StartPage()
        {
            InitializeComponent();
        }
    }
}
