/*
 * Shows the log rows of one terminal. The navigation message supplies the authentication and the
 * device. All device logs are loaded, and only the rows whose serial number equals that device's
 * serial number are kept.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.Datafox.Entities;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Datafox.Client.ViewModels
{
    /// <summary>The device log rows of the terminal the message carries (all days).</summary>
    public class TerminalProtocolViewModel : TpViewModelBase
    {
        public ObservableCollection<DeviceLogDto> DeviceLogs
        {
            get { return GetPropertyValue(() => DeviceLogs); }
            set { SetPropertyValue(() => DeviceLogs, value); }
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            var message = extraData as NavigateToShowTerminalProtocol;
            // Any other message leaves DeviceLogs unset and starts no load.
            if (message == null)
            {
                return;
            }

            Authentication = message.Authentication;
            IsLoading = true;
            // A negative number of days loads the whole log; the rows are those of the device's serial number.
            IoC.Kernel.Get<DatafoxServiceDelegate>()(service => service.BeginLoadDeviceLogs(Authentication, -1, async =>
            {
                TpFault fault = null;
                List<DeviceLogDto> logs = null;
                var success = SecuredWebCall(service, () => logs = service.EndLoadDeviceLogs(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // Filtering happens in the client after the full log has arrived. Rows of
                    // other devices are discarded.
                    DeviceLogs = logs.Where(log => log.SerialNr == message.Device.SerialNr).ToObservableCollection();
                }
            }, null));
        }
    }
}
