namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Asks for a new project: id, description, code, parent project and customer.</summary>
    public partial class CreateProjectWindow : Core.TpWindow
    {
        public CreateProjectWindow()
        {
            InitializeComponent();
        }
    }
}
