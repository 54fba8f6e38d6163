/*
 * Code-behind whose constructor just loads the page's XAML-defined content.
 */
using System.Windows.Controls;

namespace TellaLin.TelviLia.Controls.Windows.Marker
{
	public partial class ShowMarkerResultPage : Page
	{
		public ShowMarkerResultPage()
		{
			InitializeComponent();
		}
	}
}
