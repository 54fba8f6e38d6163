using System.Collections.Generic;
using System.Collections.ObjectModel;
using PrilaVia.Utils;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    /// <summary>
    /// Base of the messages that open a page choosing projects and tasks; the lists are copies, so
    /// the page may add entries without touching the caller's sequences.
    /// </summary>
    public abstract class NavigateToProjectTaskSelectionBase
    {
        protected NavigateToProjectTaskSelectionBase(IEnumerable<ProjectItem> projects, IEnumerable<TaskItem> commonTasks)
        {
            Projects = projects.ToObservableCollection();
            CommonTasks = commonTasks.ToObservableCollection();
        }

        public ObservableCollection<ProjectItem> Projects { get; private set; }

        public ObservableCollection<TaskItem> CommonTasks { get; private set; }
    }
}
