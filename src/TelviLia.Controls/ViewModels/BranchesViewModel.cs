/*
 * Branch variant of the user group view. It fixes the group type to Branch and loads the groups
 * when a branch view navigation arrives. Before deleting, it asks the user to confirm and then
 * hands over to the base delete. It also supplies the default export file name.
 */
using System;
using System.Linq;
using System.Windows.Input;
using TellaLin.Enums.Groups;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Extensions.Resources;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class BranchesViewModel : UserGroupViewModel
    {
        public BranchesViewModel()
        {
            GroupType = GroupType.Branch;
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            var changeGroups = extraData as NavigateToBranchesView;
            if (changeGroups != null)
            {
                Authentication = changeGroups.Authentication;
                // Nothing needs to happen after loading, so an empty continuation is passed.
                LoadGroups(() => { });
            }
        }

        public override void ExecuteDeleteGroupsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // With exactly one selected group, its name is put into the singular question; any
            // other count, zero included, gets the plural text.
            var deleteMsgBody = SelectedUserGroups.Count() == 1
                                    ? String.Format(BranchView.DeleteBranchQuestion, SelectedUserGroups.First().GroupName)
                                    : BranchView.DeleteBranchesQuestion;

            var dialogMsg = new MessageBoxEvent(deleteMsgBody, Wpf.Common.UI.Resources.CoreStrings.SecurityQuestion, System.Windows.MessageBoxButton.YesNoCancel,
                                                    System.Windows.MessageBoxImage.Question);
            // Any answer other than Yes cancels the deletion before the base class is reached.
            if (EventAggregator.PublishMessage(dialogMsg).MessageBoxResult != System.Windows.MessageBoxResult.Yes)
                return;

            base.ExecuteDeleteGroupsCommand(sender, eventArgs);
        }

        public override string DefaultFileName
        {
            get { return BranchView.BranchExportFile; }
        }
    }
}
