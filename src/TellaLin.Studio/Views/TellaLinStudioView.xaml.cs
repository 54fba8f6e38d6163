/*
 * Code-behind of the main studio view; it only builds its XAML content.
 */
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Studio.Views
{
    public partial class TellaLinStudioView : TpApplicationBarView
    {
        public TellaLinStudioView()
        {
            InitializeComponent();
        }
    }
}
