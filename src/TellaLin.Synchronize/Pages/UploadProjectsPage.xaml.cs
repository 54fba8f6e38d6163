/*
 * Loads its XAML-defined controls on construction and defines nothing further in code.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class UploadProjectsPage : Page
    {
        public UploadProjectsPage()
        {
            InitializeComponent();
        }
    }
}
