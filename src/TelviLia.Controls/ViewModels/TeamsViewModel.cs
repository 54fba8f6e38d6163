/*
 * Group management restricted to teams. The group type is fixed in the constructor, groups load
 * when the teams navigation message arrives, and deletion asks for confirmation before the base
 * deletion runs.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TellaLin.Enums.Groups;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Group management fixed to teams, asking before deletion.</summary>
    public class TeamsViewModel : UserGroupViewModel
    {
        public TeamsViewModel()
        {
            // Set before any load, so LoadGroups and the base commands only ever work with teams.
            GroupType = GroupType.Team;
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToTeamsView message)
            {
                Authentication = message.Authentication;
                // Nothing follows the load, so an empty continuation is passed.
                LoadGroups(() => { });
            }
        }

        public override void ExecuteDeleteGroupsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // A single team is named in the question. Two or more selected teams get a general
            // question instead.
            var question = SelectedUserGroups.Count() == 1 ? string.Format(TeamView.DeleteTeamQuestion, SelectedUserGroups.First().GroupName) : TeamView.DeleteTeamsQuestion;
            // Only Yes deletes. No, Cancel or closing the box leaves the teams untouched.
            if (EventAggregator.PublishMessage(new MessageBoxEvent(question, CoreStrings.SecurityQuestion, MessageBoxButton.YesNoCancel, MessageBoxImage.Question)).MessageBoxResult == MessageBoxResult.Yes)
            {
                base.ExecuteDeleteGroupsCommand(sender, eventArgs);
            }
        }

        public override string DefaultFileName => TeamView.TeamExportFile;
    }
}
