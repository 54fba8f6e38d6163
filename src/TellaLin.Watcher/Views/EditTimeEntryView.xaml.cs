/*
 * Code-behind for the time entry editing view; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    /// <summary>
    /// Interaction logic for EditTimeEntryView.xaml
    /// </summary>
    public partial class EditTimeEntryView : TpApplicationBarView
    {
        public EditTimeEntryView()
        {
            InitializeComponent();
        }
    }
}
