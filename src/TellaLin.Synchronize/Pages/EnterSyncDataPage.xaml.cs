/*
 * Constructor loads the XAML-declared controls; the page adds no code beyond that.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class EnterSyncDataPage : Page
    {
        public EnterSyncDataPage()
        {
            InitializeComponent();
        }
    }
}
