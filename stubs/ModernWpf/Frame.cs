// Stand-in for the ModernWpfUI package: its navigation Frame, named in XAML as ui:Frame.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.modernwpf.com/2019", "ModernWpf.Controls")]

namespace ModernWpf.Controls
{
    public class Frame : System.Windows.Controls.Frame
    {
    }
}
