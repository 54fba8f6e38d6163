/*
 * Specializes the shared user-group editing view model for teams by passing GroupType.Team to the
 * base. The create and edit overrides wrap the caller's callback so that the title and window
 * title get team-specific text right before that callback runs. Deletion first publishes a
 * Yes/No/Cancel question through the event aggregator and only continues to the base deletion on
 * Yes. Validation adds team-specific mandatory-field errors to the base result.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Enums;
using TellaLin.Enums.Groups;
using ResourceView = TellaLin.TelviLia.Controls.Resources.TeamView;
using ResourceCore = TellaLin.Wpf.Common.UI.Resources.CoreStrings;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class EditTeamViewModel : EditUserGroupViewModel
    {
        public EditTeamViewModel() : base( GroupType.Team )
        {
        }

        protected override void EditExistingUserGroup( Guid userGroupId, Action afterAction )
        {
            // The wrapper runs whenever the base invokes it, so the titles are set just before the
            // caller's own continuation.
            Action actionAfter = () =>
            {
                Title = ResourceView.EditTeamTitle;
                WindowTitle = ResourceView.EditTeamTitle;
                afterAction.Invoke();
            };
            base.EditExistingUserGroup( userGroupId, actionAfter );
        }

        protected override void CreateNewUserGroup( Action afterAction )
        {
            Action actionAfter = () =>
            {
                Title = ResourceView.CreateTitle;
                WindowTitle = ResourceView.CreateTitle;
                afterAction.Invoke();
            };

            base.CreateNewUserGroup( actionAfter );
        }

        
        public override void ExecuteDeleteGroupCommand( object sender, ExecutedRoutedEventArgs eventArgs )
        {
            string message = string.Format( ResourceView.DeleteTeamQuestion, UserGroup.GroupName );
            var messageBoxEvent = new MessageBoxEvent( message, ResourceCore.SecurityQuestion, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question );
            // Only Yes continues; No, Cancel or a closed box leaves the group untouched.
            if ( EventAggregator.PublishMessage( messageBoxEvent ).MessageBoxResult != System.Windows.MessageBoxResult.Yes )
                return;

            base.ExecuteDeleteGroupCommand( sender, eventArgs );
        }

        [UsedImplicitly]
        public override Dictionary<string, string> ValidateViewModel()
        {
            // Errors are keyed by property name, and Dictionary.Add throws if the base result
            // already holds the same key.
            var result = base.ValidateViewModel();

            // A name made only of whitespace counts as missing.
            if ( string.IsNullOrWhiteSpace( GroupName ) )
            {
                result.Add( nameof( GroupName ), string.Format( ResourceCore.MandatoryField, ResourceView.TeamName ) );
            }

            if ( CurrentGroupLeader == null )
            {
                result.Add( nameof( CurrentGroupLeader ) , string.Format( ResourceCore.MandatoryField, ResourceView.TeamLeader ) );
            }

            return result;
        }
    }
}
