/*
 * Modal dialog view whose constructor just loads its XAML-defined content.
 */
namespace TellaLin.Wpf.Common.UI.Views
{
    public partial class MessageBox : Controls.ModalDialog.ModalDialog
    {
        public MessageBox()
        {
            InitializeComponent();
        }
    }
}
