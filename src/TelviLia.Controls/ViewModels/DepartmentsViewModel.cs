using System.Linq;
using System.Windows;
using System.Windows.Input;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Enums.Groups;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Events;
using CoreStrings = TellaLin.Wpf.Common.UI.Resources.CoreStrings;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// View model for the Departments view
    /// </summary>
    public class DepartmentsViewModel : UserGroupViewModel
    {
        /// <summary>
        /// Initializes a new instance of the DepartmentsViewModel class
        /// </summary>
        public DepartmentsViewModel()
        {
            // Fixes the group type so the shared base logic works on departments.
            GroupType = GroupType.Department;
        }

        /// <summary>
        /// Initialize data of the department view
        /// </summary>
        /// <param name="extraData">data for initializing the department view</param>
        public override void InitializePage(object extraData)
        {
            // The base initialization runs first, and groups are loaded only when the navigation
            // data carries the department navigation event.
            base.InitializePage(extraData);

            if (extraData is NavigateToDepartmentsView navigateToDepartmentsView)
            {
                // Authentication is set before LoadGroups so the load uses the credentials passed
                // in by the navigation.
                Authentication = navigateToDepartmentsView.Authentication;

                LoadGroups(() => { });
            }
        }

        /// <inheritdoc />
        public override void ExecuteDeleteGroupsCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // A single selection names the department in the question; zero or several selections
            // use the generic plural question.
            var deleteWarning = SelectedUserGroups.Count() == 1
                ? string.Format(DepartmentView.DeleteDepartmentQuestion,
                    SelectedUserGroups.First().GroupName)
                : DepartmentView.DeleteDepartmentsQuestion;

            var confirmation =
                EventAggregator.PublishMessage<MessageBoxEvent>(new MessageBoxEvent(deleteWarning,
                    CoreStrings.SecurityQuestion, MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question));
            // Only an explicit Yes proceeds; No, Cancel or closing the dialog all abort the delete
            // before the base class is called.
            if (confirmation.MessageBoxResult != MessageBoxResult.Yes)
            {
                return;
            }

            base.ExecuteDeleteGroupsCommand(sender, eventArgs);
        }

        /// <summary>
        /// Default file name for the exported file
        /// </summary>
        public override string DefaultFileName => DepartmentView.DepartmentExportFile;
    }
}
