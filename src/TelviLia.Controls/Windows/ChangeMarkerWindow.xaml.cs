/*
 * While the window is open, it gives its ContentFrame to the shared controller and subscribes
 * itself to the event aggregator; closing it undoes both.
 */
using TellaLin.TelviLia.Controls.Core;
using System.Windows;
using TellaLin.MVVM.Controller;
using System.Windows.Controls;

namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>
    /// Interaction logic for ChangeMarkerWindow.xaml
    /// </summary>
    public partial class ChangeMarkerWindow : TpWindow
    {
        public ChangeMarkerWindow()
        {
            InitializeComponent();
            // ContentFrame is only assigned once InitializeComponent has loaded the XAML, so this
            // call must come after it.
            Kernel.Instance.Controller.SetContentFrame(ContentFrame);
            Kernel.Instance.EventAggregator.Subscribe(this);
        }

        private void OnWindowClosed(object sender, System.EventArgs e)
        {
            Kernel.Instance.EventAggregator.Unsubscribe(this);
            Kernel.Instance.Controller.SetContentFrame(null);
        }
    }
}
