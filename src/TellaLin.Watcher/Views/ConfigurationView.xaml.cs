/*
 * Code-behind for a WPF view based on TpApplicationBarView, built from its XAML markup.
 */
using System.Windows;
using TellaLin.Wpf.Extensions.ViewTemplates;
using TellaLin.Wpf.Extensions;

namespace TellaLin.Watcher.Views {
	public partial class ConfigurationView : TpApplicationBarView {

		public ConfigurationView() {
			InitializeComponent();
		}
		
	}
}
