/*
 * Assistant window for changing markers. On navigation it forwards the authentication and time
 * entry filter to the marker setting page. Its OK handler applies the marker from the result page
 * before the base OK logic runs.
 */
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.NavigationEvents.Marker;
using TellaLin.TelviLia.Controls.ViewModels.Marker;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Events;
using System.Windows.Input;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class ChangeMarkerViewModel : TpAssistantMainWindowViewModel
    {
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            var dataInputPage = extraData as NavigateToChangeMarker;
            if (dataInputPage != null)
            {
                // The window opens no page itself; it publishes the navigation event that shows
                // the set-marker page with the same authentication and filter.
                EventAggregator.PublishMessage(new NavigateToSetMarkerPage(dataInputPage.Authentication, dataInputPage.TimeEntryFilter));
            }
        }

        public void Handle(CloseWindowEvent message)
        {
            CloseWindow();
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var model = AssistentModel as ShowMarkerResultViewModel;
            if (model != null)
            {
                // The base OK handler is passed as a callback, so it runs only if ApplyMarker
                // invokes it. While any other page is active, OK does nothing.
                model.ApplyMarker(() => base.ExecuteOkDialogCommand(sender, eventArgs));
            }
        }
    }
}
