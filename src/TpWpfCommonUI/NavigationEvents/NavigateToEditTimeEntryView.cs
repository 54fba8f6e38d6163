/*
 * Packs a saved time entry and authentication into a navigation payload. The project and
 * common-task lists are handed to NavigateToProjectTaskSelectionBase first, so the lookups below
 * run against the Projects and CommonTasks that the base exposes. Like the active-entry event, it
 * adds the entry's project and task when they are missing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Entities;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;

namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    public class NavigateToEditTimeEntry : NavigateToProjectTaskSelectionBase
    {
        public NavigateToEditTimeEntry(TimeEntryDto entry, IEnumerable<ProjectItem> projects, IEnumerable<TaskItem> commonTasks,
            TpAuthentication authentication)
            : base(projects, commonTasks)
        {
            TimeEntry = entry;
            var project = Projects.FirstOrDefault(project1 => project1.Id == entry.ProjectId);

            if (project == null)
            {
                project = new ProjectItem(IoC.Kernel.Get<IClientRegistry>())
                {
                    Id = entry.ProjectId,
                    Name = entry.ProjectName,
                    Tasks = new ObservableCollection<TaskItem>()
                };

                Projects.Add(project);
            }

            if (entry.TaskId != Guid.Empty)
            {
                // CommonTasks is searched first, then the project's tasks. A task with id X found
                // in either one is reused and not duplicated.
                var task = CommonTasks.Concat(project.Tasks).FirstOrDefault(task1 => task1.Id == entry.TaskId);

                if (task == null)
                {
                    task = new TaskItem(IoC.Kernel.Get<IClientRegistry>())
                    {
                        Id = entry.TaskId,
                        Description = entry.TaskName,
                        IsDeleted = false
                    };

                    project.Tasks.Add(task);
                }
            }
            Authentication = authentication;
        }

        public TimeEntryDto TimeEntry { get; private set; }

        public TpAuthentication Authentication { get; private set; }
    }
}
