namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Creates a user profile, taking the settings of a chosen profile and the groups it belongs to.</summary>
    public partial class CreateUserProfileWindow : Core.TpWindow
    {
        public CreateUserProfileWindow()
        {
            InitializeComponent();
        }
    }
}
