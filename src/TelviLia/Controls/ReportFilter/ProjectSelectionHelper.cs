/*
 * Converts project data transfer objects into UI project items for the report filter lists.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Mappings;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    public static class ProjectSelectionHelper
    {
        public static List<ProjectItem> ToProjectItemList(this List<ProjectDto> projects)
        {
            var list = new List<ProjectItem>();
            // Each project becomes one item in input order, with its tasks mapped through
            // ToTaskItem into an observable collection; a null ProjectOwner gives a null owner
            // name.
            list.AddRange(projects.Select(p => new ProjectItem(null)
            {
                Id = p.Id,
                Description = p.ProjectDescription,
                Name = p.ProjectName,
                Tasks = p.TaskList.Select(t => t.ToTaskItem()).ToObservableCollection(),
                ProjectOwner = p.ProjectOwner?.SaveAsName,
                ProjectCode = p.ProjectCode,
                BookingType = p.BookingType
            }));
            return list;
        }
    }
}
