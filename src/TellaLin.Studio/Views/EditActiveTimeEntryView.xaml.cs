/*
 * Code-behind of the active time entry view; it only builds its XAML content.
 */
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Studio.Views
{
    public partial class EditActiveTimeEntryView : TpApplicationBarView
    {
        public EditActiveTimeEntryView()
        {
            InitializeComponent();
        }
    }
}
