/*
 * Runs the update window. After the base page setup, a NavigateToUpdateWindow message makes it
 * publish NavigateToCheckUpdatePage with the same authentication, so the window opens on the
 * update check page. Any CloseWindowEvent closes the window.
 */
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.NavigationEvents.Updates;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    [DIRegistration( typeof( UpdateWindowViewModel ) )]
    public class UpdateWindowViewModel : TpAssistantMainWindowViewModel,
                                         IHandleMessage<CloseWindowEvent>
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        public override void InitializePage( object extraData )
        {
            base.InitializePage(extraData);
            // Any other extraData, including null, publishes nothing.
            if( extraData is NavigateToUpdateWindow message )
            {
                EventAggregator.PublishMessage(new NavigateToCheckUpdatePage(message.Authentication));               
            }

        }
        public void Handle( CloseWindowEvent message )
        {
            CloseWindow();
        }        
    }
}
