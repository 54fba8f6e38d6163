/*
 * One-way WCF counterpart of the sync upload operations. Callers send projects, tasks and time
 * entries without waiting for a reply. Any answer can only come back through the
 * ITpSyncCallbackService callback contract, because one-way operations return nothing.
 */
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.SyncService
{
    [ServiceContract(CallbackContract = typeof(ITpSyncCallbackService))]
    public interface ITpSyncAsyncService
    {
        [OperationContract(IsOneWay = true)]
        void ApplyProjects(TpAuthentication authentication, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks);

        [OperationContract(IsOneWay = true)]
        void ApplyTimeEntries(TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks);
    }
}
