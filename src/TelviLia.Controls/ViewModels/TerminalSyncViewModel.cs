/*
 * Polls the terminals' device data and integrates it through one asynchronous service call, which
 * starts as soon as the page is initialised. When the call completes without a fault, every
 * listener is told to reload its time entries and the dialog result is set to true.
 */
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Reads the bookings of all terminals and takes them into the time entries; the entry list is then refreshed.</summary>
    public class TerminalSyncViewModel : TpViewModelBase
    {
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            Authentication = TpClientServiceLocator.Authentication;
            IsLoading = true;
            IoC.Kernel.Get<DatafoxServiceDelegate>()(service => service.BeginPollAndIntegrateDeviceData(Authentication, async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(service, () => fault = service.EndPollAndIntegrateDeviceData(async));
                // Cleared before the fault check so that the busy state also ends when the call
                // fails.
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    EventAggregator.PublishMessage(new UpdateEntriesEvent());
                    DialogResult = true;
                }
            }, null));
        }
    }
}
