/*
 * Mirrors the time entry export for users. ExportToLine yields strings for one IUser over the
 * chosen columns, and CreateClipboardData builds a WinForms IDataObject for a list of users.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.Core;
using TellaLin.UIDataModel;

namespace TellaLin.Interfaces
{
    public interface IUserExportService : ITellaLinService
    {
        List<string> ExportToLine(List<UserColumn> userColumns, IUser user, ViewingSystem viewingSystem);
        IDataObject CreateClipboardData(List<UserColumn> userColumns, List<IUser> users, 
            ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
