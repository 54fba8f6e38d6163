using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.ExportService
{
    /// <summary>
    /// TaskColumn lists the four task fields available to clipboard data. The service extending
    /// ITellaLinService reads lines into TaskDto objects and writes selected columns of tasks into
    /// an IDataObject.
    /// </summary>
    public enum TaskColumn
    {
        TaskId,
        TaskName,
        TaskBooking,
        CostFactor,
    }

    public interface ITaskExportImportService : ITellaLinService
    {
        List<TaskDto> ImportData(IEnumerable<string> lines);

        IDataObject CreateClipboardData(IEnumerable<TaskColumn> customerColumns, IEnumerable<TaskDto> tasks, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
