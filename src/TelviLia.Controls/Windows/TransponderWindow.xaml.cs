/*
 * Window that registers its ContentFrame with the shared Kernel controller and subscribes to the
 * event aggregator on construction.
 */
using TellaLin.MVVM.Controller;
using System;
using System.Windows.Controls;

namespace TellaLin.TelviLia.Controls.Windows
{
	public partial class TransponderWindow : Core.TpWindow
	{
		public TransponderWindow()
		{
			InitializeComponent();

			// A ContentFrame that isn't a Frame is handed over as null.
			Kernel.Instance.Controller.SetContentFrame(ContentFrame as Frame);
			Kernel.Instance.EventAggregator.Subscribe(this);
		}


		private void OnWindowClosed(object sender, EventArgs e)
		{
			// This reverses the constructor's subscription and frame registration.
			Kernel.Instance.EventAggregator.Unsubscribe(this);
			Kernel.Instance.Controller.SetContentFrame(null);
		}
	}
}
