using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.DataFoxService;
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
            var client = new DataFoxServiceClient();
            client.PollAndIntegrateDeviceDataCompleted += (s, e) =>
            {
                IsLoading = false;
                if (EvaluateFault(e.Error == null, e.Error == null ? e.Result : null, null, Authentication))
                {
                    EventAggregator.PublishMessage(new UpdateEntriesEvent());
                    DialogResult = true;
                }
            };
            client.PollAndIntegrateDeviceDataAsync(Authentication);
        }
    }
}
