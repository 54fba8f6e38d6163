/*
 * Declares a service that maps time entries into a list of DiamantBDEntry export rows. It combines
 * them with the given user profiles, projects and common tasks.
 */
using System.Collections.Generic;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.UIDataModel.DiamantSoftware;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.DiamantSoftware
{
    public interface IDiamantSoftwareService : ITellaLinService
    {
        /// <summary>
        /// All four inputs are enumerables, and the result is a concrete List of export entries.
        /// </summary>
        List<DiamantBDEntry> MapWorkToExportEntries(
            IEnumerable<TimeEntryDto> timeEntries,
            IEnumerable<UserProfileDetailsDto> userProfiles,
            IEnumerable<ProjectDto> projects,
            IEnumerable<TaskDto> commonTasks);
    }
}
