/*
 * Shows a confirmation step that asks the user profile service to delete the stored data of the
 * listed users, passing their ids and the year count. InitializePage copies the authentication,
 * Years and the users from the navigation message. The OK command stays disabled until IsConfirmed
 * is true. On OK the delete runs asynchronously, and only a fault-free reply closes the dialog
 * through the base OK handler on the dispatcher.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Entities;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>The security question before GDPR deletion: confirming deletes the users' data older than <see cref="Years"/> years.</summary>
    public class DSGVOSecurityViewModel : TpViewModelBase
    {
        public int Years { get => GetPropertyValue(() => Years); set => SetPropertyValue(() => Years, value); }

        public List<UserDSGVOInfoDtoSelection> Users { get => GetPropertyValue(() => Users); set => SetPropertyValue(() => Users, value); }

        public bool IsConfirmed { get => GetPropertyValue(() => IsConfirmed); set => SetPropertyValue(() => IsConfirmed, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToDSGVOSecurityQuestion message)
            {
                Authentication = message.Authentication;
                Years = message.Years;
                // ToList builds a new list, so the list sent on OK does not follow later changes
                // to the message's sequence.
                Users = message.Users.ToList();
            }
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = IsConfirmed;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            // Only the Id of each entry is sent. Users is set by InitializePage, which therefore
            // has to run before OK.
            IoC.Kernel.Get<UserProfileServiceDelegate>()(s => s.BeginDeleteDSGVOData(Authentication, Users.Select(u => u.Id).ToArray(), Years, async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => fault = s.EndDeleteDSGVOData(async));
                // IsLoading is reset before the fault check, so the busy state also clears when
                // the call fails.
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // The callback runs when the asynchronous call completes, so closing the
                    // dialog through the base handler is marshalled to the UI thread.
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
