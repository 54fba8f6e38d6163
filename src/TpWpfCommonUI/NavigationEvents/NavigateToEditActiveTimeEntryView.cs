/*
 * Packs an active time entry, the project and common-task lists and the authentication into one
 * navigation payload. The lists go into observable collections through ToObservableCollection, and
 * then the entry's own project is made sure to be in them, along with its task when it has one. A
 * missing project or task is built from the ids and names stored on the entry and appended, so a
 * view bound to these collections can show the entry's current selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    public class NavigateToEditActiveTimeEntry
    {
        public NavigateToEditActiveTimeEntry(ActiveTimeEntryDto entry,
            IEnumerable<ProjectItem> projects, IEnumerable<TaskItem> commonTasks,
            TpAuthentication authentication)
        {
            TimeEntry = entry;
            
            Projects = projects.ToObservableCollection();
            CommonTasks = commonTasks.ToObservableCollection();

            // Matches by id only, so if the list holds duplicate ids, the first one wins.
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

            // Guid.Empty means the entry has no task, so no task lookup or insertion happens.
            if (entry.TaskId != Guid.Empty)
            {
                // Common tasks are searched before the project's own tasks. For a newly built
                // project only CommonTasks can match, since its Tasks list is still empty.
                var task = CommonTasks.Concat(project.Tasks).FirstOrDefault(task1 => task1.Id == entry.TaskId);

                if (task == null)
                {
                    task = new TaskItem(IoC.Kernel.Get<IClientRegistry>())
                        {
                            Id = entry.TaskId,
                            Description = entry.TaskName, 
                            IsDeleted = false
                        };
                    
                    // A missing task goes under the entry's project, never into CommonTasks.
                    project.Tasks.Add(task);
                }
            }

            Authentication = authentication;
        }

        public ActiveTimeEntryDto TimeEntry { get; private set; }

        public ObservableCollection<ProjectItem> Projects { get; private set; }

        public ObservableCollection<TaskItem> CommonTasks { get; private set; }

        public TpAuthentication Authentication { get; private set; }
    }
}
