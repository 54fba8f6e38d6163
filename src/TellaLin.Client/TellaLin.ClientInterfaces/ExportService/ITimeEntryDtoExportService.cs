/*
 * Declares time entry exchange over TimeEntryDto. ExportToLine gives the text of one entry as a
 * list of strings for the given columns, ImportData reads lines back into DTOs, and
 * CreateClipboardData packs a whole set.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.ExportService
{
    public interface ITimeEntryDtoExportService : ITellaLinService
    {
        List<string> ExportToLine(IEnumerable<TimeSheetColumn> customerColumns, TimeEntryDto te, ViewingSystem viewingSystem);

        List<TimeEntryDto> ImportData(IEnumerable<string> lines);

        IDataObject CreateClipboardData(IEnumerable<TimeSheetColumn> teColumns, IEnumerable<TimeEntryDto> lte, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
