using System.Windows.Controls;

namespace TellaLin.Wpf.Common.UI.Controls.ModalDialog
{
    /// <summary>Base of the dialogs the common views show above the current page.</summary>
    public class ModalDialog : UserControl
    {
    }
}
