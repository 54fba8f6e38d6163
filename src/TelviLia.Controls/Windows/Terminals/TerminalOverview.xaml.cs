/*
 * Code-behind whose constructor just loads the page's XAML-defined content.
 */
using System.Windows.Controls;

namespace TellaLin.TelviLia.Controls.Windows.Terminals
{
	public partial class TerminalOverview : Page
	{
		public TerminalOverview()
		{
			InitializeComponent();
		}
	}
}
