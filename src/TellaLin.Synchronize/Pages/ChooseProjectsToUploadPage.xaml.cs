using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class ChooseProjectsToUploadPage : Page
    {
        public ChooseProjectsToUploadPage()
        {
            InitializeComponent();
        }
    }
}
