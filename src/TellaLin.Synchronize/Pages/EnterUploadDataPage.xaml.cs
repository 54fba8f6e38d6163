/*
 * Loads the markup-defined layout when constructed; nothing else happens in code.
 */
using System.Windows.Controls;

namespace TellaLin.Synchronize.Pages
{
    public partial class EnterUploadDataPage : Page
    {
        public EnterUploadDataPage()
        {
            InitializeComponent();
        }
    }
}
