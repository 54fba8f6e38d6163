/*
 * Code-behind whose constructor just loads the page's XAML-defined content.
 */
using System.Windows.Controls;

namespace TellaLin.TelviLia.Controls.Windows.Updates
{
	public partial class DownloadUpdatePage : Page
	{
		public DownloadUpdatePage()
		{
			InitializeComponent();
		}
	}
}
