/*
 * Lets the user pick the default project mode together with a default project and task, starting
 * from the values carried by NavigateToSelectDefaultProject. On OK it saves nothing itself; it
 * writes the choice into the configuration page still alive in the locator and then navigates
 * back.
 */
using System.Linq;
using System.Windows.Input;
using TellaLin.Enums.Settings;
using TellaLin.MVVM.Events;
using TellaLin.Watcher.Core;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.Watcher.ViewModels
{
    /// <summary>
    /// Chooses how the default project is found and which project and task it is
    /// (<see cref="NavigateToSelectDefaultProject"/>); OK hands the choice to the configuration page.
    /// </summary>
    public class SelectDefaultProjectModeViewModel : ProjectTaskSelectionViewModel
    {
        /// <summary>
        /// Mode.Task is passed to the base selection view model.
        /// </summary>
        public SelectDefaultProjectModeViewModel(IClientRegistry clientRegistry) : base(clientRegistry, null, null, Mode.Task)
        {
        }

        public DefaultProjectMode DefaultProjectMode
        {
            get => GetPropertyValue(() => DefaultProjectMode);
            set => SetPropertyValue(() => DefaultProjectMode, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (!(extraData is NavigateToSelectDefaultProject message))
            {
                return;
            }

            Projects = message.Projects;
            CommonTasks = message.CommonTasks;
            DefaultProjectMode = message.DefaultProjectMode;
            // When no project has that id, CurrentProject stays null.
            CurrentProject = Projects.FirstOrDefault(p => p.Id == message.DefaultProjectId);
            // Looked up only after CurrentProject is set; when Tasks is null, no task is chosen.
            CurrentTask = Tasks?.FirstOrDefault(t => t.Id == message.DefaultTaskId);
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Null when the configuration page was never opened or has been disposed; the choice
            // is then dropped.
            var configuration = NorneRexViewModelLocator.ExistingLoggingConfigurationViewModel;
            if (configuration != null)
            {
                configuration.DefaultProjectMode = DefaultProjectMode;
                // Matched by id against the configuration page's own lists, so that page holds its
                // own item instances; an id missing there clears its selection.
                configuration.CurrentProject = configuration.Projects?.FirstOrDefault(p => p.Id == CurrentProject?.Id);
                configuration.CurrentTask = configuration.Tasks?.FirstOrDefault(t => t.Id == CurrentTask?.Id);
            }

            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }

        public override void ExecuteCancelDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            EventAggregator.PublishMessage(new GoBackNavigationRequest());
        }
    }
}
