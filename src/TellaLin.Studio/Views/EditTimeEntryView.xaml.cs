/*
 * Code-behind of the time entry view; it only builds its XAML content.
 */
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Studio.Views
{
    public partial class EditTimeEntryView : TpApplicationBarView
    {
        public EditTimeEntryView()
        {
            InitializeComponent();
        }
    }
}
