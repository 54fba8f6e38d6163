namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Asks for the licensee and licence code of a new licence.</summary>
    public partial class AddApplicationLicenseWindow : Core.TpWindow
    {
        public AddApplicationLicenseWindow()
        {
            InitializeComponent();
        }
    }
}
