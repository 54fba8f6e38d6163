/*
 * Declares clipboard exchange for user group membership. Each row is a UserGroupMemberDto, and the
 * chosen UserGroupColumns decide what CreateClipboardData writes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.ExportService
{
    public interface IUserGroupExportImportService : ITellaLinService
    {
        List<UserGroupMemberDto> ImportData(IEnumerable<string> lines);

        IDataObject CreateClipboardData(IEnumerable<UserGroupColumns> userGroupColumns,
            IEnumerable<UserGroupMemberDto> userGroups, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
