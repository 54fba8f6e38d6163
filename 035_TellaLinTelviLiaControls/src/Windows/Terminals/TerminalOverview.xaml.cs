using System.Windows.Controls;
using System.Windows.Input;
using TellaLin.Datafox.Client.ViewModels;

namespace TellaLin.TelviLia.Controls.Windows.Terminals
{
	public partial class TerminalOverview : Page
	{
		public TerminalOverview()
		{
			// Builds the XAML tree before the page is shown in a frame.
			InitializeComponent();
		}

		/// <summary>
		/// A device row's update button: the view model takes the terminal to update as the command's
		/// sender, so the row's device (the button's parameter) is handed over in place of the button.
		/// </summary>
		private void OnUpdateSingleDevice(object sender, ExecutedRoutedEventArgs e)
		{
			var viewModel = (TerminalOverviewViewModel)DataContext;
			if (e.Command == viewModel.UpdateSingleDeviceCommand)
			{
				e.Handled = true;
				viewModel.ExecuteUpdateSingleDeviceCommand(e.Parameter, e);
			}
		}
	}
}
