/*
 * Defines the columns of a project user relation row and the import and export contract that uses
 * them. ImportData reads text lines into ProjectUserRelationDto objects, and CreateClipboardData
 * writes chosen columns of the given relations into an IDataObject.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.ClientInterfaces.ExportService
{
    /// <summary>
    /// Values are implicit, running from Project as 0 to PricePerHour as 7, so inserting or
    /// reordering members shifts their numbers.
    /// </summary>
    public enum ProjectUserRelationColumn
    {
        Project,
        SaveAsName,
        UserRights,
        CustomerRefNr,
        CustomerName,
        MaxWorkingTime,
        ChargingJourneyTime,
        PricePerHour,
    }


    /// <summary>
    /// Clipboard import and export for project user assignments, not registered as an
    /// ITellaLinService.
    /// </summary>
    public interface IProjectUserRelationExportImportService
    {
        List<ProjectUserRelationDto> ImportData(IEnumerable<string> lines);

        IDataObject CreateClipboardData(IEnumerable<ProjectUserRelationColumn> customerColumns, IEnumerable<ProjectUserRelationDto> tasks, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
