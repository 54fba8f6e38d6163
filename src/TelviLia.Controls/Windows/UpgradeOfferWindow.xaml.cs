namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Asks for the contact data an upgrade offer is sent to.</summary>
    public partial class UpgradeOfferWindow : Core.TpWindow
    {
        public UpgradeOfferWindow()
        {
            InitializeComponent();
        }
    }
}
