namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Shows the info texts of one terminal.</summary>
    public partial class InformationalTextsWindow : Core.TpWindow
    {
        public InformationalTextsWindow()
        {
            InitializeComponent();
        }
    }
}
