/*
 * Declares the INSoftware export contract as an ITellaLinService, with one method that turns time
 * entries into INNZTimeEntry rows using profile, project and common task lookups.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.UIDataModel.INSoftware;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.INSoftwareService
{
    /// <summary>
    /// Maps time entries into INNZTimeEntry export rows, with export settings supplied as
    /// INSoftwareDto.
    /// </summary>
    public interface IINSoftwareService : ITellaLinService
    {
        /// <summary>
        /// The settings object comes first, and the three lookup sequences follow the same order as
        /// in the DiamantBDEntry mapping.
        /// </summary>
        List<INNZTimeEntry> MapWorkToExportEntries(INSoftwareDto inSoftwareExport, IEnumerable<TimeEntryDto> timeEntries, IEnumerable<UserProfileDetailsDto> userProfiles, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks);

    }
}
