/*
 * Acts as the main window of the terminal assistant. Given a NavigateToTerminal message, it
 * publishes navigation to the terminal overview with the same authentication. It closes when a
 * CloseWindowEvent arrives and tracks whether the overview is the page being shown.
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
    /// <summary>The terminal window: starts with the terminal overview and closes on <see cref="CloseWindowEvent"/>.</summary>
    [DIRegistration(typeof(TerminalViewModel))]
    public class TerminalViewModel : TpAssistantMainWindowViewModel, IHandleMessage<CloseWindowEvent>
    {
        public override void InitializePage(object extraData)
        {
            // Any other kind of extra data publishes nothing, so no first page is requested.
            if (extraData is NavigateToTerminal message)
            {
                EventAggregator.PublishMessage(new NavigateToTerminalOverview(message.Authentication));
            }
        }

        public void Handle(CloseWindowEvent message)
        {
            CloseWindow();
        }

        public override void Handle(NewAssistentModelEvent message)
        {
            base.Handle(message);
            // True only while the current assistant model is the overview; switching to any other
            // page sets it back to false.
            IsInOverview = message.AssistentModel is TerminalOverviewViewModel;
        }
    }
}
