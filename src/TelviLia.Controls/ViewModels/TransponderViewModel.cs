/*
 * Runs a transponder assistant window. When the page opens with a NavigateToTransponder message,
 * it publishes NavigateToTransponderOverview with the same authentication, which loads the
 * overview page through the event aggregator. A CloseWindowEvent closes the window. Each new
 * assistant model reported by the base class updates IsInOverview.
 */
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.Datafox.Client.ViewModels;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Extensions.Assistent;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    [DIRegistration(typeof(TransponderViewModel))]
    public class TransponderViewModel : TpAssistantMainWindowViewModel,
                                        IHandleMessage<CloseWindowEvent>
    {
        public override void InitializePage( object extraData )
        {
            if (extraData is NavigateToTransponder message)
            {
                EventAggregator.PublishMessage(new NavigateToTransponderOverview(message.Authentication));
            }
        }
        public void Handle( CloseWindowEvent message )
        {
            CloseWindow();
        }

        public override void Handle( NewAssistentModelEvent message )
        {
            base.Handle(message);

            // Set after base.Handle. Any model that is not a TransponderOverviewViewModel,
            // including null, gives false.
            IsInOverview = message.AssistentModel is TransponderOverviewViewModel;
        }
    }
}
