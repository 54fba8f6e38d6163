namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Shows the device log rows of one terminal.</summary>
    public partial class TerminalProtocolWindow : Core.TpWindow
    {
        public TerminalProtocolWindow()
        {
            InitializeComponent();
        }
    }
}
