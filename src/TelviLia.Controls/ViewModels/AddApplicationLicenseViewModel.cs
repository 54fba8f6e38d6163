/*
 * Collects a licensee and a licence code and registers them on the server for all applications of
 * the client's product line. The authentication comes from the navigation message in
 * InitializePage. Validation requires both text fields. OK sends the trimmed values in one
 * asynchronous licensing call, and the dialog closes through the base OK command only when
 * EvaluateFault accepts the outcome of that call.
 */
using System.Collections.Generic;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Core;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Adds a licence (licensee and licence code) for the applications of the client's product line; the server checks it.</summary>
    public class AddApplicationLicenseViewModel : TpViewModelBase
    {
        public AddApplicationLicenseViewModel() : base(null, null, null)
        {
        }

        public string LicensedFor
        {
            get => GetPropertyValue(() => LicensedFor);
            set => SetPropertyValue(() => LicensedFor, value);
        }

        public string LicenseCode
        {
            get => GetPropertyValue(() => LicenseCode);
            set => SetPropertyValue(() => LicenseCode, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            // If extraData is null or of another type, Authentication keeps whatever the base left
            // in it, and the OK call later sends that value.
            if (extraData is NavigateToAddApplicationLicense message)
            {
                Authentication = message.Authentication;
            }
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            if (string.IsNullOrWhiteSpace(LicensedFor))
            {
                // The message is formatted with the property name itself, for example
                // "LicensedFor", not with a localized label.
                errors.Add(nameof(LicensedFor), string.Format(CoreStrings.MandatoryField, nameof(LicensedFor)));
            }

            if (string.IsNullOrWhiteSpace(LicenseCode))
            {
                errors.Add(nameof(LicenseCode), string.Format(CoreStrings.MandatoryField, nameof(LicenseCode)));
            }

            return errors;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The keys are copied into a new list before the asynchronous call, so the request
            // holds a list of its own.
            var applicationKeys = new List<string>(ProductLineHelper.ToApplicationKeys(ClientRegistry.ProductLine));
            IsLoading = true;
            // Trim expects both fields to be non-null here, which is what ValidateViewModel
            // demands.
            IoC.Kernel.Get<LicensingServiceDelegate>()(s => s.BeginAddLicense(Authentication, applicationKeys, LicensedFor.Trim(), LicenseCode.Trim(), async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => s.EndAddLicense(out fault, async));
                // Cleared before the fault check, so the busy state ends on failure as well as on
                // success.
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
