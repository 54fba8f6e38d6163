/*
 * Loads the profile details of the logged-on user once the page is initialised. The user id comes
 * from the current thread principal, and one asynchronous service call asks for that single id.
 * The first result becomes UserProfile.
 */
using System.Collections.Generic;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Shows the details of the logged-on user's profile.</summary>
    public class UserProfileViewModel : TpViewModelBase
    {
        public string Title => Resources.UserProfileView.UserProfileTitle;

        public UserProfileDetailsDto UserProfile { get => GetPropertyValue(() => UserProfile); set => SetPropertyValue(() => UserProfile, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            Authentication = TpClientServiceLocator.Authentication;
            IsLoading = true;
            // The cast assumes the thread principal is a TellaLinPrincipal and throws an
            // InvalidCastException otherwise.
            IoC.Kernel.Get<UserProfileServiceDelegate>()(s => s.BeginLoadUserProfileDetails(Authentication, new List<System.Guid> { ((TellaLin.Dao.Security.TellaLinPrincipal)System.Threading.Thread.CurrentPrincipal).LogonUserId }, async =>
            {
                TpFault fault = null;
                List<UserProfileDetailsDto> details = null;
                var success = SecuredWebCall(s, () => details = s.EndLoadUserProfileDetails(out fault, async));
                IsLoading = false;
                // An empty result leaves UserProfile unchanged; the Count check runs only after a
                // fault-free call.
                if (EvaluateFault(success, fault, null, Authentication) && details.Count > 0)
                {
                    UserProfile = details[0];
                }
            }, null));
        }
    }
}
