using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.ClientInterfaces.ExportService
{
    /// <summary>
    /// Clipboard import and export for user profile data, without extending ITellaLinService.
    /// </summary>
    public interface IUserProfileExportImportService
    {
        List<UserProfileDataDto> ImportData(IEnumerable<string> lines);

        IDataObject CreateClipboardData(IEnumerable<UserProfileColumn> profileColumns, IEnumerable<UserProfileDataDto> userProfiles, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
