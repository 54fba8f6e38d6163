/*
 * Code-behind of the closing view; it only builds its XAML content.
 */
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Studio.Views
{
    public partial class StudioClosingView : TpApplicationBarView
    {
        public StudioClosingView()
        {
            InitializeComponent();
        }
    }
}
