namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Asks for a new folder of the document store.</summary>
    public partial class CreateFolderWindow : Core.TpWindow
    {
        public CreateFolderWindow()
        {
            InitializeComponent();
        }
    }
}
