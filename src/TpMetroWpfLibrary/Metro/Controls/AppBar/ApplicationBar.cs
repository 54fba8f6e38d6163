using System.Windows.Controls;

namespace TellaLin.Metro.Wpf.Controls.AppBar
{
    /// <summary>Bar at the foot of a view that lists its command buttons.</summary>
    public class ApplicationBar : ItemsControl
    {
        public ApplicationBar()
        {
            ItemsPanel = new ItemsPanelTemplate(new System.Windows.FrameworkElementFactory(typeof(WrapPanel)));
        }
    }
}
