/*
 * Code-behind limited to loading the page's markup when the page is created.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class UploadTimeEntryPage : Page
    {
        public UploadTimeEntryPage()
        {
            InitializeComponent();
        }
    }
}
