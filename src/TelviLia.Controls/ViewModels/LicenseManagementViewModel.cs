/*
 * Lists the licences of the client's product line and the users holding them. InitializePage takes
 * the client authentication and calls LoadLicenses. LoadLicenses fetches the application licences
 * for the product line's keys and, only after that succeeds, the user licences for the same keys.
 * User licences collapse to one row per user. OnFilterUserLicenses is the per-row filter for a
 * collection view, and changing UserFilter publishes a refresh message so the view reapplies it. A
 * confirmed add dialog reloads both lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Core;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Shows the licences of the product line and the users holding them; new licences are added through <see cref="AddLicenseCommand"/>.</summary>
    public class LicenseManagementViewModel : TpViewModelBase
    {
        public LicenseManagementViewModel() : base(null, null, null)
        {
        }

        public ObservableCollection<EnhancedApplicationLicense> ApplicationLicenses
        {
            get => GetPropertyValue(() => ApplicationLicenses);
            set => SetPropertyValue(() => ApplicationLicenses, value);
        }

        public ObservableCollection<EnhancedUserLicense> UserLicenses
        {
            get => GetPropertyValue(() => UserLicenses);
            set => SetPropertyValue(() => UserLicenses, value);
        }

        /// <summary>Part of the logon or user name the user list is filtered by.</summary>
        public string UserFilter
        {
            get => GetPropertyValue(() => UserFilter);
            set
            {
                // The refresh is published only when the setter reports a change, so typing the
                // same text again does not refilter.
                if (SetPropertyValue(() => UserFilter, value))
                {
                    EventAggregator.PublishMessage(new RefreshUserLicensesList());
                }
            }
        }

        public ICommand AddLicenseCommand { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            // The command stays disabled until InitializePage has set Authentication. A cancelled
            // dialog reloads nothing.
            AddLicenseCommand = RegisterCommand((s, e) =>
            {
                if (EventAggregator.PublishMessage(new NavigateToAddApplicationLicense(Authentication)).DialogResult)
                {
                    LoadLicenses();
                }
            }, (s, e) => e.CanExecute = Authentication != null);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            Authentication = TpClientServiceLocator.Authentication;
            LoadLicenses();
        }

        /// <summary>
        /// An empty filter accepts every row. Otherwise a row is accepted when its logon name or
        /// user name contains the filter, ignoring case, with null names treated as empty. For
        /// example, "MAI" accepts logon "jmaier".
        /// </summary>
        public void OnFilterUserLicenses(FilterEventArgs e)
        {
            var license = (EnhancedUserLicense)e.Item;
            e.Accepted = string.IsNullOrEmpty(UserFilter)
                         || (license.LogonName ?? string.Empty).IndexOf(UserFilter, System.StringComparison.CurrentCultureIgnoreCase) >= 0
                         || (license.UserName ?? string.Empty).IndexOf(UserFilter, System.StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private void LoadLicenses()
        {
            // The keys are computed once and reused for the user licence request, so both lists
            // cover the same applications.
            var applicationKeys = ProductLineHelper.ToApplicationKeys(ClientRegistry.ProductLine);
            IsLoading = true;
            IoC.Kernel.Get<LicensingServiceDelegate>()(s => s.BeginGetApplicationLicenses(Authentication, applicationKeys.ToList(), async =>
            {
                TpFault fault = null;
                List<ApplicationLicenseDto> licenses = null;
                var success = SecuredWebCall(s, () => licenses = s.EndGetApplicationLicenses(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => ApplicationLicenses = licenses.Select(l => new EnhancedApplicationLicense(l)).ToObservableCollection());
                    // Called inside the success branch, so user licences load only after the
                    // application licences arrived. It sets IsLoading again for the second call.
                    LoadUserLicenses(applicationKeys);
                }
            }, null));
        }

        private void LoadUserLicenses(string[] applicationKeys)
        {
            IsLoading = true;
            IoC.Kernel.Get<LicensingServiceDelegate>()(s => s.BeginGetUserLicenses(Authentication, applicationKeys.ToList(), new UserSearchDto { UsePaging = false }, async =>
            {
                TpFault fault = null;
                List<UserLicenseDto> licenses = null;
                var success = SecuredWebCall(s, () => licenses = s.EndGetUserLicenses(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // One row per user id, with names from the user's first licence. For example,
                    // three licences of user 12 become a single row. Rows are ordered by logon
                    // name.
                    Dispatch(() => UserLicenses = licenses.GroupBy(l => l.User.Id)
                        .Select(g => new EnhancedUserLicense { UserId = g.Key, LogonName = g.First().User.LogonName, UserName = g.First().User.UserName })
                        .OrderBy(u => u.LogonName).ToObservableCollection());
                }
            }, null));
        }
    }
}
