/*
 * Lists each user's summary lock and locks the summaries of the selected users up to LockedUpTo.
 * InitializePage resets the selection and the date, then loads all locks without paging and sorts
 * them by the user's save-as name. OK stays disabled until at least one row is selected. The
 * dialog closes only after the service has confirmed the new locks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Shows up to which month each user's summaries are locked; OK locks the selected users up to <see cref="LockedUpTo"/>.</summary>
    public class MonthEndClosingViewModel : TpViewModelBase
    {
        public ObservableCollection<SummaryLockDto> SummaryLocks { get => GetPropertyValue(() => SummaryLocks); set => SetPropertyValue(() => SummaryLocks, value); }

        public ObservableCollection<SummaryLockDto> SelectedSummaryLocks { get => GetPropertyValue(() => SelectedSummaryLocks); set => SetPropertyValue(() => SelectedSummaryLocks, value); }

        public DateTime? LockedUpTo { get => GetPropertyValue(() => LockedUpTo); set => SetPropertyValue(() => LockedUpTo, value); }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            Authentication = TpClientServiceLocator.Authentication;
            // Starting with an empty selection keeps OK disabled until the user picks rows.
            SelectedSummaryLocks = new ObservableCollection<SummaryLockDto>();
            // The default is the last day of the previous month. Going back one day from the first
            // of the current month lands on the previous month's last day, whether it has 28, 29,
            // 30 or 31 days.
            LockedUpTo = TimeHelper.Today.FirstDateInMonth().AddDays(-1);
            IsLoading = true;
            IoC.Kernel.Get<SummaryServiceDelegate>()(s => s.BeginGetSummaryLocks(Authentication, new UserSearchDto { UsePaging = false }, async =>
            {
                TpFault fault = null;
                List<SummaryLockDto> locks = null;
                var success = SecuredWebCall(s, () => locks = s.EndGetSummaryLocks(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    Dispatch(() => SummaryLocks = locks.OrderBy(l => l.User.SaveAsName).ToObservableCollection());
                }
            }, null));
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Comparing with true also covers a null selection, which disables OK.
            eventArgs.CanExecute = SelectedSummaryLocks?.Any() == true;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            IsLoading = true;
            // Only the selected users' ids are sent, with LockedUpTo passed as it is, null
            // included.
            IoC.Kernel.Get<SummaryServiceDelegate>()(s => s.BeginSetSummaryLocks(Authentication, LockedUpTo, SelectedSummaryLocks.Select(l => l.User.Id).ToList(), async =>
            {
                TpFault fault = null;
                var success = SecuredWebCall(s, () => s.EndSetSummaryLocks(out fault, async));
                IsLoading = false;
                if (EvaluateFault(success, fault, null, Authentication))
                {
                    // On a fault the dialog stays open, so the selection can be kept and OK
                    // pressed again.
                    Dispatch(() => base.ExecuteOkDialogCommand(sender, eventArgs));
                }
            }, null));
        }
    }
}
