/*
 * Declares export-only clipboard creation for users. It offers no ImportData member, so users
 * cannot be read back through this service.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.ExportService
{
    public interface IUserExportService : ITellaLinService
    {
        IDataObject CreateClipboardData(IEnumerable<UserColumn> userColumns, IEnumerable<IUser> users, ViewingSystem viewingSystem, ClipboardCommand command);

    }
}
