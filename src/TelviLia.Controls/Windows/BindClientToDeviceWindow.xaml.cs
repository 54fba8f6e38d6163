namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Binds a sync user profile to one mobile device or releases it.</summary>
    public partial class BindClientToDeviceWindow : Core.TpWindow
    {
        public BindClientToDeviceWindow()
        {
            InitializeComponent();
        }
    }
}
