/*
 * Defines the columns for project task clipboard data and a service that imports text lines as
 * ProjectTaskDto objects and builds an IDataObject from selected columns. Unlike the customer
 * service, it does not extend ITellaLinService.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.ClientInterfaces.ExportService
{
    /// <summary>
    /// Members carry implicit values 0 to 6 in declaration order, so inserting or reordering
    /// members changes their numbers.
    /// </summary>
    public enum ProjectTaskColumn
    {
        Project,
        TaskId,
        TaskName,
        TaskBooking,
        CostFactor,
        TaskCode,
        WorktimeFactor,
    }

    public interface IProjectTaskExportImportService
    {
        List<ProjectTaskDto> ImportData(IEnumerable<string> lines);

        IDataObject CreateClipboardData(IEnumerable<ProjectTaskColumn> customerColumns, IEnumerable<ProjectTaskDto> tasks, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
