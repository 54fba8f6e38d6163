/*
 * Code-behind whose only work is loading the view's XAML-defined content when constructed.
 */
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Watcher.Views
{
    public partial class EditProjectsView : TpApplicationBarView
    {
        public EditProjectsView()
        {
            this.InitializeComponent();
        }
    }
}
