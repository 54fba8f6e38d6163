/*
 * Code-behind for a TpApplicationBarView whose constructor only loads the matching XAML markup.
 */
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Studio.Views
{
    public partial class ChangePasswordView : TpApplicationBarView
    {
        public ChangePasswordView()
        {
            InitializeComponent();
        }
    }
}
