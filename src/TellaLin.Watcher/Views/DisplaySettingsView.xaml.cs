/*
 * Code-behind for the display settings view; its constructor only loads the XAML markup.
 */
using TellaLin.Watcher.ViewModels;
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// Interaction logic for DisplaySettingsView.xaml
    /// </summary>
    public partial class DisplaySettingsView : TpApplicationBarView
    {
        public DisplaySettingsView()
        {
            InitializeComponent();
        }
    }
}
