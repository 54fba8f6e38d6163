namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>Lists the customers for searching, adding, editing, deactivating, exporting and importing; the first selected one is the pick.</summary>
    public partial class CustomersWindow : Core.TpWindow
    {
        public CustomersWindow()
        {
            InitializeComponent();
        }
    }
}
