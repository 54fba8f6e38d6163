/*
 * Code-behind for a TpApplicationBarView whose constructor only loads its XAML markup.
 */
using TellaLin.Wpf.Extensions.ViewTemplates;

namespace TellaLin.Studio.Views
{
    public partial class ConfigurationView : TpApplicationBarView
    {
        public ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
