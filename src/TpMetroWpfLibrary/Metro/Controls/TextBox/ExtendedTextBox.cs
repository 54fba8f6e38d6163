/*
 * WPF TextBox subclass that adds nothing and behaves like its base.
 */
namespace TellaLin.Metro.Wpf.Controls.TextBox
{
    public class ExtendedTextBox : System.Windows.Controls.TextBox
    {
    }
}
