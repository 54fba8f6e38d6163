namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Shows the terminals' check-in/check-out protocol for a period and exports it.</summary>
    public partial class CheckInOutProtocolWindow : Core.TpWindow
    {
        public CheckInOutProtocolWindow()
        {
            InitializeComponent();
        }
    }
}
