/*
 * Registers the window with the shared event aggregator while it is open and collapses the project
 * selection row when a ShowHideProjectSelection message reports it hidden.
 */
using System;
using TellaLin.MVVM.Controller;
using TellaLin.TelviLia.Controls.Events;

namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>
    /// Interaction logic for AssignCustomerWindow.xaml
    /// </summary>
    public partial class AssignCustomerWindow: MVVM.EventAggregation.IHandleMessage<ShowHideProjectSelection>
    {
        public AssignCustomerWindow()
        {
            InitializeComponent();
            Kernel.Instance.EventAggregator.Subscribe(this);
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {   
            // Pairs with the subscription in the constructor, so the closed window stops receiving
            // messages.
            Kernel.Instance.EventAggregator.Unsubscribe(this);
        }

        public void Handle(ShowHideProjectSelection message)
        {
            // Only hiding is acted on: a visible message leaves the height unchanged, so a
            // collapsed row stays at zero.
            if (!message.IsProjectSelectionVisible)
            {
                ProjectSelection.Height = new System.Windows.GridLength(0);
            }
        }
    }
}
