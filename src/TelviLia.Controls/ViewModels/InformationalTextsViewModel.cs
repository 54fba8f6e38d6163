/*
 * Shows the info texts of one terminal. The navigation message supplies the authentication and the
 * device. All info texts are then loaded, and only those valid for every device, or chosen for
 * this device, are kept.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Entities;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Datafox.Client.ViewModels
{
    /// <summary>The info texts the terminal the message carries shows: those for all devices and those chosen for it.</summary>
    public class InformationalTextsViewModel : TpViewModelBase
    {
        public ObservableCollection<InfotextDto> Infotexts
        {
            get { return GetPropertyValue(() => Infotexts); }
            set { SetPropertyValue(() => Infotexts, value); }
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            var message = extraData as NavigateToInformationalTextsOverview;
            // Any other message leaves the page empty and starts no load.
            if (message == null)
            {
                return;
            }

            Authentication = message.Authentication;
            IsLoading = true;
            IoC.Kernel.Get<DatafoxServiceDelegate>()(service => service.BeginLoadInfotextOverview(Authentication, null, false, async =>
            {
                TpFault fault = null;
                List<InfotextDto> infotexts = null;
                var success = SecuredWebCall(service, () => infotexts = service.EndLoadInfotextOverview(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // A text restricted to selected devices is kept only when its DeviceIds
                    // contain this device. For example, DeviceIds {4, 7} keeps it for device 7 and
                    // drops it for device 5. Texts with any other DeviceContext are always kept.
                    Infotexts = infotexts.Where(text => text.DeviceContext != ValidFor.ValidForSelected || text.DeviceIds.Contains(message.FilteredDevice.Id)).ToObservableCollection();
                }
            }, null));
        }
    }
}
