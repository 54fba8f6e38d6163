/*
 * WCF service contract that a synchronisation client calls to list sync user profiles, search time
 * entries, projects and tasks, and update the last sync date. Every operation hands back a TpFault
 * through an out parameter, and all but Sanity also take a TpAuthentication.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.SyncService
{
    [ServiceContract]
    public interface ITpSyncInfoService
    {
        [OperationContract]
        List<SyncUserProfileDto> GetUseableSyncUserProfiles(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void SearchTimeEntriesForSynchronisation(out TpFault fault, TpAuthentication authentication, DateTime lastSyncTime,
            out IEnumerable<TimeEntryDto> timeEntries, out IEnumerable<ProjectDto> projects, out IEnumerable<TaskDto> commonTasks);

        [OperationContract]
        IEnumerable<ProjectDto> SearchProjectsForSynchronisation(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        void UpdateLastSyncDate(out TpFault fault, TpAuthentication authentication);

        /// <summary>
        /// Takes no authentication, unlike every other operation here.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
