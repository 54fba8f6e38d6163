namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Lists the common tasks for adding, editing, removing, importing and exporting.</summary>
    public partial class CommonTasksWindow : Core.TpWindow
    {
        public CommonTasksWindow()
        {
            InitializeComponent();
        }
    }
}
