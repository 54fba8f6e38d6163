/*
 * On construction the main window hands its content frame to the shared controller, then
 * republishes the stored start event if it is one of two navigation types.
 */
using System;
using System.Windows;
using TellaLin.MVVM.Controller;
using TellaLin.Studio.NavigationEvents;

namespace TellaLin.Studio.Views
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();

            // ContentFrame exists only after InitializeComponent, and it is registered before any
            // start navigation message is published.
            Kernel.Instance.Controller.SetContentFrame(ContentFrame);

            // Each "as" cast yields null unless the start event is that type, so only a matching
            // event gets published.
            var signOutView = Core.RentaVioKernel.StartEvent as NavigateToStartView;
            var tellaLinStudioView = Core.RentaVioKernel.StartEvent as NavigateToTellaLinStudioView;
            if (signOutView != null)
            {
                Kernel.Instance.EventAggregator.PublishMessage(signOutView);
            }
            if (tellaLinStudioView != null)
            {
                Kernel.Instance.EventAggregator.PublishMessage(tellaLinStudioView);
            }
        }
        protected override void OnStateChanged(EventArgs e)
        {
            // A NullReferenceException from the base state-change handling is caught and
            // discarded, so it never propagates.
            try
            {
                base.OnStateChanged(e);
            }
            catch (NullReferenceException)
            { }
        }

    }
}
