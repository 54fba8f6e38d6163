namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Shows the reading of the terminals' bookings; closes when they are taken into the time entries.</summary>
    public partial class TerminalSyncWindow : Core.TpWindow
    {
        public TerminalSyncWindow()
        {
            InitializeComponent();
        }
    }
}
