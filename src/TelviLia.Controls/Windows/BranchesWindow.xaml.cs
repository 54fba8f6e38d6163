namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Lists the branches for adding, editing, deleting and exporting.</summary>
    public partial class BranchesWindow : Core.TpWindow
    {
        public BranchesWindow()
        {
            InitializeComponent();
        }
    }
}
