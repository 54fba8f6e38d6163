/*
 * Request-reply WCF contract for the common task list. It saves tasks, lists the active ones or
 * all of them, loads one by id, imports a list and returns a task list in reply, and sets the life
 * cycle of several tasks at once by id array. Every operation reports failure through its leading
 * out TpFault, and all but Sanity need a TpAuthentication.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Projects;

namespace TellaLin.Core.Services.TaskService
{
    [ServiceContract]
    public interface ICommonTaskService
    {
        [OperationContract]
        void SaveCommonTasks(out TpFault fault, TpAuthentication authentication, IEnumerable<TaskDto> tasks);

        [OperationContract]
        List<TaskDto> GetActiveCommonTasks(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        List<TaskDto> GetAllCommonTasks(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        TaskDto LoadCommonTask(out TpFault fault, TpAuthentication authentication, Guid taskId);

        [OperationContract]
        List<TaskDto> ImportTasks(out TpFault fault, TpAuthentication authentication, List<TaskDto> tasks);

        [OperationContract]
        void SetTaskLifeCycle(out TpFault fault, TpAuthentication authentication, Guid[] taskIds, TaskLifeCycle taskLifeCycle);

        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
