/*
 * Code-behind for the active time entry editing view; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// Interaction logic for EditActiveTimeEntryView.xaml
    /// </summary>
    public partial class EditActiveTimeEntryView : TpApplicationBarView
    {
        public EditActiveTimeEntryView()
        {
            InitializeComponent();
        }
    }
}
