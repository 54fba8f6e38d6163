using System;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Watcher.Events
{
    /// <summary>Hides the main window; the watcher keeps running.</summary>
    public class HideApplicationWindowEvent
    {
    }

    /// <summary>Tells the other running TellaLin programs to reload the logging context.</summary>
    public class UpdateClientContextEvent
    {
    }

    /// <summary>Starts the desktop client; the handler puts a failure into <see cref="Error"/>.</summary>
    public class StartTellaLinClientEvent
    {
        public string Error { get; set; }
    }

    /// <summary>A project was saved in the editor opened with <see cref="Context"/>; null when it must be reloaded.</summary>
    public class ApplyProjectEvent
    {
        public ApplyProjectEvent(Guid context, ProjectDto project)
        {
            Context = context;
            Project = project;
        }

        public Guid Context { get; }

        public ProjectDto Project { get; }
    }

    /// <summary>A common task was edited in the editor opened with <see cref="Context"/>; the list saves it.</summary>
    public class ApplyTaskEvent
    {
        public ApplyTaskEvent(Guid context, TaskDto task)
        {
            Context = context;
            Task = task;
        }

        public Guid Context { get; }

        public TaskDto Task { get; }
    }
}
