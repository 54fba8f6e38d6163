/*
 * Offers common tasks to authenticated callers: one method saves a batch of them and three read
 * them. commonTasks@manage guards the write and commonTasks@access guards the reads. Each call
 * resolves a connection through Evaluate and returns early on a fault. It then runs its backend
 * call on Factory.ProjectService inside ExecuteSafeCall, mapping between TaskDto and the business
 * task types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using TellaLin.Business;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Dao;

namespace TellaLin.Core.Services.TaskService
{
    public class CommonTaskService : TpAuthenticationService, ICommonTaskService
    {
        #region ICommonTaskService Members

        public void SaveCommonTasks(out TpFault fault, TpAuthentication authentication, IEnumerable<TaskDto> tasks)
        {
         
            // Needs commonTasks@manage; nothing reaches the backend when Evaluate reports a fault.
            var connection = Evaluate(authentication, out fault, "commonTasks@manage");
            if (fault != null)
            {
                return;
            }

            fault = ExecuteSafeCall(delegate
                                        {
                                            // Each DTO is converted with
                                            // TaskStubMapping.ToTaskStub through a deferred
                                            // Select, so the conversion runs as the backend
                                            // enumerates the sequence, inside the delegate. The
                                            // whole batch is handed over in one call.
                                            Factory.ProjectService.
                                                SaveCommonTasks(connection,
                                                                tasks.Select(TaskStubMapping.ToTaskStub));
                                        });
        }

        /// <summary>
        /// Gets the common tasks. This must only return active and not deleted tasks.
        /// </summary>
        public List<TaskDto> GetActiveCommonTasks(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "commonTasks@access");
            if (fault != null)
            {
                return null;
            }

            List<TaskDto> result = null;
            fault = ExecuteSafeCall(delegate
                                        {
                                            // Calls the backend's GetCommonTasks rather than
                                            // GetAllCommonTasks; any active and not-deleted
                                            // filtering has to happen there, since none is applied
                                            // here.
                                            var t = Factory.ProjectService.GetCommonTasks(connection);
                                            result = t.Select(task => TaskDtoMapping.ToTaskDto(task)).ToList();
                                        });
            return result;
        }

        /// <summary>
        /// Gets all common tasks.
        /// </summary>
        /// <param name="fault">The fault.</param>
        /// <param name="authentication">The authentication.</param>
        public List<TaskDto> GetAllCommonTasks(out TpFault fault, TpAuthentication authentication)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "commonTasks@access");
            if (fault != null)
            {
                return null;
            }

            List<TaskDto> result = null;
            fault = ExecuteSafeCall(delegate
            {
                // Returns every task the backend's GetAllCommonTasks yields with no filtering
                // here; the sync service uses the same backend call to find tasks referenced by
                // time entries.
                var t = Factory.ProjectService.GetAllCommonTasks(connection);
                result = t.Select(task => TaskDtoMapping.ToTaskDto(task)).ToList();
            });
            return result;
        }

        public TaskDto LoadCommonTask(out TpFault fault, TpAuthentication authentication, Guid taskId)
        {
            ITellaLinConnection connection = Evaluate(authentication, out fault, "commonTasks@access");
            if (fault != null)
            {
                return null;
            }
            TaskDto result = null;
            fault = ExecuteSafeCall(delegate
                                        {
                                            var task = Factory.ProjectService.LoadTask(connection, taskId);
                                            // An unknown id is not an error here; result stays
                                            // null, so a null return with no fault is a normal
                                            // answer.
                                            if (task != null)
                                            {
                                                result = TaskDtoMapping.ToTaskDto(task);
                                            }
                                        });
            return result;
        }


        #endregion
    }
}
