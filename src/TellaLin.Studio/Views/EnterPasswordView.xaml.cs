/*
 * Code-behind for a TpApplicationBarView; construction only loads the markup defined in XAML.
 */
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Studio.Views
{
    public partial class EnterPasswordView : TpApplicationBarView
    {
        public EnterPasswordView()
        {
            InitializeComponent();
        }
    }
}
