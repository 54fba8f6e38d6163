using System.Linq;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.Studio.ViewModels
{
    public class LogonViewModel : EnterPasswordViewModel
    {
        /// <inheritdoc />
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // When the page is opened from a password event that has an authentication, its user
            // prefills the logon name.
            if (extraData is EnterPasswordEvent logon && logon.Authentication != null)
            {
                LogonName = logon.Authentication.TpUser;
            }

            ApplicationKeys = App.StudioApplicationKeys.ToList();

            //if autologon via remeber me is selected (triggert via the load event)
            //we are done
            if (RememberUser && OkDialogCommand.CanExecute(null))
                OkDialogCommand.Execute(null);
        }
    }
}
