using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.ClientInterfaces.ExportService
{
    /// <summary>
    /// Clipboard import and export for projects; unlike its siblings it does not extend
    /// ITellaLinService.
    /// </summary>
    public interface IProjectExportImportService
    {
        List<ProjectDto> ImportData(IEnumerable<string> lines);

        /// <summary>
        /// Despite the parameter names, these take project columns and projects.
        /// </summary>
        IDataObject CreateClipboardData(IEnumerable<ProjectColumn> customerColumns, IEnumerable<ProjectDto> customers, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
