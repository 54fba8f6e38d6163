/*
 * Specializes the shared user-group editor for branches. It fixes the group type to Branch and
 * wraps the base create and edit flows so that branch-specific titles are set before the caller's
 * callback runs. It asks the user to confirm before deleting, and adds mandatory-field checks for
 * name and leader on top of the base validation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using TellaLin.Enums.Groups;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class EditBranchViewModel : EditUserGroupViewModel
    {
        /// <summary>
        /// The group type is fixed here, so every instance edits branches.
        /// </summary>
        public EditBranchViewModel() : base(GroupType.Branch, null)
        {
        }

        protected override void EditExistingUserGroup(Guid userGroupId, Action afterAction)
        {
            // Both titles are assigned when the base invokes this wrapper, just before the
            // caller's afterAction, so the caller sees them already set; a null afterAction would
            // throw on Invoke.
            Action afterActionInternal = () =>
            {
                Title = Resources.BranchView.EditBranchTitle;
                WindowTitle = Resources.BranchView.EditBranchTitle;
                afterAction.Invoke();
            };

            base.EditExistingUserGroup(userGroupId, afterActionInternal);
        }

        protected override void CreateNewUserGroup(Action afterAction)
        {
            Action afterActionInternal = () =>
            {
                Title = Resources.BranchView.CreateTitle;
                WindowTitle = Resources.BranchView.CreateTitle;
                afterAction.Invoke();
            };

            base.CreateNewUserGroup(afterActionInternal);
        }

        public override void ExecuteDeleteGroupCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            string message = string.Format(Resources.BranchView.DeleteBranchQuestion, UserGroup.GroupName);

            var rs = EventAggregator.PublishMessage(
                new MessageBoxEvent(
                    message,
                    CoreStrings.SecurityQuestion,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question));

            // Only an explicit Yes deletes; No, Cancel or closing the box return without reaching
            // the base deletion.
            if (rs.MessageBoxResult != MessageBoxResult.Yes)
                return;

            base.ExecuteDeleteGroupCommand(sender, eventArgs);
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var result = base.ValidateViewModel();
            // These errors are added to the base result, and Dictionary.Add throws if the base
            // already reported an error under the same key.
            if (string.IsNullOrWhiteSpace(GroupName))
            {
                result.Add("GroupName", string.Format(CoreStrings.MandatoryField, Resources.BranchView.BranchName));
            }
            if (CurrentGroupLeader == null)
            {
                result.Add("CurrentGroupLeader", string.Format(CoreStrings.MandatoryField, Resources.BranchView.BranchLeader));
            }
            return result;
        }
    }
}
