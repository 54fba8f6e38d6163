/*
 * Loads the auto-registration settings from the authentication service asynchronously and copies
 * them into view-model properties. A client built from the current Authentication begins the call,
 * and the completion callback ends it inside SecuredWebCall, clears IsLoading and, on success,
 * sets the licensing, auto-registration and default-right properties before running okAction.
 */
using System;
using System.Linq;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        /// <summary>
        /// okAction runs only when the call succeeds and returns data; a null okAction is skipped.
        /// </summary>
        private void LoadAutoRegistrationData(Action okAction)
        {
            TpServiceClient<ITpAuthenticationService> authenticationServiceClient
                = new TpServiceClient<ITpAuthenticationService>(new TpServiceClient.Credentials(Authentication));
            authenticationServiceClient.BeginClient(s =>
            {
                s.BeginGetAutoRegistration(ar =>
                {
                    TpFault fault = null;
                    bool gotFromService = SecuredWebCall(s, () =>
                    {
                        autoregistrationBacking = s.EndGetAutoRegistration(out fault, ar);
                    });

                    // IsLoading is cleared on both success and failure.
                    IsLoading = false;
                    if (EvaluateFault(gotFromService, fault, null, Authentication) && autoregistrationBacking != null)
                    {
                        IsAutomaticLicensingAllowed = autoregistrationBacking.IsAutomaticLicensing;
                        IsAutoregistrationAllowed = autoregistrationBacking.IsAutoregistrationAllowed;
                        // If no right matches DefaultUserRights, the first listed right is used;
                        // the result is null when UserRights is empty.
                        SelectedUserRight = UserRights.FirstOrDefault(ur => ur.Value == autoregistrationBacking.DefaultUserRights)
                            ?? UserRights.FirstOrDefault();
                        okAction?.Invoke();
                    }

                }, null);
            });
        }
    }
}
