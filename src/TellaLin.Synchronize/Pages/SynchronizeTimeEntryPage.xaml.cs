/*
 * Holds no behaviour in code; constructing it loads the page's XAML content.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class SynchronizeTimeEntryPage : Page
    {
        public SynchronizeTimeEntryPage()
        {
            InitializeComponent();
        }
    }
}
