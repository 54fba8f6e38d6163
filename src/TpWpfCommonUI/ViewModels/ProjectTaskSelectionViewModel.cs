using System.Collections.ObjectModel;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Wpf.Common.UI.ViewModels
{
    /// <summary>
    /// A page choosing a project and one of its tasks; the tasks offered are those of the current
    /// project plus the common tasks, unless the project does not inherit them.
    /// </summary>
    public abstract class ProjectTaskSelectionViewModel : TpViewModelBase
    {
        /// <summary>Whether the page is about the project alone or about project and task.</summary>
        public enum Mode
        {
            Project,
            Task
        }

        protected ProjectTaskSelectionViewModel(IClientRegistry clientRegistry, ITechLogService techLogService, IEventAggregator eventAggregator, Mode selectionMode)
            : base(clientRegistry, techLogService, eventAggregator)
        {
            SelectionMode = selectionMode;
        }

        public Mode SelectionMode { get; }

        public ObservableCollection<ProjectItem> Projects
        {
            get => GetPropertyValue(() => Projects);
            set => SetPropertyValue(() => Projects, value);
        }

        public ObservableCollection<TaskItem> CommonTasks
        {
            get => GetPropertyValue(() => CommonTasks);
            set => SetPropertyValue(() => CommonTasks, value);
        }

        public virtual ObservableCollection<TaskItem> Tasks
        {
            get => GetPropertyValue(() => Tasks);
            set => SetPropertyValue(() => Tasks, value);
        }

        /// <summary>Setting it offers the tasks of the new project.</summary>
        public virtual ProjectItem CurrentProject
        {
            get => GetPropertyValue(() => CurrentProject);
            set
            {
                if (SetPropertyValue(() => CurrentProject, value))
                {
                    UpdateTasks(false);
                }
            }
        }

        public virtual TaskItem CurrentTask
        {
            get => GetPropertyValue(() => CurrentTask);
            set => SetPropertyValue(() => CurrentTask, value);
        }

        /// <summary>Replaces the project list without touching the selection.</summary>
        public void SetOnlyProjects(ObservableCollection<ProjectItem> projects)
        {
            Projects = projects;
        }

        /// <summary>Selects the entry of the (new) project list with the id of the current project.</summary>
        public virtual void UpdateCurrentProject()
        {
            var id = CurrentProject?.Id;
            CurrentProject = Projects?.FirstOrDefault(p => p.Id == id);
        }

        /// <summary>
        /// Offers the tasks of the current project; the current task stays selected when it is
        /// offered again, otherwise <paramref name="suggestTask"/> selects the first one.
        /// </summary>
        public virtual void UpdateTasks(bool suggestTask)
        {
            var project = CurrentProject;
            var tasks = (project?.Tasks ?? Enumerable.Empty<TaskItem>())
                .Concat(project?.DontInheritCommonTasks == true ? Enumerable.Empty<TaskItem>() : CommonTasks ?? Enumerable.Empty<TaskItem>())
                .Where(t => !t.IsDeleted);
            Tasks = tasks.ToObservableCollection();
            var id = CurrentTask?.Id;
            CurrentTask = Tasks.FirstOrDefault(t => t.Id == id) ?? (suggestTask ? Tasks.FirstOrDefault() : null);
        }

        /// <summary>Selects the entry of the (new) task list with the id of the current task.</summary>
        public virtual void UpdateCurrentTask()
        {
            var id = CurrentTask?.Id;
            CurrentTask = Tasks?.FirstOrDefault(t => t.Id == id);
        }
    }
}
