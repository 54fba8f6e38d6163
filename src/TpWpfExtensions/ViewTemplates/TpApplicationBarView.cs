using System.Windows.Controls;

namespace TellaLin.Wpf.Extensions.ViewTemplates
{
    /// <summary>
    /// Base of the views the controllers navigate to (NavigateToPage) that carry an application bar.
    /// </summary>
    public class TpApplicationBarView : Page
    {
    }
}
