/*
 * Code-behind for the default project mode selection view; its constructor only loads the XAML
 * markup.
 */
using TellaLin.Watcher.ViewModels;
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// Interaction logic for SelectDefaultProjectModeView.xaml
    /// </summary>
    public partial class SelectDefaultProjectModeView : TpApplicationBarView
    {
        public SelectDefaultProjectModeView()
        {
            InitializeComponent();
        }
    }
}
