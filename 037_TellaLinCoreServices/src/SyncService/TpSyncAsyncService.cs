#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;

#endregion

namespace TellaLin.Core.Services.SyncService
{
    /// <summary>
    /// A class that implements the asynchronous sync service.
    /// </summary>
    /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncAsyncService"/>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Single)]
    public class TpSyncAsyncService : TpAuthenticationService, ITpSyncAsyncService
    {
        /// <summary>
        /// Processes projects and common tasks asynchronous with progressive callbacks and a final confirmation callback for succeeded or failed.
        /// </summary>
        /// <param name="authentication">The authentication.</param>
        /// <param name="projects">The projects.</param>
        /// <param name="commonTasks">The common tasks.</param>
        /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncAsyncService.ApplyProjects"/>
        public void ApplyProjects(TpAuthentication authentication, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks)
        {
            // PerCall with a duplex callback: each request gets a new instance, and results arrive
            // only through the callback channel, never through a return value.
            var callback = OperationContext.Current.GetCallbackChannel<ITpSyncCallbackService>();
            // Without a callback channel the result could not be reported, so nothing is done.
            if (callback == null) return;

            TpFault fault; var connection = Evaluate(authentication, out fault, "projects@download");
            if (fault != null)
            {
                callback.SyncFailed(fault);
                return;
            }

            // The work runs on a pool thread so the service call returns at once. connection,
            // callback and the captured arguments must remain usable after the operation has
            // returned.
            ThreadPool.QueueUserWorkItem(param =>
            {
                fault = ExecuteSafeCall(() =>
                {
                    var commonTasksStubs = commonTasks.Select(TaskStubMapping.ToTaskStub).ToList();
                    var projectStubs = projects.Select(ProjectStubMapping.ToProjectStub).ToList();
                    var lastPercent = new decimal(0);
                    Dictionary<Guid, Guid> changedProjectIds, changedTaskIds;

                    // process projects and tasks in outer service
                    ProjectSyncService.ApplyProjects(connection, connection.CurrentUserId, projectStubs, commonTasksStubs,
                        out changedProjectIds,
                        out changedTaskIds,
                        (step, max) =>
                        {
                            // Step progress is converted to a percentage, rounded up. For example,
                            // step 1 of max 3 gives 34, and step 3 of 3 gives 100.
                            var nextPercent = (int)Math.Ceiling((100d / max) * step);
                            // Only rising percentages are sent, which limits the number of
                            // callbacks. A max of 0 gives infinity or NaN before the int cast.
                            if (nextPercent > lastPercent)
                            {
                                callback.SyncProgress(nextPercent);
                                lastPercent = nextPercent;
                            }
                        });
                });
                // Exactly one final callback is sent, either SyncFailed or SyncSucceeded, after
                // the progress updates.
                SendFinalCallback(callback, fault);
            });
        }

        /// <summary>
        /// Processes time entries with projects and common tasks asynchronous with progressive callbacks and a final confirmation callback for succeeded or failed.
        /// </summary>
        /// <param name="authentication">The authentication.</param>
        /// <param name="timeEntries">The time entries.</param>
        /// <param name="projects">The projects.</param>
        /// <param name="commonTasks">The common tasks.</param>
        /// <seealso cref="TellaLin.Core.Services.SyncService.ITpSyncAsyncService.ApplyTimeEntries"/>
        public void ApplyTimeEntries(TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks)
        {
            // Same contract as ApplyProjects: without a callback channel the result could not be
            // reported, so nothing is done.
            var callback = OperationContext.Current.GetCallbackChannel<ITpSyncCallbackService>();
            if (callback == null) return;

            TpFault fault; var connection = Evaluate(authentication, out fault, "timeEntries@download");
            if (fault != null)
            {
                callback.SyncFailed(fault);
                return;
            }

            ThreadPool.QueueUserWorkItem(param =>
            {
                fault = ExecuteSafeCall(() =>
                {
                    var commonTasksStubs = commonTasks.Select(TaskStubMapping.ToTaskStub).ToList();
                    var projectStubs = projects.Select(ProjectStubMapping.ToProjectStub).ToList();
                    // Each entry is tied to the current identity before it is handed to the outer
                    // service.
                    var timeEntryStubs = timeEntries.Select(te => TimeEntryMapping.ToTimeEntry(te, IdentityId)).ToList();
                    var lastPercent = new decimal(0);

                    // process time entries in outer service
                    TimeEntrySyncService.ApplyTimeEntries(connection, IdentityId,
                        timeEntryStubs,
                        projectStubs,
                        commonTasksStubs,
                        (step, max) =>
                        {
                            // Same rounding-up percentage as for projects, for example step 2 of 8
                            // gives 25.
                            var nextPercent = (int)Math.Ceiling((100d / max) * step);
                            if (nextPercent > lastPercent)
                            {
                                callback.SyncProgress(nextPercent);
                                lastPercent = nextPercent;
                            }
                        }
                        );
                });
                // The fault from the background work is reported through the callback, because no
                // caller is waiting for a return value.
                SendFinalCallback(callback, fault);
            });
        }

        /// <summary>
        /// Sends the final callback, SyncFailed or SyncSucceeded; a client that is no longer
        /// reachable has nobody left to notify.
        /// </summary>
        private static void SendFinalCallback(ITpSyncCallbackService callback, TpFault fault)
        {
            try
            {
                if (fault != null)
                    callback.SyncFailed(fault);
                else
                    callback.SyncSucceeded();
            }
            catch (Exception exc) when (exc is CommunicationException || exc is TimeoutException || exc is ObjectDisposedException)
            {
            }
        }
    }
}
