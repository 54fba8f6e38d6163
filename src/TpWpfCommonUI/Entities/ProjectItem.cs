/*
 * View model for one project. It holds the editable project fields, the DTO it was built from and
 * a collection of task view models that it owns. Disposing the project disposes those tasks.
 * SaveAsName and ParentProjectDisplayName build "name, description" display strings, and
 * IsValueAccepted tests a text filter against the name and description.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public class ProjectItem : TpViewModelBase, IEntity
    {
        public ProjectItem(IClientRegistry clientRegistry) : base(clientRegistry, null, null)
        {
        }

        /// <summary>
        /// The base class is disposed first, then the owned tasks, but only when disposing is true.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Tasks that already report IsDisposed are skipped, so an item is not disposed a
                // second time.
                if (Tasks != null)
                    foreach (var itm in Tasks.Where(t => !t.IsDisposed))
                        itm.Dispose();

                // Clearing the collection makes a later Dispose call skip the task loop.
                Tasks = null;
            }
        }

        public ObservableCollection<TaskItem> Tasks { get; set; }
        public Guid Id { get; set; }
        public bool IsNew { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public string SaveAsName
        {
            get
            {
                // For example, Name "Web" with Description "Phase 2" gives "Web, Phase 2"; with an
                // empty Description the result is "Web" alone.
                if (!Description.IsNullOrEmpty())
                    return Name + ", " + Description;
                else
                    return Name;
            }
        }
        public string ParentProjectDisplayName
        {
            get
            {
                // This reads ProjectBacking, so it must be set before the property is read.
                if (!ProjectBacking.ParentProjectDescription.IsNullOrEmpty())
                    return ProjectBacking.ParentProjectName + ", " + ProjectBacking.ParentProjectDescription;
                else
                    return ProjectBacking.ParentProjectName;
            }
        }
        public ProjectDto ProjectBacking { get; set; }
        public bool IsSupplementary { get; set; }
        public bool DontInheritCommonTasks { get; set; }
        public long BackgroundColor { get; set; }
        public long TextColor { get; set; }
        public ProjectLifeCycle LifeCycle { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string CostCenter { get; set; }
        public string ProjectOwner { get; set; }
        public string ProjectCode { get; set; }
        public BookingType BookingType { get; set; }

        public override void Initialize()
        {
        }

        public override void InitializePage(object extraData)
        {
        }

        /// <summary>
        /// Null filter, name and description are treated as empty strings. Only an empty filter
        /// accepts everything; a filter of spaces is matched literally. Otherwise it is a lowercase
        /// substring test on the name or description. For example, filter "Web" matches Name
        /// "webshop".
        /// </summary>
        public bool IsValueAccepted(string filter)
        {
            string lowerCaseFilter = filter?.ToLower() ?? string.Empty;
            string description = Description?.ToLower() ?? string.Empty;
            string name = Name?.ToLower() ?? string.Empty;
            return (lowerCaseFilter == string.Empty || name.Contains(lowerCaseFilter) || description.Contains(lowerCaseFilter));
        }

    }
}
