namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Asks for the core times set for all users.</summary>
    public partial class AdminSetCoreTimesWindow : Core.TpWindow
    {
        public AdminSetCoreTimesWindow()
        {
            InitializeComponent();
        }
    }
}
