/*
 * Turns time entries into text for the chosen columns. ExportToLine yields one string list for a
 * single entry. CreateClipboardData builds a WinForms IDataObject for a whole list under a
 * ClipboardCommand.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Interfaces.Core;
using TellaLin.UIDataModel;

namespace TellaLin.Interfaces
{
    public interface ITimeEntryExportService : ITellaLinService
    {
        List<string> ExportToLine(List<TimeSheetColumn> teColumns, TimeEntry te, ViewingSystem viewingSystem);
        IDataObject CreateClipboardData(List<TimeSheetColumn> teColumns, List<TimeEntry> lte, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
