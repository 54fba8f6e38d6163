/*
 * Declares the same export and import contract as the DTO variant, but over ITimeEntry objects
 * from the data access layer. ExportToLine handles one entry, and CreateClipboardData handles
 * many.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.ExportService
{
    public interface ITimeEntryExportService : ITellaLinService
    {
        List<string> ExportToLine(IEnumerable<TimeSheetColumn> customerColumns, ITimeEntry te, ViewingSystem viewingSystem);

        List<ITimeEntry> ImportData(IEnumerable<string> lines);

        IDataObject CreateClipboardData(IEnumerable<TimeSheetColumn> teColumns, IEnumerable<ITimeEntry> lte, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
