/*
 * InitializePage fixes the retention at 10 years and fetches, in one unpaged search, the user
 * profiles for that period. It wraps each profile in an unselected selection entry and sorts the
 * list by SaveAsName. OK stays disabled until Years is positive and at least one user is checked.
 * OK itself calls no service: it publishes the security-question navigation with Years and the
 * selected users, and closes only when that message comes back with a true DialogResult.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Entities;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// Lists the users with their data retention (GDPR); the data of the selected users older than
    /// <see cref="Years"/> years is deleted after the security question was answered.
    /// </summary>
    public class DSGVODataDeletionViewModel : TpViewModelBase
    {
        public int Years { get => GetPropertyValue(() => Years); set => SetPropertyValue(() => Years, value); }

        public ObservableCollection<UserDSGVOInfoDtoSelection> Users { get => GetPropertyValue(() => Users); set => SetPropertyValue(() => Users, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToDSGVDataDeletion message)
            {
                Authentication = message.Authentication;
                // The search uses this starting value; a later change to Years does not reload the
                // list, but it is passed on to the security question.
                Years = 10;
                IsLoading = true;
                IoC.Kernel.Get<UserProfileServiceDelegate>()(s => s.BeginSearchUserProfilesToDelete(Authentication, Years, new UserSearchDto { UsePaging = false }, async =>
                {
                    TpFault fault = null;
                    List<UserDSGVOInfoDto> infos = null;
                    var success = SecuredWebCall(s, () => infos = s.EndSearchUserProfilesToDelete(out fault, async));
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // The list is assigned through Dispatch, and it stays null until then.
                        Dispatch(() => Users = infos.Select(i => new UserDSGVOInfoDtoSelection(i, false)).OrderBy(u => u.SaveAsName).ToObservableCollection());
                    }
                }, null));
            }
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // The comparison with true turns a null Users into false, so OK stays disabled while
            // the list is loading. With Years at 0, OK is disabled even if users are checked.
            eventArgs.CanExecute = Years > 0 && Users?.Any(u => u.IsSelected) == true;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The deciding value is the DialogResult of the message that PublishMessage returns;
            // when it is false, this dialog stays open.
            if (EventAggregator.PublishMessage(new NavigateToDSGVOSecurityQuestion(Authentication, Years, Users.Where(u => u.IsSelected).ToList())).DialogResult)
            {
                base.ExecuteOkDialogCommand(sender, eventArgs);
            }
        }
    }
}
