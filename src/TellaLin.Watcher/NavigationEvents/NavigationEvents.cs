using System;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Watcher.NavigationEvents
{
    /// <summary>Opens the stopwatch page.</summary>
    public class NavigateToStopWatchView
    {
    }

    /// <summary>Opens the page with the local display settings.</summary>
    public class NavigateToDisplaySettingsView
    {
    }

    /// <summary>Opens the editor of a common task; <see cref="Task"/> is null for a new one.</summary>
    public class NavigateToEditTaskView
    {
        public NavigateToEditTaskView(Guid context, TaskDto task = null)
        {
            Context = context;
            Task = task;
        }

        /// <summary>Given back with the <see cref="Events.ApplyTaskEvent"/> of the edited task.</summary>
        public Guid Context { get; }

        public TaskDto Task { get; }
    }

    /// <summary>Opens the editor of a project; <see cref="ProjectId"/> is null for a new one.</summary>
    public class NavigateToEditProjectView
    {
        public NavigateToEditProjectView(Guid context, Guid? projectId = null)
        {
            Context = context;
            ProjectId = projectId;
        }

        /// <summary>Given back with the <see cref="Events.ApplyProjectEvent"/> of the saved project.</summary>
        public Guid Context { get; }

        public Guid? ProjectId { get; }
    }
}
