/*
 * Code-behind for a TpWindow that only loads its XAML-defined content.
 */
using TellaLin.TelviLia.Controls.Core;

namespace TellaLin.TelviLia.Controls.Windows;

public partial class InSoftwareExportWindow : TpWindow
{
    public InSoftwareExportWindow()
    {
        InitializeComponent();
    }
}
